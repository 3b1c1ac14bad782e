/*
 * Records a purchase from exactly three arguments: product id, price and currency name. It prefers
 * the Unity analytics template, falls back to the general analytics template, and logs an error
 * when neither instance exists. Any other argument count only logs an error.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Analytics Buy
//-------------------------------------
public class ExpressionCommandAnalyticsBuy : ExpressionCommand
{
	public ExpressionCommandAnalyticsBuy()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
			case 3:
				// The price is read as a float and converted to decimal.
				AnalyticsBuy(input.ElementAt(0).ValueAsString, (decimal)input.ElementAt(1).ValueAsFloat, input.ElementAt(2).ValueAsString);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandAnalyticsBuy '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void AnalyticsBuy(string productId, decimal price, string currencyName)
	{
		if (TemplateAnalyticsUnity.Instance != null)
		{
			TemplateAnalyticsUnity.Instance.Buy(productId, price, currencyName);
		}
		else
		if (TemplateAnalytics.Instance != null)
		{
			// This fallback takes an integer, so the cast truncates toward zero: 4.99 is sent as
			// 4.
			TemplateAnalytics.Instance.Log(productId, currencyName, (int)price);
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("ExpressionCommandAnalyticsBuy - please define 'TemplateAnalyticsUnity' in Templates Configuration file");
		}
	}
}
