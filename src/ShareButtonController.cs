/*
 * Enables the share button while the share-for-undo flag is false and disables it once the flag is
 * true. Any actual change makes the undo button row lay itself out again.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShareButtonController : MonoBehaviour 
{
	public static ShareButtonController Instance;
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

		// Checked on every enable, so the state is refreshed each time the panel appears again.
		if ( GUIWrapper.Instance.ParameterGameplayShareForUndo.ValueAsBoolean == false )
		{
			EnableButton();
		}
		else
		{
			DisableButton();
		}
	}
}
