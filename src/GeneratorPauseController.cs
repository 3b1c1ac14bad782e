using UnityEngine;

/// <summary>
/// Separate timer queue for generator callbacks.
/// </summary>
public class GeneratorPauseController : PauseControll {

    public static GeneratorPauseController Instance;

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
