/*
 * Trigger object that, when a PuckGeneric enters, sends both the puck and itself into a destroying
 * state. That state switches off its collider and fires the Destroy animation trigger.
 */
using UnityEngine;

public class BlackHoleGeneric : GenerateBase
{
    public PuckState State = PuckState.Init;

    public BlackHoleGeneric()
    {

    }

    public override void SetInitState()
    {
        State = PuckState.Init;
        SelfCollider2D.enabled = true;
    }

    public override void SetNormalState()
    {
        State = PuckState.Normal;
    }


    public void SetDestroyingState()
    {
        // The early return stops a second contact from firing the Destroy trigger again.
        if (State == PuckState.Destroing)
            return;

        State = PuckState.Destroing;
        SelfCollider2D.enabled = false;
        Animator.SetTrigger("Destroy");
    }

    public void Diactivate()
    {
        SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        PuckGeneric pg = other.gameObject.GetComponent<PuckGeneric>();
        if (pg != null)
        {
            pg.SetDestroyingState();
            SetDestroyingState();
        }
    }

}
