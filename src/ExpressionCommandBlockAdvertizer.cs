/*
 * Blocks advertising through TemplateUnityADS, which is found from the template root on first use
 * and cached. Arguments are ignored. While the template is missing, each run logs an error and
 * searches again.
 */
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
	/// Blocks advertisement through the TemplateUnityADS found in the template tree.
	/// </summary>
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		BlockAdvertizer();
	}

	public void BlockAdvertizer()
	{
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
