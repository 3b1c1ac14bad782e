/*
 * Hides a named background template in one of two ways. With one argument it calls the
 * background's own Hide; with two it plays the named animation and disables the background once
 * the clip's length has passed. The background reference is static, so all instances of this
 * command share it, and it is looked up again only when the name differs or the last lookup
 * failed.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiBackgroundHide : ExpressionCommand
{
  /// <summary>
  /// Static, so every instance of this command shares it; it is looked up again when a call names
  /// another background.
  /// </summary>
  private static TemplateBackground mCurrentBackground = null;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        HideBackground(input.ElementAt(0).ValueAsString);

        break;

      case 2:
        HideBackground(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiBackgroundHide '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void HideBackground(string hideBackgroundName)
  {
    // If FindTemplate finds nothing, the field is set to null, and the next call repeats the
    // lookup.
    if (mCurrentBackground == null || mCurrentBackground.name != hideBackgroundName)
    {
      mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(hideBackgroundName);
    }

    if (mCurrentBackground != null)
    {
      // The background is activated first, so one that was already hidden still shows while its
      // hide runs.
      mCurrentBackground.gameObject.SetActive(true);
      mCurrentBackground.Hide();
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiBackgroundHide '{0}' can't find background: {1}", name, hideBackgroundName));
    }
  }

  public void HideBackground(string hideBackgroundName, string hideBackgroundAnimation)
  {
    if (mCurrentBackground == null || mCurrentBackground.name != hideBackgroundName)
    {
      mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(hideBackgroundName);
    }

    if (mCurrentBackground != null)
    {
      // Reactivated before the clip plays, so an inactive background becomes visible for the
      // length of its hide animation.
      mCurrentBackground.gameObject.SetActive(true);
      // The disable is delayed by the clip length in seconds, so the object stays active until the
      // animation ends.
      mCurrentBackground.DisableAfter(UTGameObject.Play(mCurrentBackground.gameObject, TemplateUtResource.FindResource(hideBackgroundAnimation).AsAnimation).length);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiBackgroundHide '{0}' can't find background: {1}", name, hideBackgroundName));
    }
  }
}
