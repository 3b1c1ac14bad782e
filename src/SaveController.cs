/*
 * Persists and restores the board for each game mode. Saving snapshots live pucks, score and mode
 * counters into GUIWrapper parameters, and also into PlayerPrefs for normal-mode undo and spawn
 * timers. Load reads these back, deserializes the puck list into Pux and schedules LoadPucks half
 * a second later to rebuild the board. ResetSave clears one mode's save and the board, and
 * ReShufflePux respawns the current pucks at new positions. Pux is shared state: FindPucks
 * overwrites it on every save, and LoadPucks reads whatever Load last stored there.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveController : RokittMonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys. The spawn keys hold normal-mode spawn timers, and the undo keys hold the
    /// undo snapshot, whether it is ready and whether the next start should load it.
    /// </summary>
    public const string COUNT_SPAWN_KEY = "SpawnCount";
    public const string MASS_TIME = "MassTime";
    private const string KEY_SAVE_STRING_UNDO = "KEY_SAVE_STRING_UNDO";
    private const string KEY_IS_PUX_CAN_MOVING = "KEY_IS_PUX_CAN_MOVING";
    private const string KEY_IS_UNDO_READY = "KEY_IS_UNDO_READY";
    private const string KEY_LOAD_UNDO = "KEY_LOAD_UNDO";
    private const string KEY_FIRST_GAME_SECOND_UPDATE = "KEY_FIRST_GAME_SECOND_UPDATE";

    public static SaveController Instance;

    /// <summary>
    /// Set once Load has found a non-empty save and started rebuilding. An empty save leaves it
    /// unchanged.
    /// </summary>
    public bool WasLoadFromSave = false;
    /// <summary>
    /// True when no undo snapshot has been taken since pucks last moved. Saving uses it so that
    /// only one snapshot is taken per stop.
    /// </summary>
    public bool IsUndoSaveEmpty = true;
    private bool IsUndoResetSave = true;

    public int SpawnCount;
    public float[] timeSpawn;
    public int SaveScore;
    public int SaveScoreTimerMode;
    public int SaveScoreBlitzMode;
    public int SaveScoreLimitMoveMode;
    public int SaveScoreTimeGeneratingMode;
    public float TimeInTimerMode;
    public float TimeInBlitzMode;
    public int CountInLimitMoveMode;
    private string SaveStringUndo;
    private string SaveString;
    private string SaveStringTimerMode;
    private string SaveStringBlitzMode;
    private string SaveStringLimitMoveMode;
    private string SaveStringTimeGeneratingMode;
    public List<PuckInfoForSave> Pux = new List<PuckInfoForSave>();

    private bool mIsGameReset;
    private bool LoadUndo;

    private string saveDataOnPausePux;
    private int saveDataOnPauseScore;

    /// <summary>
    /// Load uses PuckController's current GameMode, so that value must already be set when Init
    /// runs. The first branch runs only while the marker key is empty, clearing the normal-mode
    /// save once.
    /// </summary>
    public void Init()
    {
        string changingUpdateVersion = PlayerPrefs.GetString(KEY_FIRST_GAME_SECOND_UPDATE);
        if (changingUpdateVersion == null || changingUpdateVersion == string.Empty)
        {
            SetFinishForFirstGameInSecondUpdate();
        }

        string loadUndo = PlayerPrefs.GetString(KEY_LOAD_UNDO);
        if (loadUndo != null && loadUndo != string.Empty)
        {
            LoadUndo = Lib.DeserializeString<bool>(loadUndo);
        }
        else
        {
            LoadUndo = false;
        }
        Load(PuckController.Instance.GameMode, LoadUndo);
        if (LoadUndo)
        {
            // Writes !LoadUndo, which here is false, so an undo request is used by one start only.
            // When LoadUndo is false, nothing is written.
            PlayerPrefs.SetString(KEY_LOAD_UNDO, Lib.SerializeToString(!LoadUndo));
        }
    }

    /// <summary>
    /// The mode checks are separate ifs on one value, so exactly one branch runs. Each branch calls
    /// FindPucks, which also replaces Pux.
    /// </summary>
    public void Saving(GameMode mode, bool isPuckCanMoving)
    {
        if (mode == GameMode.NormalMode)
        {
            SaveString = FindPucks();

            GUIWrapper.Instance.ParameterSavePucks.Value = SaveString;

            // The snapshot is taken when pucks stop and the slot is empty. Later stopped saves
            // keep that first snapshot. A save while pucks move marks the slot empty and clears
            // the load flag, so the next stop takes a new snapshot. The stored string itself stays
            // in PlayerPrefs.
            if (!isPuckCanMoving && IsUndoSaveEmpty)
            {
                IsUndoSaveEmpty = false;
                SaveStringUndo = FindPucks();
                PlayerPrefs.SetString(KEY_SAVE_STRING_UNDO, SaveStringUndo);
            }
            else if (isPuckCanMoving)
            {
                PlayerPrefs.SetString(KEY_LOAD_UNDO, Lib.SerializeToString(false));
                IsUndoSaveEmpty = true;
            }

            // Written on every normal-mode save as the inverse of IsUndoSaveEmpty. LoadPucks reads
            // it to decide whether a full board was lost.
            PlayerPrefs.SetString(KEY_IS_UNDO_READY, Lib.SerializeToString(!IsUndoSaveEmpty));

            SaveScore = ScoreController.Instance.Score;
            SpawnCount = GamePlayObjectsGenerator.Instance.Spawns.Count;
            // One entry per generator spawn. For example, three spawns give a three-element array
            // of their CurrentTime values and a stored count of 3.
            timeSpawn = new float[SpawnCount];
            PlayerPrefs.SetInt(COUNT_SPAWN_KEY, SpawnCount);
            for (int i = 0; i < timeSpawn.Length; i++)
            {
                timeSpawn[i] = GamePlayObjectsGenerator.Instance.Spawns[i].CurrentTime;
            }

            PlayerPrefs.SetString(MASS_TIME, Lib.SerializeToString(timeSpawn));
            GUIWrapper.Instance.ParameterSaveScore.Value = SaveScore;
        }

        if (mode == GameMode.TimeGenerationMode)
        {
            SaveStringTimeGeneratingMode = FindPucks();

            GUIWrapper.Instance.ParameterSavePucksTimeGeneratingMode.Value = SaveStringTimeGeneratingMode;

            SaveScoreTimeGeneratingMode = ScoreController.Instance.Score;

            GUIWrapper.Instance.ParameterSaveScoreTimeGeneratingMode.Value = SaveScoreTimeGeneratingMode;
        }

        if (mode == GameMode.TimerMode)
        {
            // The saved timer never drops below 5. For example, a timer of 3.2 is saved as 5 and
            // 12.5 is saved as 12.5.
            if (PuckController.Instance.mTimer > 5)
            {
                TimeInTimerMode = PuckController.Instance.mTimer;
            }
            else
            {
                TimeInTimerMode = 5;
            }

            GUIWrapper.Instance.ParameterTimerInTimerMode.Value = TimeInTimerMode;

            SaveStringTimerMode = FindPucks();

            GUIWrapper.Instance.ParameterSavePucksTimerMode.Value = SaveStringTimerMode;

            SaveScoreTimerMode = ScoreController.Instance.Score;

            GUIWrapper.Instance.ParameterSaveScoreTimerMode.Value = SaveScoreTimerMode;
        }

        if (mode == GameMode.BlitzMode)
        {
            TimeInBlitzMode = PuckController.Instance.blitzTimer;

            GUIWrapper.Instance.ParameterTimerBlitzMode.Value = TimeInBlitzMode;

            SaveStringBlitzMode = FindPucks();

            GUIWrapper.Instance.ParameterSavePucksBlitzMode.Value = SaveStringBlitzMode;

            SaveScoreBlitzMode = ScoreController.Instance.Score;

            GUIWrapper.Instance.ParameterSaveScoreBlitzMode.Value = SaveScoreBlitzMode;
        }

        if (mode == GameMode.LimitMoveMode)
        {
            SaveStringLimitMoveMode = FindPucks();
            CountInLimitMoveMode = PuckController.Instance.limitCountOfMoves;

            GUIWrapper.Instance.ParameterCountInLimitMoveMode.Value = CountInLimitMoveMode;
            GUIWrapper.Instance.ParameterSavePucksLimitMoveMode.Value = SaveStringLimitMoveMode;

            SaveScoreLimitMoveMode = ScoreController.Instance.Score;

            GUIWrapper.Instance.ParameterSaveScoreLimitMoveMode.Value = SaveScoreLimitMoveMode;
        }
    }

    /// <summary>
    /// Deletes the stored pucks key, empties the normal-mode pucks parameter, then writes the
    /// marker so Init skips this on later starts.
    /// </summary>
    void SetFinishForFirstGameInSecondUpdate()
    {
        PlayerPrefs.DeleteKey("Parameter.Gameplay.SavePucks");
        GUIWrapper.Instance.ParameterSavePucks.Value = string.Empty;
        PlayerPrefs.SetString(KEY_FIRST_GAME_SECOND_UPDATE, "Update_2");
    }

    /// <summary>
    /// Each mode reads only its own slot. An empty pucks string returns at once, so nothing is
    /// deserialized or scheduled and WasLoadFromSave keeps its value. Normal mode takes the pucks
    /// from the undo key instead when isUndoLoading is true.
    /// </summary>
    public void Load(GameMode mode, bool isUndoLoading)
    {
        string dataLoad = string.Empty;

        if (mode == GameMode.NormalMode)
        {
            if (!isUndoLoading)
            {
                SaveString = GUIWrapper.Instance.ParameterSavePucks.ValueAsString;
                if (SaveString == null || SaveString == string.Empty)
                {
                    return;
                }
                dataLoad = SaveString;
            }
            else
            {
                SaveStringUndo = PlayerPrefs.GetString(KEY_SAVE_STRING_UNDO);
                if(SaveStringUndo == null || SaveStringUndo == string.Empty)
                {
                    return;
                }
                dataLoad = SaveStringUndo;
                // Writes !isUndoLoading, which is false. After an undo restore, LoadPucks with a
                // full board therefore lets pucks move instead of calling Loosing.
                PlayerPrefs.SetString(KEY_IS_UNDO_READY, Lib.SerializeToString(!isUndoLoading));
            }

            SaveScore = GUIWrapper.Instance.ParameterSaveScore.ValueAsInteger;

            // Filled only in normal mode. LoadSpawns below receives this controller with these
            // values.
            SpawnCount = PlayerPrefs.GetInt(COUNT_SPAWN_KEY);
            timeSpawn = Lib.DeserializeString<float[]>(PlayerPrefs.GetString(MASS_TIME));

        }

        if (mode == GameMode.TimeGenerationMode)
        {
            SaveStringTimeGeneratingMode = GUIWrapper.Instance.ParameterSavePucksTimeGeneratingMode.ValueAsString;

            if (SaveStringTimeGeneratingMode == null || SaveStringTimeGeneratingMode == string.Empty)
            {
                return;
            }

            dataLoad = SaveStringTimeGeneratingMode;

            SaveScoreTimeGeneratingMode = GUIWrapper.Instance.ParameterSaveScoreTimeGeneratingMode.ValueAsInteger;
        }

        if (mode == GameMode.TimerMode)
        {
            SaveStringTimerMode = GUIWrapper.Instance.ParameterSavePucksTimerMode.ValueAsString;

            if (SaveStringTimerMode == null || SaveStringTimerMode == string.Empty)
            {
                return;
            }

            dataLoad = SaveStringTimerMode;

            // The saved timer is written straight into PuckController, not into a field here.
            PuckController.Instance.mTimer = GUIWrapper.Instance.ParameterTimerInTimerMode.ValueAsFloat;

            SaveScoreTimerMode = GUIWrapper.Instance.ParameterSaveScoreTimerMode.ValueAsInteger;
        }

        if (mode == GameMode.BlitzMode)
        {
            SaveStringBlitzMode = GUIWrapper.Instance.ParameterSavePucksBlitzMode.ValueAsString;

            if (SaveStringBlitzMode == null || SaveStringBlitzMode == string.Empty)
            {
                return;
            }

            dataLoad = SaveStringBlitzMode;

            // A clock that had run out (or was never saved) leaves the full time of a move.
            if (GUIWrapper.Instance.ParameterTimerBlitzMode.ValueAsFloat > 0)
                PuckController.Instance.blitzTimer = GUIWrapper.Instance.ParameterTimerBlitzMode.ValueAsFloat;

            SaveScoreBlitzMode = GUIWrapper.Instance.ParameterSaveScoreBlitzMode.ValueAsInteger;
        }

        if (mode == GameMode.LimitMoveMode)
        {
            SaveStringLimitMoveMode = GUIWrapper.Instance.ParameterSavePucksLimitMoveMode.ValueAsString;

            if (SaveStringLimitMoveMode == null || SaveStringLimitMoveMode == string.Empty)
            {
                return;
            }

            dataLoad = SaveStringLimitMoveMode;

            PuckController.Instance.limitCountOfMoves = GUIWrapper.Instance.ParameterCountInLimitMoveMode.ValueAsInteger;

            SaveScoreLimitMoveMode = GUIWrapper.Instance.ParameterSaveScoreLimitMoveMode.ValueAsInteger;
        }

        WasLoadFromSave = true;

        // Pending timers on the generator's object are cancelled before the saved board is
        // rebuilt.
        GeneratorPauseController.Instance.CancelInvokeTimer(GamePlayObjectsGenerator.Instance.gameObject);

        Pux = Lib.DeserializeString<List<PuckInfoForSave>>(dataLoad);

        // Twelve or more saved pucks skip LoadSpawns. The same threshold of twelve is checked
        // again in LoadPucks and OnApplicationPause.
        if (Pux.Count < 12)
        {
            PuckController.Instance.LoadSpawns(this);
        }
        // The board is rebuilt half a second later on SavePauseController's timer, not inside
        // Load.
        SavePauseController.Instance.InvokeTimer(gameObject, LoadPucks, 0.5f);
    }

    public void RestartAndResetSave(GameMode mode)
    {
        // ResetSave already calls LevelGenerator.Init. This method adds a second Init and unpauses
        // the Timer.
        ResetSave(mode);
        LevelGenerator.Instance.Init();
        Timer.Instance.SetPause(false);
    }

    /// <summary>
    /// Clears only the given mode's pucks and score. Normal mode also drops the undo state, the
    /// spawn keys and the generator's Spawns list. The shared tail empties both pools, cancels
    /// SavePauseController's timer and resets the chance count, whatever the mode.
    /// </summary>
    public void ResetSave(GameMode mode)
    {
        if (mode == GameMode.NormalMode)
        {
            PlayerPrefs.SetString("BoolS", string.Empty);
            IsUndoSaveEmpty = true;
            IsUndoResetSave = true;

            GUIWrapper.Instance.ParameterSavePucks.Value = string.Empty;
            GUIWrapper.Instance.ParameterSaveScore.Value = 0;

            PlayerPrefs.SetInt(COUNT_SPAWN_KEY, 0);
            PlayerPrefs.SetString(MASS_TIME, string.Empty);

            GamePlayObjectsGenerator.Instance.Spawns.Clear();
        }

        if (mode == GameMode.TimerMode)
        {
            GUIWrapper.Instance.ParameterSavePucksTimerMode.Value = string.Empty;
            GUIWrapper.Instance.ParameterSaveScoreTimerMode.Value = 0;
        }

        if (mode == GameMode.BlitzMode)
        {
            GUIWrapper.Instance.ParameterSavePucksBlitzMode.Value = string.Empty;
            GUIWrapper.Instance.ParameterSaveScoreBlitzMode.Value = 0;
        }

        if (mode == GameMode.LimitMoveMode)
        {
            GUIWrapper.Instance.ParameterSavePucksLimitMoveMode.Value = string.Empty;
            GUIWrapper.Instance.ParameterSaveScoreLimitMoveMode.Value = 0;
        }

        if (mode == GameMode.TimeGenerationMode)
        {
            GUIWrapper.Instance.ParameterSavePucksTimeGeneratingMode.Value = string.Empty;
            GUIWrapper.Instance.ParameterSaveScoreTimeGeneratingMode.Value = 0;
        }


        // The score parameter is zeroed one second later through ResetScore. The flag makes that
        // happen once even when ScoreController.Init also schedules ResetScore: the first call
        // zeroes and clears the flag, and the second finds it false and does nothing.
        mIsGameReset = true;
        Invoke("ResetScore", 1.0f);
        PoolManagerCombo.Instance.DisableAll();
        PoolManagerPuck.Instance.DisableAll();
        ScoreController.Instance.PlayerBeatBestScore = false;
        SavePauseController.Instance.CancelInvokeTimer();
        GUIWrapper.Instance.ParameterCountOfChance.Value = 0;
        LevelGenerator.Instance.Init();
    }

    public void ResetScore()
    {
        if (mIsGameReset)
        {
            GUIWrapper.Instance.ParameterScore.Value = 0;
            mIsGameReset = false;
        }
    }

    public void ShufflePux()
    {
        // Runs the shuffle half a second later on OtherPauseController's timer.
        OtherPauseController.Instance.InvokeTimer(gameObject, ReShufflePux, 0.5f);
    }

    /// <summary>
    /// Captures the score of every puck that stays on the board, hides all pucks, then spawns fresh
    /// pucks with the same scores at generator-chosen positions.
    /// </summary>
    void ReShufflePux()
    {
        // Filled with pucks in play first and phantoms after, so countInPlay marks where the
        // phantoms start.
        List<PuckInfoForSave> newList = new List<PuckInfoForSave>();
        List<PuckInfoForSave> phantoms = new List<PuckInfoForSave>();
        PuckGeneric[] pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();

        for (int i = 0; i < pucks.Length; i++)
        {
            // A puck that a merge has absorbed is leaving the board and does not come back.
            if (pucks[i].State == PuckState.Destroing) continue;
            (pucks[i].IsPhantomState ? phantoms : newList).Add(new PuckInfoForSave(pucks[i]));
        }
        // The new wave's ghosts come back last, so that each finds the same pucks in play as before.
        int countInPlay = newList.Count;
        newList.AddRange(phantoms);

        // Every puck is hidden, including destroying ones, before any replacement is generated.
        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].gameObject.SetActive(false);
        }

        List<int> index = new List<int>();

        int num = newList.Count - 1;
        int j = 0;

        // Frees the generator's start positions before the replacements are placed.
        GamePlayObjectsGenerator.Instance.FreePositionOnStart();
        // Each puck comes back as it was, in play or a new wave's ghost; the generator's own flag
        // is kept.
        bool isFirstGenerating = GamePlayObjectsGenerator.Instance.IsFirstGenerating;

        for (int i = 0; i < newList.Count; i++)
        {
            if (index.Contains(num))
            {
                num = GetFromList(index, num);
            }

            index.Add(num);

            // For example, with 5 pucks in play and 2 phantoms, entries 0 to 4 are generated with
            // IsFirstGenerating true and entries 5 and 6 with it false.
            GamePlayObjectsGenerator.Instance.IsFirstGenerating = j < countInPlay;
            GamePlayObjectsGenerator.Instance.GeneratePuck(newList[j].Score);
            j++;
        }
        GamePlayObjectsGenerator.Instance.IsFirstGenerating = isFirstGenerating;
    }

    int GetFromList(List<int> list, int i)
    {
        // Calls Lib.GetRandomCount with 0 and list.Count - 1, and recurses for a new draw whenever
        // the value is already in list.
        int j = Lib.GetRandomCount(this, 0, list.Count - 1);
        if (list.Contains(j))
        {
            j = GetFromList(list, i);
        }
        return j;
    }

    /// <summary>
    /// Keeps only pucks that stay on the board, skipping FinalMerge, Destroing and phantom pucks.
    /// It rebuilds Pux as a side effect, so every save replaces what Load last placed there.
    /// </summary>
    string FindPucks()
    {
        Pux = new List<PuckInfoForSave>();
        PuckGeneric[] pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            if (pucks[i].State != PuckState.FinalMerge && pucks[i].State != PuckState.Destroing && !pucks[i].IsPhantomState)
            {
                // Position is stored as a Vector2, so the transform's z is dropped.
                Pux.Add(new PuckInfoForSave(pucks[i].Score, pucks[i].SelfTransform.position, pucks[i].CurrentVelocity));
            }
        }
        return Lib.SerializeToString(Pux);
    }

    void LoadPucks()
    {
        // Runs from Load's delayed timer. Every active pooled puck is hidden before Pux is
        // regenerated with its saved score, position and velocity.
        PuckGeneric[] pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Pux.Count; i++)
        {
            GamePlayObjectsGenerator.Instance.GeneratePuck(Pux[i].Score, Pux[i].Position, Pux[i].Velocity);
        }

        // The score comes from PuckController's current mode, not the mode passed to Load. The two
        // match when Init called Load.
        GameMode gameMode = PuckController.Instance.GameMode;

        if (gameMode == GameMode.NormalMode)
        {
            ScoreController.Instance.SetScore(SaveScore);
        }

        if (gameMode == GameMode.BlitzMode)
        {
            ScoreController.Instance.SetScore(SaveScoreBlitzMode);
        }

        if (gameMode == GameMode.TimerMode)
        {
            ScoreController.Instance.SetScore(SaveScoreTimerMode);
        }

        if (gameMode == GameMode.LimitMoveMode)
        {
            ScoreController.Instance.SetScore(SaveScoreLimitMoveMode);
        }

        if (gameMode == GameMode.TimeGenerationMode)
        {
            ScoreController.Instance.SetScore(SaveScoreTimeGeneratingMode);
        }

        GameObject obj = GamePlayObjectsGenerator.Instance.gameObject;
        GeneratorPauseController.Instance.InvokeTimer(obj, GamePlayObjectsGenerator.Instance.SetSecondGenerating, 0.5f);
        // With twelve or more pucks, the undo-ready flag decides the outcome. When it is true,
        // pucks are stopped and Loosing runs. When it is false, pucks may move. When the key is
        // empty, nothing changes. With fewer pucks that may move, a spawn is added for generation.
        if (PuckController.Instance.PucksCount >= 12)
        {
            string isUndoReady = PlayerPrefs.GetString(KEY_IS_UNDO_READY);
            if (isUndoReady != null && isUndoReady != string.Empty)
            {
                bool isUndoReadyBool = Lib.DeserializeString<bool>(isUndoReady);

                PuckController.Instance.IsPuckCanMoving = !isUndoReadyBool;

                if (isUndoReadyBool)
                {
                    PuckController.Instance.Loosing();
                }
            }
        }
        else if (PuckController.Instance.IsPuckCanMoving)
        {
            PuckController.Instance.AddSpawnForGeneration();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume. Because state is not checked, both
    /// can save. A save happens only with 2 to 11 pucks and a positive score. Passing false as
    /// isPuckCanMoving means a normal-mode save may take an undo snapshot if the slot is empty.
    /// </summary>
    public void OnApplicationPause(bool state)
    {
        if(PuckController.Instance.PucksCount < 12 && PuckController.Instance.PucksCount > 1 && GUIWrapper.Instance.ParameterScore.ValueAsInteger > 0)
        {
            PlayerPrefs.SetString(KEY_IS_PUX_CAN_MOVING, Lib.SerializeToString(true));
            Saving(PuckController.Instance.GameMode, false);
        }
    }
}

/// <summary>
/// One saved puck: score, 2D position and velocity. The list of these is what Saving serializes and
/// Load deserializes.
/// </summary>
[System.Serializable]
public class PuckInfoForSave
{
    public int Score;
    public Vector2 Position;
    public Vector2 Velocity;

    public PuckInfoForSave() { }

    public PuckInfoForSave(int score, Vector2 position, Vector2 velocity)
    {
        Score = score;
        Position = position;
        Velocity = velocity;
    }

    /// <summary>
    /// Copies from a live puck. The transform's Vector3 position becomes a Vector2, dropping z.
    /// </summary>
    public PuckInfoForSave(PuckGeneric pux)
    {
        Score = pux.Score;
        Position = pux.SelfTransform.position;
        Velocity = pux.CurrentVelocity;
    }
}
