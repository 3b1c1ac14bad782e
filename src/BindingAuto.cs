/*
 * Syncs two parameters both ways like Binding, but Dispose detaches the handlers that the
 * constructor attached, and the finaliser calls Dispose.
 */
using UnityEngine;
using System;

public class BindingAuto : IDisposable, IBinding
{
  private IParameter mPrimary;
  private IParameter mSecondary;

  public BindingAuto(IParameter primary, IParameter secondary)
  {
    mPrimary = primary; mPrimary.OnChange += OnPrimaryChanged;
    mSecondary = secondary; mSecondary.OnChange += OnSecondaryChanged;
  }

  public IParameter Primary { get { return mPrimary; } }
  public IParameter Secondary { get { return mSecondary; } }

  public void ApplyPrimary() { Secondary.Value = Primary.Value; }
  public void ApplySecondary() { Primary.Value = Secondary.Value; }

  /// <summary>
  /// Each parameter's OnChange holds a delegate to this object, so the finaliser cannot run while a
  /// subscribed parameter is still reachable; call Dispose to stop syncing. After that, only the
  /// Apply methods move values.
  /// </summary>
  public void Dispose() { mPrimary.OnChange -= OnPrimaryChanged; mSecondary.OnChange -= OnSecondaryChanged; }
  void OnPrimaryChanged(IParameter parameter) { if (mSecondary.Value != parameter.Value) { mSecondary.Value = parameter.Value; } }
  void OnSecondaryChanged(IParameter parameter) { if (mPrimary.Value != parameter.Value) { mPrimary.Value = parameter.Value; } }

  //=========================================================================
  // Finaliser
  //=========================================================================
  ~BindingAuto() { Dispose(); }
}
