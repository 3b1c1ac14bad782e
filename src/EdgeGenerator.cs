/*
 * Builds the four screen-edge colliders from pooled objects, sized as percentages of the gameplay
 * camera's view. Init first settles each border's thickness: the shared X or Y value, unless that
 * border's own setting is above zero. It then hides edges left from an earlier run, widens the X
 * thickness for narrow aspects through XPlus, and places the top, bottom, left and right edges.
 * FindThicknessOfEdgeX and FindThicknessOfEdgeY turn screen percentages into world lengths.
 */
using UnityEngine;

public class EdgeGenerator : MimelixMonoBehaviour 
{
    /// <summary>
    /// Tried in order. The first entry whose CameraAspect is above the camera's aspect adds its
    /// XPlus, and the rest are skipped.
    /// </summary>
    public CameraThickness[] XPlus;

    public string HashCorner;
    public string HashEdge;

    [Range( 0f, 100f )]
    public float ThicknessInPercentX;
    [Range( 0f, 100f )]
    public float ThicknessInPercentY;
    [Range( 0f, 100f )]
    public float ThicknessInPercentLeftBorder;
    [Range( 0f, 100f )]
    public float ThicknessInPercentRightBorder;
    [Range( 0f, 100f )]
    public float ThicknessInPercentTopBorder;
    [Range( 0f, 100f )]
    public float ThicknessInPercentBottomBorder;

    /// <summary>
    /// Working copies rebuilt from the public fields on every Init, so repeated Init calls don't
    /// add XPlus more than once.
    /// </summary>
    private float mThicknessInPercentX;
    private float mThicknessInPercentY;
    private float mThicknessInPercentLeftBorder;
    private float mThicknessInPercentRightBorder;
    private float mThicknessInPercentTopBorder;
    private float mThicknessInPercentBottomBorder;

    [HideInInspector]
    public static EdgeGenerator Instance;

    private Vector3 EdgesStartPosition;

    private Vector3 EdgesEndPosition;

    private Vector2 LeftBottomCornerOfScreen;

    private MimelixMonoBehaviour[] Corners = new MimelixMonoBehaviour[ 4 ];
    /// <summary>
    /// GenerateBorder fills index 0 with the top edge, 1 with the bottom, 2 with the left and 3
    /// with the right.
    /// </summary>
    private MimelixMonoBehaviour[] Edges = new MimelixMonoBehaviour[ 4 ];

    public void Init() 
    {
        mThicknessInPercentBottomBorder = ThicknessInPercentY;
        mThicknessInPercentTopBorder    = ThicknessInPercentY;
        mThicknessInPercentLeftBorder   = ThicknessInPercentX;
        mThicknessInPercentRightBorder  = ThicknessInPercentX;

        // Zero means no override. For example, X = 5, Left = 0 and Right = 8 give a left border of
        // 5 and a right border of 8.
        if ( ThicknessInPercentLeftBorder > 0 )
        {
            mThicknessInPercentLeftBorder = ThicknessInPercentLeftBorder;
        }

        if ( ThicknessInPercentRightBorder > 0 )
        {
            mThicknessInPercentRightBorder = ThicknessInPercentRightBorder;
        }

        if ( ThicknessInPercentTopBorder > 0 )
        {
            mThicknessInPercentTopBorder = ThicknessInPercentTopBorder;
        }

        if ( ThicknessInPercentBottomBorder > 0 )
        {
            mThicknessInPercentBottomBorder = ThicknessInPercentBottomBorder;   
        }

        mThicknessInPercentX = ThicknessInPercentX;
        mThicknessInPercentY = ThicknessInPercentY;

        // Edges from a previous Init are deactivated before new ones are taken from the pool.
        for ( var i = 0; i < Edges.Length; i++ )
        {
            if ( Edges[ i ] != null )
            {
                Edges[ i ].gameObject.SetActive( false );
            }
        }

        for ( var i = 0; i < Corners.Length; i++ )
        {
            if ( Corners[ i ] != null )
            {
                Corners[ i ].gameObject.SetActive( false );
            }
        }

        RedefineXThickness();

        GenerateBorder();
    }   

    private void RedefineXThickness()
    {
        for ( var i = 0; i < XPlus.Length; ++i )
        {
            // For example, aspect 0.56 with entries 0.6 (+2) and 0.8 (+4) adds 2 to the X, left
            // and right thicknesses, then stops.
            if ( MainCameraController.Instance.GameplayCamera.aspect - XPlus[ i ].CameraAspect < 0 )
            {
                mThicknessInPercentX += XPlus[ i ].XPlus;
                mThicknessInPercentRightBorder += XPlus[ i ].XPlus;
                mThicknessInPercentLeftBorder += XPlus[ i ].XPlus;

                break;
            }    
        }
    }

    private void GenerateBorder()
    {
        Edges[ 0 ] = PoolManagerEdge.Instance.GetObjectByHash( HashEdge );

        Vector2 size = Edges[ 0 ].GetComponent< BoxCollider2D >().size;

        // The top edge's width spans the screen minus both side margins, so X = 5 gives 90%. Its
        // height is the top percentage minus 2.3. Both are multiplied by the collider size, so the
        // scaled box covers that world length.
        Edges[ 0 ].SelfTransform.localScale = new Vector2( FindThicknessOfEdgeX( 100f - mThicknessInPercentX * 2 ) * size.x, FindThicknessOfEdgeY( mThicknessInPercentTopBorder - 2.3f ) * size.y );
        // Anchored at the top centre of the screen and moved down by half its height, so its upper
        // side sits on the screen edge.
        Edges[ 0 ].SelfTransform.position = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2, Screen.height, 1 ) ) + 
                                            new Vector3( 0, -( Edges[ 0 ].SelfTransform.localScale.y / 2 ) );

        Edges[ 1 ] = PoolManagerEdge.Instance.GetObjectByHash( HashEdge );

        size = Edges[ 1 ].GetComponent< BoxCollider2D >().size;

        // The bottom edge's height is the bottom percentage minus 1, taken as the world length
        // alone, without the size.y factor the other edges apply.
        Edges[ 1 ].SelfTransform.localScale = new Vector2( FindThicknessOfEdgeX( 100f - mThicknessInPercentX * 2 ) * size.x, FindThicknessOfEdgeY( mThicknessInPercentBottomBorder - 1 ) );
        // Anchored at the bottom centre and raised by half its height.
        Edges[ 1 ].SelfTransform.position = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2, 0, 1 ) ) +
                                            new Vector3( 0, Edges[ 1 ].SelfTransform.localScale.y / 2 );

        Edges[ 2 ] = PoolManagerEdge.Instance.GetObjectByHash( HashEdge );

        size = Edges[ 2 ].GetComponent< BoxCollider2D >().size;

        // The left edge's width is the left percentage. Its height spans the screen minus a Y
        // margin at top and bottom, so Y = 4 gives 92%.
        Edges[ 2 ].SelfTransform.localScale = new Vector2( FindThicknessOfEdgeX( mThicknessInPercentLeftBorder ) * size.x, FindThicknessOfEdgeY( 100f - mThicknessInPercentY * 2 ) * size.y );
        Edges[ 2 ].SelfTransform.position = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( 0, Screen.height / 2, 1 ) ) + 
                                            new Vector3( Edges[ 2 ].SelfTransform.localScale.x / 2, 0 );

        Edges[ 3 ] = PoolManagerEdge.Instance.GetObjectByHash( HashEdge );

        size = Edges[ 3 ].GetComponent< BoxCollider2D >().size;

        Edges[ 3 ].SelfTransform.localScale = new Vector2( FindThicknessOfEdgeX( mThicknessInPercentRightBorder ) * size.x, FindThicknessOfEdgeY( 100f - mThicknessInPercentY * 2 ) * size.y );
        // Anchored at the right middle of the screen and shifted left by half its width.
        Edges[ 3 ].SelfTransform.position = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( Screen.width, Screen.height / 2, 1 ) ) +
                                             new Vector3( -( Edges[ 3 ].SelfTransform.localScale.x / 2 ), 0 );
    }

    /// <summary>
    /// Measures the world distance between screen x = 0 and x = width·p/100; for example, 10% of a
    /// 1080-pixel screen is the world length of 108 pixels. The result is a magnitude, so a
    /// negative percentage still gives a positive length.
    /// </summary>
    private float FindThicknessOfEdgeX( float x )
    {
        LeftBottomCornerOfScreen = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( 0, 0, 0 ) );
        return ( LeftBottomCornerOfScreen - ( Vector2 )MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( Screen.width / 100f * x, 0, 0 ) ) ).magnitude;
    }

    private float FindThicknessOfEdgeY( float y )
    {
        LeftBottomCornerOfScreen = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( 0, 0, 0 ) );
        // The same measurement along the screen height.
        return ( LeftBottomCornerOfScreen - ( Vector2 )MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector3( 0, Screen.height / 100f * y, 0 ) ) ).magnitude;
    }

    void Awake()
    {
        Instance = this;
    }
}

/// <summary>
/// One aspect threshold and the extra X percentage it grants in RedefineXThickness.
/// </summary>
[System.Serializable]
public class CameraThickness
{
    public float CameraAspect;
    public float XPlus;
}
