/*
 * Sends a user id to the in-app analytics template, which is resolved once when the expression is
 * parsed. Exactly one argument, read as a string, is required. Otherwise an error is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ExpressionCommandInAnalyticsSendUserId : ExpressionCommand
{
	private TemplateInAnalytics mTemplate = null;

	public ExpressionCommandInAnalyticsSendUserId () 
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		// The template is assigned only here, so it must already exist when parsing runs.
		mTemplate =  TemplateRoot.Instance.FindTemplate<TemplateInAnalytics>();
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		if (input.Count() == 1)
		{
			SendUserID(input.ElementAt(0).ValueAsString);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandAppAnalyticsSendUserId '{0}' has incorrect parameters", name));
		}
	}

	public void SendUserID(string id)
	{
		mTemplate.LogUserId(id);
	}
}
