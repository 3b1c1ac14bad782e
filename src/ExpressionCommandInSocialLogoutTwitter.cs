/*
 * Logs out of Twitter through the social template found when parsing. Any argument logs an error
 * instead, and a missing template makes the command do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandInSocialLogoutTwitter : ExpressionCommand 
{
	TemplateInSocial mTemplate = null;
	public ExpressionCommandInSocialLogoutTwitter () 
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
			Debug.LogError("ExpressionCommandInSocialLogoutTwitter has to have zero parameters");
			return;
		}
		Logout();
	}
	private void Logout()
	{
		if (mTemplate != null) 
		{
			mTemplate.LogoutTwitter();
		}
	}
}
