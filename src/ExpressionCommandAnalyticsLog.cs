/*
 * Logs an analytics value from exactly three arguments: category, parameter and raw value. The
 * Unity analytics template takes the value as given. The general analytics template is used only
 * when the first is absent, and it only accepts integers, so the value is converted first. An
 * error is logged when neither template exists or the argument count is not three.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Analytics Log
//-------------------------------------
public class ExpressionCommandAnalyticsLog : ExpressionCommand
{
	public ExpressionCommandAnalyticsLog()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
			case 3:
				// The third argument is passed untyped, so its runtime type picks the branch
				// below.
				AnalyticsLog(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString, input.ElementAt(2).Value);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandAnalyticsLog '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void AnalyticsLog(string category, string parameter, object value)
	{
		if (TemplateAnalyticsUnity.Instance != null)
		{
			TemplateAnalyticsUnity.Instance.Log(category, parameter, value);
		}
		else
		if (TemplateAnalytics.Instance != null)
		{
			// An int is passed as is, a float is rounded (2.6 becomes 3), and a bool becomes 1 or
			// 0. Any other type, such as a string or double, reaches the error branch.
			if (value is int)
			{
				TemplateAnalytics.Instance.Log(category, parameter, (int)value);
			}
			else
			if (value is float)
			{
				TemplateAnalytics.Instance.Log(category, parameter, UnityEngine.Mathf.RoundToInt((float)value));
			}
			else
			if (value is bool)
			{
				TemplateAnalytics.Instance.Log(category, parameter, (bool)value ? 1 : 0);
			}
			else
			{
				UnityEngine.Debug.LogErrorFormat("ExpressionCommandAnalyticsLog - incorect value: category={0}, action={1}, value={2};", category, parameter, value);
			}
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("ExpressionCommandAnalyticsLog - please define 'TemplateAnalyticsUnity' in Templates Configuration file");
		}
	}
}
