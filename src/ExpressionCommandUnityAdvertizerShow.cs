/*
 * Shows a standard advertisement through the TemplateUnityADS template, which is found by type
 * once and then cached per instance. If none exists, it logs an error.
 */
using UnityEngine;

public class ExpressionCommandUnityAdvertizerShow : ExpressionCommand
{
  private TemplateUnityADS mUnityADS = null;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    UnityAdvertizerShow();
  }

  public void UnityAdvertizerShow()
  {
    if (mUnityADS == null)
    {
      // The lookup is by type only, with no name, and it is retried on each call until it
      // succeeds.
      mUnityADS = TemplateRoot.Instance.FindTemplate<TemplateUnityADS>();
    }

    if (mUnityADS != null)
    {
      mUnityADS.ShowAdvertisement();
    }
    else
    {
      Debug.LogError("Can't initialize advertisement");
    }
  }
}
