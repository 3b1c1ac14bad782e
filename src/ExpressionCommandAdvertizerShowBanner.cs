/*
 * Shows a banner through the advertiser template when it is run with no arguments. Any other
 * argument count logs an error. The template is looked up from the root on first use and kept.
 * While it is not found, each run logs an error and searches again.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Show Banner
//-------------------------------------
public class ExpressionCommandAdvertizerShowBanner : ExpressionCommand
{
	private TemplateAdvertiserInitialize mAdvertiserInitialize;

	public ExpressionCommandAdvertizerShowBanner()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
			case 0:
				AdvertizerShowBanner();
				break;
			default:
				UnityEngine.Debug.LogErrorFormat("ExpressionCommandAdvertizerShowBanner - '{0}' has incorrect parameters", name);
				break;
		}
	}

	public void AdvertizerShowBanner()
	{
		// The search runs again on each call for as long as the field is null.
		if (mAdvertiserInitialize == null)
		{
			mAdvertiserInitialize = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserInitialize>();
		}

		if (mAdvertiserInitialize != null)
		{
			mAdvertiserInitialize.ShowBanner();
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("ExpressionCommandAdvertizerShowBanner - please define 'TemplateAdvertiserInitialize' in Templates Configuration file");
		}
	}
}
