using UnityEngine;

/// <summary>
/// Separate timer queue for edge objects, reachable through the static Instance set in Awake.
/// </summary>
public class EdgePauseController : PauseControll {
    public static EdgePauseController Instance;

    // Use this for initialization

    void Awake()
    {
        Instance = this;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
