/*
 * Sets the object's Image sprite from a loaded "sprite" attribute at setup, and lets callers swap
 * the sprite or toggle the Image.
 */
using UnityEngine;
using UnityEngine.UI;


public class TemplateUiImage : TemplateBase
{
	private Image						mImage;
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateImage __________");
		mImage		= gameObject.GetComponent<Image>();
		var	sprite	= Tag.FindAttribute("sprite");
		if(sprite != null)
		{
			var	value	= UTLoader.Load<Sprite>(sprite.Value);
			if(value != null)
				mImage.sprite = value;
			else
				Debug.LogError(string.Format("TemplateImage - couldn't load sprite '{0}' via template '{1}'", sprite.Value, name));
		}
	}

	public void SetSprite(Sprite sprite)
	{
		if(mImage != null)
			mImage.sprite	= sprite;
	}
	
	public void Visible(bool vis)
	{
		// Disabling the Image hides it without deactivating the object.
		mImage.enabled	= vis;
	}
}
