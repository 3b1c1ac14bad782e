/*
 * Opens a URL given as the single argument. If the text names a TemplateUtUrl template, that
 * template shows its own browser; otherwise the text itself is handed to Application.OpenURL.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtBrowserShow : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		// With no arguments nothing happens and nothing is logged.
		if(input.Any())
		{
			string urlName = input.First().ValueAsString;
			TemplateUtUrl templateUtUrl = TemplateRoot.Instance.FindTemplate<TemplateUtUrl>(urlName);
			if(templateUtUrl != null)
			{
				mUrl = templateUtUrl;
			}
			else
			{
				mUrl = urlName;
			}

			// mUrl is reassigned on every call, so this type check reflects only the current
			// argument.
			if(mUrl is string)
			{
				Application.OpenURL((string)mUrl);
			}
			else
			if(mUrl is TemplateUtUrl)
			{
				(mUrl as TemplateUtUrl).ShowBrowser();
			}
		}
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private object mUrl;
}
