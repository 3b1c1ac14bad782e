/*
 * Each 2D collision pushes the other rigidbody away along the first contact's normal with an
 * impulse of Force, and removes this component ShowTime seconds after the first hit.
 */
using UnityEngine;

public class Collide : MonoBehaviour
{
    public float Force = 25f;
    public float ShowTime = 1f;

    void OnCollisionEnter2D( Collision2D coll )
    {
        // Only the first hit schedules removal, so later hits neither stack calls nor push the
        // timer back.
        if ( !IsInvoking( "SelfDestroy" ) )
        {
            Invoke( "SelfDestroy", ShowTime );
        }

        var rigidBody = coll.gameObject.GetComponent< Rigidbody2D >();

        if ( rigidBody != null )
        {
            rigidBody.AddForce( coll.contacts[ 0 ].normal * -1 * Force, ForceMode2D.Impulse );
        }
    }

    private void SelfDestroy()
    {
        Destroy( this );
    }
}
