/// <summary>
/// Integer cost paid from a parameter: CheckPrice needs parameter ≥ Value, and Buy subtracts Value,
/// so 100 coins minus 30 leaves 70.
/// </summary>
public class TemplateUiMarketTabItemPrice : TemplateUiMarketTabItemParameterView
{
	public bool CheckPrice()
	{
		return Value.AsInteger().HasValue && base.Parameter.ValueAsInteger >= Value.AsInteger().Value;
	}

	public void Buy()
	{
		base.Parameter.Value = base.Parameter.ValueAsInteger - Value.AsInteger().Value;
	}
}
