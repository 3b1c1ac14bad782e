/*
 * Calls SetTime on a timer template named by the single argument. The call passes no value, so the
 * time that is set is decided inside the timer.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtTimerSetTime : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			SetTime(input.ElementAt(0).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtTimerRun '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void SetTime(string name)
	{
		// Unlike the run and deactivate commands, the cache is not compared with the requested
		// name. After the first success, later calls act on the same timer whatever name they
		// pass.
		if(mTemplateUtTimer == null)
		{
			mTemplateUtTimer = TemplateRoot.Instance.FindTemplate<TemplateUtTimer>(name);
		}
		
		if(mTemplateUtTimer != null)
		{
			mTemplateUtTimer.SetTime();
		}
		else
		{
			// name is the argument here, so the log shows the timer name.
			Debug.LogError(string.Format("ExpressionCommandUtTimerRun '{0}' can't find timer.", name));
		}
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtTimer mTemplateUtTimer;
}
