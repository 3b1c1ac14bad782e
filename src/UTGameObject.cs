/*
 * Extension and static helpers for GameObjects. They play animation clips through the legacy
 * Animation component, adding it when missing, and walk scene hierarchies to collect objects or
 * find one by name. They also run coroutines from static code on a host object created when first
 * needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UTGameObject
{
    public static AnimationClip Play( this GameObject gameObject, string animationName )
    {
        var animationClip = UTLoader.Load<AnimationClip>( animationName );

        // The name is resolved through UTLoader; a null result is handled by the overload below.
        return gameObject.Play( animationClip );
    }

    public static AnimationClip Play( this GameObject gameObject, AnimationClip clip )
    {
        // The component is added before the null check, so even a failed call leaves an Animation
        // on the object.
        if ( gameObject.GetComponent<Animation>() == null )
        {
            gameObject.AddComponent<Animation>();
        }

        if ( clip == null )
        {
            Debug.LogError( string.Format( "Couldn't play animation clip on GameObject '{0}' because 'clip==null'.", gameObject.name ) );
            return null;
        }

        // Registers the clip under its own name, makes it the default clip, and plays it.
        gameObject.GetComponent<Animation>().AddClip( clip, clip.name );
        gameObject.GetComponent<Animation>().clip = clip;
        gameObject.GetComponent<Animation>().Play();

        return clip;
    }

    public enum PlayDirection
    {
        Forward,
        Backward
    }

    /// <summary>
    /// Plays the clip toward its end or its start and returns the seconds until it gets there. If
    /// something is already playing, the clip is reversed in place. For example, a 2 s clip at time
    /// 0.5 returns 1.5 going forward and 0.5 going backward. Otherwise it starts from time 0 or
    /// from its end and returns the full length.
    /// </summary>
    public static float Play( this GameObject gameObject, AnimationClip clip, PlayDirection direction )
    {
        if ( gameObject.GetComponent<Animation>() == null )
        {
            gameObject.AddComponent<Animation>();
        }

        // A clip already registered under the same name is reused, and the default clip is left
        // unchanged.
        var currentClip = gameObject.GetComponent<Animation>().GetClip( clip.name );
        if ( currentClip == null )
        {
            gameObject.GetComponent<Animation>().AddClip( clip, clip.name );
            gameObject.GetComponent<Animation>().clip = clip;
        }

        var state = gameObject.GetComponent<Animation>()[clip.name];

        // IsPlaying asks about the whole Animation component, not this clip.
        if ( gameObject.IsPlaying() == true )
        {
            if ( direction == PlayDirection.Forward )
            {
                state.speed = 1.0f;

                return clip.length - state.time;
            }
            else
            {
                state.speed = -1.0f;

                return state.time;
            }
        }

        if ( direction == PlayDirection.Forward )
        {
            state.speed = 1.0f;
            state.normalizedTime = 0.0f;
            gameObject.GetComponent<Animation>().Play( clip.name ); 

            return clip.length;
        }
        else
        {
            state.speed = -1.0f;
            state.normalizedTime = 1.0f;
            gameObject.GetComponent<Animation>().Play( clip.name ); 

            return clip.length;
        }
    }

    public static bool IsPlaying( this GameObject gameObject )
    {
        if ( gameObject == null )
        {
            return false;
        }

        if ( gameObject.GetComponent<Animation>() == null )
        {
            return false;
        }

        if ( gameObject.GetComponent<Animation>().clip == null )
        {
            return false;
        }

        return gameObject.GetComponent<Animation>().isPlaying;
    }

	public static bool HasComponent<T>( this GameObject gameObject )
        where T : class
	{
		return gameObject.GetComponent<T>() != null;
	}

    /// <summary>
    /// Collects every object under each root transform, depth first, with a parent listed before
    /// its children.
    /// </summary>
    public static List<GameObject> FindAll()
    {
        var list = new List<GameObject>();

        var transforms = Object.FindObjectsOfType<Transform>();
        foreach ( var transform in transforms )
        {
            if ( transform.parent == null )
            {
                list.AddRange( FindAll( transform ) );
            }
        }

        return list;
    }

    public static List<GameObject> FindAll( Transform transform )
    {
        var list = new List<GameObject>();

        list.Add( transform.gameObject );
        foreach ( Transform child in transform )
        {
            list.AddRange( FindAll( child ) );
        }

        return list;
    }

    /// <summary>
    /// Depth-first search that checks each root's subtree in turn and returns the first object
    /// whose name matches, or null if none does.
    /// </summary>
    public static GameObject Find( string name )
    {
        var transforms = Object.FindObjectsOfType<Transform>();
        foreach ( var transform in transforms )
        {
            if ( transform.parent == null )
            {
                var go = Find( transform, name );
                if ( go != null )
                {
                    return go;
                }
            }
        }

        return null;
    }

    public static GameObject Find( Transform transform, string name )
    {
        if ( transform.name == name )
        {
            return transform.gameObject;
        }

        foreach ( Transform child in transform )
        {
            var go = Find( child, name );
            if ( go != null )
            {
                return go;
            }
        }

        return null;
    }

    /// <summary>
    /// Lets static code run coroutines. The first call creates a GameObject with a
    /// CoroutineManager, which later calls reuse through the static field. If that object is
    /// destroyed, Unity's null comparison on the field reports null and a new host is made.
    /// </summary>
    public static void StartCoroutine( IEnumerator<YieldInstruction> coroutine )
    {
        if ( mCoroutineManager == null )
        {
            var go = new GameObject( "StaticCoroutineManager" );
            mCoroutineManager = go.AddComponent<CoroutineManager>();
        }

        mCoroutineManager.StartStaticCoroutine( coroutine );
    }

    private class CoroutineManager : MonoBehaviour
    {
        public void StartStaticCoroutine( IEnumerator<YieldInstruction> coroutine )
        {
            StartCoroutine( coroutine );
        }
    }

    private static CoroutineManager mCoroutineManager;
}
