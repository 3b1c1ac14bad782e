/*
 * Extension helpers that run delayed or repeated actions as coroutines on a given MonoBehaviour,
 * plus a screen aspect classifier for templates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UTCoroutine
{
    public enum ScreenSize
    {
        Res16to9,
        Res16to10,
        Res4to3,
        Res3to2
    }


    public static Coroutine DelayInvoke( this MonoBehaviour mono, Action action, float delay )
    {
        return mono.StartCoroutine( DelayInvoke( action, delay ) );
    }

    private static IEnumerator DelayInvoke( Action action, float delay )
    {
        yield return new WaitForSeconds( delay );

        action.Invoke();
    }

    public static void StopInvoke( this MonoBehaviour mono, Coroutine coroutine )
    {
        mono.StopCoroutine( coroutine );
    }

    public static void StopAllInvokes( this MonoBehaviour mono )
    {
        mono.StopAllCoroutines();
    }

    public static Coroutine UpdateInvoke( this MonoBehaviour mono, Action update, float deltaTime, float allTime )
    {
        return mono.StartCoroutine( UpdateInvoke( update, deltaTime, allTime ) );
    }

    /// <summary>
    /// Calls update after each wait until the summed waits reach allTime. For example, deltaTime
    /// 0.5 and allTime 2 give four calls, at 0.5, 1, 1.5 and 2 seconds.
    /// </summary>
    private static IEnumerator UpdateInvoke( Action update, float deltaTime, float allTime )
    {
        float currentTime = 0.0f;
        while ( currentTime < allTime )
        {
            yield return new WaitForSeconds( deltaTime );

            update.Invoke();

            currentTime += deltaTime;
        }
    }

    public static ScreenSize GetScreenSize( this TemplateBase template )
    {
        // Width over height, so a portrait screen (ratio below 1) counts as 4:3. Each threshold
        // sits just above a nominal ratio: 4:3 is 1.33, 3:2 is 1.5 and 16:10 is 1.6. Anything
        // wider, such as 16:9 at 1.78, falls through.
        float ratio = (float)Screen.width / (float)Screen.height;

        if ( ratio < 1.34f )
        {
            return ScreenSize.Res4to3;
        }

        if ( ratio < 1.52f )
        {
            return ScreenSize.Res3to2;
        }

        if ( ratio < 1.61f )
        {
            return ScreenSize.Res16to10;
        }

        return ScreenSize.Res16to9;
    }

}
