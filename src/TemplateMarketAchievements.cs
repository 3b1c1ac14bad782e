/*
 * Queues achievement progress by name and reports it through the market template's ServiceCenter,
 * then shows the achievement list once signed in. Names map to PlayMarket ids that OnStart
 * collects from field children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateMarketAchievements : TemplateBase
{
	private TemplateMarket							mMarket;
	private Dictionary<string, TemplateMarket.Identity>		mIdentities		= new Dictionary<string, TemplateMarket.Identity>();
	private Dictionary<string, float>						mProgress		= new Dictionary<string, float>();

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		mMarket			= TemplateRoot.Instance.FindTemplate<TemplateMarket>();
	}

	// beg: Template implementation
	public override void OnStart()
	{
		Debug.Log("IT IS START OF TemplateMarketAchievements __________");

		mIdentities		= TemplateMarket.CollectIdentities(this);
		foreach(var pair in mIdentities)
		{
			Debug.LogFormat("TemplateMarketLeaderboard.OnStart: {0},{1},{2}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter);
		}
	}
	// end: Template implementation

	public void Show()
	{
		// When signed out, authentication runs first, and the queued progress is reported from its
		// callback.
		if(mMarket.ServiceCenter.IsAuthenticated)
		{
			Save();
			mMarket.ServiceCenter.ShowAllAchievements();
		}
		else
		{
			mMarket.ServiceCenter.Authenticate(delegate(bool success)
			{
				if(success)
				{
					Save();

					if(Initializator.Instance != null)
					{
						SaveInApp42Template.GetData(Initializator.Instance.IdAndroidUser);
					}

					mMarket.ServiceCenter.ShowAllAchievements();
				}
				else
				{
					Debug.Log("TemplateMarketAchievements.Show - Authentication is failed");
				}
			});
		}
		Debug.Log("TemplateMarketAchievements.Show");
	}

	public void Report(string name, float progress)
	{
		// A later report for the same name replaces the value still waiting in the queue.
		mProgress[name] = progress;
		Save();
	}

	public void Save()
	{
		if(!mProgress.Any())
			return;
		foreach(var pair in mProgress)
			mMarket.ServiceCenter.ReportAchievement(mIdentities[pair.Key].PlayMarket, pair.Value);
		
		// While signed out, progress stays queued and is sent again on the next Save.
		if(mMarket.ServiceCenter.IsAuthenticated)
			mProgress.Clear();
	}
}
