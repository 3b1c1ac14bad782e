/*
 * Scaled menu that pages through a list of other games, showing each one's name and picture and
 * opening its link when the picture is clicked. OnSetup finds the image and text (children first,
 * then an attribute or "<name>.image"/"<name>.text"), the next and previous child buttons, and the
 * games data named by "moreGames". OnShown starts at the last game when the list is non-empty and
 * the network is reachable. SelectItem wraps the index around the list and prefetches the
 * neighbours' pictures. ImageDownloaded shows a finished download only if it belongs to the game
 * still selected.
 */
using System;
using UnityEngine;

public class TemplateUiMoreGames : TemplateUiMenu
{
	private TemplateUiRawImage mRawImage;

	private TemplateUiText mText;

	private TemplateUiMoreGamesButton next;

	private TemplateUiMoreGamesButton previous;

	private TemplateUtMoreGames mMoreGamesData;

	/// <summary>
	/// Index of the game on screen; it has meaning only once SelectItem has run on a non-empty
	/// list.
	/// </summary>
	private int currentIdx;

	/// <summary>
	/// Game count captured in OnShown; a count of 0 makes button and image clicks do nothing.
	/// </summary>
	private int length;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		base.OnSetup(tag);
		this.mRawImage = base.GetChildTemplate<TemplateUiRawImage>();
		if (this.mRawImage == null)
		{
			UTXmlParser.Attribute attribute = tag.FindAttribute("image");
			if (attribute != null)
			{
				this.mRawImage = TemplateRoot.Instance.FindTemplate<TemplateUiRawImage>(attribute.Value);
			}
			else
			{
				this.mRawImage = TemplateRoot.Instance.FindTemplate<TemplateUiRawImage>(base.name + ".image");
			}
		}
		if (this.mRawImage != null)
		{
			this.mRawImage.OnClick = (Action)Delegate.Combine(this.mRawImage.OnClick, new Action(this.OnClickImage));
		}
		this.mText = base.GetChildTemplate<TemplateUiText>();
		if (this.mText == null)
		{
			UTXmlParser.Attribute attribute2 = tag.FindAttribute("text");
			if (attribute2 != null)
			{
				this.mText = TemplateRoot.Instance.FindTemplate<TemplateUiText>(attribute2.Value);
			}
			else
			{
				this.mText = TemplateRoot.Instance.FindTemplate<TemplateUiText>(base.name + ".text");
			}
		}
		UTXmlParser.Attribute attribute3 = tag.FindAttribute("next");
		UTXmlParser.Attribute attribute4 = tag.FindAttribute("previous");
		if (attribute3 != null)
		{
			this.next = base.GetChildTemplate<TemplateUiMoreGamesButton>(attribute3.Value);
		}
		else
		{
			this.next = base.GetChildTemplate<TemplateUiMoreGamesButton>(base.name + ".next");
		}
		if (this.next != null)
		{
			this.next.onButtonClick = (Action<bool>)Delegate.Combine(this.next.onButtonClick, new Action<bool>(this.OnButtonClick));
		}
		if (attribute4 != null)
		{
			this.previous = base.GetChildTemplate<TemplateUiMoreGamesButton>(attribute4.Value);
		}
		else
		{
			this.previous = base.GetChildTemplate<TemplateUiMoreGamesButton>(base.name + ".previous");
		}
		if (this.previous != null)
		{
			this.previous.onButtonClick = (Action<bool>)Delegate.Combine(this.previous.onButtonClick, new Action<bool>(this.OnButtonClick));
		}
		UTXmlParser.Attribute attribute5 = tag.FindAttribute("moreGames");
		if (attribute5 != null)
		{
			this.mMoreGamesData = TemplateRoot.Instance.FindTemplate<TemplateUtMoreGames>(attribute5.Value);
		}
		else
		{
			Debug.LogError("Does not set attirbute 'moreGames' in " + base.name);
		}
	}

	public override void OnShown()
	{
		// The count is reread on every show, so a changed collection is picked up the next time
		// the menu opens.
		this.length = this.mMoreGamesData.GamesVersion.Collection.Count;
		if (this.length > 0 && Application.internetReachability != NetworkReachability.NotReachable)
		{
			this.SelectItem(this.length - 1);
		}
	}

	private void SetTexture(Texture2D tex2D)
	{
		if (this.mRawImage != null)
		{
			this.mRawImage.SetTexture2D(tex2D);
		}
	}

	private void SetGameName(string gameName)
	{
		if (this.mText != null)
		{
			this.mText.Value = gameName;
		}
	}

	private void SelectItem(int idx)
	{
		// The C# remainder keeps the sign of the left operand, so with 5 games, 5 becomes 0 and -1
		// stays -1, which the next line maps to 4.
		idx %= this.length;
		idx = ((idx >= 0) ? idx : (this.length - 1));
		this.currentIdx = idx;
		this.SetGameName(this.mMoreGamesData.GamesVersion.Collection[this.currentIdx].GameName);
		// GetImage's return value is shown at once; ImageDownloaded is its callback and replaces
		// that image when the download for this game arrives.
		this.SetTexture(this.mMoreGamesData.GamesVersion.Collection[this.currentIdx].GetImage(new Action<Texture2D, string>(this.ImageDownloaded)));
		// Neighbours wrap too: with 5 games at index 0 they are 1 and 4, so either button finds
		// its picture already requested.
		int nextIdx = (this.currentIdx + 1) % this.length;
		int previousIdx = (this.currentIdx - 1 >= 0) ? (this.currentIdx - 1) : (this.length - 1);
		this.mMoreGamesData.GamesVersion.Collection[nextIdx].DownloadTexture2D();
		this.mMoreGamesData.GamesVersion.Collection[previousIdx].DownloadTexture2D();
	}

	private void ImageDownloaded(Texture2D tex2D, string id)
	{
		// Drops downloads for a game that has since been paged away from, so a slow image cannot
		// overwrite the current one.
		if (id.CompareTo(this.mMoreGamesData.GamesVersion.Collection[this.currentIdx].GameId) == 0)
		{
			this.SetTexture(tex2D);
		}
	}

	public void OnButtonClick(bool next)
	{
		if (this.length > 0)
		{
			// A true value of next moves forward one game; false moves back one.
			this.SelectItem(this.currentIdx + ((!next) ? -1 : 1));
		}
	}

	private void OnClickImage()
	{
		if (this.length > 0)
		{
			// Opens the selected game's URL through Unity's Application.OpenURL.
			Application.OpenURL(this.mMoreGamesData.GamesVersion.Collection[this.currentIdx].GameUrl);
		}
	}
}
