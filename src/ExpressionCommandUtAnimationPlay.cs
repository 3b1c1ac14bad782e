/*
 * Plays a named animation resource on a template's game object. The template is either the one
 * this command belongs to or one looked up by name through TemplateRoot. OnExecute picks the
 * overload from the argument count. Both overloads share one cached template field, so the
 * template resolved last stays in use.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtAnimationPlay : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		// One argument is the animation name. Two arguments are the template name followed by the
		// animation name. Any other count only logs an error.
		switch (input.Count())
		{
		case 1:
			// Animation played on current template
			PlayAnimation(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			// Animation played on specific template
			PlayAnimation(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUiAnimationPlay '{0}' has incorrect parameters.", name));
			break;
		}
	}

	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void PlayAnimation(string animationName)
	{
		// Owner is taken only when nothing is cached. Once the two-argument overload has cached a
		// named template, a one-argument call plays on that template instead.
		if(mCurrentTemplate == null)
		{
			mCurrentTemplate = Owner;
		}
		
		if(mCurrentTemplate != null)
		{
			mCurrentTemplate.gameObject.Play(TemplateUtResource.FindResource(animationName).AsAnimation);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUiAnimationPlay '{0}' can't find parent template", name));
		}
	}

	/// <summary>
	/// The template is resolved once per command instance, and again when a later call names another
	/// template.
	/// </summary>
	public void PlayAnimation(string templateName, string animationName)
	{
		if(mCurrentTemplate == null || mCurrentTemplate.name != templateName)
		{
			mCurrentTemplate = TemplateRoot.Instance.FindTemplate<TemplateBase>(templateName);
		}

		if(mCurrentTemplate != null)
		{
			mCurrentTemplate.gameObject.Play(TemplateUtResource.FindResource(animationName).AsAnimation);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUiAnimationPlay '{0}' can't find template: {1}", name, templateName));
		}
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------

	private TemplateBase mCurrentTemplate;
}
