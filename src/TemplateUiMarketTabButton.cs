/*
 * Market tab button. When pressed, it hides every tab through the store and shows the tab it
 * controls, animated when the store has a show clip. It then closes both market dialogs and makes
 * itself non-interactive until OnTabSwitch re-enables it. The controlled tab comes from a
 * "tabControl" attribute or, failing that, from the button's own name.
 */
using System;
using UnityEngine;

public class TemplateUiMarketTabButton : TemplateUiButton
{
	private TemplateUiMarketTab controlTab;

	private TemplateInMarket store;

	public TemplateUiMarketTab Tab
	{
		get
		{
			return this.controlTab;
		}
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		UTXmlParser.Attribute attribute = tag.FindAttribute("tabControl");
		if (attribute != null)
		{
			this.controlTab = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTab>(attribute.Value);
		}
		else
		{
			// Fallback: the tab name is the part of the name before ".button", found
			// case-insensitively, so "Shop.Gems.Button" gives "Shop.Gems". A name that starts with
			// ".button" or does not contain it leaves controlTab null and logs an error.
			int num = base.name.ToLower().IndexOf(".button");
			if (num > 0)
			{
				string tabName = base.name.Remove(num);
				TemplateUiMarketTab templateUiMarketTab = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTab>(tabName);
				if (templateUiMarketTab != null)
				{
					this.controlTab = templateUiMarketTab;
				}
				else
				{
					Debug.LogError(" tabControl doesn't control anything " + base.name + " can't find tab");
				}
			}
			else
			{
				Debug.LogError(" tabControl doesn't control anything " + base.name);
			}
		}
	}

	public TemplateInMarket Store
	{
		get
		{
			return this.store;
		}
	}

	public void SetStore(TemplateInMarket setStore)
	{
		this.store = setStore;
	}

	protected override void ActionOnPress()
	{
		this.store.HideAllTabs();
		if (this.store.AnimationShowClip != null)
		{
			this.controlTab.ShowBar(this.store.AnimationShowClip);
		}
		else
		{
			this.controlTab.ShowBar();
		}
		this.store.CloseDialogMore();
		this.store.CloseDialogBuy();
		// The button is disabled so the tab that is already open cannot be pressed again.
		base.SetInterActive(false);
	}

	public void OnTabSwitch()
	{
		base.SetInterActive(true);
	}
}
