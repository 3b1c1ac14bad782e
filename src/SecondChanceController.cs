/*
 * Resumes play after a loss, returns to play mode through the GUI controller and grants extra time
 * or moves for the given mode.
 */
using UnityEngine;

public class SecondChanceController : MimelixMonoBehaviour {

    public static SecondChanceController Instance;

    [HideInInspector]
    public bool PlayerUsedChance;

    public int PlusCountForLimitMode = 3;
    public float PlusTimeForTimerMode = 5f;
    
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
    }
    public void SecondChance(GameMode mode)
    {
        Timer.Instance.SetPause(false);
        
        GUIController.Instance.PlayMode(mode);

        // The bonus is added only when the current amount is below it. For example, 2 seconds left
        // becomes 7, while 6 seconds left stays 6.
        if (mode == GameMode.TimerMode )
        {
            if(PuckController.Instance.mTimer < PlusTimeForTimerMode)
                PuckController.Instance.mTimer += PlusTimeForTimerMode ;
        }
        else if (mode == GameMode.LimitMoveMode )
        {
            if(PuckController.Instance.limitCountOfMoves < PlusCountForLimitMode)
                PuckController.Instance.limitCountOfMoves += PlusCountForLimitMode;
        }
    }
}
