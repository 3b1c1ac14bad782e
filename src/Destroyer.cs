/*
 * Destroys its whole GameObject TimeToLive seconds after Start, one second by default.
 */
using UnityEngine;

public class Destroyer : MimelixMonoBehaviour {

    public float TimeToLive = 1;

    void Start() 
    {
        Destroy( gameObject, TimeToLive );
    }
}
