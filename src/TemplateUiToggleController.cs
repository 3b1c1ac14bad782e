/*
 * Turns a Button into an on/off switch over the TemplateUtParameter named by 'parameter', showing
 * one of two images for the state. A press flips the parameter between integer 1 and 0, swaps the
 * images and runs the onpresson or onpressoff expression. OnStart is also subscribed to the
 * parameter's OnChange and only syncs the images to the value. Both methods first rewrite boolean
 * and float values as 1 or 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TemplateUiToggleController : TemplateBase
{
	private Button button;
	private Button button2;
	public TemplateUiImage enabledImage;
	public TemplateUiImage disabledImage;
	private TemplateUtParameter disableParam;
	private IExpression expressionOn;
	private IExpression expressionOff;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		this.button = this.GetComponent<Button>();
		this.button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.Switch));
		UTXmlParser.Attribute attribute1 = tag.FindAttribute("onpresson");
		if (attribute1 != null)
			this.expressionOn = Expression.Create(this, attribute1.Value);
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("onpressoff");
		if (attribute2 != null)
			this.expressionOff = Expression.Create(this, attribute2.Value);
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("imageon");
		if (attribute3 != null)
			this.enabledImage = TemplateRoot.Instance.FindTemplate<TemplateUiImage>(attribute3.Value);
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("imageoff");
		if (attribute4 != null)
			this.disabledImage = TemplateRoot.Instance.FindTemplate<TemplateUiImage>(attribute4.Value);
		UTXmlParser.Attribute attribute5 = tag.FindAttribute("parameter");
		if (attribute5 == null)
			return;
		this.disableParam = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(attribute5.Value);
		// The images follow the parameter when another control changes it.
		this.disableParam.OnChange += parameter => this.OnStart();
	}

	public override void OnStart()
	{
		// The parameter named Parameter.System.Pause is left out of this sync, so its images stay
		// as they are.
		if (this.disableParam.name == "Parameter.System.Pause")
			return;
		// Boolean true is rewritten as 1 and false as 0 before the integer check below.
		if (this.disableParam.IsBoolean)
		{
			if (this.disableParam.ValueAsBoolean)
				this.disableParam.Value = 1;
			else
				this.disableParam.Value = 0;
		}
		if (this.disableParam.IsFloat)
		{
			// A float counts as on only when it is exactly 1.0, so 0.5 is rewritten as 0.
			if ((double) this.disableParam.ValueAsFloat == 1.0)
				this.disableParam.Value = 1;
			else
				this.disableParam.Value = 0;
		}
		// A value that does not read as an integer here, such as a string, leaves the images
		// unchanged.
		if (!this.disableParam.IsInteger)
			return;
		if (this.disableParam.ValueAsInteger == 1)
		{
			this.disabledImage.Visible(false);
			this.enabledImage.Visible(true);
		}
		else
		{
			this.disabledImage.Visible(true);
			this.enabledImage.Visible(false);
		}
	}

	private void Switch()
	{
		if (this.disableParam.IsBoolean)
		{
			if (this.disableParam.ValueAsBoolean)
				this.disableParam.Value = 1;
			else
				this.disableParam.Value = 0;
		}
		if (this.disableParam.IsFloat)
		{
			if ((double) this.disableParam.ValueAsFloat == 1.0)
				this.disableParam.Value = 1;
			else
				this.disableParam.Value = 0;
		}
		if (!this.disableParam.IsInteger)
			return;
		UnityEngine.Debug.Log("Switch = " + this.disableParam.Value);
		// Value 1 means on, so a press turns it off: 1 becomes 0, shows the off image and runs
		// onpressoff. Any other integer, such as 0 or 2, becomes 1.
		if (this.disableParam.ValueAsInteger == 1)
		{
			this.disableParam.Value = 0;
			this.disabledImage.Visible(true);
			this.enabledImage.Visible(false);
			if (this.expressionOff != null)
				this.expressionOff.Execute();
		}
		else
		{
			this.disableParam.Value = 1;
			this.disabledImage.Visible(false);
			this.enabledImage.Visible(true);
			if (this.expressionOn != null)
				this.expressionOn.Execute();
		}
	}
}
