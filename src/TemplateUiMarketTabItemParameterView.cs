/*
 * Base for item prices and dependencies. OnSetup links the parameter template named by the
 * "parameter" attribute and stores the raw "value" string, which subclasses parse as they need.
 * ParameterId is set later by the owning market item in its OnStart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TemplateUiMarketTabItemParameterView : TemplateBase
{
	protected TemplateUtParameter parameter;

	protected string parameterId;

	protected string val;

	protected Text mText;

	public TemplateUtParameter Parameter
	{
		get
		{
			return this.parameter;
		}
	}

	public string ParameterId
	{
		get
		{
			return this.parameterId;
		}
		set
		{
			this.parameterId = value;
		}
	}

	public string Value
	{
		get
		{
			return this.val;
		}
		set
		{
			this.val = value;
		}
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attribute = tag.FindAttribute("parameter");
		if (attribute != null)
		{
			this.parameter = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(attribute.Value);
		}
		else
		{
			Debug.LogError("Not set parameter  " + base.name);
		}
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("value");
		if (attribute2 != null)
		{
			this.val = attribute2.Value;
		}
		else
		{
			Debug.LogError("Not set value for parameter " + base.name);
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("bind");
		if (attribute3 != null)
		{
			// With a "bind" attribute, the Text component on this same object shows the raw value,
			// for example a price of "30".
			this.mText = base.GetComponent<Text>();
			this.mText.text = this.Value.ToString();
		}
	}
}
