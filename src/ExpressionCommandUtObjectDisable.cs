/*
 * Deactivates a scene object by name, either immediately or after a delay in seconds. The object
 * is found on the first call and kept, so later calls act on it whatever name they pass. The
 * delayed form runs through a coroutine started on UTGameObject.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtObjectDisable : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			ObjectDisable(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			ObjectDisable(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsFloat);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtObjectDisable '{0}' has incorrect parameters.", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Private Methods 
	//----------------------------------------------------------------
	
	private void ObjectDisable(string name)
	{
		if(mGameObject == null)
		{
			// GameObject.Find returns only active objects, so a name whose object is already
			// inactive is not found.
			mGameObject = GameObject.Find(name);
		}
		if(mGameObject != null)
		{
			mGameObject.SetActive(false);
		}
		else
		{
			// Here name is the method's argument, which hides the component's own name, so the log
			// shows the object name.
			Debug.LogError(string.Format("ExpressionCommandUtObjectDisable: '{0}' object not available", name));
		}
	}

	private void ObjectDisable(string name, float delay)
	{
		UTGameObject.StartCoroutine(ObjectDisableCoroutine(name, delay));
	}

	private IEnumerator<YieldInstruction> ObjectDisableCoroutine(string name, float delay)
	{
		yield return new WaitForSeconds(delay);
		ObjectDisable(name);
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private GameObject mGameObject;
}
