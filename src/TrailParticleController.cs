/*
 * Moves this object to the assigned puck's position every physics step. Without a puck, it stays
 * where it is.
 */
using UnityEngine;

public class TrailParticleController : RokittMonoBehaviour
{
    private GameObject puck;

    void Start()
    {
    }

    public void SetPuck(GameObject puck)
    {
        this.puck = puck;
    }

    void FixedUpdate()
    {
        if (puck != null)
        {
            SelfTransform.position = puck.transform.position;
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
