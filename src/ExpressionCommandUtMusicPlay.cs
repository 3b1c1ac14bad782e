/*
 * Starts a music template found by the name given as the single argument and keeps the found
 * template for later calls. Any other argument count only logs an error.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtMusicPlay : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			PlayMusic(input.ElementAt(0).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtMusicPlay '{0}' has incorrect parameters", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void PlayMusic(string playMusicName)
	{
		// The music template is cached until a call names another one.
		if(mTemplateUtMusic == null || mTemplateUtMusic.name != playMusicName)
		{
			// The lookup reruns only when the cached template is missing or has a different name,
			// so repeated calls with one name search only once.
			mTemplateUtMusic = TemplateRoot.Instance.FindTemplate<TemplateUtMusic>(playMusicName);
		}
		
		// A failed lookup leaves the field null, so the next call searches again.
		if(mTemplateUtMusic != null)
		{
			mTemplateUtMusic.Play();
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtMusicPlay '{0}' can't find music: {1}", name, playMusicName));
		}
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtMusic mTemplateUtMusic;
}
