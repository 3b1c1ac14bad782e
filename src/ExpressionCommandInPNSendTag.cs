/*
 * Sends a push-notification tag built from exactly two string arguments, name and value. The push
 * template is looked up once when the expression is parsed, and an error is logged if it is
 * missing. Any other argument count logs an error and sends nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandInPNSendTag : ExpressionCommand
{
	private TemplateInPushNotification mInPushNotification = null;
	public ExpressionCommandInPNSendTag () 
	{
	}
	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		mInPushNotification = TemplateRoot.Instance.FindTemplate<TemplateInPushNotification>();
		if (mInPushNotification == null) 
		{
			Debug.LogError("Please add TemplateInPushNotification to your <config>.xml file");
		}
	}
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		if (input.Count() != 2) 
		{
			Debug.LogError("ExpressionCommandInPNSendNotification has wrong number of parameters ");
			return;
		}
		SendTag(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
	}
		
	private void SendTag(string tagName, string tagValue)
	{
		mInPushNotification.SendTag (tagName, tagValue);
	}
}
