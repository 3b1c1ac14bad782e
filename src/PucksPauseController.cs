using UnityEngine;

/// <summary>
/// Separate timer queue for puck callbacks.
/// </summary>
public class PucksPauseController : PauseControll {
	
	public static PucksPauseController Instance;

    // Use this for initialization
    
    void Awake() {
        Instance = this;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
