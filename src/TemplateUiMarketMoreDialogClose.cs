/// <summary>
/// Button whose press closes the more-info dialog that registered itself through SetDialog during
/// its own OnSetup.
/// </summary>
public class TemplateUiMarketMoreDialogClose : TemplateUiButton
{
	private TemplateUiMarketMoreDialog mDialog;

	public void SetDialog(TemplateUiMarketMoreDialog dialog)
	{
		this.mDialog = dialog;
	}

	protected override void ActionOnPress()
	{
		this.mDialog.Close();
	}
}
