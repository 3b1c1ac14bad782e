/*
 * Loads a scene by name additively, keeping the current scene content, then broadcasts
 * OnLevelWasLoaded through the TemplateRoot hierarchy. The work runs as a coroutine started by
 * Load, so the broadcast happens frames after the command returns.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Collections;
using System.Linq;

public class ExpressionCommandUtLoad : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			Load(input.First().ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtLoad '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void Load(string levelToLoad)
	{
		StartCoroutine(LoadLevelCoroutine(levelToLoad));
	}
	
	private IEnumerator LoadLevelCoroutine(string levelToLoad)
	{
		Application.LoadLevelAdditive(levelToLoad);
		// Waits for a physics step, the end of a frame and another physics step before
		// broadcasting. This means listeners are not notified in the same frame as the load call.
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		// DontRequireReceiver keeps objects that lack an OnLevelWasLoaded method from raising an
		// error.
		TemplateRoot.Instance.gameObject.BroadcastMessage("OnLevelWasLoaded", SendMessageOptions.DontRequireReceiver);
	}
}
