/*
 * A bonus object that one PuckGeneric can collect. After SetInitState it ignores collisions with
 * active pucks, becomes a trigger one second later and passes itself to the first PuckGeneric that
 * enters, through XBonusCollision. Only one can be active in the pool at a time.
 */
using UnityEngine;


public class MultiplyGeneric : GenerateBase
{
    public PuckState State;
    private bool CanTrigger;
    public int XBonusCount;

    private PuckGeneric[] pucks;

    public override void SetInitState()
	{
        CanTrigger = true;
        State = PuckState.Init;
        SetTrigger(false);
        SetIgnoreCollision();
        // Until then the collider stays solid but ignores active pucks.
        OtherPauseController.Instance.InvokeTimer(gameObject, EnableTrigger, 1f);
	}

    public override void SetNormalState()
	{
        State = PuckState.Normal;
    }

    public void SetMergeState()
    {
        State = PuckState.Absorption;
        Animator.SetTrigger("Merge");
    }

    public void SetDestroyingState()
    {
        State = PuckState.Destroing;
        Animator.SetTrigger("Destroy");
    }

    private void MultiplyDiactivate()
    {
        SetActive(false);
    }

    public void SetIgnoreCollision()
    {
        // Only pucks whose colliders are enabled at this moment are ignored.
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            if (pucks[i].SelfCollider2D.enabled)
                Physics2D.IgnoreCollision(SelfCollider2D, pucks[i].SelfCollider2D, true);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!CanTrigger)
            return;

        PuckGeneric puck = other.gameObject.GetComponent<PuckGeneric>();
        
        if (puck == null)
            return;

        // Cleared before the call so that later overlaps are ignored.
        CanTrigger = false;
        puck.XBonusCollision(this);
    }

    private void EnableTrigger()
    {
        SetTrigger(true);
    }

    private void SetTrigger(bool state)
    {
        SelfCollider2D.isTrigger = state;
    }

    private void OnEnable()
    {
        MultiplyGeneric[] multiplyActiveInHierarchy = PoolManagerPuck.Instance.GetComponentsInChildren<MultiplyGeneric>();
        // The found array includes this object, so a second active bonus deactivates itself.
        if (multiplyActiveInHierarchy.Length > 1)
        {
            SetActive(false);
        }
    }

    private void OnDisable()
    {
    }
}
