using UnityEngine;

public class Part : MimelixMonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each activation (for example, from a pool) schedules its own hiding after 1 second of real
    /// Unity time, not the pausable Timer clock.
    /// </summary>
    void OnEnable()
    {
        Invoke("Disable", 1);
    }

    /// <summary>
    /// Invoked by name, so renaming this method silently breaks the timer.
    /// </summary>
    void Disable()
    {
        gameObject.SetActive(false);
    }
}
