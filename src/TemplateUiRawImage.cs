/*
 * Lets a texture be set on the RawImage of the same object. When a Button is also present, its
 * clicks reach OnClick, but only while this component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TemplateUiRawImage : TemplateBase
{
	public Action OnClick = () => { };
	private RawImage mRawImage;
	private Button mButton;
	private bool isButton;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		this.mRawImage = this.GetComponent<RawImage>();
		if (this.mRawImage == null)
			Debug.LogError("TemplateUiRawImage doesn't have component raw image " + this.name);
		this.mButton = this.GetComponent<Button>();
		if (this.mButton == null)
			return;
		this.isButton = true;
		this.mButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnPress));
	}

	public void SetTexture2D(Texture2D tex2D)
	{
		// A missing RawImage is only logged during setup, so this check turns a texture set into a
		// no-op.
		if (!(this.mRawImage != null))
			return;
		this.mRawImage.texture = tex2D;
	}

	private void OnPress()
	{
		// A disabled component ignores button clicks even though the listener stays attached.
		if (!this.enabled)
			return;
		this.OnClick();
	}
}
