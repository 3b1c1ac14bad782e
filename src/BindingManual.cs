/*
 * Pairs two parameters without subscribing to their changes, so values move only when ApplyPrimary
 * or ApplySecondary is called.
 */
using UnityEngine;
using System;

public class BindingManual : IDisposable, IBinding
{
  private IParameter mPrimary;
  private IParameter mSecondary;

  public BindingManual(IParameter primary, IParameter secondary) { mPrimary = primary; mSecondary = secondary; }
  public IParameter Primary { get { return mPrimary; } }
  public IParameter Secondary { get { return mSecondary; } }

  public void ApplyPrimary() { Secondary.Value = Primary.Value; }
  public void ApplySecondary() { Primary.Value = Secondary.Value; }

  /// <summary>
  /// No handlers were attached, so Dispose, and the finaliser that calls it, have nothing to undo.
  /// </summary>
  public void Dispose() { }

  //=========================================================================
  // Finaliser
  //=========================================================================
  ~BindingManual() { Dispose(); }
}
