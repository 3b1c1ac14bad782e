/*
 * A pooled wall placed at a clamped, randomly rotated spot. It ignores pucks in the Init state.
 * Once Normal, it slows any puck that enters and then triggers its destroy animation. Pucks
 * touching it are tracked so their stopped flag and drag are restored on exit or when the wall is
 * disabled. Subclasses decide the final placement through SetNewPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallGeneric : GenerateBase
{
    public WallState State;

    public int CountOfCollisionForDestroy = 1;
    private int mCountOfCollisionForDestroy = 1;

    private int MaxCountOfWalls = 3;

    /// <summary>
    /// Half-extents of the allowed area: x within [-9, 9] and y within [-6, 6].
    /// </summary>
    private float maxXcount = 9;
    private float maxYcount = 6;

    private float puxVelocity = 2f;

    /// <summary>
    /// Clamps x and y into the area while keeping z, e.g. (12, -8) becomes (9, -6). It then picks a
    /// quarter turn about z or no rotation with equal chance.
    /// </summary>
    public override void SetPosition(Vector3 position)
    {
        float maxX = position.x;
        float maxY = position.y;

        if (position.x > maxXcount)
        {
            maxX = maxXcount;
        }
        else if (position.x < -maxXcount)
        {
            maxX = -maxXcount;
        }

        if (position.y > maxYcount)
        {
            maxY = maxYcount;
        }
        else if (position.y < -maxYcount)
        {
            maxY = -maxYcount;
        }

        SelfTransform.position = new Vector3(maxX, maxY, position.z);

        int rndCourse = Random.Range(0, 2);

        if (rndCourse == 0)
        {
            SelfTransform.rotation = new Quaternion(0, 0, 0.7f, 0.7f);
        }
        else
        {
            SelfTransform.rotation = new Quaternion(0, 0, 0f, 1f);
        }

        SetNewPosition();
    }

    protected virtual void SetNewPosition()
    {

    }

    /// <summary>
    /// Сколько в сцене стен , если больше чем нужно , то эта становится дизактивированной
    /// если количество приемлемо , то стена встает на свое место 
    /// так же она становится игнорированной , что бы по во время генерации шарик не налетел на нее
    /// через секунду после генерации внедряемся в нее
    /// </summary>
    public override void SetInitState()
    {

        // Counts only active walls, since GetComponentsInChildren skips inactive objects by
        // default. The wall disables itself when MaxCountOfWalls or more are found.
        WallGeneric[] mWalls = PoolManagerPuck.Instance.gameObject.GetComponentsInChildren<WallGeneric>();

        if (mWalls.Length >= MaxCountOfWalls)
        {
            SetActive(false);
        }
        else
        {
            State = WallState.Init;
            mCountOfCollisionForDestroy = CountOfCollisionForDestroy;
            // Here the switch to Normal goes through OtherPauseController's timer, whereas
            // SetNormalState uses Invoke with the same delay.
            OtherPauseController.Instance.InvokeTimer(gameObject, SetToNormalState, 1f);
        }
    }

    public override void SetNormalState()
    {
        State = WallState.Init;
        Invoke("SetToNormalState", 1f);
    }

    protected virtual void SetToNormalState()
    {
        // "внедрились в стену" , теперь пох

        State = WallState.Normal;
    }

    public void SetDestroyingState()
    {
        State = WallState.Destroying;
        SetActive(false);
    }

    List<PuckGeneric> ContactPuxes = new List<PuckGeneric>();

    /// <summary>
    /// The entering puck, if not already stopped, is flagged, keeps a quarter of its velocity and
    /// gets four times its base drag. For example, velocity (8, 0) with drag 0.5 becomes (2, 0)
    /// with drag 2. The destroy trigger fires half a second later.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (State != WallState.Normal)
            return;

        PuckGeneric mPux = other.gameObject.GetComponent<PuckGeneric>();

        // The puck is added before the null check; OnDisable skips null entries.
        ContactPuxes.Add(mPux);

        if (mPux != null && !mPux.IsStopped)
        {
            mPux.IsStopped = true;

            // The base drag is stored so OnDisable can restore it on the pucks still inside.
            currentPuxDrag = mPux.DragOfPux;

            mPux.SelfRigidbody2D.velocity = mPux.SelfRigidbody2D.velocity / 4;
            mPux.SelfRigidbody2D.drag = currentPuxDrag * 4;

            PucksPauseController.Instance.InvokeTimer(gameObject, AnimationDestroy, 0.5f);
        }
    }

    /// <summary>
    /// Restores the puck's own drag and clears its stopped flag, but only while the wall is Normal.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (State != WallState.Normal)
            return;

        PuckGeneric mPux = other.gameObject.GetComponent<PuckGeneric>();

        if (mPux != null)
        {
            ContactPuxes.Remove(mPux);
            mPux.IsStopped = false;
            mPux.SelfRigidbody2D.drag = mPux.DragOfPux;
        }
    }

    private void AnimationDestroy()
    {
        Animator.SetTrigger("Destroy");
    }

    private float currentPuxDrag;

    private bool IsChanged = false;

    /// <summary>
    /// Releases every tracked puck still inside and empties the list, so a wall reused from the
    /// pool starts with no contacts.
    /// </summary>
    void OnDisable()
    {
        if (ContactPuxes != null)
        {
            for (int i = 0; i < ContactPuxes.Count; i++)
            {
                if (ContactPuxes[i] == null)
                    continue;

                ContactPuxes[i].IsStopped = false;
                ContactPuxes[i].SelfRigidbody2D.drag = currentPuxDrag;
            }
            ContactPuxes.Clear();
        }
    }
}
