/*
 * One purchasable market entry, configured from its XML tag. OnSetup reads the SKU, the onbought
 * expression, the descriptions, the buy and select buttons, the bought flag and an optional icon;
 * OnStart gathers this item's price and dependency templates into dictionaries. CanBuy checks
 * those templates. Buy either spends each price and runs onbought, or, for items with a Google
 * Play SKU, hands the SKU to the store's BuyInApp. HandleOnPurchaseSucceded runs onbought when it
 * is given the matching SKU. SetStore must be called before Buy on in-app items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TemplateUiMarketTabItem : TemplateBase
{
	private TemplateInMarket store;

	private TemplateUiMarketTabItemBuy buyButton;

	private TemplateUiButton selectButton;

	/// <summary>
	/// Parameter that records whether the item has been bought. A true value hides the buy button
	/// at setup and lets CheckSelectButton enable the select button.
	/// </summary>
	private TemplateUtParameter itemBoughtParameter;

	private Dictionary<string, TemplateUiMarketTabItemPrice> prices;

	private Dictionary<string, TemplateUiMarketTabItemDependency> dependencies;

	private TemplateUiText mDescription;

	private TemplateUtResource spriteIcon;

	private int spriteAtlasId;

	private Sprite sprite;

	private bool hasSprite;

	private string iOsSKU;

	private string googlePlaySKU;

	/// <summary>
	/// Set only when a "googleSKU" attribute exists; it makes Buy go through the store and makes
	/// CanBuy skip the price checks.
	/// </summary>
	private bool isInAppPurchase;

	private IExpression onBought;

	private string moreDescription;

	private string description;

	public TemplateInMarket Store
	{
		get
		{
			return this.store;
		}
	}

	public bool HasSprite
	{
		get
		{
			return this.hasSprite;
		}
	}

	public Sprite SpriteIcon
	{
		get
		{
			// Returns null when no "sprite" resource was found at setup.
			if (this.hasSprite)
			{
				return this.sprite;
			}
			return null;
		}
	}

	public string iOs_SKU
	{
		get
		{
			return this.iOsSKU;
		}
	}

	public string GooglePlay_SKU
	{
		get
		{
			return this.googlePlaySKU;
		}
	}

	public bool IsInAppPurchase
	{
		get
		{
			return this.isInAppPurchase;
		}
	}

	public string MoreDescription
	{
		get
		{
			// A missing description reads as an empty string, so callers need no null check.
			if (this.moreDescription != null)
			{
				return this.moreDescription;
			}
			return string.Empty;
		}
	}

	public string Description
	{
		get
		{
			if (this.description != null)
			{
				return this.description;
			}
			return string.Empty;
		}
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attribute = tag.FindAttribute("googleSKU");
		if (attribute != null)
		{
			this.googlePlaySKU = attribute.Value.ToString();
			this.isInAppPurchase = true;
		}
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("onbought");
		if (attribute2 != null)
		{
			this.onBought = Expression.Create(this, attribute2.Value.ToString());
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("selectButton");
		if (attribute3 != null)
		{
			this.selectButton = TemplateRoot.Instance.FindTemplate<TemplateUiButton>(attribute3.Value);
		}
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("itemParameter");
		if (attribute4 != null)
		{
			this.itemBoughtParameter = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(attribute4.Value);
		}
		UTXmlParser.Attribute attribute5 = tag.FindAttribute("moreDescription");
		if (attribute5 != null)
		{
			this.moreDescription = attribute5.Value.ToString();
		}
		UTXmlParser.Attribute attribute6 = tag.FindAttribute("description");
		if (attribute6 != null)
		{
			this.description = attribute6.Value.ToString();
		}
		UTXmlParser.Attribute attribute7 = tag.FindAttribute("buyButton");
		if (attribute7 != null)
		{
			this.buyButton = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTabItemBuy>(attribute7.Value);
		}
		else
		{
			// Without a "buyButton" attribute, the button is looked up as "<name>.buy".
			this.buyButton = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTabItemBuy>(base.name + ".buy");
		}
		UTXmlParser.Attribute attribute8 = tag.FindAttribute("descpritionUiText");
		if (attribute8 != null)
		{
			// Unlike the buy button, the description text is searched only among this item's
			// children, defaulting to "<name>.desc".
			this.mDescription = base.GetChildTemplate<TemplateUiText>(attribute8.Value);
		}
		else
		{
			this.mDescription = base.GetChildTemplate<TemplateUiText>(base.name + ".desc");
		}
		// An item already recorded as bought starts with its buy button hidden.
		if (this.itemBoughtParameter != null && this.itemBoughtParameter.ValueAsBoolean && this.buyButton != null)
		{
			this.buyButton.gameObject.SetActive(false);
		}
		UTXmlParser.Attribute attribute9 = base.Tag.FindAttribute("sprite");
		if (attribute9 != null)
		{
			this.spriteIcon = TemplateUtResource.FindResource(attribute9.Value);
		}
		UTXmlParser.Attribute attribute10 = base.Tag.FindAttribute("spriteId");
		if (attribute10 != null)
		{
			// spriteId selects an entry in the resource's sprite array; with no attribute, index 0
			// is used.
			this.spriteAtlasId = attribute10.Value.AsInteger().Value;
		}
		else
		{
			this.spriteAtlasId = 0;
		}
		if (this.spriteIcon != null)
		{
			this.sprite = this.spriteIcon.AsSprite[this.spriteAtlasId];
			this.hasSprite = true;
		}
	}

	public override void OnStart()
	{
		IEnumerable<TemplateUiMarketTabItemPrice> enumerable = base.FindAllTemplates<TemplateUiMarketTabItemPrice>();
		this.prices = new Dictionary<string, TemplateUiMarketTabItemPrice>();
		foreach (TemplateUiMarketTabItemPrice current in enumerable)
		{
			// Each key is the item name followed by the parameter name, so "sword" and "coins"
			// give "swordcoins". Dictionary.Add throws if two prices of one item use the same
			// parameter.
			current.ParameterId = base.name + current.Parameter.Name;
			this.prices.Add(current.ParameterId, current);
		}
		this.dependencies = new Dictionary<string, TemplateUiMarketTabItemDependency>();
		IEnumerable<TemplateUiMarketTabItemDependency> enumerable2 = base.FindAllTemplates<TemplateUiMarketTabItemDependency>();
		foreach (TemplateUiMarketTabItemDependency current2 in enumerable2)
		{
			current2.ParameterId = base.name + current2.Parameter.Name;
			this.dependencies.Add(current2.ParameterId, current2);
		}
		// Pushes the tag's description, or an empty string, into the child text.
		this.SetDescription(this.Description);
	}

	public void SetDescription(string setString)
	{
		if (this.mDescription != null)
		{
			this.mDescription.Value = setString;
		}
	}

	public void SetStore(TemplateInMarket setStore)
	{
		this.store = setStore;
	}

	public void SetInterActiveBuyButton(bool interactable)
	{
		if (this.buyButton != null)
		{
			this.buyButton.SetInterActive(interactable);
		}
	}

	public bool CanBuy()
	{
		// In-app items skip the price checks but still need every dependency to hold. An item with
		// no prices and no dependencies always passes.
		if (!this.isInAppPurchase)
		{
			foreach (string current in this.prices.Keys)
			{
				if (!this.prices[current].CheckPrice())
				{
					return false;
				}
			}
		}
		foreach (string current2 in this.dependencies.Keys)
		{
			if (!this.dependencies[current2].CheckDependency())
			{
				return false;
			}
		}
		return true;
	}

	public void Buy()
	{
		UnityEngine.Debug.Log("is in app + " + this.isInAppPurchase);
		if (!this.isInAppPurchase)
		{
			// Each price subtracts its amount from its parameter; Buy does not call CanBuy itself.
			foreach (string current in this.prices.Keys)
			{
				this.prices[current].Buy();
			}
			this.onBought.Execute();
			// Marks the item as bought, so the next setup hides its buy button and
			// CheckSelectButton can enable selection.
			if (this.itemBoughtParameter != null)
			{
				this.itemBoughtParameter.Value = true;
			}
		}
		else
		{
			// The in-app path does not run onBought here; that happens in HandleOnPurchaseSucceded
			// when it receives the same SKU.
			this.store.BuyInApp(this.googlePlaySKU);
		}
	}

	public void HandleOnPurchaseSucceded(string sku)
	{
		if (sku.CompareTo(this.googlePlaySKU) == 0)
		{
			this.onBought.Execute();
		}
	}

	public void CheckSelectButton()
	{
		// This only ever enables the select button; nothing here turns it off again.
		if (this.selectButton != null && this.itemBoughtParameter != null && this.itemBoughtParameter.ValueAsBoolean)
		{
			this.selectButton.SetInterActive(true);
		}
	}
}
