/*
 * Opens a leaderboard display through the market leaderboard template, which is cached after its
 * first lookup. No arguments show all boards, one argument shows the board named by its string
 * value, and other counts log an error.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Market leaderboard
//-------------------------------------
public class ExpressionCommandMarketShowLeaderboard : ExpressionCommand
{
	private TemplateMarketLeaderboard mLeaderboard;

	public ExpressionCommandMarketShowLeaderboard ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 0:
				MarketShowLeaderboard();
				break;
			case 1:
				MarketShowLeaderboard(input.First().ValueAsString);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandMarketShowLeaderboard '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void MarketShowLeaderboard()
	{
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}

		mLeaderboard.ShowAll();
	}

	public void MarketShowLeaderboard(string leaderboardid)
	{
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}

		mLeaderboard.Show(leaderboardid);
	}
}
