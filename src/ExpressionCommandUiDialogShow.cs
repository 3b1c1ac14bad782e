/*
 * Shows named dialogs with an animation and keeps the open ones on a static stack that every
 * instance shares, together with ExpressionCommandUiDialogHide. Showing a dialog activates it,
 * marks it shown after the clip length, pushes it onto the stack once and moves it to the last
 * sibling position. The two static Hide methods take a dialog off the stack: one removes the top
 * dialog, the other removes one chosen by id. Either way they play the hide animation, then after
 * the clip length they reorder a dialog through DepthManager and disable the hidden one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiDialogShow : ExpressionCommand
{
  private enum SetDepthOperation
  {
    Add,
    Sub,
  }

  private const int DepthBase = 1000;
  private const int DepthOffset = 20;

  private static Stack<TemplateUiDialog> mDialogStack = new Stack<TemplateUiDialog>();

  /// <summary>
  /// Cached per instance until a call names another dialog.
  /// </summary>
  private TemplateUiDialog mCurrentDialog;

  protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
  {
    if (input.Count() == 2)
    {
      ShowDialog(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiDialogShow '{0}' has incorrect parameters", name));
    }
  }

  public void ShowDialog(string showDialogName, string showDialogAnimation)
  {
    if (mCurrentDialog == null || mCurrentDialog.name != showDialogName)
    {
      mCurrentDialog = TemplateRoot.Instance.FindTemplate<TemplateUiDialog>(showDialogName);
    }

    if (mCurrentDialog != null)
    {
      mCurrentDialog.gameObject.SetActive(true);
      mCurrentDialog.ShownAfter(UTGameObject.Play(mCurrentDialog.gameObject, TemplateUtResource.FindResource(showDialogAnimation).AsAnimation).length);
      // The Contains check keeps each dialog on the stack at most once. Showing an open dialog
      // again replays its animation and brings it to the front without pushing it a second time.
      if (!mDialogStack.Contains(mCurrentDialog)) mDialogStack.Push(mCurrentDialog);

      SetDepth(mCurrentDialog.gameObject, DepthBase + DepthOffset * mDialogStack.Count, SetDepthOperation.Add);
    }
    else
    {
      Debug.LogError(string.Format("ExpressionCommandUiDialogShow '{0}' can't find menu: {1}", name, showDialogName));
    }
  }

  public static void Hide(string id, string hideDialogAnimation)
  {
    var dialog = TemplateRoot.Instance.FindTemplate<TemplateUiDialog>(id);

    // If no dialog has this id, or the dialog is not open, nothing happens and no error is logged.
    if (mDialogStack.Contains(dialog))
    {
			// This query is lazy. It is enumerated by the loop below and again inside Except, and
			// both happen before the stack is cleared.
			IEnumerable<TemplateUiDialog> query = mDialogStack.Where(x => x == dialog);

      var hideAnimation = TemplateUtResource.FindResource(hideDialogAnimation).AsAnimation;

      foreach (var item in mDialogStack)
      {
        Debug.Log("dialog = " + dialog.name);
      }

      foreach (var item in query)
      {
        float hideAnimationLength = UTGameObject.Play(item.gameObject, hideAnimation).length;

        // Peek takes the top of the stack as it is now. For example, with A pushed before B,
        // hiding A schedules the reorder for B, not for A.
        item.ExecuteAfter(new DepthManager(mDialogStack.Peek().gameObject, DepthBase + DepthOffset * mDialogStack.Count(), SetDepthOperation.Sub), hideAnimationLength);
        item.DisableAfter(hideAnimationLength);
      }

			// A Stack enumerates from the top down, so Reverse gives bottom-first order and the
			// new stack pushes in that order. For example, C,B,A with B hidden becomes C,A, then
			// A,C, which rebuilds C on top.
			Stack<TemplateUiDialog> stack = new Stack<TemplateUiDialog>(mDialogStack.Except(query).Reverse());

      foreach (var item in stack)
      {
        Debug.Log("dialog = " + dialog.name);
      }

      mDialogStack.Clear();
      mDialogStack = stack;
    }
  }

  public static void Hide(string hideDialogAnimation)
  {
    // An empty stack means there is nothing to close, so the call returns quietly.
    if (!mDialogStack.Any())
    {
      return;
    }

    float hideAnimationLength = UTGameObject.Play(mDialogStack.Peek().gameObject, TemplateUtResource.FindResource(hideDialogAnimation).AsAnimation).length;

    // The reorder targets the closing dialog itself, since it is still on top. The Pop that
    // follows happens right away, not after the animation, so the next Hide sees the dialog
    // underneath.
    mDialogStack.Peek().ExecuteAfter(new DepthManager(mDialogStack.Peek().gameObject, DepthBase + DepthOffset * mDialogStack.Count(), SetDepthOperation.Sub), hideAnimationLength);

    mDialogStack.Peek().DisableAfter(hideAnimationLength);
    mDialogStack.Pop();
  }

  private static void SetDepth(GameObject go, int depthOffset, SetDepthOperation op)
  {
    // Moving the object to the end of its parent's children makes Unity UI draw it above its
    // siblings.
    go.transform.SetSiblingIndex(go.transform.parent.childCount - 1);
  }

  /// <summary>
  /// Wraps a SetDepth call in an ICommand so it can be delayed through ExecuteAfter. Its Parameters
  /// property returns null.
  /// </summary>
  private class DepthManager : ICommand
  {
    private GameObject mGO;
    private int mDepthOffset;
    private SetDepthOperation mOP;

    public DepthManager(GameObject go, int depthOffset, SetDepthOperation op)
    {
      mGO = go;
      mDepthOffset = depthOffset;
      mOP = op;
    }

    public System.Collections.Generic.List<IParameter> Parameters { get { return null; } }

    public void Execute()
    {
      ExpressionCommandUiDialogShow.SetDepth(mGO, mDepthOffset, mOP);
    }
  }
}
