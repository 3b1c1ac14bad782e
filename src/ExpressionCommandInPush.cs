/*
 * Sends a push notification through the push template, which is resolved at parse time with an
 * error logged if it is absent. One argument sends at once. Two arguments add a delay read as a
 * float. Other counts log an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandInPush : ExpressionCommand
{
	private TemplateInPushNotification mInPushNotification = null;
	public ExpressionCommandInPush () 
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
		switch (input.Count ()) 
		{
		case 1:
			// The text comes from the parameter's own ToString rather than from ValueAsString.
			SendNotification(input.ElementAt(0).ToString());
			break;
		case 2:
			SendNotification(input.ElementAt(0).ToString(), input.ElementAt(1).ValueAsFloat);
			break;
		default:
			Debug.LogError("ExpressionCommandInPNSendNotification has wrong number of parameters ");
			break;
		}

	}
	private void SendNotification(string text)
	{
		mInPushNotification.PushNotification (text);
	}
	private void SendNotification(string text, float delay)
	{
		mInPushNotification.PushNotification (text, delay);
	}
}
