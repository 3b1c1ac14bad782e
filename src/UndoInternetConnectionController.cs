/*
 * Switches between the undo buttons and a no-internet message. CheckInternet starts a
 * self-repeating poll: each result shows either the buttons or the message, then schedules the
 * next check after 1 s when connected or 0.1 s when not. The message hides itself after 4 s.
 * OnDisable cancels only that pending restore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UndoInternetConnectionController : MimelixMonoBehaviour
{
	public GameObject Buttons;
	public GameObject DescriptionInternet;

	static UndoInternetConnectionController instance;

	void OnEnable()
	{
		SetEnableButtons();
	}
	void OnDisable()
	{
		CancelInvoke( "SetEnableButtons" );
	}
	public void CheckInternet(Action<bool> action)
	{
		Lib.CheckInternetConnection(this,action);
	}
	public void CheckInternet()
	{
		Lib.CheckInternetConnection(this, SetConnection);
	}
	void SetConnection( bool isConnect )
	{
		if( isConnect )
		{
			SetEnableButtons();
		}
		else 
		{
			SetEnableDescription();
		}
		Invoke("CheckInternet", isConnect ? 1f : 0.1f );
	}
	public void SetEnableButtons()
	{
		Buttons.SetActive(true);
		DescriptionInternet.SetActive(false);
	}
	public void SetEnableDescription()
	{
		// Returning while the message is up stops the fast 0.1 s polls from rescheduling the 4 s
		// restore each time.
		if ( DescriptionInternet.activeSelf )
		{
			return;
		}
		Buttons.SetActive(false);
		DescriptionInternet.SetActive(true);
		Invoke( "SetEnableButtons" , 4f );
		
	}

	public static UndoInternetConnectionController Instance
	{
		get 
		{
			if ( instance == null )
			{
				instance = FindObjectOfType<UndoInternetConnectionController>();
			}
			return instance;
		}
	}
	void Awake()
	{
		// The getter may have found this instance before its Awake.
		if (instance == null || instance == this) 
		{
			instance = this;
			DontDestroyOnLoad(this);
		}else if(this != instance) 
		{
			Destroy(this.gameObject);
		}	
	}


}
