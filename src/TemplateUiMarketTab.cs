/*
 * Market tab panel that is shown or hidden either at once or by playing a clip, with at most one
 * pending delayed activation change kept in coroutine.
 */
using UnityEngine;

public class TemplateUiMarketTab : TemplateBase
{
	/// <summary>
	/// Holds the pending delayed SetActive call; each new ShowBar or HideBar with a clip stops it
	/// first, so an older timer cannot override the newer state.
	/// </summary>
	private Coroutine coroutine;

	public void ShowBar()
	{
		base.gameObject.SetActive(true);
	}

	public void ShowBar(AnimationClip clip)
	{
		base.gameObject.SetActive(true);
		UTGameObject.Play(base.gameObject, clip);
		if (this.coroutine != null)
		{
			UTCoroutine.StopInvoke(this, this.coroutine);
		}
		this.coroutine = UTCoroutine.DelayInvoke(this, delegate
		{
			base.gameObject.SetActive(true);
		}, clip.length * 1.1f);
	}

	public void HideBar()
	{
		base.gameObject.SetActive(false);
	}

	public void HideBar(AnimationClip clip)
	{
		UTGameObject.Play(base.gameObject, clip);
		// The panel is kept active so the hide clip can play; the delayed call deactivates it
		// after 1.1 times the clip length, for example 0.55 s for a 0.5 s clip.
		base.gameObject.SetActive(true);
		if (this.coroutine != null)
		{
			UTCoroutine.StopInvoke(this, this.coroutine);
		}
		this.coroutine = UTCoroutine.DelayInvoke(this, delegate
		{
			base.gameObject.SetActive(false);
		}, clip.length * 1.1f);
	}
}
