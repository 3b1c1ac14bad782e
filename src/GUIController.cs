/*
 * GUIController is a scene singleton, published through Instance in Awake, that turns UI button
 * presses into game-state changes by driving Timer, LevelGenerator, SaveController, the main
 * camera and the GUIWrapper parameters and commands. StartGame restores a restart counter from
 * PlayerPrefs, RestartGame increments and saves it, and ButtonPlay uses it to decide when to offer
 * the feedback dialog. SetPauseOn and SetPauseOff switch the timer, the game status and the camera
 * depth together. The loss flow chooses a phrase from the score as a percentage of the best score,
 * then either offers an undo or closes it. The undo buttons by ads, share or purchase run only
 * after an internet check reports back to a bool callback.
 */
using System;
using Mimelix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GUIController : MimelixMonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the serialized restart count: StartGame reads it and RestartGame writes
    /// it.
    /// </summary>
    private const string KEY_GAME_SESSION_COUNTER_FOR_SHARING = "KEY_GAME_SESSION_COUNTER_FOR_SHARING";
    /// <summary>
    /// PlayerPrefs key for the flag that SetSuccessFeedback sets; once it is true, ButtonPlay stops
    /// offering the feedback dialog.
    /// </summary>
    private const string KEY_DOES_FEEDBACK_SUCCESS = "KEY_DOES_FEEDBACK_SUCCESS";
    /// <summary>
    /// Assigned in Awake, so any access through it before Awake has run finds null.
    /// </summary>
    public static GUIController Instance;

    /// <summary>
    /// When true, ButtonPlay and HideTutorial treat the run as a first launch; SetPauseOff then
    /// clears the best score and the second-game flag and sets this back to false.
    /// </summary>
    public bool ResetFirstGame;
    public bool ResetLives;
    public bool ResetVictims;

    /// <summary>
    /// Searched for in the scene with FindObjectOfType on every read; the setter ignores the value
    /// it is given.
    /// </summary>
    public LoadWindowController LoadWindowControll
    {
        get { return FindObjectOfType<LoadWindowController>(); }
        set { }
    }

    /// <summary>
    /// SetPhrase scans these in order and takes the first entry whose PercentOfScore is above the
    /// result, so thresholds should run in ascending order.
    /// </summary>
    public PhrasesForLoose[] AllPhrases;

    [HideInInspector] public bool IsPauseActive;
    /// <summary>
    /// When true, ClosingLoadCloud leaves the pause in place instead of resuming.
    /// </summary>
    [HideInInspector] public bool WasPauseBeforeCloudWindowAppear = false;
    [HideInInspector] public int GameSessionCount;
    [HideInInspector] public bool DoesFeedbackSuccess;
    [HideInInspector] public bool IsReturnedFromGame = false;

    public string PhraseNewRecord = "NEW                                                                          RECORD";

    private TemplateMarket mTemplateMarket;

    private bool IsSubscribeOnError;

    /// <summary>
    /// Cleared in OnErrorConnection when a purchase fails for lack of a connection.
    /// </summary>
    [HideInInspector] public bool isWasStartedPurchasing;

    public void Init()
    {
        StartGame();
    }

    public void StartGame()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so on a first launch
        // GameSessionCount stays 0.
        var saveGameSessionCount = PlayerPrefs.GetString(KEY_GAME_SESSION_COUNTER_FOR_SHARING);

        if (saveGameSessionCount != null && saveGameSessionCount != String.Empty)
        {
            GameSessionCount = Lib.DeserializeString<int>(saveGameSessionCount);
        }
    }

    public void RestartGame()
    {
        GameSessionCount++;
        // The count is saved straight away so it survives an app restart; ButtonPlay compares it
        // against 5.
        PlayerPrefs.SetString(KEY_GAME_SESSION_COUNTER_FOR_SHARING, Lib.SerializeToString(GameSessionCount));
        // Each restart offers the undo again; the property setter saves this choice.
        ShowUndoBeforeLoseGame = true;

        SaveController.Instance.RestartAndResetSave(PuckController.Instance.GameMode);
        Timer.Instance.SetPause(false);
    }

    public void ResetGame()
    {
        ShowUndoBeforeLoseGame = true;
        SaveController.Instance.ResetSave(PuckController.Instance.GameMode);
    }

    public void SaveGame()
    {
        SaveController.Instance.Saving(PuckController.Instance.GameMode, PuckController.Instance.IsPuckCanMoving);
    }

    /// <summary>
    /// The current score is written only if its parameter exists; the mode's best score is raised
    /// only when strictly lower, e.g. best 40 with score 40 stays 40 and score 41 makes it 41. A
    /// mode missing from the switch updates no best score.
    /// </summary>
    public void SetScore(int score)
    {
        if (GUIWrapper.Instance.ParameterScore != null)
        {
            GUIWrapper.Instance.ParameterScore.Value = score;
        }

        switch (PuckController.Instance.GameMode)
        {
            case GameMode.NormalMode:
                if (GUIWrapper.Instance.ParameterBestScore.ValueAsInteger < score)
                {
                    GUIWrapper.Instance.ParameterBestScore.Value = score;
                }

                break;
            case GameMode.TimerMode:
                if (GUIWrapper.Instance.ParameterBestScoreTimerMode.ValueAsInteger < score)
                {
                    GUIWrapper.Instance.ParameterBestScoreTimerMode.Value = score;
                }

                break;
            case GameMode.BlitzMode:
                if (GUIWrapper.Instance.ParameterBestScoreBlitzMode.ValueAsInteger < score)
                {
                    GUIWrapper.Instance.ParameterBestScoreBlitzMode.Value = score;
                }

                break;
            case GameMode.LimitMoveMode:
                if (GUIWrapper.Instance.ParameterBestScoreLimitMoveMode.ValueAsInteger < score)
                {
                    GUIWrapper.Instance.ParameterBestScoreLimitMoveMode.Value = score;
                }

                break;
            case GameMode.TimeGenerationMode:
                if (GUIWrapper.Instance.ParameterBestScoreTimeGeneratingMode.ValueAsInteger < score)
                {
                    GUIWrapper.Instance.ParameterBestScoreTimeGeneratingMode.Value = score;
                }

                break;
        }
    }

    public void ButtonPlay()
    {
        // Until ParameterSecondGame becomes true, which HideTutorial sets, Play shows the tutorial
        // instead of starting a game.
        if (!GUIWrapper.Instance.ParameterSecondGame.ValueAsBoolean || ResetFirstGame)
        {
            GUIWrapper.Instance.CommandShowFirstTutorial.Execute();
            return;
        }

        SetPauseOff();
        GUIWrapper.Instance.CommandMenuHudShow.Execute();
        AnaliticsController.Instance.PlaySession();

        // The feedback flag is read again on every Play, so a value saved elsewhere is picked up.
        var saveDoesFeedbackSuccess = PlayerPrefs.GetString(KEY_DOES_FEEDBACK_SUCCESS);
        if (saveDoesFeedbackSuccess != null && saveDoesFeedbackSuccess != String.Empty)
        {
            DoesFeedbackSuccess = Lib.DeserializeString<bool>(saveDoesFeedbackSuccess);
        }

        // For example, after five restarts GameSessionCount is 5, so every Play checks the
        // connection and shows the dialog only when online, until SetSuccessFeedback runs.
        if (GameSessionCount >= 5 && !DoesFeedbackSuccess)
        {
            Lib.CheckInternetConnection(this, ShowFeedbackDialog);
        }
    }

    private void ShowFeedbackDialog(bool isConnect)
    {
        if (isConnect)
        {
            GUIWrapper.Instance.CommandDialogFeedbackShow.Execute();
        }
    }

    public void ButtonPauseHome()
    {
    }

    public void ClosingLoadCloud()
    {
        if (WasPauseBeforeCloudWindowAppear)
            return;
        SetPauseOff();
    }

    public void HideTutorial()
    {
        // This is the same first-game test as in ButtonPlay: closing the tutorial starts the first
        // NormalMode game and marks the second game, so later Plays skip the tutorial.
        if (!GUIWrapper.Instance.ParameterSecondGame.ValueAsBoolean || ResetFirstGame)
        {
            GUIWrapper.Instance.CommandDialogHide.Execute();
            PlayMode(GameMode.NormalMode);
            Timer.Instance.SetPause(false);
            GUIWrapper.Instance.CommandMenuHudShow.Execute();
            AnaliticsController.Instance.PlaySession();
            GUIWrapper.Instance.ParameterSecondGame.Value = true;
        }
        else
        {
            GUIWrapper.Instance.CommandDialogHide.Execute();
        }
    }

    public void SetSuccessFeedback()
    {
        DoesFeedbackSuccess = true;
        PlayerPrefs.SetString(KEY_DOES_FEEDBACK_SUCCESS, Lib.SerializeToString(DoesFeedbackSuccess));
    }

    public void SetPauseOff()
    {
        // While any WindowPauseController is active, the method returns at once, and the timer and
        // the game status stay paused.
        var allPause = FindObjectsOfType<WindowPauseController>();
        for (var i = 0; i < allPause.Length; i++)
        {
            if (allPause[i].gameObject.activeSelf)
            {
                return;
            }
        }

        Timer.Instance.SetPause(false);
        IsPauseActive = false;
        // The camera goes back to its gameplay depth only after a one-second delay.
        WithoutIgnoringPauseController.Instance.InvokeTimer(this, () => { CameraMainMakeDepthForGameplay(); }
            , 1f);

        LevelGenerator.Instance.StatusGame = GameStatus.Playing;

        // After one second, the loss phrase is reset to the value that SetPhrase requires before
        // it writes a new phrase.
        OtherPauseController.Instance.InvokeTimer(gameObject, setAwesome, 1f);

        if (ResetFirstGame)
        {
            GUIWrapper.Instance.ParameterBestScore.Value = 0;
            GUIWrapper.Instance.ParameterSecondGame.Value = false;
            ResetFirstGame = false;
        }
    }

    void setAwesome()
    {
        // This exact string is compared in SetPhrase, so the two must stay identical.
        GUIWrapper.Instance.ParameterLoosePhrase.Value = "AW E SOME!";
    }

    public void PlayMode(GameMode mode)
    {
        // The mode is set before LevelGenerator.Init runs.
        PuckController.Instance.GameMode = mode;
        LevelGenerator.Instance.Init();
        Timer.Instance.SetPause(false);
    }

    public void SetPauseOn()
    {
        // Depth 0 is the paused or lost state; CameraMainMakeDepthForGameplay sets -2 for play.
        Camera.main.depth = 0;
        Timer.Instance.SetPause(true);
        IsPauseActive = true;

        // Pausing after a loss moves the status back to Start rather than to Pause.
        if (LevelGenerator.Instance.StatusGame == GameStatus.Loose)
        {
            LevelGenerator.Instance.StatusGame = GameStatus.Start;
        }
        else
        {
            LevelGenerator.Instance.StatusGame = GameStatus.Pause;
        }
    }

    public void ButtonAdsUndo()
    {
        Lib.CheckInternetConnection(this, SetAdsUndo);
    }

    public void ButtonShareUndo()
    {
        Lib.CheckInternetConnection(this, SetShareUndo);
    }

    public void ButtonBuyUndo()
    {
        // Unlike the ads and share buttons, this goes through InternetConnection.Instance instead
        // of Lib.
        InternetConnection.Instance.CheckInternetConnection(SetBuyUndo);
    }

    /// <summary>
    /// Clears the purchasing flag, reports the failure to analytics, and hides the purchase loading
    /// dialog one second later; Invoke finds Hide by name, so renaming that method breaks the call.
    /// </summary>
    void OnErrorConnection(object sender, ErrorEventArgs e)
    {
        UndoInternetConnectionController.Instance.SetEnableDescription();
        isWasStartedPurchasing = false;
        AnaliticsController.Instance.EventOfBoughtNoInternetConnection();
        Invoke("Hide", 1);
    }

    void Hide()
    {
        UndoInternetConnectionController.Instance.SetEnableDescription();
        // Hiding is skipped when the load window has already begun to close.
        if (!LoadWindowControll.IsStartToClose)
        {
            GUIWrapper.Instance.CommandDialogLoadPurchaseHide.Execute();
        }
    }

    private void SetAdsUndo(bool isConnected)
    {
        if (isConnected)
        {
            GUIWrapper.Instance.CommandButtonAds.Execute();
        }
        else
        {
            UndoInternetConnectionController.Instance.SetEnableDescription();
            if (!LoadWindowControll.IsStartToClose)
            {
                GUIWrapper.Instance.CommandDialogLoadHide.Execute();
            }
        }
    }

    private void SetShareUndo(bool isConnected)
    {
        if (isConnected)
        {
            GUIWrapper.Instance.CommandButtonShare.Execute();
        }
        else
        {
            UndoInternetConnectionController.Instance.SetEnableDescription();
            if (!LoadWindowControll.IsStartToClose)
            {
                GUIWrapper.Instance.CommandDialogLoadHide.Execute();
            }
        }
    }

    public void SetBuyUndo(bool isConnected)
    {
        if (isConnected)
        {
            GUIWrapper.Instance.CommandButtonBuy.Execute();
        }
        else
        {
            UndoInternetConnectionController.Instance.SetEnableDescription();
            // The purchase path hides its dialog without checking IsStartToClose.
            GUIWrapper.Instance.CommandDialogLoadPurchaseHide.Execute();
        }
    }

    public void LeaderboardShow()
    {
        GUIWrapper.Instance.CommandMarketLeaderboardShow.Execute();
    }

    public void PerkBounce()
    {
        PucksPerkController.Instance.CallBouncePerk();
    }

    public void PerkMultiply()
    {
        PucksPerkController.Instance.CallMultiplyPerk();
    }

    public void PerkDestroyer()
    {
        PucksPerkController.Instance.CallDestroyerPerk();
    }

    private bool _undoBeforeLoseGame = true;
    /// <summary>
    /// Stored under "undoBeforeLoseGame": the getter returns the saved value, or saves the field's
    /// current value when nothing is stored yet, so the first read saves true.
    /// </summary>
    public bool ShowUndoBeforeLoseGame
    {
        get
        {
            var saveKeyLoad = PlayerPrefs.GetString("undoBeforeLoseGame");

            if (saveKeyLoad != null && saveKeyLoad != String.Empty)
            {
                _undoBeforeLoseGame = Lib.DeserializeString<bool>(saveKeyLoad);
            }
            else
            {
                PlayerPrefs.SetString("undoBeforeLoseGame", Lib.SerializeToString(_undoBeforeLoseGame));
            }
            return _undoBeforeLoseGame;
        }
        set
        {
            PlayerPrefs.SetString("undoBeforeLoseGame", Lib.SerializeToString(value));
            _undoBeforeLoseGame = value;
        }
    }


    public void LooseGame()
    {
        Timer.Instance.SetPause(true);
        SetPhrase(GUIWrapper.Instance.ParameterScore.ValueAsInteger, GUIWrapper.Instance.ParameterBestScoreForDisplaying.ValueAsInteger);
        Camera.main.depth = 0;
        // When the undo is still offered, the loss menu is shown; otherwise the undo is closed
        // straight away.
        if (ShowUndoBeforeLoseGame)
        {
            GUIWrapper.Instance.CommandMenuScoresLooseShow.Execute();
        }
        else
        {
            GUIWrapper.Instance.CommandCloseUndo.Execute();
        }
        BarController.Instance.SetBarCircles();
        // Pause is set again after the UI commands and the bar update.
        Timer.Instance.SetPause(true);
    }

    public void SetPhraseForLoose(string phrase)
    {
        GUIWrapper.Instance.ParameterLoosePhrase.Value = phrase;
    }

    #region SecondChance

    public void SecondChance()
    {
        ActiveUndo();
    }

    private void ActiveUndo()
    {
        CameraMainMakeDepthForGameplay();
        var isLoadUndo = true;
        // A true flag is saved under KEY_LOAD_UNDO before SecondChanceController restores the game
        // for the current mode.
        PlayerPrefs.SetString("KEY_LOAD_UNDO", Lib.SerializeToString(isLoadUndo));
        SecondChanceController.Instance.SecondChance(PuckController.Instance.GameMode);
        // Counts how many second chances were used.
        GUIWrapper.Instance.ParameterCountOfChance.Value = GUIWrapper.Instance.ParameterCountOfChance.ValueAsInteger + 1;
    }

    #endregion

    void SetPhrase(int score, int bestScore)
    {
        // Only the value written by setAwesome lets a phrase be chosen, so a loss writes at most
        // one phrase until SetPauseOff resets it.
        if (GUIWrapper.Instance.ParameterLoosePhrase.ValueAsString != "AW E SOME!")
        {
            return;
        }

        float dScore = score;
        float dBestScore = bestScore;
        // This is the score as a percentage of the best: 1 / (best / 100) * score, e.g. score 30
        // and best 60 give 50. With best 0 and a positive score the result is infinite; with both
        // 0 it is NaN, no comparison below holds, and the phrase stays unchanged.
        float result = ( 1f / ( dBestScore / 100f ) * dScore );


        // An empty AllPhrases array also falls back to the new-record phrase.
        if (result >= 100f || AllPhrases.Length < 1)
        {
            SetPhraseForLoose(PhraseNewRecord);
        }
        else
        {
            // A result at or above every threshold but below 100 matches no entry and leaves the
            // current phrase in place.
            for (int i = 0; i < AllPhrases.Length; i++)
            {
                if (result < AllPhrases[i].PercentOfScore)
                {
                    SetPhraseForLoose(AllPhrases[i].Phrase);
                    break;
                }
            }
        }
    }

    private void CameraMainMakeDepthForGameplay()
    {
        // A depth of -2 is used during play and 0 in the pause and loss screens.
        Camera.main.depth = -2;
    }

    void Awake()
    {
        Instance = this;
    }
}

[Serializable]
public class PhrasesForLoose
{
    /// <summary>
    /// The inspector range of 0 to 100 matches the percentage computed in SetPhrase.
    /// </summary>
    [Range(0, 100)] public int  PercentOfScore;
    public string Phrase;
}
