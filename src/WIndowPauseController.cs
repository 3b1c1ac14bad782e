/*
 * Holds no behaviour beyond its empty constructor and Awake.
 */
using UnityEngine;

public class WindowPauseController : MimelixMonoBehaviour
{
    public WindowPauseController()
    {
    }
    void Awake()
    {
    }
}
