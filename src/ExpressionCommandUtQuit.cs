/*
 * Quits the application, either at once or after a number of seconds given as the one optional
 * argument, by scheduling InvokeQuit through Invoke.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtQuit : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 0:
			Quit();
			break;
		case 1:
			Quit(input.ElementAt(0).ValueAsFloat);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtQuit '{0}' has incorrect parameters", name));
			break;
		}
	}

	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void Quit()
	{
		// Invoke finds the method by its string name, so renaming InvokeQuit without changing this
		// text stops the quit from happening.
		Invoke("InvokeQuit", 0.0f);
	}
	
	public void Quit(float afterSeconds)
	{
		Invoke("InvokeQuit", afterSeconds);
	}

	//----------------------------------------------------------------
	// Private Methods 
	//----------------------------------------------------------------

	private void InvokeQuit()
	{
		// In the Unity editor, Application.Quit has no effect.
		Application.Quit();
	}
}
