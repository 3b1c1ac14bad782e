/*
 * Template whose setup only writes a log message.
 */
using UnityEngine;

public class TemplateUiSize : TemplateBase
{
	private int mWidth;
	private int mHeight;
	private bool mIsEnabled;
	private bool mIsStarted;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateSize __________");
	}
}
