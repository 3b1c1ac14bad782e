/*
 * Sets up and runs a round: Init resets the status to Start, initializes the pools, environment,
 * gameplay objects and controllers with the Timer paused, then starts two loops that re-check
 * StatusGame about every 0.2 seconds. The loose loop raises OnLoose once the status turns Loose
 * and stops, and stops silently on Win; the win loop raises OnWin on Win and otherwise keeps
 * polling. It also answers pool and random counts per object hash from LevelsGenerationData.
 */
using UnityEngine;

public class LevelGenerator : MimelixMonoBehaviour
{
	public GameStatus StatusGame;

    public static LevelGenerator Instance;
    public LevelGenerationData LevelsGenerationData;
    
    /// <summary>
    /// Time.time when play started, or 0 when no session is being timed.
    /// </summary>
    [HideInInspector]
    public float TimeInGame;
	
    public delegate void EventHandler();
    public event EventHandler OnLoose;
    public event EventHandler OnWin;

    public void Init()
    {
		StatusGame = GameStatus.Start;
        PoolsInit.Instance.Init ();

        EnvironmentGenerator.Instance.Init ();
        Timer.Instance.SetPause (true);
        GamePlayObjectsGenerator.Instance.Init ();

        PuckController.Instance.Init ();
        PucksPerkController.Instance.Init ();
        SaveController.Instance.Init ();
        ScoreController.Instance.Init ();
        CrownCoinsController.Instance.Init ();
        InputController.Instance.Init ();

		CheckStatusLoose();
		CheckStatusWinProcess ();
    }

    public void RestartGame()
    {
		// Cancels the pending polls first; without it Init would start a second pair of loops
		// beside the old ones.
		CancelInvoke ();
		Init ();
		StatusGame = GameStatus.Start;
    }

    public void StartGame()
    {
        // Only the first start of a session stamps the time; later calls before a loss keep it.
        if (TimeInGame <= 0)
        {
            TimeInGame = Time.time;
        }        
        StatusGame = GameStatus.Playing;
    }

    public int GetPrefabsPoolCount(string hash)
    {
        LevelGenerationData levelData = GetLevelObjectData();
        return GetPrefabsPoolCountByHash(hash, levelData);
    }
    public int GetPrefabsRandomCount(string hash)
    {
        LevelGenerationData levelData = GetLevelObjectData();
        return GetPrefabsRandomCountByHash(hash, levelData);
    }

    void CheckStatusLoose()
    {
		if (StatusGame == GameStatus.Win)
		{
			return;
		}
		if (StatusGame == GameStatus.Loose)
		{
			Loose ();
		}
		else
        {
			// RandomizeTimer spreads the delay to 0.16 to 0.24 seconds.
			Invoke("CheckStatusLoose", Lib.RandomizeTimer(0.2f));
		}
    }
    void Loose()
    {
        SendTimeInGame();
        OnLoose();
        PlaySoundLoose();
    }
    void SendTimeInGame()
    {
        if (TimeInGame == 0)
        {
            return;
        }
        // Example: started at 12 s and lost at 47 s sends 35 seconds; resetting to 0 lets the next
        // StartGame stamp a new start.
        float timeSecondInGame = Time.time - TimeInGame;
        AnaliticsController.Instance.SendTimeOfSession(timeSecondInGame);
        TimeInGame = 0;
    }
    void PlaySoundLoose()
    {

    }

    void CheckStatusWin()
    {
		if (StatusGame == GameStatus.Loose)
		{
			CheckStatusWinProcess ();
		}
		else if (StatusGame == GameStatus.Win)
        {
            OnWin();
            PlayWinSound();
		}
        else
        {
			CheckStatusWinProcess ();
        }
    }

	void CheckStatusWinProcess ()
	{
		Invoke ("CheckStatusWin", Lib.RandomizeTimer(0.2f));
	}

    void PlayWinSound()
    {
        
    }

    void Awake()
    {
        Instance = this;
    }
    LevelGenerationData GetLevelObjectData()
    {
        return LevelsGenerationData;
    }
    int GetPrefabsPoolCountByHash(string hash, LevelGenerationData levelData)
    {
        if (levelData == null)
        {
            return 0;
        }
        int length = levelData.Objects.Length;
        for (int i = 0; i < length; i++)
        {

            // Returns the first matching entry; an empty hash never matches, and 0 means no entry
            // was found.
            if (levelData.Objects[i].Hash == hash && hash != string.Empty)
            {
                return levelData.Objects[i].CountPool;
            }
        }
        return 0;
    }
    int GetPrefabsRandomCountByHash(string hash, LevelGenerationData levelData)
    {
        int length = levelData.Objects.Length;
        for (int i = 0; i < length; i++)
        {
            if (levelData.Objects[i].Hash == hash)
            {
                int countMin = levelData.Objects[i].CountMin;
                int countMax = levelData.Objects[i].CountMax;
                // The int Range excludes its upper end, hence the +1: CountMin 2 and CountMax 4
                // give 2, 3 or 4.
                return Random.Range(countMin, countMax + 1);
            }
        }
        return 0;
    }
}
