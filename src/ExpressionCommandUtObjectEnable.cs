/*
 * Activates a scene object by name, either immediately or after a delay in seconds. It mirrors the
 * disable command but looks the object up through UTGameObject.Find. The found object is kept for
 * all later calls, whatever name they pass.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtObjectEnable : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			ObjectEnable(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			ObjectEnable(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsFloat);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtObjectEnable '{0}' has incorrect parameters.", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Private Methods 
	//----------------------------------------------------------------
	
	private void ObjectEnable(string name)
	{
		if(mGameObject == null)
		{
			mGameObject = UTGameObject.Find(name);
		}
		if(mGameObject != null)
		{
			mGameObject.SetActive(true);
		}
		else
		{
			// The argument name hides the component's name, so the message shows the requested
			// object name.
			Debug.LogError(string.Format("ExpressionCommandUtObjectEnable: '{0}' object not available", name));
		}
	}

	private void ObjectEnable(string name, float delay)
	{
		// The coroutine is started on UTGameObject, not on this command. It waits with
		// WaitForSeconds, which follows scaled game time.
		UTGameObject.StartCoroutine(ObjectEnableCoroutine(name, delay));
	}

	private IEnumerator<YieldInstruction> ObjectEnableCoroutine(string name, float delay)
	{
		yield return new WaitForSeconds(delay);
		ObjectEnable(name);
		yield return null;
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private GameObject mGameObject;
}
