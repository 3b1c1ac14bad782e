/*
 * Fades the attached object by setting a CanvasGroup's alpha, adding a CanvasGroup during setup if
 * none exists, so Show and Hide need OnSetup to run first.
 */
using UnityEngine;


public class TemplateBackground : TemplateBase
{
	private CanvasGroup	mCanvasGroup;
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateBackground __________");
		mCanvasGroup	= gameObject.GetComponent<CanvasGroup>();
		if(mCanvasGroup == null)
		{
			mCanvasGroup	= gameObject.AddComponent<CanvasGroup>();
		}
	}

	public void Show()
	{
		mCanvasGroup.alpha	= 1.0f;
	}

	public void Hide()
	{
		mCanvasGroup.alpha	= 0.0f;
	}
}
