/*
 * Button that opens the store's more-info dialog with its item's MoreDescription. OnSetup takes
 * the item from a "more" attribute, else from a market-item parent, else from the part of its name
 * before ".more", so "shop.sword.more" links to "shop.sword". A name without ".more" after its
 * first character logs an error and leaves no item.
 */
using System;
using UnityEngine;

public class TemplateUiMarketTabItemMore : TemplateUiButton
{
	private TemplateUiMarketTabItem item;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		UTXmlParser.Attribute attribute = tag.FindAttribute("more");
		if (attribute != null)
		{
			this.item = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTabItem>(attribute.Value);
		}
		else if (base.Parent is TemplateUiMarketTabItem)
		{
			this.item = (TemplateUiMarketTabItem)base.Parent;
		}
		else
		{
			int num = base.name.ToLower().IndexOf(".more");
			if (num > 0)
			{
				string itemName = base.name.Remove(num);
				TemplateUiMarketTabItem templateUiMarketTabItem = TemplateRoot.Instance.FindTemplate<TemplateUiMarketTabItem>(itemName);
				if (templateUiMarketTabItem != null)
				{
					this.item = templateUiMarketTabItem;
				}
				else
				{
					Debug.LogError(" itemMore doesn't control anything " + base.name + " can't find item");
				}
			}
			else
			{
				Debug.LogError(" itemMore doesn't control anything " + base.name);
			}
		}
	}

	protected override void ActionOnPress()
	{
		// MoreDescription is never null, so the dialog receives an empty string when the tag had
		// no description.
		this.item.Store.ShowDialogMore(this, this.item.MoreDescription);
	}
}
