/*
 * Posts to Twitter through the social template resolved at parse time. One argument posts the
 * message as is. Two arguments put the second value's text in place of the marker "scorereplace".
 * Other counts log an error. A missing template makes the post do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandInSocialPostTwitter : ExpressionCommand 
{
	TemplateInSocial mTemplate = null;
	public ExpressionCommandInSocialPostTwitter () 
	{
	}
	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		mTemplate = TemplateRoot.Instance.FindTemplate<TemplateInSocial>();
	}
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		
		switch (input.Count ())
		{
		case 1:
			{
				Post(input.ElementAt(0).ValueAsString);
				break;
			}
		case 2:
			{
				Debug.Log("Param:"+input.ElementAt(1).Value);
				Post(input.ElementAt(0).ValueAsString, input.ElementAt(1).Value);
				break;
			}
		default:
			{
				Debug.LogError("ExpressionCommandInSocialPostTwitter has to have one parameter");
				break;
			}
		}
	}

	private void Post(string message)
	{
		if (mTemplate != null) 
		{
			mTemplate.PostTwitter (message);
		}
	}

	private void Post(string message, object score)
	{
		Debug.Log("param = "+score);
		if (mTemplate != null) 
		{
			// For example, "Got scorereplace!" with score 42 posts "Got 42!".
			mTemplate.PostTwitter (message.Replace("scorereplace",score.ToString()));
		}
	}
}
