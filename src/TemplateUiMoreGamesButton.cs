/*
 * Button that reports a fixed flag through onButtonClick when pressed, with the flag read from the
 * 'next' attribute and false by default. Setup also finds its TemplateUiMoreGames controller,
 * taking the parent when it is one and otherwise the template named by 'moreGames'.
 */
using System;
using UnityEngine;

public class TemplateUiMoreGamesButton : TemplateUiButton
{
	/// <summary>
	/// Starts as a no-op delegate, so a press before any handler is attached calls nothing and
	/// needs no null check.
	/// </summary>
	public Action<bool> onButtonClick = x => { };
	private bool next;
	private TemplateUiMoreGames mMoreGames;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		UTXmlParser.Attribute attribute = tag.FindAttribute("next");
		if (attribute != null)
			this.next = attribute.Value.AsBoolean().Value;
		if (this.Parent is TemplateUiMoreGames)
		{
			this.mMoreGames = (TemplateUiMoreGames) this.Parent;
		}
		else
		{
			UTXmlParser.Attribute attribute1 = tag.FindAttribute("moreGames");
			if (attribute1 != null)
				this.mMoreGames = TemplateRoot.Instance.FindTemplate<TemplateUiMoreGames>(attribute1.Value);
			else
				Debug.LogError("Can't find  moreGames controller" + this.name);
		}
	}

	protected override void ActionOnPress()
	{
		this.onButtonClick(this.next);
	}
}
