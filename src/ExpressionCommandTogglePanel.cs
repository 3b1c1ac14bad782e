/*
 * Toggles a named UI panel between shown and hidden each time the command runs with a panel name
 * and an animation name. A static dictionary keyed by panel name remembers the last play
 * direction, so every instance of this command agrees on each panel's state. The first call for a
 * name plays the animation forward and marks the panel shown. Each later call flips the stored
 * direction and either plays forward to show the panel or plays backward to disable it. The panel
 * reference itself is cached per instance and looked up again when a different name arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using static UTGameObject;
using System.Linq;

public class ExpressionCommandTogglePanel : ExpressionCommand
{
  private TemplateUiPanel mCurrentPanel;

  /// <summary>
  /// A missing key means the panel has never been toggled, and that is why the first call always
  /// shows the panel.
  /// </summary>
  private static Dictionary<string, PlayDirection> mPlayState = new Dictionary<string, PlayDirection>();

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 2:
        TogglePanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandTogglePanel '{0}' has incorrect parameters.", name));

        break;
    }
  }

  public void TogglePanel(string togglePanelName, string toggleAnimationName)
  {
    // A failed lookup leaves the field null, so the next call looks the panel up again instead of
    // reusing a stale value.
    if (mCurrentPanel == null || mCurrentPanel.name != togglePanelName)
    {
      mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplateUiPanel>(togglePanelName);
    }

    if (mCurrentPanel != null)
    {
      if (!mPlayState.ContainsKey(togglePanelName))
      {
        mPlayState[togglePanelName] = PlayDirection.Forward;
        mCurrentPanel.ShownAfter(UTGameObject.Play(mCurrentPanel.gameObject, TemplateUtResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Forward));
      }
      else
      {
        // For example, a panel stored as Forward becomes Backward and is hidden; the next call
        // turns it back to Forward and shows it.
        mPlayState[togglePanelName] = mPlayState[togglePanelName] == PlayDirection.Backward ? PlayDirection.Forward : PlayDirection.Backward;

        if (mPlayState[togglePanelName] == PlayDirection.Forward)
        {
          mCurrentPanel.ShownAfter(UTGameObject.Play(mCurrentPanel.gameObject, TemplateUtResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Forward));
        }
        else
        {
          mCurrentPanel.DisableAfter(UTGameObject.Play(mCurrentPanel.gameObject, TemplateUtResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Backward));
        }
      }
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandTogglePanel '{0}' can't find panel: {1}", name, togglePanelName));
    }
  }
}
