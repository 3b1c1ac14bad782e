/*
 * Exposes a Unity Slider as an IParameter, keeping its value in an internal ParameterBase named
 * after the object. Moving the slider goes through the Value setter, which stores the value,
 * writes it back to the slider as a float and raises OnChange. When the 'parameter' attribute
 * names a TemplateUtParameter, a BindingAuto connects it to this slider and is applied once at
 * setup.
 */
using UnityEngine;
using UnityEngine.UI;
public class TemplateUiSlider : TemplateBase, IParameter
{
	private ParameterBase mParameter = new ParameterBase();
	private Slider mSlider;
	private IBinding mBinding;

	public event OnChangeParameterEvent OnChange;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateUiSlider __________");
		this.mSlider = this.gameObject.GetComponent<Slider>();
		this.mSlider.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<float>(this.UISliderValueChanged));
		this.mParameter.Name = this.name;
		UTXmlParser.Attribute attribute = tag.FindAttribute("parameter");
		if (attribute == null)
			return;
		TemplateUtParameter utParameter = this.ResolveTemplate<TemplateUtParameter>(attribute.Value);
		this.mBinding = new BindingAuto(utParameter, this);
		this.mBinding.ApplyPrimary();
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
			// Unity's Slider raises onValueChanged only when its value actually changes, so the
			// re-entry from UISliderValueChanged stops after one round.
			this.mSlider.value = this.mParameter.ValueAsFloat;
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

	private void SendOnChange()
	{
		if (this.OnChange == null)
			return;
		this.OnChange(this);
	}

	/// <summary>
	/// Equality and hashing are delegated to the inner ParameterBase, so comparisons follow its
	/// rules rather than object identity.
	/// </summary>
	public override bool Equals(object obj)
	{
		return this.mParameter.Equals(obj);
	}

	public override int GetHashCode()
	{
		return this.mParameter.GetHashCode();
	}

	/// <summary>
	/// The argument is ignored in favour of slider.value, which holds the same number.
	/// </summary>
	private void UISliderValueChanged(float value)
	{
		this.Value = this.mSlider.value;
	}
}
