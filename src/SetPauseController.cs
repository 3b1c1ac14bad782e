/*
 * On a press, sets the Timer's pause to the configured SetPause value; releases are ignored.
 */
using UnityEngine;

public class SetPauseController : MimelixMonoBehaviour
{
    public bool SetPause;
    private void OnPress(bool press)
    {
        if (press)
        {
            Timer.Instance.SetPause(SetPause);
        }
    }
}
