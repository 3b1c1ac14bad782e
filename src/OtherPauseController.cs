using UnityEngine;

/// <summary>
/// Separate timer queue for miscellaneous callbacks.
/// </summary>
public class OtherPauseController : PauseControll {
    public static OtherPauseController Instance;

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
