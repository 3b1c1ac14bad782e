/*
 * Reads store ids from its tag and from field-template children, starts authentication on setup,
 * and runs purchases through Billing. OnSetup creates the ServiceCenter that the achievement and
 * leaderboard templates reach through this component, and OnStart builds the name-to-Identity map
 * that Buy needs. A successful purchase goes from the Billing callback to OnSoomlaPurchase, which
 * runs the identity's bought expression and raises OnPurchaseSuccess. A failure goes to
 * PurchaseFailedHandler, which raises OnPurchaseFailed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.IO;
using AOT;
public class TemplateMarket : TemplateBase
{
	private const   int       PRODUCT_IS_OWNED   = 0;

	public event EventHandler<PurchaseEventArgs> OnPurchaseSuccess;
	public event EventHandler<EventArgs>         OnPurchaseFailed;
	public event EventHandler<ErrorEventArgs>    OnError;

	public ServiceCenter ServiceCenter { get; private set; }

	private SoomlaPayment soomlaPayment;

	private Dictionary<string, Identity>	mIdentities	= new Dictionary<string, Identity>();
	private Identity						mMarket		= new Identity();

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateMarket __________");

		UTXmlParser.Attribute	gamecenter		= tag.FindAttribute("gamecenter");
		if(gamecenter != null)
			mMarket.GameCenter	= gamecenter.Value;

		UTXmlParser.Attribute	playmarket		= tag.FindAttribute("playmarket");
		if(playmarket != null)
			mMarket.PlayMarket	= playmarket.Value;

		// create service center
		ServiceCenter			= gameObject.AddComponent<ServiceCenter>();

		// User data for the Android id is fetched only after a successful sign-in, and only when
		// Initializator has an instance.
		ServiceCenter.Authenticate(delegate(bool success)
		{
			if(success && Initializator.Instance != null)
			{
				SaveInApp42Template.GetData(Initializator.Instance.IdAndroidUser);
			}
		});
	}

	/// <summary>
	/// Only the error code is carried over, and the event is raised again with this template as
	/// sender.
	/// </summary>
	private void OnSoomlaError(object sender_, ErrorEventArgs e_)
	{
		if(OnError != null)
			OnError(this, new ErrorEventArgs { ErrorCode = e_.ErrorCode });
	}

	private void OnSoomlaPurchaseCanceled(object sender, SoomlaMarketPurchaseEventArgs e_)
	{
		if(OnPurchaseFailed != null)
			OnPurchaseFailed(this, new EventArgs());
	}

	private void OnSoomlaPurchase(object sender, SoomlaMarketPurchaseEventArgs e_)
	{
		// The Billing callback passes back the PlayMarket sku, so FindIdentity has to match store
		// ids as well as names.
		var identity = FindIdentity(e_.ItemId);
		if(identity.OnBuyed != null)
			identity.OnBuyed.Execute();
		if(OnPurchaseSuccess != null)
			OnPurchaseSuccess(this, e_);
	}

	// beg: Template implementation
	public override void OnStart()
	{
		// This replaces the empty map, so a Buy call made before OnStart logs an error and
		// returns.
		mIdentities			= CollectIdentities(this);

		print ("--------------------");
		foreach(var pair in mIdentities)
		{
			Debug.LogFormat("TemplateMarket.OnStart: {0},{1},{2},{3}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter, pair.Value.Permanent);
		}
		OutMessage("EXECUTED");
	}
	// end: Template implementation

	public void Buy(string name)
	{
		// Both guards log and return without calling Billing, so neither purchase event fires.
		if(!mIdentities.Any())
			{ Debug.LogError("TemplateMarket.Buy: Identities are empty"); return; }
		if(!mIdentities.ContainsKey(name))
			{ Debug.LogErrorFormat("TemplateMarket.Buy: Following identity is not found: {0}", name); return; }
		OutMessage(string.Format("Buy: {0};", name));
		Debug.LogFormat("TemplateMarket.Buy: {0},{1},{2}", name, mIdentities[name].PlayMarket, mIdentities[name].GameCenter);
		// The sku handed to the success lambda becomes the event's item id, and failures reach
		// PurchaseFailedHandler with a code and a message.
		Billing.Purchase(mIdentities[name].PlayMarket, sku => OnSoomlaPurchase(this, new SoomlaMarketPurchaseEventArgs { ItemId = sku }), PurchaseFailedHandler);

		OutMessage(string.Format("Buy: finish {0};", name));
	}

	/// <summary>
	/// Each TemplateUtField found below root becomes one entry keyed by its "name" pair, and a
	/// later field with the same name overwrites an earlier one. The "playmarket" and "gamecenter"
	/// pairs are read unconditionally. "onbought" and "permanent" are optional and default to null
	/// and false.
	/// </summary>
	public static Dictionary<string, Identity> CollectIdentities(TemplateBase root)
	{
		var	r	= new Dictionary<string, Identity>();
		var templateFields	= root.FindAllTemplates<TemplateUtField>();
		foreach(var tf in templateFields)
            r[tf.Pairs["name"]] = new Identity
            {
                PlayMarket      = tf.Pairs["playmarket"], 
                GameCenter      = tf.Pairs["gamecenter"], 
                OnBuyed         = tf.Pairs.ContainsKey("onbought") ? Expression.Create(root, tf.Pairs["onbought"]) : null, 
                Permanent       = tf.Pairs.ContainsKey("permanent") ? tf.Pairs["permanent"].AsBoolean().Value : false
            };
		return	r;
	}

	private void PurchaseFailedHandler(int errorCode, string error)
	{
		OutMessage(string.Format("PurchaseFailedHandler: {0}, {1};", errorCode, error));
		if(OnPurchaseFailed != null)
			OnPurchaseFailed(this, new EventArgs());		
	}

	private void InventoryQueueFailedHandler(string error)
	{
		OutMessage(string.Format("InventoryQueueFailedHandler: {0};", error));
	}

	public static void OutMessage(string text)
	{
		var	controller	= TemplateRoot.Instance.FindTemplate<TemplateUiPanel>("Panel.Test");
		if(controller == null)
			return;
	}

	/// <summary>
	/// Checks each entry against its key, then its GameCenter id, then its PlayMarket id, and
	/// returns the first match, or null when nothing matches. For example, a PlayMarket sku returns
	/// the entry whose PlayMarket equals that sku, even though the entry's name differs.
	/// </summary>
	private Identity FindIdentity(string productId)
	{
		foreach(var pair in mIdentities)
		{
			if(pair.Key == productId)
				return	pair.Value;
			if(pair.Value.GameCenter == productId)
				return	pair.Value;
			if(pair.Value.PlayMarket == productId)
				return	pair.Value;
		}
		return	null;
	}

	// beg: Classes
	public class Identity
    {
        public string   PlayMarket;
        public string   GameCenter;
        public IExpression   OnBuyed;
		public bool				Permanent;
    }

	public enum StoreType
    {
        OpenIABStore,
        SoomlaStore
    }
	// end: Classes
}


public class ErrorEventArgs : EventArgs
{
	public int	ErrorCode { get; set; }
}

public class PurchaseEventArgs : EventArgs
{
	public string ItemId { get; set; }
}
