/*
 * Switches the single current menu, which is kept in a static field that
 * ExpressionCommandUiMenuHide also reads and clears. One argument deactivates the previous menu
 * and activates the new one at once. Two arguments do the same, but play a show animation and mark
 * the menu shown after the clip length. Three arguments also animate the old menu out, disabling
 * it after its hide clip while the new menu animates in. Every overload overwrites the stored menu
 * before checking the lookup, so a failed lookup leaves CurrentMenu null.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiMenuShow : ExpressionCommand
{
  private static TemplateUiMenu mCurrentMenu = null;
  /// <summary>
  /// The public setter lets the hide command clear the current menu after deactivating it.
  /// </summary>
  public static TemplateUiMenu CurrentMenu { get { return mCurrentMenu; } set { mCurrentMenu = value; } }

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        ShowMenu(input.ElementAt(0).ValueAsString);

        break;

      case 2:
        ShowMenu(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);

        break;


      case 3:
        ShowMenu(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString, input.ElementAt(2).ValueAsString);
        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiMenuShow '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void ShowMenu(string showMenuName)
  {
    // The previous menu is deactivated even if the lookup for the new menu then fails.
    if (mCurrentMenu != null)
    {
      mCurrentMenu.gameObject.SetActive(false);
    }

    mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateUiMenu>(showMenuName);

    if (mCurrentMenu != null)
    {
      mCurrentMenu.gameObject.SetActive(true);
      // Called without an animation length, this marks the menu shown right away.
      mCurrentMenu.ShownAfter();
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiMenuShow '{0}' can't find menu: {1}", name, showMenuName));
    }
  }

  public void ShowMenu(string showMenuName, string showMenuAnimation)
  {
    if (mCurrentMenu != null)
    {
      mCurrentMenu.gameObject.SetActive(false);
    }

    mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateUiMenu>(showMenuName);

    if (mCurrentMenu != null)
    {
      mCurrentMenu.gameObject.SetActive(true);
      mCurrentMenu.ShownAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateUtResource.FindResource(showMenuAnimation).AsAnimation).length);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiMenuShow '{0}' can't find menu: {1}", name, showMenuName));
    }
  }

  /// <summary>
  /// This operation hide current menu and show selected.
  /// </summary>
  public void ShowMenu(string showMenuName, string showMenuAnimation, string hideMenuAnimation)
  {
    if (mCurrentMenu != null)
    {
			// Reactivated so that a menu which was already hidden becomes visible for its hide
			// animation.
			mCurrentMenu.gameObject.SetActive(true);
			mCurrentMenu.DisableAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateUtResource.FindResource(hideMenuAnimation).AsAnimation).length);
    }

    // From this point on, the old menu is reached only through its pending DisableAfter.
    mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateUiMenu>(showMenuName);

    if (mCurrentMenu != null)
    {
      mCurrentMenu.gameObject.SetActive(true);
      mCurrentMenu.ShownAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateUtResource.FindResource(showMenuAnimation).AsAnimation).length);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiMenuShow '{0}' can't find menu: {1}", name, showMenuName));
    }
  }
}
