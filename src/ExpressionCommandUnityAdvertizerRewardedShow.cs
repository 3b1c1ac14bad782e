/*
 * Shows a rewarded advertisement through the TemplateUnityADS template, which is found by type
 * once and then cached per instance. If none exists, it logs an error.
 */
using UnityEngine;

public class ExpressionCommandUnityAdvertizerRewardedShow : ExpressionCommand
{
  private TemplateUnityADS mUnityADS = null;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    UnityAdvertizerRewardedShow();
  }

  public void UnityAdvertizerRewardedShow()
  {
    if (mUnityADS == null)
    {
      // The lookup is by type only, so the first template of that type is the one used.
      mUnityADS = TemplateRoot.Instance.FindTemplate<TemplateUnityADS>();
    }

    if (mUnityADS != null)
    {
      mUnityADS.ShowAdvertisementRewarded();
    }
    else
    {
      Debug.LogError("Can't initialize advertisement");
    }
  }
}
