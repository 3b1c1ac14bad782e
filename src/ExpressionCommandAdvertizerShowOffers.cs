/*
 * Shows offers through the advertiser template when it is run with no arguments, and logs an error
 * for any other argument count. The template is fetched from the root on first use and cached.
 * While it is not found, each run logs an error and repeats the search.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Show offers
//-------------------------------------
public class ExpressionCommandAdvertizerShowOffers : ExpressionCommand
{
	private TemplateAdvertiserInitialize mAdvertiserInitialize;

	public ExpressionCommandAdvertizerShowOffers()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 0:
				AdvertizerShowOffers();
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandAdvertizerShowOffers '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void AdvertizerShowOffers()
	{
        // The lookup is repeated on each call until a template has been found.
        if (mAdvertiserInitialize == null)
        {
			mAdvertiserInitialize = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserInitialize>();
        }

		if (mAdvertiserInitialize != null)
		{
			mAdvertiserInitialize.ShowOffers();
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("ExpressionCommandAdvertizerShowOffers - please define 'TemplateAdvertiserInitialize' in Templates Configuration file");
		}
	}
}
