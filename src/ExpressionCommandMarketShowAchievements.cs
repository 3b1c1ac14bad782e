/*
 * Opens the achievements display through the market achievements template when run with no
 * arguments, and logs an error for any other count. The template is fetched from the root on first
 * use and then reused.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Market achievements
//-------------------------------------
public class ExpressionCommandMarketShowAchievements : ExpressionCommand
{
	private TemplateMarketAchievements mAchievements;

	public ExpressionCommandMarketShowAchievements ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 0:
				MarketShowAchievements();
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandMarketShowAchievements '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void MarketShowAchievements()
	{
		if (mAchievements == null)
		{
			mAchievements = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
		}

		mAchievements.Show();
	}
}
