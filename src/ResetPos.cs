/*
 * Once OnResetPos is called, every later frame snaps this RectTransform's local position to zero,
 * since nothing clears the flag.
 */
using UnityEngine;

public class ResetPos : MonoBehaviour
{
    private bool reset = false;

    public void OnResetPos()
    {
        this.reset = true;
    }

    void Update()
    {
        if ( reset )
        {
            this.GetComponent< RectTransform >().localPosition = Vector3.zero;
        }
    }
}
