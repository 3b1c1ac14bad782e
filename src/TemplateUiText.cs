/*
 * Shows text in a Unity Text and exposes it as an IParameter. Setup takes the text from the
 * attribute named by the static language tag, falling back to 'text'. It can also bind to the
 * TemplateUtParameter named by 'parameter'. If the text contains that parameter's name, the name
 * in the displayed string is replaced by the value of the root template found under the lowercased
 * name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TemplateUiText : TemplateBase, IParameter
{
	private const string CHINESE = "chinese";
	private const string RUSSIAN = "russian";
	private const string ENGLISH = "text";
	/// <summary>
	/// Shared by all instances, and InitLanguageTag sets it to the 'chinese' attribute name.
	/// </summary>
	private static string languageTag = "text";
	private ParameterBase mParameter = new ParameterBase();
	private Text mText;
	private IBinding mBinding;
	private static bool languageInit;

	public event OnChangeParameterEvent OnChange;

	private static void InitLanguageTag()
	{
		if (TemplateUiText.languageInit)
			return;
		TemplateUiText.languageTag = "chinese";
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		TemplateUiText.InitLanguageTag();
		this.mText = this.GetComponent<Text>();
		this.mParameter.Name = this.name;
		UTXmlParser.Attribute attribute1 = tag.FindAttribute(TemplateUiText.languageTag);
		if (attribute1 == null)
			attribute1 = tag.FindAttribute("text");
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("parameter");
		// Assigning through Value writes mText and raises OnChange, which is why mText is fetched
		// first.
		if (attribute1 != null)
			this.Value = attribute1.Value;
		if (attribute2 != null)
		{
			TemplateUtParameter utParameter = this.ResolveTemplate<TemplateUtParameter>(attribute2.Value);
			this.mBinding = new BindingAuto(utParameter, this);
			this.mBinding.ApplyPrimary();
		}
		// For example, text 'Score: Best' with parameter 'Best' displays 'Score: ' followed by the
		// value of the template found as 'best'. This writes only mText.text, not the stored
		// value, and it runs after the binding, so it has the last word on the display.
		if (attribute1 == null || attribute2 == null || !attribute1.Value.Contains(attribute2.Value))
			return;
		this.mText.text = attribute1.Value.Replace(attribute2.Value, TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(attribute2.Value.ToLower()).Value.ToString());
	}

	public string Name
	{
		get
		{
			return this.mParameter.Name;
		}
	}

	public object Value
	{
		get
		{
			return this.mParameter.Value;
		}
		set
		{
			this.mParameter.Value = value;
			// The stored value must be non-null, since ToString is called on it.
			this.mText.text = this.mParameter.Value.ToString();
			this.SendOnChange();
		}
	}

	public bool IsString
	{
		get
		{
			return this.mParameter.IsString;
		}
	}

	public bool IsInteger
	{
		get
		{
			return this.mParameter.IsInteger;
		}
	}

	public bool IsFloat
	{
		get
		{
			return this.mParameter.IsFloat;
		}
	}

	public bool IsBoolean
	{
		get
		{
			return this.mParameter.IsBoolean;
		}
	}

	public string ValueAsString
	{
		get
		{
			return this.mParameter.ValueAsString;
		}
	}

	public int ValueAsInteger
	{
		get
		{
			return this.mParameter.ValueAsInteger;
		}
	}

	public float ValueAsFloat
	{
		get
		{
			return this.mParameter.ValueAsFloat;
		}
	}

	public bool ValueAsBoolean
	{
		get
		{
			return this.mParameter.ValueAsBoolean;
		}
	}

	/// <summary>
	/// Equality and hashing follow the inner ParameterBase, not object identity.
	/// </summary>
	public override bool Equals(object obj)
	{
		return this.mParameter.Equals(obj);
	}

	public override int GetHashCode()
	{
		return this.mParameter.GetHashCode();
	}

	private void SendOnChange()
	{
		if (this.OnChange == null)
			return;
		this.OnChange(this);
	}
}
