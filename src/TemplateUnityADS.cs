/*
 * Sets up interstitial and rewarded ads through AdNetwork from attributes read at setup, including
 * reward targets, expressions, a test flag and the limits passed to AdsShowController.
 * ShowAdvertisement shows an interstitial unless the stored 'Advertizer.Blocked' flag is set, and
 * only when the controller allows it through IsEnableShow or its timer. ShowAdvertisementRewarded
 * ignores that flag, notifies the controller and then shows. The show and block methods read the
 * flag from mStorage, so setup needs a 'storage' attribute before they are used.
 */
using System;
using UnityEngine;

public class TemplateUnityADS : TemplateBase
{
	[HideInInspector]
	public ADSButton adsButton;
	[HideInInspector]
	public int applicationId;
	[HideInInspector]
	public TemplateUtParameter mTemplateParameter;
	[HideInInspector]
	public IExpression mOnReward;
	[HideInInspector]
	public IExpression mOnRewardShake;
	[HideInInspector]
	public IExpression mOnRewardShuffle;
	[HideInInspector]
	public int mCountReward;
	private IExpression onRewardedAdsPlayAction;
	private IExpression onAdsPlayAction;
	[HideInInspector]
	public IExpression mOnNonAvaliable;
	/// <summary>
	/// Set only by the presence of 'testmode', so any value, even 'false', turns it on.
	/// </summary>
	private bool IsTestMode = true;
	private const string ADVERTIZER_BLOCKED = "Advertizer.Blocked";
	private TemplateUtStorage mStorage;
	private AdsShowController adsShowController;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		UTXmlParser.Attribute attribute1 = tag.FindAttribute("androidapplicationid");
		if (attribute1 != null)
			this.applicationId = attribute1.Value.AsInteger().Value;
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("storage");
		if (attribute2 != null)
		{
			this.mStorage = TemplateRoot.Instance.FindTemplate<TemplateUtStorage>(attribute2.Value);
			// A storage with no blocked key yet is seeded with false, so the first read in
			// ShowAdvertisement finds a value.
			if (!this.mStorage.HasKey("Advertizer.Blocked"))
				this.mStorage.SetValue("Advertizer.Blocked", (object) false);
			else
				PlayerPrefs.SetString("Advertizer.Blocked", "false");
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("reward");
		if (attribute3 != null)
			this.mTemplateParameter = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(attribute3.Value);
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("countreward");
		if (attribute4 != null)
			this.mCountReward = attribute4.Value.AsInteger().Value;
		UTXmlParser.Attribute attribute5 = tag.FindAttribute("onreward");
		if (attribute5 != null)
			this.mOnReward = Expression.Create(this, attribute5.Value);
		UTXmlParser.Attribute attribute6 = tag.FindAttribute("shuffle");
		if (attribute6 != null)
			this.mOnRewardShuffle = Expression.Create(this, attribute6.Value);
		else
			UnityEngine.Debug.LogError("balaaanfbodfnbdoflk");
		UTXmlParser.Attribute attribute7 = tag.FindAttribute("shake");
		if (attribute7 != null)
			this.mOnRewardShake = Expression.Create(this, attribute7.Value);
		UTXmlParser.Attribute attribute8 = tag.FindAttribute("onnonavaliable");
		if (attribute8 != null)
			this.mOnNonAvaliable = Expression.Create(this, attribute8.Value);
		UTXmlParser.Attribute attribute9 = tag.FindAttribute("testmode");
		if (attribute9 != null)
			this.IsTestMode = true;
		else
			this.IsTestMode = false;
		// Both limits default to none, with rewardedBlock 0 and a zero TimeSpan.
		int rewardedBlock = 0;
		UTXmlParser.Attribute attribute10 = tag.FindAttribute("rewardedBlock");
		if (attribute10 != null)
			rewardedBlock = attribute10.Value.AsInteger().Value;
		TimeSpan canShowAfterTimeSpan = new TimeSpan(0L);
		UTXmlParser.Attribute attribute11 = tag.FindAttribute("timeBlock");
		// TryParse leaves a zero TimeSpan on malformed text; '00:05:00' gives five minutes.
		if (attribute11 != null)
			TimeSpan.TryParse(attribute11.Value.ToString(), out canShowAfterTimeSpan);
		this.adsShowController = new AdsShowController(rewardedBlock, canShowAfterTimeSpan);
		UTXmlParser.Attribute attribute12 = tag.FindAttribute("rewardedAdAction");
		if (attribute12 != null)
			this.onRewardedAdsPlayAction = Expression.Create(this, attribute12.Value);
		UTXmlParser.Attribute attribute13 = tag.FindAttribute("adAction");
		if (attribute13 == null)
			return;
		this.onAdsPlayAction = Expression.Create(this, attribute13.Value);
	}

	public void ShowAdvertisement()
	{
		if (UTObject.AsBoolean(this.mStorage.GetValue("Advertizer.Blocked")))
			return;
		// CheckTimer runs only when IsEnableShow is false, and either one being true shows the ad.
		if (this.adsShowController.IsEnableShow)
			this.AdvertisementShow();
		else if (this.adsShowController.CheckTimer())
			this.AdvertisementShow();
	}

	private void AdvertisementShow()
	{
		AdNetwork.Show("interstitial");
		if (this.onAdsPlayAction != null)
			this.onAdsPlayAction.Execute();
	}

	public void ShowAdvertisementRewarded()
	{
		// The controller is told before the ad is requested, and rewardedAdAction runs as soon as
		// AdNetwork.Show returns.
		this.adsShowController.ShowRewarded();
		AdNetwork.Show("rewarded");
		if (this.onRewardedAdsPlayAction != null)
			this.onRewardedAdsPlayAction.Execute();
	}

	public void BlockAdvertisement()
	{
		// An already-blocked state returns early, so the stored value is written only once.
		if (UTObject.AsBoolean(this.mStorage.GetValue("Advertizer.Blocked")))
			return;
		this.mStorage.SetValue("Advertizer.Blocked", (object) true);
	}

	private void Shuffle()
	{
		this.mOnRewardShuffle.Execute();
		this.adsButton = ADSButton.UNDO;
	}
}
