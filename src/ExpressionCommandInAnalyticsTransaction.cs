/*
 * Logs a transaction through the in-app analytics template from exactly three arguments: id,
 * amount and currency. Any other count logs an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ExpressionCommandInAnalyticsTransaction : ExpressionCommand
{
	private TemplateInAnalytics mTemplate = null;

	public ExpressionCommandInAnalyticsTransaction () 
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		// The template is set only during parsing, so it must be present in the template tree at
		// that point. Execution does not look it up again.
		mTemplate = TemplateRoot.Instance.FindTemplate<TemplateInAnalytics>();
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		if (input.Count() == 3)
		{
			// The amount is read as a float, so a price such as 0.99 keeps its fraction.
			AppAnalyticsTransaction(input.ElementAt(0).ValueAsString, (decimal)input.ElementAt(1).ValueAsFloat, input.ElementAt(2).ValueAsString);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandAppAnalyticsTransaction '{0}' has incorrect parameters", name));
		}
	}

	public void AppAnalyticsTransaction(string id, decimal amount, string currency)
	{
		mTemplate.LogTransaction(id, amount, currency);
	}
}
