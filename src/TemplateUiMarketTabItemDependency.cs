/*
 * Requirement on one parameter that must hold before an item can be bought.
 */
using System;

public class TemplateUiMarketTabItemDependency : TemplateUiMarketTabItemParameterView
{
	/// <summary>
	/// A boolean parameter must equal Value, an integer or float parameter must be at least Value
	/// (5 against "3" passes), and a string must match exactly; any other type fails.
	/// </summary>
	public bool CheckDependency()
	{
		if (base.Parameter.IsBoolean)
		{
			return base.Parameter.ValueAsBoolean == Value.AsBoolean();
		}
		if (base.Parameter.IsInteger)
		{
			return Value.AsInteger().HasValue && base.Parameter.ValueAsInteger >= Value.AsInteger().Value;
		}
		if (base.Parameter.IsFloat)
		{
			return Value.AsFloat().HasValue && base.Parameter.ValueAsFloat >= Value.AsFloat().Value;
		}
		if (base.Parameter.IsString)
		{
			return base.Parameter.ValueAsString.CompareTo(Value.ToString()) == 0;
		}
		return false;
	}
}
