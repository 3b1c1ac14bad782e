/*
 * Switches off one named activity on a timer template. The first argument names the timer and the
 * second names the activity. The found timer is kept until a call names a different one.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtTimerDeactivate : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 2:
			TimerDeactivate(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtTimerDeactivate '{0}' has incorrect parameters", name));
			break;
		}
	}

	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void TimerDeactivate(string name, string activityName)
	{
		// The timer is cached until a call names another one.
		if(mTemplateUtTimer == null || mTemplateUtTimer.name != name)
		{
			mTemplateUtTimer = TemplateRoot.Instance.FindTemplate<TemplateUtTimer>(name);
		}
		
		if(mTemplateUtTimer != null)
		{
			// SetActivity is given false. The activity name is passed through as text and is not
			// checked here.
			mTemplateUtTimer.SetActivity(activityName, false);
		}
		else
		{
			// The argument name hides the component's name, so the log reports the requested timer
			// name.
			Debug.LogError(string.Format("ExpressionCommandUtTimerDeactivate '{0}' can't find timer.", name));
		}
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtTimer mTemplateUtTimer;
}
