/*
 * Plays a named animation alternately forward and backward on a template's game object. It picks
 * the template the same way the play command does: the command's Owner for one argument, or a
 * template found by name for two. The direction is stored per template name in a static dictionary
 * shared by every instance of this command. As a result, two toggle commands aimed at the same
 * template alternate together.
 */
using System.Collections.Generic;

using UnityEngine;
using static UTGameObject;

using System.Linq;

public class ExpressionCommandUtAnimationToggle : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			// Animation played on current template
			ToggleAnimation(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			// Animation played on specific template
			ToggleAnimation(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtAnimationToggle '{0}' has incorrect parameters.", name));
			break;
		}
	}

	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void ToggleAnimation(string animationName)
	{
		// As in the play command, a template cached by a two-argument call is kept for later
		// one-argument calls.
		if(mCurrentTemplate == null)
		{
			mCurrentTemplate = Owner;
		}
		
		if(mCurrentTemplate != null)
		{
			// The first toggle of a template name plays Forward. Each later toggle flips the
			// stored value, so successive calls go Forward, Backward, Forward, and so on.
			if(mPlayState.ContainsKey(mCurrentTemplate.name) == false)
			{
				mPlayState[mCurrentTemplate.name] = PlayDirection.Forward;
			}
			else
			{
				mPlayState[mCurrentTemplate.name] = (mPlayState[mCurrentTemplate.name] == PlayDirection.Backward) ? PlayDirection.Forward : PlayDirection.Backward;
			}
			mCurrentTemplate.gameObject.Play(TemplateUtResource.FindResource(animationName).AsAnimation, mPlayState[mCurrentTemplate.name]);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtAnimationToggle '{0}' can't find parent template", name));
		}
	}
	
	public void ToggleAnimation(string templateName, string animationName)
	{
		if(mCurrentTemplate == null || mCurrentTemplate.name != templateName)
		{
			mCurrentTemplate = TemplateRoot.Instance.FindTemplate<TemplateBase>(templateName);
		}
		
		if(mCurrentTemplate != null)
		{
			if(mPlayState.ContainsKey(templateName) == false)
			{
				mPlayState[templateName] = PlayDirection.Forward;
			}
			else
			{
				mPlayState[templateName] = (mPlayState[templateName] == PlayDirection.Backward) ? PlayDirection.Forward : PlayDirection.Backward;
			}
			mCurrentTemplate.gameObject.Play(TemplateUtResource.FindResource(animationName).AsAnimation, mPlayState[templateName]);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtAnimationToggle '{0}' can't find template: {1}", name, templateName));
		}
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------

	private TemplateBase mCurrentTemplate;
	/// <summary>
	/// The field is static, so stored directions outlive any single command instance. Entries are
	/// added and flipped but never removed.
	/// </summary>
	private static Dictionary<string, PlayDirection> mPlayState = new Dictionary<string, PlayDirection>();
}
