/*
 * Hides the menu held in ExpressionCommandUiMenuShow.CurrentMenu. With no arguments it deactivates
 * the menu at once and clears that shared reference. With one argument it plays the named
 * animation and disables the menu after the clip length, and CurrentMenu keeps pointing at it.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiMenuHide : ExpressionCommand
{
  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 0:
        HideMenu();

        break;

      case 1:
        HideMenu(input.First().ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiMenuHide: has incorrect parameters."));

        break;
    }
  }

  public void HideMenu()
  {
    if (ExpressionCommandUiMenuShow.CurrentMenu != null)
    {
      ExpressionCommandUiMenuShow.CurrentMenu.gameObject.SetActive(false);
      // Clearing the reference means a later ShowMenu skips deactivating this menu, and a repeated
      // hide logs an error.
      ExpressionCommandUiMenuShow.CurrentMenu = null;
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiMenuHide: current menu is not available."));
    }
  }

  public void HideMenu(string hideAnimationName)
  {
    if (ExpressionCommandUiMenuShow.CurrentMenu != null)
    {
      ExpressionCommandUiMenuShow.CurrentMenu.DisableAfter(UTGameObject.Play(ExpressionCommandUiMenuShow.CurrentMenu.gameObject, TemplateUtResource.FindResource(hideAnimationName).AsAnimation).length);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiMenuHide: current menu is not available."));
    }
  }
}
