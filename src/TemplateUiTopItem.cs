/*
 * Prototype template that TemplateUiTop clones, with empty Unity callbacks.
 */
using UnityEngine;

public class TemplateUiTopItem : TemplateBase
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
