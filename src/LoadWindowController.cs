/*
 * Shows a loading panel while a purchase or another request is pending, and switches it to a
 * connection-problem message if nothing closes it in time. OnEnable initializes once, starts the
 * timers and pauses Timer when the main camera's depth is negative; OnDisable undoes that pause
 * and cancels the timers. A purchase window closes on the market's success or failure events. A
 * non-purchase window closes itself as failed two seconds after the problem message appears.
 */
using UnityEngine;
using System;

public class LoadWindowController : MimelixMonoBehaviour 
{
	public bool IsForPurchase;
	public float TimeToLive = 15;
	public GameObject Description;
	public GameObject Image;

	[HideInInspector]
	public TemplateMarket mTemplateMarket;

	private bool wasInit;
	private float mTTL;

	/// <summary>
	/// Once this is set, both close methods return early, so a late market event or timer cannot
	/// hide the dialog or log analytics a second time.
	/// </summary>
	public bool IsStartToClose;

	public void SetLoadWindowHide()
	{
		IsStartToClose =true;
	}
	public void Init()
	{
		if ( !IsForPurchase )
		{
			return;
		}
		mTemplateMarket = TemplateRoot.Instance.FindTemplate<TemplateMarket>();
		mTemplateMarket.OnPurchaseFailed += CloseWindowFailed;
		mTemplateMarket.OnPurchaseSuccess += CloseWindowSuccess;
		wasInit = true;
	}

	void OnDisable()
	{
		if ( Camera.main.depth < 0 )
		{
			Timer.Instance.SetPause( false );
		}
		CancelInvoke();
		if (!IsForPurchase)
		{
			GUIController.Instance.isWasStartedPurchasing = false;
		}

	}
	/// <summary>
	/// Restarts the timers with a half-second delay instead of TimeToLive. The problem message then
	/// shows after 0.5 s, and a non-purchase window fails at 2.5 s.
	/// </summary>
	public void ResetTimeToLive()
	{
		mTTL = 0.5f;
		CancelInvoke();
		IsStartToClose = false;
		if( Description.activeSelf )
		{
			Description.SetActive(false);
		}
		if( !Image.activeSelf )
		{
			Image.SetActive(true);
		}
		Invoke("ConnectionProblem", mTTL );
		if (!IsForPurchase) 
		{
			Invoke("CloseWindowFailed", mTTL+2 );		
		}
	}
	void StartWindow()
	{
		mTTL = TimeToLive;
		IsStartToClose = false;
		if( Description.activeSelf )
		{
			Description.SetActive(false);
		}
		if( !Image.activeSelf )
		{
			Image.SetActive(true);
		}
		Invoke("ConnectionProblem", mTTL );
		if (!IsForPurchase) 
		{
			Invoke("CloseWindowFailed", mTTL+2 );		
		}
	}
	void CloseWindowFailed(object sender, EventArgs e)
	{
		CloseWindowFailed();
	}
	void CloseWindowSuccess(object sender, EventArgs e)
	{
		CloseWindowSuccess();
	}
	void CloseWindowSuccess()
	{
		if (IsStartToClose)  return;
		Debug.Log("CLoseWindow");
		CancelInvoke();
		GUIWrapper.Instance.CommandDialogLoadPurchaseHide.Execute();
		AnaliticsController.Instance.EventOfBoughtSuccess();
		GUIController.Instance.isWasStartedPurchasing = false;
	}
	void CloseWindowFailed()
	{
		if (IsStartToClose)  return;
		Debug.Log("CLoseWindow : isforpurchase = "+IsForPurchase + " !@!!!!!@!@!@!@!!!!");
		CancelInvoke();
		GUIWrapper.Instance.CommandDialogLoadPurchaseHide.Execute();
		AnaliticsController.Instance.EventOfBoughtFailed();
		GUIController.Instance.isWasStartedPurchasing = false;
		Debug.Log("CLoseWindow : isforpurchase = "+IsForPurchase + " !@!!!!!@!@!@!@!!!! Is WasStartedPurchasing = "+GUIController.Instance.isWasStartedPurchasing);
	}

	void ConnectionProblem ()
	{
		if( !Description.activeSelf )
		{
			Description.SetActive(true);
		}
		if( Image.activeSelf )
		{
			Image.SetActive(false);
		}
	}

	void OnEnable( )
	{
		if( ! wasInit ) 
		{
			Init();
		}
		StartWindow();
		if ( Camera.main.depth < 0 )
		{
			Timer.Instance.SetPause( true );
		} 
	}

}
