/*
 * Starts a timer template named by the single argument, caching it until a call names another
 * timer. Any other argument count only logs an error.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtTimerRun : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			TimerRun(input.ElementAt(0).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtTimerRun '{0}' has incorrect parameters", name));
			break;
		}
	} 

	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void TimerRun(string name)
	{
		// The timer is cached until a call names another one.
		if(mTemplateUtTimer == null || mTemplateUtTimer.name != name)
		{
			// A failed search leaves the field null, so each call repeats the search until the
			// timer exists.
			mTemplateUtTimer = TemplateRoot.Instance.FindTemplate<TemplateUtTimer>(name);
		}
		
		if(mTemplateUtTimer != null)
		{
			mTemplateUtTimer.Run();
		}
		else
		{
			// Because the argument is called name, it hides the component's name, and the message
			// shows the timer name.
			Debug.LogError(string.Format("ExpressionCommandUtTimerRun '{0}' can't find timer.", name));
		}
	} 
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------

	private TemplateUtTimer mTemplateUtTimer;
}
