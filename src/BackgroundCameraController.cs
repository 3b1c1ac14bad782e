/*
 * Shows one of two background objects based on the attached camera's aspect ratio at start. For
 * example, 16:9 landscape (about 1.78) is above 1.5, so it gets WideBack; anything else gets
 * ShortBack.
 */
using UnityEngine;

public class BackgroundCameraController : MonoBehaviour 
{
    public GameObject WideBack;
    public GameObject ShortBack;

	public void Start () 
    {
        Camera main = GetComponent< Camera >();

        if ( main.aspect > 1.5f ) 
        {
            WideBack.SetActive ( true );
            ShortBack.SetActive( false );
        }
        else 
        {
            ShortBack.SetActive( true );
            WideBack.SetActive ( false );
        }
	}
}
