/*
 * On Init, hides the edge sprite and its shadow, and fits the shadow to the first MainCameraAspect
 * entry whose CameraAspect is above the gameplay camera's aspect. Both renderers come back 0.2
 * seconds later through EdgePauseController's timer. With no matching entry, the shadow object is
 * deactivated instead.
 */
using UnityEngine;

public class EdgeSpriteController : MimelixMonoBehaviour 
{
    public static EdgeSpriteController Instance;

    public MainCameraAspect[] CameraAspects;

    public SpriteRenderer Shadow;

    public void Init() 
    {
        Shadow.enabled = false;
        SelfSpriteRenderer.enabled = false;

        FindResolution();

        EdgePauseController.Instance.InvokeTimer( gameObject, EnableSprite, 0.2f );
    }

    void EnableSprite()
    {
        Shadow.enabled = true;
        SelfSpriteRenderer.enabled = true;
    }

    void Awake()
    {
        Instance = this;
    }

    private void FindResolution() 
    {
        for ( var i = 0; i < CameraAspects.Length; ++i )
        {
            if ( MainCameraController.Instance.GameplayCamera.aspect - CameraAspects[ i ].CameraAspect < 0 )
            {
                // Border supplies the scale (width, height) and the local position (x, y); the
                // existing z values are kept.
                Shadow.transform.localScale    = new Vector3( CameraAspects[ i ].Border.width, CameraAspects[ i ].Border.height, Shadow.transform.localScale.z );
                Shadow.transform.localPosition = new Vector3( CameraAspects[ i ].Border.x, CameraAspects[ i ].Border.y, Shadow.transform.localPosition.z );

                return;
            }
        }

        Shadow.gameObject.SetActive( false );
    }
}

[System.Serializable]
public class MainCameraAspect
{
    public Rect Border;

    public float CameraAspect;
}
