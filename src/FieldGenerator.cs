/*
 * Lays a grid of node positions over the gameplay camera's view, aiming at about 420 nodes shaped
 * to the camera's aspect. Init runs FindSize, FindStartPosition and Generate in that order. The
 * first sets node counts and the pixel size, the second turns half a node into world units, and
 * the third fills NodePosition and derives NodeSize and NodeRadius. Other code maps world
 * positions to grid indices through the lookup methods. NodeInfo is the per-cell record.
 */
using UnityEngine;

public class FieldGenerator : MimelixMonoBehaviour 
{
    public GameObject Dot;

    public NodeInfo [,] NodePosition;

    [HideInInspector]
    public float NodeSize;

    [HideInInspector]
    public float NodeRadius;

    private static FieldGenerator instance;

    public static FieldGenerator Instance 
    {
        get 
        { 
            // Falls back to searching the scene when Awake has not set the instance yet.
            if ( instance == null )
            {
                instance = FindObjectOfType< FieldGenerator >();
            }

            return instance;
        }
    }

    private float mNodesCountX;
    private float mNodesCountZ;
    private float mNodeSize;

    private int mNumberOfNodes = 420;

    private Vector2 NodesStartPosition;

    private Vector2 NodeStartOfScreen;
    
    public void Init() 
    {
        FindSize();
        FindStartPosition();
        Generate();
    }
    

    public int GetCountX()
    {
        return FindNearInt( mNodesCountX );
    }

    public int GetCountZ()
    {
        return FindNearInt( mNodesCountZ );
    }

    void Awake()
    {
        // The first instance persists across scene loads; any later duplicate destroys its own
        // GameObject.
        if ( instance == null ) 
        {
            instance = this;
            DontDestroyOnLoad( this );
        }
        else if ( this != instance ) 
            Destroy( gameObject );
    }

    private Vector2 mNodeSizeInUnits;

    private void FindStartPosition()
    {
        NodeStartOfScreen = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector2( 0, 0 ) );
        NodeStartOfScreen = new Vector2( NodeStartOfScreen.x, NodeStartOfScreen.y );

        // Half a node in pixels from the bottom-left corner, so mNodeSizeInUnits becomes half a
        // node's width and height in world units.
        NodesStartPosition = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint( new Vector2( mNodeSize / 2, mNodeSize / 2 ) );

        mNodeSizeInUnits = NodesStartPosition - NodeStartOfScreen;

    }

    public NodeInfo GetNodeIndexByPosition( Vector2 pos )
    {
        Vector2 tempVec = pos - new Vector2( NodesStartPosition.x, NodesStartPosition.y );
        // Dividing by NodeSize and adding 0.5 before truncating rounds to the nearest index; an
        // offset of 1.6 nodes gives 2.1, so index 2. Since the cast truncates toward zero, offsets
        // between -1.5 and 0 nodes also give index 0.
        tempVec /= NodeSize;
        tempVec = new Vector2( tempVec.x + 0.5f, tempVec.y + 0.5f );
        int XIndex = ( int )( tempVec.x );
        int YIndex = ( int )( tempVec.y );
        // An index equal to the count still passes this check.
        if ( XIndex > GetCountX() || XIndex < 0 || YIndex > GetCountZ() || YIndex < 0 )
        {
            return null;
        }

        return new NodeInfo( XIndex, YIndex );
    }

    public int GetXIndexByPos( Vector2 pos ) 
    {
        // Counts whole-node steps from the screen's bottom-left, rounds up through FindNearInt and
        // subtracts 1. For example, a point 2.3 node widths from the corner gives 3, returned as
        // 2.
        int x = FindNearInt( ( pos.x - NodeStartOfScreen.x ) / ( mNodeSizeInUnits.x * 2  ) );

        return x - 1;
    }

    public int GetYIndexByPosition( Vector2 pos ) 
    {
        int y = FindNearInt( ( pos.y - NodeStartOfScreen.y ) / ( mNodeSizeInUnits.y * 2 ) );

        return y - 1; 
    }

    public NodeInfo GetNodeIndexByPosition( float x, float z )
    {
        Vector2 pos = new Vector2( x, z );
        return GetNodeIndexByPosition( pos );
    }

    private void Generate() 
    {
        // Columns 1 to countX-1 and rows 1 to countZ-2 are filled. For example, counts 15 and 28
        // give a 14 × 26 array.
        NodePosition = new NodeInfo[ GetCountX() - 1, GetCountZ() - 2 ];
  
        for ( var i = 1; i < GetCountX(); ++i ) 
        { 
            for ( var j = 1; j < GetCountZ() - 1; ++j ) 
            {
                NodePosition[ i - 1, j - 1 ] = new NodeInfo();

                // The step is a full node, twice the half-node measured in FindStartPosition.
                float widthPart  = mNodeSizeInUnits.x * 2; 
                float heightPart = mNodeSizeInUnits.y * 2;

                NodePosition[ i - 1, j - 1 ].Position = new Vector2( NodeStartOfScreen.x + i * widthPart, 
                                                                     NodeStartOfScreen.y + j * heightPart );

                NodePosition[ i - 1, j - 1 ].I = i - 1;
                NodePosition[ i - 1, j - 1 ].J = j - 1;
            }
        }

        // NodeSize is the row step in world units, which needs the array to have at least two
        // rows.
        NodeSize = Vector2.Distance( NodePosition[ 0, 0 ].Position, NodePosition[ 0, 1 ].Position );

        // The diagonal of a square with side NodeSize, which equals NodeSize × √2.
        NodeRadius = Mathf.Sqrt( NodeSize * NodeSize * 2 );
    }

    private void FindSize()
    {
        float width = Screen.width;

        // Makes rows × columns ≈ 420 with columns / rows equal to the aspect. For example, aspect
        // 0.5625 gives 27.32 rows and 15.37 columns.
        mNodesCountZ = Mathf.Sqrt( mNumberOfNodes / MainCameraController.Instance.GameplayCamera.aspect );
        mNodesCountX = mNodesCountZ * MainCameraController.Instance.GameplayCamera.aspect;
                           
        // The pixel width of one node, for example 1080 / 15 = 72.
        mNodeSize = width / GetCountX();    
    }

    private int FindNearInt( float value )
    {
        // Truncates only when the value equals mNodesCountX and otherwise adds 1. So GetCountX
        // truncates (15.37 gives 15) while GetCountZ rounds up (27.32 gives 28).
        if ( value == mNodesCountX )
        {
            return ( int )( value );
        }
        else
        {
            return( int )( value ) + 1;
        }
    }
}

[System.Serializable]
public class NodeInfo
{
    public Vector2 Position;

    public int Priority;

    public PuckGeneric Puck;

    public int I;
    
    public int J;

    public NodeInfo()
    {
        
    }

    public NodeInfo( float x, float y )
    {
        Position = new Vector2( x, y );
    }

    public NodeInfo( int x, int y )
    {
        Position = new Vector2( x, y );
    }
}
