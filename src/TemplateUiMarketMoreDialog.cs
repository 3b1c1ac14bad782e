/*
 * Info dialog that shows an item's longer description and an optional image. OnSetup resolves the
 * info text and close button from tag attributes or from "<name>.info" and "<name>.close", takes
 * the image only from an "image" attribute, and hands itself to the close button so that pressing
 * it calls Close. The text and sprite setters do nothing when their target is absent. Open and
 * Close play the show and hide clips of the store given through SetStore, which must come first;
 * the isOpen flag makes repeated calls harmless.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TemplateUiMarketMoreDialog : TemplateBase
{
	private TemplateUiText mInfo;

	private TemplateUiMarketMoreDialogClose mClose;

	private TemplateUiImage mImage;

	private TemplateInMarket store;

	private bool isOpen;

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

	public void SetStore(TemplateInMarket setStore)
	{
		this.store = setStore;
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attribute = tag.FindAttribute("info");
		if (attribute != null)
		{
			this.mInfo = TemplateRoot.Instance.FindTemplate<TemplateUiText>(attribute.Value);
		}
		else
		{
			this.mInfo = TemplateRoot.Instance.FindTemplate<TemplateUiText>(base.name + ".info");
		}
		if (this.mInfo == null)
		{
			Debug.LogError("info dialog doesn't init " + base.name);
		}
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("close");
		if (attribute2 != null)
		{
			this.mClose = TemplateRoot.Instance.FindTemplate<TemplateUiMarketMoreDialogClose>(attribute2.Value);
		}
		else
		{
			this.mClose = TemplateRoot.Instance.FindTemplate<TemplateUiMarketMoreDialogClose>(base.name + ".close");
		}
		// There is no name-based fallback here: without an "image" attribute, mImage stays null
		// and HideSprite and SetSprite are skipped.
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("image");
		if (attribute3 != null)
		{
			this.mImage = TemplateRoot.Instance.FindTemplate<TemplateUiImage>(attribute3.Value);
		}
		if (this.mClose == null)
		{
			Debug.LogError("close button doesn't init " + base.name);
		}
		this.mClose.SetDialog(this);
	}

	public void SetText(string text)
	{
		if (this.mInfo != null)
		{
			// A null text clears the field instead of leaving the previous item's description.
			if (text == null)
			{
				this.mInfo.Value = string.Empty;
			}
			else
			{
				this.mInfo.Value = text;
			}
		}
	}

	public void HideSprite()
	{
		if (this.mImage != null)
		{
			this.mImage.Visible(false);
		}
	}

	public void SetSprite(Sprite sprite)
	{
		if (this.mImage != null)
		{
			this.mImage.SetSprite(sprite);
			// Visible(true) undoes an earlier HideSprite.
			this.mImage.Visible(true);
		}
	}

	public void Open()
	{
		if (!this.isOpen)
		{
			if (this.Store.AnimationShowClip != null)
			{
				UTGameObject.Play(base.gameObject, this.Store.AnimationShowClip);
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
				// The object stays active until the hide clip ends, then it is disabled.
				base.DisableAfter(this.Store.AnimationHideClip.length);
			}
			else
			{
				base.DisableAfter(0f);
			}
			this.isOpen = false;
		}
	}
}
