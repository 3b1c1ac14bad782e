/*
 * Stops a music template when run with no arguments. The template is found without a name through
 * the typed FindTemplate overload. It is kept after the first successful lookup, so later calls
 * stop that same template.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtMusicStop : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 0:
			StopMusic();
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtMusicPlay '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void StopMusic()
	{
		if(mTemplateUtMusic == null)
		{
			// The search runs only while nothing is cached. Until a music template exists, every
			// call repeats the search and logs an error.
			mTemplateUtMusic = TemplateRoot.Instance.FindTemplate<TemplateUtMusic>();
		}
		
		if(mTemplateUtMusic != null)
		{
			mTemplateUtMusic.Stop();
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtMusicPlay '{0}' can't find any music.", name));
		}
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtMusic mTemplateUtMusic;
}
