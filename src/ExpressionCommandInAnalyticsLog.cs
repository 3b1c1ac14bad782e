/*
 * Logs an in-app analytics event. The analytics template is fetched once when the expression is
 * parsed. One argument logs the event by id, two arguments add an integer count, and any other
 * count logs an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ExpressionCommandInAnalyticsLog : ExpressionCommand
{
	private TemplateInAnalytics mTemplate = null;

	public ExpressionCommandInAnalyticsLog () 
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		mTemplate =  TemplateRoot.Instance.FindTemplate<TemplateInAnalytics>();
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		Debug.Log("Log");
		if (input.Count() == 1)
		{
			LogEvent(input.ElementAt(0).ValueAsString);
		}
		else
		if (input.Count() == 2)
		{
			LogEvent(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsInteger);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandAppAnalyticsLog '{0}' has incorrect parameters", name));
		}
	}

	public void LogEvent(string eventId)
	{
		mTemplate.LogEvent(eventId);
	}

	public void LogEvent(string eventId, int count)
	{
		// The second argument is sent under the key "count", e.g. ("level_done", 3) sends {count:
		// 3}.
		mTemplate.LogEvent(eventId, new Dictionary<string, object>{{"count", count}} );
	}
}
