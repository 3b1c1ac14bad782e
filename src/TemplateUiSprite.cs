using UnityEngine;

/// <summary>
/// Sprite template that does nothing beyond logging on start.
/// </summary>
public class TemplateUiSprite : TemplateBase
{
	private void Start()
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateUiSprite __________");
	}

	private void Update()
	{
	}
}
