/*
 * Places an obstacle that pucks break by hitting it. SetPosition clamps the spawn point to the
 * play area, picks one of two rotations at random and calls the SetNewPosition hook for
 * subclasses. SetInitState refuses to appear when enough walls are already under the puck pool;
 * otherwise it turns Normal after a one second delay. Only in Normal state do puck hits count down
 * toward the Destroy animation.
 */
using UnityEngine;

public class RockGeneric : GenerateBase
{
    public WallState State;
    public int CountOfCollisionForDestroy = 1;

    private int mCountOfCollisionForDestroy = 1;
    private int MaxCountOfWalls = 3;

    private float maxXcount = 9;
    private float maxYcount = 6;
    private float puxVelocity = 2;

    /// <summary>
    /// Clamps x to -9..9 and y to -6..6 and keeps z. For example, (12, -3, 0) becomes (9, -3, 0).
    /// </summary>
    public override void SetPosition(Vector3 position)
    {
        float newx = position.x;
        float newy = position.y;
        if (position.x > maxXcount)
        {
            newx = maxXcount;
        }
        else if (position.x < -maxXcount)
        {
            newx = -maxXcount;
        }
        if (position.y > maxYcount)
        {
            newy = maxYcount;
        }
        else if (position.y < -maxYcount)
        {
            newy = -maxYcount;
        }

        SelfTransform.position = new Vector3(newx, newy, position.z);
        // Random.Range with ints excludes the maximum, so r is 0 or 1. The first quaternion is
        // close to a quarter turn about z, the second is no rotation.
        int r = UnityEngine.Random.Range(0, 2);
        if (r == 0)
        {
            SelfTransform.rotation = new Quaternion(0f, 0f, 0.7f, 0.7f);
        }
        else
        {
            SelfTransform.rotation = new Quaternion(0f, 0f, 0f, 1f);
        }

        SetNewPosition();
    }

    protected virtual void SetNewPosition()
    {
    }

    public override void SetInitState()
    {
        WallGeneric[] walls = PoolManagerPuck.Instance.gameObject.GetComponentsInChildren<WallGeneric>();
        // Counts WallGeneric components under the pool's object. With three or more, this object
        // is deactivated instead of starting.
        if (walls.Length >= MaxCountOfWalls)
        {
            SetActive(false);
            return;
        }
        State = WallState.Init;
        mCountOfCollisionForDestroy = CountOfCollisionForDestroy;
        OtherPauseController.Instance.InvokeTimer(gameObject, SetToNormalState, 1f);
    }

    public override void SetNormalState()
    {
        State = WallState.Init;
        Invoke("SetToNormalState", 1f);
    }

    protected virtual void SetToNormalState()
    {
        State = WallState.Normal;
    }

    public void SetDestroyingState()
    {
        State = WallState.Destroying;
        SetActive(false);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Hits during Init or Destroying are ignored. With CountOfCollisionForDestroy 1, the first
        // puck hit in Normal state fires the Destroy trigger.
        if (State != WallState.Normal)
        {
            return;
        }
        PuckGeneric puck = other.gameObject.GetComponent<PuckGeneric>();
        if (puck != null)
        {
            mCountOfCollisionForDestroy--;
            if (mCountOfCollisionForDestroy <= 0)
            {
                Animator.SetTrigger("Destroy");
            }
        }
    }
}
