/*
 * Starts a Twitter login through the social template, which is resolved at parse time. Any
 * argument makes it log an error instead. If the template was not found, nothing happens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandInSocialLoginTwitter : ExpressionCommand 
{
	TemplateInSocial mTemplate = null;
	public ExpressionCommandInSocialLoginTwitter () 
	{

	}
	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		mTemplate = TemplateRoot.Instance.FindTemplate<TemplateInSocial>();
	}
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		if (input.Count() > 0) 
		{
			Debug.LogError("ExpressionCommandInSocialLoginTwitter has to have zero parameters");
			return;
		}
		Login();
	}
	private void Login()
	{
		if (mTemplate != null) 
		{
			mTemplate.LoginTwitter();
		}
	}
}
