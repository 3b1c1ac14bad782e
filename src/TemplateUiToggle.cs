/*
 * Exposes a Unity Toggle as an IParameter whose value swaps between a 'true' value and a 'false'
 * value matched to the bound parameter's type. Toggle changes go through UIToggleValueChanged,
 * which picks one of those values, runs the onenabled or ondisabled expression and raises
 * OnChange; the 'inverted' attribute swaps both choices. Values written from outside go through
 * SetValue, which rebuilds the true and false values from the new value and moves the toggle.
 * Setup ends by running the handler once with the toggle's current state, so the value and
 * expressions match the UI from the start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class TemplateUiToggle : TemplateBase, IParameter
{
	private ParameterBase mParameter = new ParameterBase();
	/// <summary>
	/// Both start as booleans until a bound parameter or an incoming value gives a type.
	/// mParameterTrue keeps the last truthy value, so turning the toggle off and on restores it.
	/// </summary>
	private ParameterBase mParameterTrue = new ParameterBase() { Value = true };
	private ParameterBase mParameterFalse = new ParameterBase() { Value = false };
	private Toggle mToggle;
	private IBinding mBinding;
	private bool mInverted;
	private IExpression mOnEnabled;
	private IExpression mOnDisabled;

	public event OnChangeParameterEvent OnChange;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateUiToggle __________");
		this.mToggle = this.gameObject.GetComponent<Toggle>();
		this.mToggle.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.UIToggleValueChanged));
		this.mParameter.Name = this.name;
		UTXmlParser.Attribute attribute1 = tag.FindAttribute("inverted");
		if (attribute1 != null)
			this.mInverted = attribute1.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase);
		UTXmlParser.Attribute attribute2 = tag.FindAttribute("onenabled");
		if (attribute2 != null)
			this.mOnEnabled = Expression.Create(this, attribute2.Value);
		else
			this.mOnEnabled = Expression.Create(this);
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("ondisabled");
		if (attribute3 != null)
			this.mOnDisabled = Expression.Create(this, attribute3.Value);
		else
			this.mOnDisabled = Expression.Create(this);
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("parameter");
		if (attribute4 != null)
		{
			TemplateUtParameter utParameter = this.ResolveTemplate<TemplateUtParameter>(attribute4.Value);
			// For an integer parameter holding 5, the true value becomes 5 and the false value 0;
			// if it holds 0, the true value becomes 1.
			this.mParameterTrue.Value = this.CreateTrueValue(utParameter);
			this.mParameterFalse.Value = this.CreateFalseValue(utParameter);
			this.mBinding = new BindingAuto(utParameter, this);
			this.mBinding.ApplyPrimary();
		}
		this.UIToggleValueChanged(this.mToggle.isOn);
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
			this.SetValue(value);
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

	private void UIToggleValueChanged(bool value)
	{
		// With inverted set, a checked toggle stores the false value. For example, with integer
		// values 1/0, checking stores 0 and runs ondisabled.
		if (this.mInverted)
			this.mParameter.Value = value ? this.mParameterFalse.Value : this.mParameterTrue.Value;
		else
			this.mParameter.Value = value ? this.mParameterTrue.Value : this.mParameterFalse.Value;
		if (this.mInverted)
		{
			if (value)
				this.mOnDisabled.Execute();
			else
				this.mOnEnabled.Execute();
		}
		else if (value)
			this.mOnEnabled.Execute();
		else
			this.mOnDisabled.Execute();
		this.SendOnChange();
	}

	/// <summary>
	/// Nonzero numbers, true and non-empty strings count as true, and a value of no known type is
	/// false.
	/// </summary>
	private bool IsParameterTrue(IParameter parameter)
	{
		if (parameter.IsFloat)
			return (double) parameter.ValueAsFloat != 0.0;
		if (parameter.IsInteger)
			return parameter.ValueAsInteger != 0;
		if (parameter.IsBoolean)
			return parameter.ValueAsBoolean;
		if (parameter.IsString)
			return !string.IsNullOrEmpty(parameter.ValueAsString);
		return false;
	}

	private object CreateTrueValue(IParameter parameter)
	{
		if (this.IsParameterTrue(parameter))
			return parameter.Value;
		if (parameter.IsFloat)
			return 1f;
		if (parameter.IsInteger)
			return 1;
		if (parameter.IsBoolean)
			return true;
		// A string parameter with empty text gets a single space as its true value, because
		// IsParameterTrue counts only non-empty strings.
		if (parameter.IsString)
			return " ";
		return true;
	}

	private object CreateFalseValue(IParameter parameter)
	{
		if (parameter.IsFloat)
			return 0.0f;
		if (parameter.IsInteger)
			return 0;
		if (parameter.IsBoolean)
			return false;
		if (parameter.IsString)
			return string.Empty;
		return false;
	}

	private void SetValue(object value)
	{
		// An equal value returns early, skipping the toggle update and OnChange for repeated
		// writes.
		if (this.mParameter.Equals(value))
			return;
		this.mParameter.Value = value;
		this.mParameterTrue.Value = this.CreateTrueValue(this.mParameter);
		this.mParameterFalse.Value = this.CreateFalseValue(this.mParameter);
		// Unity raises onValueChanged when isOn actually changes, which runs UIToggleValueChanged
		// and its expressions. The true and false values are rebuilt first so that handler stores
		// a value of the new type.
		this.mToggle.isOn = this.mInverted ? !this.IsParameterTrue(this.mParameter) : this.IsParameterTrue(this.mParameter);
		this.SendOnChange();
	}
}
