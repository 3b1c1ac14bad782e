/*
 * Menu that rescales itself to the screen's aspect ratio. OnSetup reads optional uniform factors
 * ("scale43xy", "scale32xy", "scale1610xy") and per-axis factors (ending in "x" or "y") from its
 * tag. Each OnEnable asks UTCoroutine for the screen size and applies the factors for 4:3, 3:2 or
 * 16:10. For 16:9 and every other size, localScale is left as it is.
 */
using System;
using UnityEngine;

public class TemplateUiMenu : TemplateBase
{
	/// <summary>
	/// Unset factors stay at 0 and are skipped, since only values above 0 are applied.
	/// </summary>
	private float scale43;

	private float scale43x;

	private float scale43y;

	private float scale32;

	private float scale32x;

	private float scale32y;

	private float scale1610;

	private float scale1610x;

	private float scale1610y;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		UTXmlParser.Attribute attribute = tag.FindAttribute("scale43xy");
		if (attribute != null)
		{
			// AsFloat().Value requires the attribute to parse as a number.
			this.scale43 = attribute.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("scale32xy");
		if (attribute2 != null)
		{
			this.scale32 = attribute2.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("scale1610xy");
		if (attribute3 != null)
		{
			this.scale1610 = attribute3.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("scale43x");
		if (attribute4 != null)
		{
			this.scale43x = attribute4.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute5 = tag.FindAttribute("scale32x");
		if (attribute5 != null)
		{
			this.scale32x = attribute5.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute6 = tag.FindAttribute("scale1610x");
		if (attribute6 != null)
		{
			this.scale1610x = attribute6.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute7 = tag.FindAttribute("scale43y");
		if (attribute7 != null)
		{
			this.scale43y = attribute7.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute8 = tag.FindAttribute("scale32y");
		if (attribute8 != null)
		{
			this.scale32y = attribute8.Value.AsFloat().Value;
		}
		UTXmlParser.Attribute attribute9 = tag.FindAttribute("scale1610y");
		if (attribute9 != null)
		{
			this.scale1610y = attribute9.Value.AsFloat().Value;
		}
	}

	private void OnEnable()
	{
		// This runs on every enable, so each reopening reapplies the scale for the current screen.
		UTCoroutine.ScreenSize screenSize = UTCoroutine.GetScreenSize(this);
		switch (screenSize)
		{
		case UTCoroutine.ScreenSize.Res16to10:
			// The uniform factor is applied first, then the x and y overrides replace single axes;
			// scale1610xy 0.9 with scale1610y 1.1 gives (0.9, 1.1, 0.9).
			if (this.scale1610 > 0f)
			{
				base.gameObject.transform.localScale = Vector3.one * this.scale1610;
			}
			if (this.scale1610x > 0f)
			{
				base.gameObject.transform.localScale = new Vector3(this.scale1610x, base.gameObject.transform.localScale.y, base.gameObject.transform.localScale.z);
			}
			if (this.scale1610y > 0f)
			{
				base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x, this.scale1610y, base.gameObject.transform.localScale.z);
			}
			break;
		case UTCoroutine.ScreenSize.Res16to9:
			break;
		case UTCoroutine.ScreenSize.Res3to2:
			if (this.scale32 > 0f)
			{
				base.gameObject.transform.localScale = Vector3.one * this.scale32;
			}
			if (this.scale32x > 0f)
			{
				base.gameObject.transform.localScale = new Vector3(this.scale32x, base.gameObject.transform.localScale.y, base.gameObject.transform.localScale.z);
			}
			if (this.scale32y > 0f)
			{
				base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x, this.scale32y, base.gameObject.transform.localScale.z);
			}
			break;
		default:
			// Only 4:3 is handled in this branch; any other screen size that reaches it leaves the
			// scale unchanged.
			if (screenSize == UTCoroutine.ScreenSize.Res4to3)
			{
				if (this.scale43 > 0f)
				{
					base.gameObject.transform.localScale = Vector3.one * this.scale43;
				}
				if (this.scale43x > 0f)
				{
					base.gameObject.transform.localScale = new Vector3(this.scale43x, base.gameObject.transform.localScale.y, base.gameObject.transform.localScale.z);
				}
				if (this.scale43y > 0f)
				{
					base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x, this.scale43y, base.gameObject.transform.localScale.z);
				}
			}
			break;
		}
	}
}
