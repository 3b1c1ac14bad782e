/*
 * Hides a named panel, either by deactivating it at once or, when an animation name is given, by
 * activating it, playing the clip and disabling it after the clip's length. The panel is cached
 * per instance and is looked up again when a call names another panel or the last lookup failed.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiPanelHide : ExpressionCommand
{
  /// <summary>
  /// Cached per instance until a call names another panel.
  /// </summary>
  private TemplateUiPanel mCurrentPanel;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        HidePanel(input.ElementAt(0).ValueAsString);

        break;

      case 2:
        HidePanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiPanelHide '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void HidePanel(string hidePanelName)
  {
    // A failed lookup stores null here, so the next call repeats the lookup.
    if (mCurrentPanel == null || mCurrentPanel.name != hidePanelName)
    {
      mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplateUiPanel>(hidePanelName);
    }

    if (mCurrentPanel != null)
    {
			Debug.LogFormat("ExpressionCommandUiPanelHide: {0}", mCurrentPanel.gameObject.name);
			// An immediate deactivation: no animation plays and nothing is scheduled.
			mCurrentPanel.gameObject.SetActive(false);
		}
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiPanelHide '{0}' can't find panel: {1}", name, hidePanelName));
    }
  }

  public void HidePanel(string hidePanelName, string hidePanelAnimation)
  {
    if (mCurrentPanel == null || mCurrentPanel.name != hidePanelName)
    {
      mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplateUiPanel>(hidePanelName);
    }

    if (mCurrentPanel != null)
    {
      // Activated first, so a panel that is already hidden becomes visible for its hide animation.
      mCurrentPanel.gameObject.SetActive(true);
      // The delay equals the clip length in seconds, so the panel disappears only when the
      // animation ends.
      mCurrentPanel.DisableAfter(UTGameObject.Play(mCurrentPanel.gameObject, TemplateUtResource.FindResource(hidePanelAnimation).AsAnimation).length);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiPanelHide '{0}' can't find panel: {1}", name, hidePanelName));
    }
  }
}
