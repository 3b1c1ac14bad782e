using UnityEngine;

public class WithoutIgnoringPauseController : PauseControll {
    public static WithoutIgnoringPauseController Instance;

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
