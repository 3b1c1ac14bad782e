/*
 * Plays a sound template found by the name given as the single argument and keeps that template
 * for later calls. Any other argument count only logs an error.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtSoundPlay : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			PlaySound(input.ElementAt(0).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtSoundPlay '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void PlaySound(string playSoundName)
	{
		// The sound template is cached until a call names another one.
		if(mTemplateUtSound == null || mTemplateUtSound.name != playSoundName)
		{
			// The search reruns only when nothing is cached or the cached template has another
			// name. Alternating between two sounds therefore searches on every call.
			mTemplateUtSound = TemplateRoot.Instance.FindTemplate<TemplateUtSound>(playSoundName);
		}
		
		// A failed lookup stores null, so the next call repeats the search.
		if(mTemplateUtSound != null)
		{
			mTemplateUtSound.Play();
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtSoundPlay '{0}' can't find sound: {1}", name, playSoundName));
		}
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtSound mTemplateUtSound;
}
