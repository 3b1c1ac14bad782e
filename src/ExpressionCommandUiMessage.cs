/*
 * Sends a named message to the menu that contains this command's template. It uses Unity's
 * SendMessage with DontRequireReceiver, so a name that matches no method is silently ignored.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiMessage : ExpressionCommand
{
  private TemplateUiMenu mCurrentMenu;

  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        Message(input.First().ValueAsString);

        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiMessage '{0}' has incorrect parameters", name));

        break;
    }
  }

  public void Message(string message)
  {
    if (mCurrentMenu == null)
    {
      // The menu is resolved from the TemplateBase on this object once, then cached for this
      // instance.
      mCurrentMenu = gameObject.GetComponent<TemplateBase>().ResolveTemplate<TemplateUiMenu>();
    }

    mCurrentMenu.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
  }
}
