/*
 * Shows a named panel, either by activating it at once or, when an animation name is given, by
 * activating it and playing that clip. The panel is cached per instance once a lookup succeeds. It
 * is looked up again when a call names another panel or when the last lookup failed.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiPanelShow : ExpressionCommand
{
  /// <summary>
  /// Cached after a successful lookup until a call names another panel.
  /// </summary>
  private TemplateUiPanel mCurrentPanel;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        ShowPanel(input.ElementAt(0).ValueAsString);

        break;

      case 2:
        ShowPanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiPanelShow '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void ShowPanel(string showPanelName)
  {
    // A failed lookup stores null, so the next call repeats the lookup.
    if (mCurrentPanel == null || mCurrentPanel.name != showPanelName)
    {
      mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplateUiPanel>(showPanelName);
    }

    if (mCurrentPanel != null)
    {
			Debug.LogFormat("ExpressionCommandUiPanelShow: {0}", mCurrentPanel.gameObject.name);
			mCurrentPanel.gameObject.SetActive(true);
		}
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiPanelShow '{0}' can't find panel: {1}", name, showPanelName));
    }
  }

  public void ShowPanel(string showPanelName, string showPanelAnimation)
  {
    if (mCurrentPanel == null || mCurrentPanel.name != showPanelName)
    {
      mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplateUiPanel>(showPanelName);
    }

    if (mCurrentPanel != null)
    {
      mCurrentPanel.gameObject.SetActive(true);
      // Unlike the toggle command, this path schedules no shown callback after the animation.
      UTGameObject.Play(mCurrentPanel.gameObject, TemplateUtResource.FindResource(showPanelAnimation).AsAnimation);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiPanelShow '{0}' can't find panel: {1}", name, showPanelName));
    }
  }
}
