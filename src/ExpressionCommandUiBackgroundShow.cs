/*
 * Shows a named background template in one of two ways. With one argument it activates the
 * background and calls its own Show; with two it activates it and plays the named animation. This
 * class keeps its own static background reference, separate from the hide command's. All instances
 * of this command share that reference, and it is looked up again only when a call names another
 * background or the last lookup failed.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiBackgroundShow : ExpressionCommand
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
        ShowBackground(input.ElementAt(0).ValueAsString);

        break;

      case 2:
        ShowBackground(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiBackgroundShow '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void ShowBackground(string showBackgroundName)
  {
    // A failed lookup stores null, so the next call looks the background up again.
    if (mCurrentBackground == null || mCurrentBackground.name != showBackgroundName)
    {
      mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
    }

    if (mCurrentBackground != null)
    {
      mCurrentBackground.gameObject.SetActive(true);
      mCurrentBackground.Show();
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiBackgroundShow '{0}' can't find background: {1}", name, showBackgroundName));
    }
  }

  public void ShowBackground(string showBackgroundName, string showBackgroundAnimation)
  {
    if (mCurrentBackground == null || mCurrentBackground.name != showBackgroundName)
    {
      mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
    }

    if (mCurrentBackground != null)
    {
      mCurrentBackground.gameObject.SetActive(true);
      // No shown callback is scheduled here; the background is left active after the animation
      // plays.
      UTGameObject.Play(mCurrentBackground.gameObject, TemplateUtResource.FindResource(showBackgroundAnimation).AsAnimation);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiBackgroundShow '{0}' can't find background: {1}", name, showBackgroundName));
    }
  }
}
