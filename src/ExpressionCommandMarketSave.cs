/*
 * Saves leaderboard data and then achievement data when run with no arguments. Each template is
 * fetched separately on first use and cached. Other argument counts log an error.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Market save data
//-------------------------------------
public class ExpressionCommandMarketSave : ExpressionCommand
{
	private TemplateMarketLeaderboard mLeaderboard;
	private TemplateMarketAchievements mAchievements;

	public ExpressionCommandMarketSave ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 0:
				MarketSave();
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandMarketSave '{0}' has incorrect parameters", name));
				break;
		}
	}

	/// <summary>
	/// Each field is looked up only while it is null, so once found, a template is reused.
	/// </summary>
	public void MarketSave()
	{
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}

		if (mAchievements == null)
		{
			mAchievements = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
		}

		mLeaderboard.Save();
		mAchievements.Save();

	}
}
