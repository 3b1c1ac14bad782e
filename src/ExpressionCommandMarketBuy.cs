/*
 * Buys the single named product through the market template, which is looked up on first use and
 * kept. Any other argument count logs an error.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Market Buy
//-------------------------------------
public class ExpressionCommandMarketBuy : ExpressionCommand
{
	private TemplateMarket mMarket;

	public ExpressionCommandMarketBuy ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 1:
				MarketBuy(input.First().ValueAsString);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandMarketBuy '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void MarketBuy(string name)
	{
		// The lookup runs only while nothing is cached.
		if (mMarket == null)
		{
			mMarket = TemplateRoot.Instance.FindTemplate<TemplateMarket>();
		}

		mMarket.Buy(name);
	}
}
