/*
 * Holds the game-mode rules: timers, the move limit, the puck count and the loss decision. Each
 * shot calls SetAbilityToMove(false), which queues a SpawnInvoke. When that fires, CheckCanMoving
 * either schedules Loosing for a full board or calls SetAbilityToMove(true), which times out
 * active bonuses and asks the generator for new pucks. FixedUpdate counts down the timer and blitz
 * modes and shows mode values in the UI, and Loosing either lets play resume or ends the game and
 * cancels pending timers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PuckController : MimelixMonoBehaviour
{
    #region Fields
    private int STEP_COUNT = 12;
    public float SecondsInTimerMode = 300f; //Всего секунд в Timer mode (5 минут).
    public float SecondsForMoveOnBlitzMode = 5f;//Секунды на один ход в Blitz mode.
    public float SecondToNextGeneratingInTimeGeneratingMode = 1.2f;
    public int LimitOnMoveMode = 25;//Ходы в Limit move mode.
    public float TimeToNextGeneretion = 3f;
    public GameMode GameMode;
    public float MinForse;
    public float MaxForse;
    public int CountOfAbsorption;
    [HideInInspector]
    public float PucksCount;
    /// <summary>
    /// Score thresholds checked in order by GetColorByScore and GetNewColorPuck; the first entry
    /// whose score is at least the value wins.
    /// </summary>
    public StepSprite[] MSprite = new StepSprite[4];
    /// <summary>
    /// Board capacity; the generator copies it in Init, and reaching it starts the loss check.
    /// </summary>
    public int MaxCountOfPucks = 16;
    [HideInInspector]
    public int limitCountOfMoves;
    [HideInInspector]
    public float mTimer = 20; //Секунда времени изначально.
    [HideInInspector]
    public float blitzTimer = 5f;
    public bool IsCrownPanelShow;
    private string minSec;

    private bool mIsPuckCanMoving;
    private PuckGeneric[] pucks;


    #endregion

    #region Properties
    public bool IsPuckCanMoving
    {
        get
        {
            return mIsPuckCanMoving;
        }
        set
        {
            mIsPuckCanMoving = value;
        }
    }



    private static PuckController instance;
    public static PuckController Instance
    {

        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PuckController>();
            }
            return instance;
        }
    }

    #endregion

    #region Methods
    public void SetPause()
    {
        pucks = PoolManagerPuck.Instance.transform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].SetPause();     
        }
    }

    public void Init()
    {
        PucksPauseController.Instance.CancelInvokeTimer(gameObject);       
        mTimer = SecondsInTimerMode;
        blitzTimer = SecondsForMoveOnBlitzMode;
        limitCountOfMoves = LimitOnMoveMode;
        PucksCount = 0;
        GUIWrapper.Instance.ParameterPucksLeft.Value = PucksCount;

        if (!IsPuckCanMoving && PucksCount >= 12)
            return;

        IsPuckCanMoving = true;
    }

    /// <summary>
    /// With thresholds 2, 8, 32, 128, a value of 5 returns the second entry's colour. A value above
    /// every threshold gets a default Color rather than a listed one.
    /// </summary>
    public Color GetColorByScore(int value)
    {
        for (int i = 0; i < MSprite.Length; i++)
        {
            if (MSprite[i].score >= value)
            {
                return MSprite[i].color;
            }
        }
        return new Color();
    }

	public void PlusTimeInTimerMode(float time)
	{
		mTimer += time;
	}

	public void PlusMovesInLimitMoveMode(int count)
	{
		limitCountOfMoves += count;
	}
		
	public void LoadSpawns(SaveController save)
	{
		// Replaces pending spawns with the saved ones, each delayed 0.5 s longer than saved and
		// calling CheckCanMoving.
		if (GamePlayObjectsGenerator.Instance.Spawns != null)
			GamePlayObjectsGenerator.Instance.Spawns.Clear();
		else
			GamePlayObjectsGenerator.Instance.Spawns = new System.Collections.Generic.List<SpawnInvoke>();

		for (int i = 0; i < save.SpawnCount; i++)
		{
			GamePlayObjectsGenerator.Instance.Spawns.Add(new SpawnInvoke(save.timeSpawn[i] + 0.5f, CheckCanMoving));
		}
	}

    public void SetAbilityToMove(bool state)
    {
		if (!state)//Если отбой не по перезарядке.
		{
            // false marks a shot and uses one move. In LimitMoveMode the last move disables
            // shooting and schedules Loosing in 3.3 s; otherwise the blitz timer is refilled and
            // generation is queued TimeToNextGeneretion seconds ahead.
            limitCountOfMoves--;

            if (GameMode == GameMode.LimitMoveMode && limitCountOfMoves <= 0)
            {
                IsPuckCanMoving = false;
                // Cancelling first keeps only one Loosing pending.
                PucksPauseController.Instance.CancelInvokeTimer(gameObject, Loosing);
                PucksPauseController.Instance.InvokeTimer(gameObject, Loosing, 3.3f);
                return;
            }
			blitzTimer = SecondsForMoveOnBlitzMode;

            GamePlayObjectsGenerator.Instance.Spawns.Add(new SpawnInvoke(TimeToNextGeneretion, CheckCanMoving));
        }
        else
        {
			// true runs when a queued spawn fires: each active bonus is set to be destroyed in 5
			// s, and outside TimeGenerationMode new pucks are generated.
			IGenerate[] pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<IGenerate>();

			for (int i = 0; i < pucks.Length; i++)
			{
                if (pucks[i] is MultiplyGeneric)
                {
                    MultiplyGeneric multi = pucks[i] as MultiplyGeneric;
                    PucksPauseController.Instance.InvokeTimer(multi.gameObject, multi.SetDestroyingState, 5f);
                }
			}
            if (GameMode == GameMode.TimeGenerationMode)
                return;
            CallGenerationPuck();
        }
    }

	public void AddSpawnForGeneration()
	{
		GamePlayObjectsGenerator.Instance.Spawns.Add(new SpawnInvoke(TimeToNextGeneretion, CheckCanMoving));
	}

    public void CallGenerationPuck()
    {
        pucks = PoolManagerPuck.Instance.transform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            // Phantom state is reset before GeneratePuck marks the grid.
            if (pucks[i].IsPhantomState)
                pucks[i].ResetPhantomState();
        }

        GamePlayObjectsGenerator.Instance.GeneratePuck();
    }

    public void SetCrownPanelIsHideStatus()
    {
        IsCrownPanelShow = false;
    }

    public Sprite GetNewColorPuck(int score)
    {
        for (int i = 0; i < MSprite.Length; i++)
        {
            if (score <= MSprite[i].score)
                return MSprite[i].sprite;
        }

        // Unlike GetColorByScore, scores above every threshold fall back to the last sprite.
        return MSprite[MSprite.Length - 1].sprite;
    }
    #endregion

    #region System methods
    public void ShakePux()
    {
        pucks = PoolManagerPuck.Instance.transform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].Shake();
        }
    }

    public void Loosing()
    {
        // The game ends only when the mode's condition fails. NormalMode, LimitMoveMode and
        // TimerMode re-enable shooting while their limits hold, and BlitzMode or
        // TimeGenerationMode always reach the loss below.
        if (GameMode == GameMode.NormalMode)
        {
            if (PucksCount < MaxCountOfPucks)
            {
                IsPuckCanMoving = true;
                PucksPauseController.Instance.CancelInvokeTimer(gameObject);
                return;
            }
        }
        else if (GameMode == GameMode.LimitMoveMode)
        {
            if (limitCountOfMoves > 0 && PucksCount < MaxCountOfPucks)
            {
                IsPuckCanMoving = true;
                return;
            }
        }
        else if (GameMode == GameMode.TimerMode)
        {
            if (mTimer > 0 && PucksCount < MaxCountOfPucks)
            {
                IsPuckCanMoving = true;
                return;
            }
        }
        // Loss: the status is set, the timers of each pause controller and the spawn queue are
        // cleared, and the loss UI is shown.
        LevelGenerator.Instance.StatusGame = GameStatus.Loose;
        OtherPauseController.Instance.CancelInvokeTimer();
        PucksPauseController.Instance.CancelInvokeTimer(gameObject);
        GamePlayObjectsGenerator.Instance.Spawns.Clear();
        GeneratorPauseController.Instance.CancelInvokeTimer();
        EdgePauseController.Instance.CancelInvokeTimer();
		SavePauseController.Instance.CancelInvokeTimer();
        GUIController.Instance.LooseGame();
    }

    private void CheckCanMoving()
    {
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        // A full board disables shooting, and Loosing rechecks the count after 3.3 s.
        if (PucksCount >= MaxCountOfPucks)
        {
            IsPuckCanMoving = false;
            PucksPauseController.Instance.CancelInvokeTimer(gameObject, Loosing);
            PucksPauseController.Instance.InvokeTimer(gameObject, Loosing, 3.3f);
            return;
        }


        // A SpawnInvoke runs this before removing itself, so that spawn is still counted in Spawns
        // here.
        if (GamePlayObjectsGenerator.Instance.IsFirstGenerating && GamePlayObjectsGenerator.Instance.Spawns.Count <= 0)
        {
            return;
        }
		SetAbilityToMove(true);
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
                Destroy(this.gameObject);
        }
    }

    

    void FixedUpdate()
    {
        // Paused frames change neither the timers nor the UI.
        if (Timer.Instance.Pause)
            return;

        // TimeGenerationMode passes here and again below, where its own best score replaces the
        // one set here.
        if (GameMode == GameMode.NormalMode || GameMode == GameMode.TimeGenerationMode)
        {
            GUIWrapper.Instance.ParameterBestScoreForDisplaying.Value = GUIWrapper.Instance.ParameterBestScore.ValueAsInteger;
            GUIWrapper.Instance.ParameterDebug.Value = string.Empty;
        }
        else if (GameMode == GameMode.TimerMode)
        {
            GUIWrapper.Instance.ParameterBestScoreForDisplaying.Value = GUIWrapper.Instance.ParameterBestScoreTimerMode.ValueAsInteger;
            // Inside FixedUpdate, Time.deltaTime is the fixed step. Example: with 125.7 s left the
            // display shows "2:05".
            mTimer -= Time.deltaTime;
            minSec = string.Format("{0}:{1:00}", (int)mTimer / 60, (int)mTimer % 60);
            GUIWrapper.Instance.ParameterDebug.Value = minSec;
            // Loosing is called on each fixed step while the timer is at or below zero.
            if (mTimer <= 0)
            {
                Loosing();
            }
        }
        else if (GameMode == GameMode.BlitzMode)
        {
            GUIWrapper.Instance.ParameterBestScoreForDisplaying.Value = GUIWrapper.Instance.ParameterBestScoreBlitzMode.ValueAsInteger;
            blitzTimer -= Time.deltaTime;
            minSec = string.Format("{0}:{1:00}", (int)blitzTimer / 60, (int)blitzTimer % 60);
            GUIWrapper.Instance.ParameterDebug.Value = minSec;
            if (blitzTimer <= 0)
            {
                Loosing();
            }
        }
        else if (GameMode == GameMode.LimitMoveMode)
        {
            GUIWrapper.Instance.ParameterBestScoreForDisplaying.Value = GUIWrapper.Instance.ParameterBestScoreLimitMoveMode.ValueAsInteger;
            GUIWrapper.Instance.ParameterDebug.Value = limitCountOfMoves.ToString();
            if (limitCountOfMoves <= 0)
            {
                PucksPauseController.Instance.InvokeTimer(gameObject, Loosing, 3.3f);
            }
            
        }

        if (GameMode == GameMode.TimeGenerationMode)
        {
            GUIWrapper.Instance.ParameterBestScoreForDisplaying.Value = GUIWrapper.Instance.ParameterBestScoreTimeGeneratingMode.ValueAsInteger;
            // Clearing IsPuckCanMoving makes this run once, leaving a single Loosing pending for
            // 3.3 s.
            if (PucksCount >= MaxCountOfPucks && IsPuckCanMoving)
            {
                IsPuckCanMoving = false;
                PucksPauseController.Instance.CancelInvokeTimer(gameObject, Loosing);
                PucksPauseController.Instance.InvokeTimer(gameObject, Loosing, 3.3f);
                Debug.LogError("Loosing");
            }
        }

    }
    #endregion
}
