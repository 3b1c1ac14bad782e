/*
 * Sends one-time milestone analytics events and a few per-round counts through an analytics
 * template. Init must run once templates exist: it looks up the session, ads and notifier
 * templates, reloads the milestone tables from PlayerPrefs so already-fired entries stay marked,
 * subscribes to the score, game-session, crown and lose events, and raises the game-session count.
 * Each milestone table fires an entry once its threshold is strictly below the current value,
 * flags the entry as taken and saves the whole table again. Each purchase outcome is logged at
 * most once, tracked by a bool saved in PlayerPrefs.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class AnaliticsController : MimelixMonoBehaviour 
{
	public static AnaliticsController Instance;
	private const string ADS_DATA_KEY = "ADS.Data";
	#region Key Strings
	private const string KEY_SHARING_INFO = "KeySharing";
	private const string KEY_TO_SCORE_EVENT = "ScoreEvent";
	private const string KEY_TO_GAME_EVENT = "GameEvent";
	private const string KEY_TO_GAMEPLAY_EVENT = "GamePlayEvent";
	private const string EVENT_TIME = "GameTime";
	
	private const string KEY_BOUGHT_CANCEL = "KEY_BOUGHT_CANCEL";
	private const string KEY_BOUGHT_NO_INTERNET = "KEY_BOUGHT_NO_INTERNET";
	private const string KEY_BOUGHT_SUCCESS = "KEY_BOUGHT_SUCCESS";
	private const string KEY_BOUGHT_NO_RESPONCE = "KEY_BOUGHT_NO_RESPONCE";
	#endregion 

	#region URL Strings
	public string URLParameterGameSession = "Parameter.GamePlay.GameSession";
	public string URLParameterGamePlaySession = "Parameter.GamePlay.GamePlaySession";
	public string URLNotifireShareResultEvent = "ShareResultEvent";
	public string URLNotifierAds = "ShowAd";
	public string URLAdsShown = "Parameter.Ads.Shown";
	#endregion

	#region Multy Event
	[Header("MultiEvent")]
	public string CrownEventName = "CrownsTake" ;
	public string ComboEventName = "CombosTake";
	public string MaxCombEventName = "MaxComboTake";
	#endregion
	public PlayerScoreData[] ScoreEvent;
	public GameSessionData[] GameSessionEvent;
	public GamePlaySessionData[] GamePlaySessionEvent;
	public AdsData[] AdsDataEvent;

	public int CrownsInGamePlaySession;
	public int CombosInGamePlaySession;
	public int MaxComboInGamePlaySession;
	/// <summary>
	/// Session-length thresholds in seconds. SendTimeOfSession logs one event for each threshold
	/// the time exceeds, so 130 s logs 60 and 120.
	/// </summary>
	public float[] TimeInSecondsInRound = {60f,   //Minute
		120f,  // 2 minute
		300f,  // 5 minute
		600f,  // 10 minute
		900f,  // 15 minute
		1500f,  // 25 minute
		2400f,  // 40 minute
		3600f  // Hour
	};

	[HideInInspector]
	public TemplateUtParameter GamePlaySession;
	[HideInInspector]
	public TemplateUtParameter GameSession;
	[HideInInspector]
	public TemplateUtParameter AdsShown;
	[HideInInspector]
	public TemplateUtNotifier ShareResultEvent;
	[HideInInspector]
	public TemplateUtNotifier AdsNotifier;
	[HideInInspector]
	public TemplateInAnalytics AnaliticsTemplate;

	/// <summary>
	/// Game-session count as read in InitTemplates. Init writes this plus one, so each Init raises
	/// the stored count by one.
	/// </summary>
	private int gameSession;
	/// <summary>
	/// Local play-session counter seeded from the parameter in InitTemplates. PlaySession
	/// pre-increments it and then writes it back.
	/// </summary>
	private int gamePlaySession;
	private string saveStringScore;
	private string saveStringGameSession;
	private string saveStringGamePlaySession;
	private string saveStringAds;
	
	private bool IsPlayerShare;
	private string playerShareSave;



	#region Purchase bool info

	#region Event Name
	private string PurchaseSuccessName = "PurchaseSuccess";
	private string PurchaseCancelName = "PurchaseCancel";
	private string PurchaseNoInternetName = "PurchaseNoInternet";
	private string PurchaseNoResponceName = "PurchaseNoResponce";
	#endregion

	/// <summary>
	/// Suffix added to every purchase event name, so a success is logged as PurchaseSuccessTest.
	/// </summary>
	private string PlusTextForPurchase = "Test";
	private string PurchaseSuccessEventName;
	private string PurchaseCancelEventName;
	private string PurchaseNoInternetEventName;
	private string PurchaseNoResponceEventName;
	
	/// <summary>
	/// Per-outcome flags. Each is reloaded from PlayerPrefs before use, so an outcome already
	/// logged is not sent again in a later run.
	/// </summary>
	private bool boughtCancel;
	private bool boughtNoInternet;
	private bool boughtSuccess;
	private bool boughtNoResponce;
	#endregion

	/// <summary>
	/// Adds one to the play-session count and stores it, so each call in a run counts.
	/// </summary>
	public void PlaySession() 
	{
	 	// Because of the pre-increment, a loaded 0 becomes 1 on the first call. The milestone
	 	// check then runs against that new value.
	 	GamePlaySession.Value = ++gamePlaySession;
		OnChangeGamePlaySessionData();
	}
	/// <summary>
	/// Must be called before the event methods, because InitTemplates sets AnaliticsTemplate and
	/// the session parameters they read. A saved table replaces the inspector-set array only when a
	/// non-empty string was stored, so a first run uses the inspector values.
	/// </summary>
	public void Init()
	{
		InitTemplates();

		saveStringScore = PlayerPrefs.GetString(KEY_TO_SCORE_EVENT);
		if (saveStringScore!=null && saveStringScore!=string.Empty)
		{
			ScoreEvent = Lib.DeserializeString<PlayerScoreData[]>(saveStringScore);
		}
		saveStringGameSession = PlayerPrefs.GetString(KEY_TO_GAME_EVENT);
		if (saveStringGameSession!=null && saveStringGameSession!=string.Empty)
		{
			GameSessionEvent= Lib.DeserializeString<GameSessionData[]>(saveStringGameSession);
		}
		saveStringGamePlaySession = PlayerPrefs.GetString(KEY_TO_GAMEPLAY_EVENT);
		if ( saveStringGamePlaySession!=null && saveStringGamePlaySession!=string.Empty)
		{
			GamePlaySessionEvent = Lib.DeserializeString<GamePlaySessionData[]>(saveStringGamePlaySession);
		}
		saveStringAds = PlayerPrefs.GetString(ADS_DATA_KEY);
		if ( saveStringAds!=null && saveStringAds!=string.Empty)
		{
			AdsDataEvent = Lib.DeserializeString<AdsData[]>(saveStringAds);
		}

		GUIWrapper.Instance.ParameterScore.OnChange+=OnChangeScore;
		GameSession.OnChange+=OnChangeGameSession;
		LevelGenerator.Instance.OnLoose+=Loosing;
		GUIWrapper.Instance.ParameterCrowns.OnChange+=CrownEventTake;

		// Set after subscribing, so the change handler sees this launch's count. A stored 4
		// becomes 5, and entries whose CountOfSession is below 5 qualify.
		GameSession.Value = gameSession + 1;
	}
	/// <summary>
	/// Reads the saved flag first and skips the event when it is set. Otherwise it logs the event
	/// with a count of 1 and saves the flag as true. The three methods below follow the same
	/// pattern with their own key and name.
	/// </summary>
	public void EventOfBoughtSuccess()
	{
		string save = PlayerPrefs.GetString(KEY_BOUGHT_SUCCESS);
		if (save!=null && save!=string.Empty)
		{
			boughtSuccess = Lib.DeserializeString<bool>(save);
		}

		if (boughtSuccess) return;
		PurchaseSuccessEventName = PurchaseSuccessName + PlusTextForPurchase;
		AnaliticsTemplate.LogEvent(PurchaseSuccessEventName,new Dictionary<String, object>{{PurchaseSuccessName,1}});
		boughtSuccess = true;
		PlayerPrefs.SetString(KEY_BOUGHT_SUCCESS,Lib.SerializeToString(boughtSuccess));
	}
	/// <summary>
	/// LoadWindowController calls this when its window closes without success, including when its
	/// timer runs out.
	/// </summary>
	public void EventOfBoughtFailed()
	{
		string save = PlayerPrefs.GetString(KEY_BOUGHT_CANCEL);
		if (save!=null && save!=string.Empty)
		{
			boughtCancel = Lib.DeserializeString<bool>(save);
		}

		if (boughtCancel) return;
		PurchaseCancelEventName = PurchaseCancelName + PlusTextForPurchase;
		AnaliticsTemplate.LogEvent(PurchaseCancelEventName,new Dictionary<String, object>{{PurchaseCancelName,1}});
		boughtCancel = true;
		PlayerPrefs.SetString(KEY_BOUGHT_CANCEL,Lib.SerializeToString(boughtCancel));
	}
	public void EventOfBoughtDoesNotResponse()
	{
		string save = PlayerPrefs.GetString(KEY_BOUGHT_NO_RESPONCE);
		if (save!=null && save!=string.Empty)
		{
			boughtNoResponce = Lib.DeserializeString<bool>(save);
		}
		
		if (boughtNoResponce) return;
		PurchaseNoResponceEventName = PurchaseNoResponceName + PlusTextForPurchase;
		AnaliticsTemplate.LogEvent(PurchaseNoResponceEventName,new Dictionary<String, object>{{PurchaseNoResponceName,1}});
		boughtNoResponce = true;
		PlayerPrefs.SetString(KEY_BOUGHT_NO_RESPONCE,Lib.SerializeToString(boughtNoResponce));
	}
	public void EventOfBoughtNoInternetConnection()
	{
		string save = PlayerPrefs.GetString(KEY_BOUGHT_NO_INTERNET);
		if (save!=null && save!=string.Empty)
		{
			boughtNoInternet = Lib.DeserializeString<bool>(save);
		}
		
		if (boughtNoInternet) return;
		PurchaseNoInternetEventName = PurchaseNoInternetName + PlusTextForPurchase;
		AnaliticsTemplate.LogEvent(PurchaseNoInternetEventName,new Dictionary<String, object>{{PurchaseNoInternetName,1}});
		boughtNoInternet = true;
		PlayerPrefs.SetString(KEY_BOUGHT_NO_INTERNET,Lib.SerializeToString(boughtNoInternet));
	}

	/// <summary>
	/// Reports whatever value callers have left in CombosInGamePlaySession; Loosing resets it to 0.
	/// </summary>
	public void ComboEventTake()
	{
		AnaliticsTemplate.LogEvent(ComboEventName,new Dictionary<String, object>{{"Combo",CombosInGamePlaySession}});
	}
	public void MaxComboEventTake()
	{
		AnaliticsTemplate.LogEvent(MaxCombEventName,new Dictionary<String, object>{{"MaxCombo",MaxComboInGamePlaySession}});
	}
	/// <summary>
	/// Logs one GameTime event for each threshold the time strictly exceeds. Exactly 60 logs
	/// nothing, and 4000 logs all eight default thresholds.
	/// </summary>
	public void SendTimeOfSession(float time)
	{
		for (int i = 0; i< TimeInSecondsInRound.Length;i++)
		{
			if (time > TimeInSecondsInRound[i])
			{
				AnaliticsTemplate.LogEvent(EVENT_TIME, new Dictionary<String, object>{{"key",TimeInSecondsInRound[i]}});
			}
		}

	}
	/// <summary>
	/// Share notifier handler. The first share logs the play-session count reached so far, and the
	/// saved flag then stops any repeat.
	/// </summary>
	private void CountOfGamePlaySessionBeforeShare(IParameter par)
	{
		playerShareSave = PlayerPrefs.GetString(KEY_SHARING_INFO);
		if (playerShareSave!=null && playerShareSave!=string.Empty)
		{
			IsPlayerShare = Lib.DeserializeString<bool>(playerShareSave);
		}
		if (!IsPlayerShare)
		{
			AnaliticsTemplate.LogEvent("SessionBeforePlayerShare", new Dictionary<String, object>{{"count",GamePlaySession.ValueAsInteger}});
			IsPlayerShare = true;
			PlayerPrefs.SetString(KEY_SHARING_INFO,Lib.SerializeToString(IsPlayerShare));
		}
	}
	private void OnChangeScore(IParameter par)
	{
		// Does nothing when no table was configured or loaded.
		if (ScoreEvent == null || ScoreEvent.Length <=0) return;
		int currentVal = GUIWrapper.Instance.ParameterScore.ValueAsInteger;	
		
		for (int i = 0; i < ScoreEvent.Length; i++) 
		{
			// The threshold is strict, so a Score of 100 fires once the score reaches 101. Several
			// entries can fire on one change, and the whole array is serialized and saved after
			// each one.
			if ((ScoreEvent[i].Score < currentVal && !ScoreEvent[i].IsTaken) ) 
			{
				AnaliticsTemplate.LogEvent(ScoreEvent[i].EventName);
				ScoreEvent[i].IsTaken = true;
				saveStringScore = Lib.SerializeToString(ScoreEvent);
				PlayerPrefs.SetString(KEY_TO_SCORE_EVENT,saveStringScore);
			}		
		}
	}	
	/// <summary>
	/// Same strict check against the game-session count that Init raises.
	/// </summary>
	private void OnChangeGameSession(IParameter par)
	{
		if (GameSessionEvent == null || GameSessionEvent.Length <=0) return;
		int currentVal = GameSession.ValueAsInteger;	

		for (int i = 0; i < GameSessionEvent.Length; i++) 
		{
			if ((GameSessionEvent[i].CountOfSession < currentVal && !GameSessionEvent[i].IsTaken) ) 
			{
				AnaliticsTemplate.LogEvent(GameSessionEvent[i].EventName);
				GameSessionEvent[i].IsTaken = true;
				saveStringGameSession = Lib.SerializeToString(GameSessionEvent);
				PlayerPrefs.SetString(KEY_TO_GAME_EVENT,saveStringGameSession);
			}		
		}
	}
	/// <summary>
	/// Play-session milestone check in the handler form. The parameter argument is not read; the
	/// value comes from GamePlaySession.
	/// </summary>
	private void OnChangeGamePlaySessionData(IParameter par)
	{
		if (GamePlaySessionEvent == null || GamePlaySessionEvent.Length <=0) return;
		int currentVal = GamePlaySession.ValueAsInteger;	
		
		for (int i = 0; i < GamePlaySessionEvent.Length; i++) 
		{
			if ((GamePlaySessionEvent[i].CountOfSession < currentVal && !GamePlaySessionEvent[i].IsTaken) ) 
			{
				AnaliticsTemplate.LogEvent(GamePlaySessionEvent[i].EventName);
				GamePlaySessionEvent[i].IsTaken = true;
				saveStringGamePlaySession = Lib.SerializeToString(GamePlaySessionEvent);
				PlayerPrefs.SetString(KEY_TO_GAMEPLAY_EVENT,saveStringGamePlaySession);
			}		
		}
	}
	/// <summary>
	/// Variant called by PlaySession. It uses the same strict threshold: an entry with
	/// CountOfSession 2 fires when the count becomes 3.
	/// </summary>
	private void OnChangeGamePlaySessionData()
	{
		if (GamePlaySessionEvent == null || GamePlaySessionEvent.Length <=0) return;
		int currentVal = GamePlaySession.ValueAsInteger;	
		
		for (int i = 0; i < GamePlaySessionEvent.Length; i++) 
		{
			if ((GamePlaySessionEvent[i].CountOfSession <GamePlaySession.ValueAsInteger && !GamePlaySessionEvent[i].IsTaken) ) 
			{
				AnaliticsTemplate.LogEvent(GamePlaySessionEvent[i].EventName);
				GamePlaySessionEvent[i].IsTaken = true;
				saveStringGamePlaySession = Lib.SerializeToString(GamePlaySessionEvent);
				PlayerPrefs.SetString(KEY_TO_GAMEPLAY_EVENT,saveStringGamePlaySession);
			}		
		}
	}


	/// <summary>
	/// Lose handler. It zeroes the per-round counters so the next round's combo, crown and
	/// max-combo reports start from 0.
	/// </summary>
	private void Loosing()
	{
		CombosInGamePlaySession = 0;
		CrownsInGamePlaySession = 0;
		MaxComboInGamePlaySession = 0;
	}

	/// <summary>
	/// Logs the crown counter as it stands when the crowns parameter changes; the changed
	/// parameter's own value is not used.
	/// </summary>
	private void CrownEventTake(IParameter par)
	{
		AnaliticsTemplate.LogEvent(CrownEventName,new Dictionary<String, object>{{"Crown",CrownsInGamePlaySession}});
	}

	/// <summary>
	/// Resolves templates by their URL strings and seeds the local counters, so Init relies on this
	/// running first. The share and ad notifier handlers are attached here.
	/// </summary>
	private void InitTemplates()
	{
		GameSession = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParameterGameSession);
		gameSession = GameSession.ValueAsInteger;
		GamePlaySession = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParameterGamePlaySession);
		gamePlaySession = GamePlaySession.ValueAsInteger;
		AdsShown = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLAdsShown);
		ShareResultEvent = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(URLNotifireShareResultEvent);
		ShareResultEvent.OnNotify+=CountOfGamePlaySessionBeforeShare;


		AnaliticsTemplate = TemplateRoot.Instance.FindTemplate<TemplateInAnalytics>();
		AdsNotifier = TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(URLNotifierAds);
		AdsNotifier.OnNotify+=OnAdNotify;
	}
	/// <summary>
	/// Fires ads milestones from the AdsShown parameter on each ad notification. An entry with
	/// AdsShown 3 fires once the counter read here is 4 or more.
	/// </summary>
	private void OnAdNotify(IParameter parameter)
	{
		if (AdsDataEvent == null || AdsDataEvent.Length <=0) return;
		int currentVal = AdsShown.ValueAsInteger;	
		
		for (int i = 0; i < AdsDataEvent.Length; i++) 
		{
			if ((AdsDataEvent[i].AdsShown < currentVal && !AdsDataEvent[i].IsTaken) ) 
			{
				AnaliticsTemplate.LogEvent(AdsDataEvent[i].EventName);
				AdsDataEvent[i].IsTaken = true;
				saveStringAds = Lib.SerializeToString(AdsDataEvent);
				PlayerPrefs.SetString(ADS_DATA_KEY,saveStringAds);
			}		
		}
	}

	/// <summary>
	/// Instance is set in Awake, so other objects can reach it early, but Init must still be called
	/// before events are logged.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Detaches handlers from the two session parameters, only if InitTemplates found them.
	/// </summary>
	void OnDestroy()
	{
		if (GameSession!=null) GameSession.OnChange-=OnChangeGameSession;
		if (GamePlaySession!=null) GamePlaySession.OnChange-=OnChangeGamePlaySessionData;
	}
}
/// <summary>
/// Score milestone entry. IsTaken is serialized with it, so a fired entry stays fired across runs.
/// </summary>
[System.Serializable]
public class PlayerScoreData
{
	public int Score;
	public bool IsTaken;
	public string EventName;
}
[System.Serializable]
public class GameSessionData
{
	public int CountOfSession;
	public bool IsTaken;
	public string EventName;
}
[System.Serializable]
public class GamePlaySessionData
{
	public int CountOfSession;
	public bool IsTaken;
	public string EventName;
}
/// <summary>
/// Ads milestone entry, compared against the AdsShown parameter in OnAdNotify.
/// </summary>
[System.Serializable]
public class AdsData
{
	public int AdsShown;
	public bool IsTaken;
	public string EventName;
}
