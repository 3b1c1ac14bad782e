using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hides the pause button while any registered window is up; it returns once the last active one
/// closes.
/// </summary>
public class PauseButonController : MimelixMonoBehaviour 
{
	public GameObject PauseButton;

	public static List<PauseButonController> windows  = new List<PauseButonController>();


	void Start () 
	{
		if (!windows.Contains( this ) ) 
		{
			windows.Add (this);
		}
	}

	void OnEnable( )
	{
		PauseButton.SetActive(false);
	}
	/// <summary>
	/// Windows are registered in Start, so one disabled before its Start never counts; destroyed
	/// ones leave the static list.
	/// </summary>
	void OnDisable()
	{

		if (windows == null) return;
		for (int i = 0; i <  windows.Count;i++)
		{
			if (windows[i].gameObject.activeSelf) return;;
		}
		PauseButton.SetActive(true);

	}

	void OnDestroy()
	{
		windows.Remove(this);
	}
}
