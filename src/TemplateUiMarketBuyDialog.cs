/*
 * Confirmation dialog for buying a market item. OnSetup finds the ok, cancel and info templates
 * from tag attributes, or from "<name>.ok", "<name>.cancel" and "<name>.info", and hooks the two
 * buttons to Buy and Cancel. SetItem stores the item and shows its description, and SetStore gives
 * the store whose animation clips drive Open and Close. Pressing ok passes the held item to the
 * store's BuyItem; both buttons then ask the store to close the dialog. SetStore must run before
 * Open, Close or either button press, since all of them read the store.
 */
using System;
using UnityEngine;

public class TemplateUiMarketBuyDialog : TemplateBase
{
	private TemplateUiMarketBuyDialogOk mBuy;

	private TemplateUiMarketBuyDialogCancel mCancel;

	private TemplateUiText mText;

	private TemplateInMarket store;

	/// <summary>
	/// Set by Open and cleared by Close, so calling Open or Close twice in a row does nothing the
	/// second time.
	/// </summary>
	private bool isOpen;

	private TemplateUiMarketTabItem itemBuy;

	public TemplateInMarket Store
	{
		get
		{
			return this.store;
		}
	}

	public bool IsOpen
	{
		get
		{
			return this.isOpen;
		}
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attribute = tag.FindAttribute("ok");
		if (attribute != null)
		{
			this.mBuy = TemplateRoot.Instance.FindTemplate<TemplateUiMarketBuyDialogOk>(attribute.Value);
		}
		else
		{
			this.mBuy = TemplateRoot.Instance.FindTemplate<TemplateUiMarketBuyDialogOk>(base.name + ".ok");
		}
		if (this.mBuy == null)
		{
			Debug.LogError("Ok button not init " + base.name);
		}
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("cancel");
		if (attribute2 != null)
		{
			this.mCancel = TemplateRoot.Instance.FindTemplate<TemplateUiMarketBuyDialogCancel>(attribute2.Value);
		}
		else
		{
			this.mCancel = TemplateRoot.Instance.FindTemplate<TemplateUiMarketBuyDialogCancel>(base.name + ".cancel");
		}
		if (this.mCancel == null)
		{
			Debug.LogError("cancel button not init " + base.name);
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("info");
		if (attribute3 != null)
		{
			this.mText = TemplateRoot.Instance.FindTemplate<TemplateUiText>(attribute3.Value);
		}
		else
		{
			this.mText = TemplateRoot.Instance.FindTemplate<TemplateUiText>(base.name + ".info");
		}
		if (this.mText == null)
		{
			Debug.LogError("info buy dialog not init " + base.name);
		}
		// Delegate.Combine appends to the buttons' existing handlers, so each call to OnSetup adds
		// one more subscription.
		this.mBuy.onPress = (Action)Delegate.Combine(this.mBuy.onPress, new Action(this.Buy));
		this.mCancel.onPress = (Action)Delegate.Combine(this.mCancel.onPress, new Action(this.Cancel));
	}

	public void SetItem(TemplateUiMarketTabItem item)
	{
		this.itemBuy = item;
		if (item.Description == null)
		{
			this.mText.Value = string.Empty;
		}
		else
		{
			this.mText.Value = item.Description;
		}
	}

	public void SetStore(TemplateInMarket setStore)
	{
		this.store = setStore;
	}

	private void Buy()
	{
		this.store.BuyItem(this.itemBuy);
		this.store.CloseDialogBuy();
	}

	private void Cancel()
	{
		this.store.CloseDialogBuy();
	}

	public void Open()
	{
		if (!this.isOpen)
		{
			if (this.Store.AnimationShowClip != null)
			{
				UTGameObject.Play(base.gameObject, this.Store.AnimationShowClip);
				// The dialog counts as shown only after the show clip finishes; with a 0.3 s clip,
				// that is 0.3 s after Open.
				base.ShownAfter(this.Store.AnimationShowClip.length);
			}
			else
			{
				base.ShownAfter();
			}
			this.isOpen = true;
		}
	}

	public void Close()
	{
		if (this.isOpen)
		{
			if (this.Store.AnimationHideClip != null)
			{
				UTGameObject.Play(base.gameObject, this.Store.AnimationHideClip);
				base.DisableAfter(this.Store.AnimationHideClip.length);
			}
			else
			{
				// Without a hide clip the object is disabled at once.
				base.DisableAfter(0f);
			}
			this.isOpen = false;
		}
	}
}
