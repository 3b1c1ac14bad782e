/*
 * Queues scores per leaderboard name and reports them through the market template's ServiceCenter
 * before showing one leaderboard or all of them. The ids come either from the tag's own attributes
 * or from field children collected in OnStart. Post only records a score. Save sends every queued
 * score but clears the queue only when signed in. Each Show variant calls Save, and authenticates
 * first when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateMarketLeaderboard : TemplateBase
{
	private TemplateMarket							mMarket;
	private Dictionary<string, TemplateMarket.Identity>		mIdentities		= new Dictionary<string, TemplateMarket.Identity>();
	private Dictionary<string, long>						mScores			= new Dictionary<string, long>();

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateMarketLeaderboard __________");

		TemplateMarket.Identity	identity	= new TemplateMarket.Identity();

		UTXmlParser.Attribute	gamecenter		= tag.FindAttribute("gamecenter");
		if(gamecenter != null)
			identity.GameCenter	= gamecenter.Value;

		UTXmlParser.Attribute	playmarket		= tag.FindAttribute("playmarket");
		if(playmarket != null)
			identity.PlayMarket	= playmarket.Value;

		// Stores the tag's own ids under the empty key. OnStart replaces the whole dictionary with
		// the field children when there are any, so this entry is kept only without them.
		mIdentities[string.Empty]	= identity;
		// Only the template is held here; its ServiceCenter is read later, when Show or Save runs.
		mMarket			= TemplateRoot.Instance.FindTemplate<TemplateMarket>();
	}

	// beg: Template implementation
	public override void OnStart()
	{
		// After this, "first" means the first collected field template, or the tag's own ids when
		// there is none, and the parameterless Show and Post rely on it.
		var identities		= TemplateMarket.CollectIdentities(this);
		if(identities.Any())
			mIdentities		= identities;
		foreach(var pair in mIdentities)
		{
			Debug.LogFormat("TemplateMarketLeaderboard.OnStart: {0},{1},{2}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter);
		}
	}
	// end: Template implementation

	public void Show()
	{
		if(mMarket.ServiceCenter.IsAuthenticated)
		{
			Save();
			// The first entry's PlayMarket id is used, so with a single board no name is needed.
			mMarket.ServiceCenter.ShowLeaderboard(mIdentities.First().Value.PlayMarket);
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

					mMarket.ServiceCenter.ShowLeaderboard(mIdentities.First().Value.PlayMarket);
				}
				else
				{
					Debug.Log("TemplateMarketLeaderboard.Show - Authentication is failed");
				}
			});
		}
		Debug.LogFormat("TemplateMarketLeaderboard.Show: {0},{1}", mIdentities.First().Value.PlayMarket, mIdentities.First().Value.GameCenter);
	}

	/// <summary>
	/// The name has to be a collected key, because the direct lookups, including the one in the
	/// final log, throw otherwise.
	/// </summary>
	public void Show(string name)
	{
		if(mMarket.ServiceCenter.IsAuthenticated)
		{
			Save();
			mMarket.ServiceCenter.ShowLeaderboard(mIdentities[name].PlayMarket);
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

					mMarket.ServiceCenter.ShowLeaderboard(mIdentities[name].PlayMarket);
				}
				else
				{
					Debug.Log("TemplateMarketLeaderboard.Show - Authentication is failed");
				}
			});
		}
		Debug.LogFormat("TemplateMarketLeaderboard.Show: {0},{1},{2}", name, mIdentities[name].PlayMarket, mIdentities[name].GameCenter);
	}

	public void ShowAll()
	{
		if(mMarket.ServiceCenter.IsAuthenticated)
		{
			Save();
			mMarket.ServiceCenter.ShowAllLeaderboards();
		}
		else
		{
			mMarket.ServiceCenter.Authenticate(delegate(bool success)
			{
				if(success)
				{
					if(Initializator.Instance != null)
					{
						SaveInApp42Template.GetData(Initializator.Instance.IdAndroidUser);
					}

					Save();
					mMarket.ServiceCenter.ShowAllLeaderboards();
				}
				else
				{
					Debug.Log("TemplateMarketLeaderboard.ShowAll - Authentication is failed");
				}
			});
		}
		Debug.Log	("TemplateMarketLeaderboard.ShowAll");
	}

	public void Post(long score)
	{
		// Without field children the first key is the empty string, so the score is queued under
		// the tag's own ids.
		mScores[mIdentities.First().Key] = score;
	}
	public void Post(string name, long score)
	{
		mScores[name] = score;
	}

	public void Save()
	{
		if(!mScores.Any())
			return;
		foreach(var pair in mScores)
		{
			// Example: after Post("weekly", 500), a Save while signed in reports 500 to the
			// "weekly" PlayMarket id and clears the queue. While signed out, the score stays
			// queued and the next Save reports it again.
			mMarket.ServiceCenter.ReportScore(mIdentities[pair.Key].PlayMarket, pair.Value);
			Debug.LogFormat("TemplateMarketLeaderboard.Save: {0},{1},{2},{3}", pair.Key, mIdentities[pair.Key].PlayMarket, mIdentities[pair.Key].GameCenter, pair.Value);
		}
		if(mMarket.ServiceCenter.IsAuthenticated)
			mScores.Clear();
	}
}
