/*
 * Button that, after its base press action, invokes every handler attached to onPress.
 */
using System;

public class TemplateUiMarketBuyDialogCancel : TemplateUiButton
{
	public Action onPress = delegate
	{
	};

	protected override void ActionOnPress()
	{
		base.ActionOnPress();
		this.onPress();
	}
}
