/*
 * Lays out the interactable buttons in a centred horizontal row. The triangle marker shows only
 * while the watch-ads-for-undo count is above zero. The button controllers call SetNewPosition
 * whenever they change a button's interactable state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UndoButtonsController : MonoBehaviour 
{
	private RectTransform[] buttons;
	public Button[] Buttons;
	public Image triangle;
	public float Distance = 10f;

	TemplateUtNotifier adsWatch;
	TemplateUtParameter ParameterGameplayWatchAdsForUndo;

	static UndoButtonsController instance;

	void Start()
	{
		GUIWrapper.Instance.ParameterGameplayWatchAdsForUndo.OnChange+=HandleOnChange;
	}

	void HandleOnChange (IParameter parameter)
	{
		int value = int.Parse( parameter.Value.ToString() );
		triangle.gameObject.SetActive( value > 0 ? true : false );
	}

	public void SetNewPosition()
	{
		HandleOnChange ( GUIWrapper.Instance.ParameterGameplayWatchAdsForUndo );
		// Active button - 
		int countOfActiveButtons = 0;
		for (int i = 0; i < Buttons.Length; i++) 
		{
			if ( Buttons[i].interactable ) countOfActiveButtons ++;
		}

		buttons = new RectTransform[countOfActiveButtons];
		float totalLength = 0;
		int currentIndex = 0;
		for( int i = 0 ; i < Buttons.Length ; i ++ )
		{
			if (Buttons[i].interactable) 
			{
				buttons[currentIndex] =  Buttons[i].GetComponent<RectTransform>();
				totalLength += buttons[currentIndex].rect.width;
				currentIndex ++;
			}
		}
		// With no interactable buttons this adds -Distance, but the placement loop then has
		// nothing to position.
		totalLength += ( buttons.Length - 1 ) * Distance;

		// Centres the row on x = 0. Two buttons 100 and 60 wide with Distance 10 give a total of
		// 170 and a start of -85, so their centres land at -35 and 55.
		float currPos = - totalLength * 0.5f;


		for( int i = 0 ; i < buttons.Length; i ++ )
		{
			currPos += buttons[i].rect.width * 0.5f;
			buttons[i].anchoredPosition = new Vector2( currPos , buttons[i].anchoredPosition.y );
			currPos += Distance +  buttons[i].rect.width * 0.5f;
		}
	}

	public static UndoButtonsController Instance
	{
		get 
		{
			if ( instance == null )
			{
				instance = FindObjectOfType<UndoButtonsController>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Keeps the first instance across scene loads and destroys the GameObject of any later
	/// duplicate.
	/// </summary>
	void Awake()
	{
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad(this);
		}else if(this != instance) 
		{
			Destroy(this.gameObject);
		}	
	}
	void OnEnable()
	{
		SetNewPosition();
	}
}
