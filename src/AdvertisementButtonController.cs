/*
 * Keeps this button's interactable state in step with the remaining watch-ads-for-undo count. It
 * asks the undo button row to lay itself out again, but only when that state actually flips.
 */
using UnityEngine;
using UnityEngine.UI;
public class AdvertisementButtonController : MonoBehaviour 
{
	public static AdvertisementButtonController Instance;
	public Button MyButton;

	public void DisableButton()
	{
		if( MyButton == null )
		{
			MyButton = GetComponent<Button>();
		}
		if( MyButton.interactable )
		{
			MyButton.interactable = false;
			UndoButtonsController.Instance.SetNewPosition();
		}
	}
	public void EnableButton()
	{
		if( MyButton == null )
		{
			MyButton = GetComponent<Button>();
		}
		if( !MyButton.interactable )
		{
			MyButton.interactable = true;
			UndoButtonsController.Instance.SetNewPosition();
		}	
	}
	void Awake()
	{
		Instance = this;
	}
	void OnEnable()
	{
		if( MyButton == null )
		{
			MyButton = GetComponent<Button>();
		}
		// The parameter's value is parsed from its string form, and a count of 0 or below disables
		// the button.
		int count = int.Parse(GUIWrapper.Instance.ParameterGameplayWatchAdsForUndo.Value.ToString());
		if( count > 0 )
		{
			EnableButton();
		}
		else
		{
			DisableButton();
		}
	}
}
