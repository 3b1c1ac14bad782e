/*
 * Holds one queued callback and its absolute fire time. The owner is either a MimelixMonoBehaviour
 * or a GameObject, set by the constructor chosen, and the other owner field stays null.
 */
using UnityEngine;
using System;

public class InvokeObject
{
    public Action InvokeBehaviour;
    public float timer;

    public MimelixMonoBehaviour Mono;
	public GameObject GameObj;

    public bool IsUsed = false;

    public InvokeObject(MimelixMonoBehaviour mono, Action action, float time)
    {
        InvokeBehaviour = action;
        timer = time;
        Mono = mono;
    }
	
	public InvokeObject(GameObject gameObj, Action action, float time)
    {
        InvokeBehaviour = action;
        timer = time;
        GameObj = gameObj;
    }

}
