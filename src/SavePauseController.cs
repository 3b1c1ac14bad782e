using UnityEngine;

/// <summary>
/// Separate timer queue for save-related callbacks.
/// </summary>
public class SavePauseController : PauseControll
{

    public static SavePauseController Instance;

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
