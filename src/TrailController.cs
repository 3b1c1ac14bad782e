/*
 * Shows a puck's particle tail in its score color. It polls the puck every half second on the
 * pucks pause timer and hides the tail once the puck's speed drops below 0.3.
 */
using UnityEngine;

public class TrailController : RokittMonoBehaviour
{
    public GameObject Tail;
    private PuckGeneric puck;

	private void Awake()
	{
        Tail.SetActive(false);
	}

	public void DisableTail()
    {
        Tail.SetActive(false);
    }

    public void SetTail(PuckGeneric puck)
    {
        this.puck = puck;
        Tail.SetActive(true);
        Tail.GetComponent<ParticleSystem>().startColor = PuckController.Instance.GetColorByScore(puck.Score);
        PucksPauseController.Instance.InvokeTimer(gameObject, Check, 0.5f);
    }

    void Check()
    {
        // With a null puck the tail is not hidden and the check reschedules itself.
        if (puck != null && puck.PuckVelocity < 0.3f)
        {
            DisableTail();
            return;
        }
        PucksPauseController.Instance.InvokeTimer(gameObject, Check, 0.5f);
    }
}
