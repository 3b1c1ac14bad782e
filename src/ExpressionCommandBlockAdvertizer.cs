using System.Collections.Generic;

//--------------------------------------
// Block advertisement
//-------------------------------------
public class ExpressionCommandBlockAdvertizer : ExpressionCommand
{
	private TemplateUnityADS mUnityADS;

	public ExpressionCommandBlockAdvertizer()
	{
	}

	/// <summary>
	/// Execute does nothing, so this command has no effect when run from a script.
	/// </summary>
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
	}

	public void BlockAdvertizer()
	{
		// Looked up on first use and then cached; if it is missing the lookup is repeated on each
		// call.
		if (mUnityADS == null)
		{
			mUnityADS = TemplateRoot.Instance.FindTemplate<TemplateUnityADS>();
		}

		if (mUnityADS != null)
		{
			mUnityADS.BlockAdvertisement();
		}
		else
		{
			UnityEngine.Debug.LogError("Can't initialize advertisement");
		}
	}

}
