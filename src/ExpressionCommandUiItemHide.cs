/*
 * Hides any template by id, either at once or after playing a named animation and waiting its clip
 * length. If no template matches the id, nothing happens and no error is logged.
 */
using System.Linq;
using UnityEngine;

public class ExpressionCommandUiItemHide : ExpressionCommand
{
  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    switch (input.Count())
    {
      case 1:
        HideItem(input.First().ValueAsString);

        break;

      case 2:
        HideItem(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
        break;

      default:
        Debug.LogError(string.Format("ExpressionCommandUiHideItem: has incorrect parameters."));
        break;
    }
  }

  public void HideItem(string id)
  {
    var current = TemplateRoot.Instance.FindTemplate<TemplateBase>(id);

    if (current != null)
    {
      // A delay of zero disables the item right away through the same path the animated hide uses.
      current.DisableAfter(0);
    }
  }

  public void HideItem(string id, string animation)
  {
    var current = TemplateRoot.Instance.FindTemplate<TemplateBase>(id);

    if (current != null)
    {
      var animationClip = TemplateUtResource.FindResource(animation).AsAnimation;

      UTGameObject.Play(current.gameObject, animationClip);
      // The delay is the clip length in seconds, so the object stays enabled until the animation
      // finishes.
      current.DisableAfter(animationClip.length);
    }
  }
}
