/*
 * Triggers a notifier template by name, either plainly or with a parameter passed on to it. One
 * argument calls Notify() on the template. Two arguments call Notify(parameter) with the second
 * argument object itself rather than its string value. Both overloads share one cached notifier,
 * which is looked up again only when the requested name differs.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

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
			// The second input is passed as an IParameter, so the notifier receives whatever the
			// parameter holds, not text.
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
		// The notifier is cached until another name is given.
		if(mCurrentNotifier == null || mCurrentNotifier.name != notifierName)
		{
			mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(notifierName);
		}
		if(mCurrentNotifier != null)
			mCurrentNotifier.Notify();
		else
			Debug.LogError(string.Format("ExpressionCommandUtNotify '{0}' can't find notifier: {1}", name, notifierName));
	}

	public void Notify(string notifierName, IParameter parameter)
	{
		// This overload follows the same cache rule as the one-argument overload, so switching
		// between names costs a lookup each time.
		if(mCurrentNotifier == null || mCurrentNotifier.name != notifierName)
		{
			mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(notifierName);
		}
		if(mCurrentNotifier != null)
			mCurrentNotifier.Notify(parameter);
		else
			Debug.LogError(string.Format("ExpressionCommandUtNotify '{0}' can't find notifier: {1}", name, notifierName));
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------

	private TemplateUtNotifier mCurrentNotifier;
}
