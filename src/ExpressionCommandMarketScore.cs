/*
 * Posts a score to the market leaderboard template, which is cached after its first lookup. With
 * one argument, the integer goes to the default board. With two, the first argument names the
 * board and the last is the score. Other counts log an error.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Market score
//-------------------------------------
public class ExpressionCommandMarketScore : ExpressionCommand
{
	private TemplateMarketLeaderboard mLeaderboard;

	public ExpressionCommandMarketScore ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 1:
				// The integer value is widened to long for the post.
				MarketScore(input.First().ValueAsInteger);
				break;
			case 2:
				MarketScore(input.First().ValueAsString, input.Last().ValueAsInteger);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandMarketScore '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void MarketScore(long score)
	{
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}

		mLeaderboard.Post(score);
	}

	public void MarketScore(string leaderboardId, long score)
	{
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}

		mLeaderboard.Post(leaderboardId, score);
	}
}
