using System.Collections.Generic;

using UnityEngine;

using System.Linq;

/// <summary>
/// Script command that triggers a named notifier, optionally passing one parameter through to it.
/// </summary>
public class ExpressionCommandUtNotify : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			Notify(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			Notify(input.ElementAt(0).ValueAsString, input.ElementAt(1));
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtNotify '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void Notify(string notifierName)
	{
		// The notifier is cached from the first lookup, and later names are ignored.
		if(mCurrentNotifier == null)
		{
			mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(notifierName);
		}
		// There is no null check here, unlike the other commands; an unknown notifier name raises
		// an exception.
		mCurrentNotifier.Notify();
	}

	public void Notify(string notifierName, IParameter paramter)
	{
		if(mCurrentNotifier == null)
		{
			mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(notifierName);
		}
		mCurrentNotifier.Notify(paramter);
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------

	private TemplateUtNotifier mCurrentNotifier;
}
