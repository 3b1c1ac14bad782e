/*
 * At Start, hides and zero-scales each listed animator's object, then reveals them one at a time
 * in array order. Each one gets its "Run" trigger fired, with Delay seconds between them.
 */
using UnityEngine;

public class RunAnimators : MonoBehaviour
{
    public Animator [] Animators;

    public float Delay = 0.01f;

	void Start()
	{
        foreach ( var animator in Animators )
        {
            animator.gameObject.SetActive( false );
            animator.GetComponent< RectTransform >().localScale = Vector3.zero;
        }

        Invoke( "Run", 0 );
	}

    private int mIndex = 0;

    private void Run()
    {
        if ( mIndex >= Animators.Length )
        {
            return;
        }

        Animators[ mIndex ].gameObject.SetActive( true );
        Animators[ mIndex ].SetTrigger( "Run" );
        ++mIndex;

        Invoke( "Run", Delay );
    }
}
