/*
 * Shares text through the share template, which is resolved at parse time. The number of arguments
 * selects the form. With none, the default share is used. With one, the text is shared as given.
 * With two or three, the integers replace PARAMETER0 and PARAMETER1 in the text. With four, the
 * share is a fixed score sentence with hashtags. Counts above four log an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ExpressionCommandInShare : ExpressionCommand 
{
	TemplateInShare mInShare = null;
	public ExpressionCommandInShare () 
	{

	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		mInShare = TemplateRoot.Instance.FindTemplate<TemplateInShare>();
		if (mInShare == null) 
		{
			Debug.LogError("ExpressionCommandInShare  need to setup in config");
		}
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch(input.Count())
		{
			case 0:
			{
				Share();
				break;
			}
			case 1:
			{
				Share(input.ElementAt(0).ValueAsString);
				break;
			}
			case 2:
			{
				Share(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsInteger);
				break;
			}
			case 3:
			{
				Share(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsInteger, input.ElementAt(2).ValueAsInteger);
				break;
			}
			case 4:
			{
				Share(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString, input.ElementAt(2).ValueAsInteger, input.ElementAt(3).ValueAsInteger);
				break;
			}
			default:
			{
				Debug.LogError("ExpressionCommandInShare has to have 0 or 1 parameter");
				break;
			}
		}
	}

	private void Share()
	{
		mInShare.AndroidShare();
	}
	private void Share(string text)
	{
		mInShare.AndroidShare(text);
	}

	private void Share(string text, int param)
	{
		// Replaces every occurrence, e.g. "Got PARAMETER0" with 7 gives "Got 7".
		text = text.Replace("PARAMETER0",param.ToString());
		mInShare.AndroidShare(text);
	}

	private void Share(string text, int param, int param2)
	{
		// PARAMETER0 is replaced before PARAMETER1.
		text = text.Replace("PARAMETER0",param.ToString());
		text = text.Replace("PARAMETER1",param2.ToString());
		mInShare.AndroidShare(text);
	}

	private void Share(string hashtags, string text, int param, int param2)
	{
		text = text.Replace("PARAMETER0",param.ToString());
		text = text.Replace("PARAMETER1",param2.ToString());
		mInShare.AndroidShare("I scored "+param.ToString() +" in "+hashtags+". Can you do better? "+text);
	}
}
