/*
 * Runs an obstacle that pucks wear down. SetInitState re-enables its collider and refills the hit
 * counter. Each puck collision counts down, whatever the state, and at zero SetDestroyingState
 * disables the collider, stops the body and fires the Destroy animation. For example, with
 * CountOfCollision 3, the third puck hit starts destruction.
 */
using UnityEngine;

public class ZeroPuxGeneric : GenerateBase
{
    public PuckState State;

    public int CountOfCollision = 3;
    private int mCountOfCollision;

    public override void SetInitState()
    {
        State = PuckState.Init;
        SelfCollider2D.enabled = true;
        mCountOfCollision = CountOfCollision;
    }

    public override void SetNormalState()
    {
        State = PuckState.Normal;
    }

    public void SetDestroyingState()
    {
        // Hits after the counter reaches zero call this again. The guard keeps the trigger from
        // firing twice.
        if(State == PuckState.Destroing)
        {
            return;
        }
        State = PuckState.Destroing;
        SelfCollider2D.enabled = false;
        SelfRigidbody2D.velocity = new Vector2();
        Animator.SetTrigger("Destroy");
    }

    public void Diactivate()
    {
        SetActive(false);
    }

    void AppearenceSound()
    {

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        PuckGeneric puck = other.gameObject.GetComponent<PuckGeneric>();
        if (puck != null)
        {
            mCountOfCollision--;
            if (mCountOfCollision <= 0)
            {
                SetDestroyingState();
            }
        }
    }
}
