/*
 * A wall variant that, once per enable, picks a random nearly still, movable puck, locks it and
 * moves onto it. When no such puck exists, the wall disables itself. The locked puck is freed when
 * the wall is disabled. If the puck has gone inactive by the time the wall turns Normal, the wall
 * plays its destroy animation.
 */
using UnityEngine;

public class WallObstacleGeneric : WallGeneric
{
    private PuckGeneric[] pucks;

    /// <summary>
    /// Set on enable and cleared on first use, so a puck is picked once per enable. The nested call
    /// that BlockPux makes through SetPosition therefore returns at once.
    /// </summary>
    private bool canSetNewPosition;
    private PuckGeneric mPux;

    /// <summary>
    /// Метод ставит шарик на призму, что бы он не двигался
    /// </summary>
    public void BlockPux(PuckGeneric pux)
    {
        pux.IsCanMoving = false;
        mPux = pux;

        SetPosition(pux.SelfTransform.position);
    }

    protected override void SetToNormalState()
    {
        base.SetToNormalState();

        if (mPux != null && !mPux.gameObject.activeSelf)
        {
            Animator.SetTrigger("Destroy");
        }
    }

    protected override void SetNewPosition()
    {
        if (!canSetNewPosition)
        {
            return;
        }
        else
        {
            canSetNewPosition = false;
        }

        //если есть мячик который ни куда не двигается, то мы ставим на него призму

        pucks = PoolManagerPuck.Instance.GetComponentsInChildren<PuckGeneric>();

        int stillPucksCount = 0;

        for (int i = 0; i < pucks.Length; i++)
        {
            // "Still" means speed under 0.1 while still allowed to move, so pucks already locked
            // by another obstacle are skipped.
            if (pucks[i].PuckVelocity < 0.1f && pucks[i].IsCanMoving)
            {
                stillPucksCount++;
            }
        }

        if (stillPucksCount == 0)
        {
            SetActive(false);
            return;
        }

        // A second pass gathers the qualifying pucks so one can be chosen with equal chance; e.g.
        // 3 still pucks give indices 0 to 2.
        PuckGeneric[] tempArray = new PuckGeneric[stillPucksCount];

        int z = 0;

        for (int i = 0; i < pucks.Length; i++)
        {
            if (pucks[i].PuckVelocity < 0.1f && pucks[i].IsCanMoving)
            {
                tempArray[z] = pucks[i];
                z++;
            }
        }

        int rnd = Random.Range(0, tempArray.Length);

        //ставим на него блок

        BlockPux(tempArray[rnd]);
    }

    void OnEnable()
    {
        canSetNewPosition = true;
    }

    void OnDisable()
    {
        if (mPux != null)
        {
            mPux.IsCanMoving = true;
            mPux = null;
        }
    }
}
