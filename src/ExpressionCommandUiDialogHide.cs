/*
 * Forwards to the static Hide methods of ExpressionCommandUiDialogShow, which owns the stack of
 * open dialogs.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiDialogHide : ExpressionCommand
{
  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        // The single argument is the animation, used to close whichever dialog is on top. With two
        // arguments the first one becomes the dialog id instead.
        HideDialog(input.First().ValueAsString);
        break;

      case 2:
        HideDialog(input.First().ValueAsString, input.ElementAt(1).ValueAsString);
        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiDialogHide '{0}' has incorrect parameters", name));
        break;
    }
  }

  public void HideDialog(string hideDialogAnimation)
  {
    ExpressionCommandUiDialogShow.Hide(hideDialogAnimation);
  }

  public void HideDialog(string id, string hideDialogAnimation)
  {
    ExpressionCommandUiDialogShow.Hide(id, hideDialogAnimation);
  }
}
