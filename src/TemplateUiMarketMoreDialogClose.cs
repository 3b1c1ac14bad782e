public class TemplateUiMarketMoreDialogClose : TemplateUiButton
{
	private TemplateUiMarketMoreDialog mDialog;

	public void SetDialog(TemplateUiMarketMoreDialog templateMarketStoreMoreDialog)
	{
		this.mDialog = templateMarketStoreMoreDialog;
	}

	protected override void ActionOnPress()
	{
		this.mDialog.Close();
	}
}
