/*
 * Keeps two parameters in step both ways through their OnChange events, and ApplyPrimary and
 * ApplySecondary copy one value across on demand.
 */
using UnityEngine;

public class Binding : IBinding
{
  private IParameter mPrimary;
  private IParameter mSecondary;

  public Binding(IParameter primary, IParameter secondary)
  {
    mPrimary = primary; mPrimary.OnChange += OnPrimaryChanged;
    mSecondary = secondary; mSecondary.OnChange += OnSecondaryChanged;
  }

  public IParameter Primary { get { return mPrimary; } }
  public IParameter Secondary { get { return mSecondary; } }

  public void ApplyPrimary() { Secondary.Value = Primary.Value; }
  public void ApplySecondary() { Primary.Value = Secondary.Value; }

  /// <summary>
  /// Skipping the write when the values already compare equal lets the echo from the other handler
  /// stop instead of bouncing back.
  /// </summary>
  void OnPrimaryChanged(IParameter parameter) { if (mSecondary.Value != parameter.Value) { mSecondary.Value = parameter.Value; } }
  void OnSecondaryChanged(IParameter parameter) { if (mPrimary.Value != parameter.Value) { mPrimary.Value = parameter.Value; } }
}
