/*
 * Holds one static reference to the component and one field per markup template that gameplay code
 * reaches through GUIWrapper.Instance. Awake only publishes the instance. Init then fills every
 * field by calling TemplateRoot.Instance.FindTemplate with a dotted name string, typed as music,
 * parameter or command. Until Init runs, each field holds whatever the Inspector assigned. No
 * lookup uses another's result, so the order of the lines inside Init carries no meaning.
 */
using UnityEngine;

/// <summary>
/// Gives the gameplay scripts the markup templates they use: parameters, commands and music, found by
/// name in the template tree. Init must run after TemplateRoot has built the tree.
/// </summary>
public class GUIWrapper : MimelixMonoBehaviour
{
    /// <summary>
    /// Written by Awake, so with two instances in a scene the one whose Awake ran last wins. It
    /// stays null until some Awake has run.
    /// </summary>
    public static GUIWrapper Instance;

    /// <summary>
    /// Header only labels the group in the Inspector; Init replaces both tracks by name whatever
    /// was dragged in here.
    /// </summary>
    [Header("Music")]
    public TemplateUtMusic MusicGameplayOne;
    public TemplateUtMusic MusicGameplayTwo;

    /// <summary>
    /// Three families repeat per game mode. Best score, saved pucks and saved score each have a
    /// plain field plus TimerMode, BlitzMode, LimitMoveMode and TimeGeneratingMode variants, so a
    /// new mode needs a field and a lookup in each family.
    /// </summary>
    [Header("Parameters")]
    public TemplateUtParameter ParameterScore;
    public TemplateUtParameter ParameterBestScore;
    public TemplateUtParameter ParameterBestScoreTimerMode;
    public TemplateUtParameter ParameterBestScoreBlitzMode;
    public TemplateUtParameter ParameterBestScoreLimitMoveMode;
    public TemplateUtParameter ParameterBestScoreTimeGeneratingMode;
    /// <summary>
    /// Stands apart from the five best-score fields above: it has its own template and its own
    /// lookup.
    /// </summary>
    public TemplateUtParameter ParameterBestScoreForDisplaying;
    public TemplateUtParameter ParameterDebug;
    public TemplateUtParameter ParameterPucksLeft;
    public TemplateUtParameter ParameterSecondGame;
    public TemplateUtParameter ParameterLoosePhrase;
    /// <summary>
    /// Field names drop the Gameplay part of the template name, so ParameterCountOfChance is found
    /// as Parameter.Gameplay.CountOfChance.
    /// </summary>
    public TemplateUtParameter ParameterCountOfChance;
    public TemplateUtParameter ParameterCrowns;
    public TemplateUtParameter ParameterPraise;
    public TemplateUtParameter ParameterSavePucks;
    public TemplateUtParameter ParameterSavePucksTimerMode;
    public TemplateUtParameter ParameterSavePucksBlitzMode;
    public TemplateUtParameter ParameterSavePucksLimitMoveMode;
    public TemplateUtParameter ParameterSavePucksTimeGeneratingMode;
    public TemplateUtParameter ParameterSaveScore;
    public TemplateUtParameter ParameterSaveScoreTimerMode;
    public TemplateUtParameter ParameterSaveScoreBlitzMode;
    public TemplateUtParameter ParameterSaveScoreLimitMoveMode;
    public TemplateUtParameter ParameterSaveScoreTimeGeneratingMode;
    public TemplateUtParameter ParameterTimerInTimerMode;
    public TemplateUtParameter ParameterTimerBlitzMode;
    public TemplateUtParameter ParameterCountInLimitMoveMode;
    /// <summary>
    /// Unlike the fields above, these two keep Gameplay in the field name, while their template
    /// names follow the same Parameter.Gameplay pattern.
    /// </summary>
    public TemplateUtParameter ParameterGameplayWatchAdsForUndo;
    public TemplateUtParameter ParameterGameplayShareForUndo;
    /// <summary>
    /// The only parameter looked up under Parameter.System rather than Parameter.Gameplay.
    /// </summary>
    public TemplateUtParameter ParameterSystemVolumeSound;

    /// <summary>
    /// Command field names are the dotted template name with the dots removed. For example,
    /// Command.Close.Undo becomes CommandCloseUndo. Every command below keeps this rule.
    /// </summary>
    [Header("Commands")]
    public TemplateUtCommand CommandMenuHudShow;
    public TemplateUtCommand CommandMenuScoresLooseShow;
    public TemplateUtCommand CommandCloseUndo;
    public TemplateUtCommand CommandShowFirstTutorial;
    public TemplateUtCommand CommandDialogHide;
    public TemplateUtCommand CommandDialogFeedbackShow;
    public TemplateUtCommand CommandDialogLoadShow;
    public TemplateUtCommand CommandDialogLoadHide;
    public TemplateUtCommand CommandDialogLoadPurchaseHide;
    public TemplateUtCommand CommandDialogLoadCloudShow;
    public TemplateUtCommand CommandButtonAds;
    public TemplateUtCommand CommandButtonShare;
    public TemplateUtCommand CommandButtonBuy;
    public TemplateUtCommand CommandMarketLeaderboardShow;
    public TemplateUtCommand CommandPanelPraiseShow;
    public TemplateUtCommand CommandMenuHudPanelCrownShow;
    public TemplateUtCommand CommandMenuHudPanelCrownChangeValue;

    /// <summary>
    /// Only publishes the instance; the lookups wait for Init, which other code calls once the
    /// template tree exists.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Overwrites every field, including ones set in the Inspector. If TemplateRoot.Instance is
    /// null, the first lookup throws a NullReferenceException before any field changes. Calling
    /// Init again repeats all the lookups.
    /// </summary>
    public void Init()
    {
        MusicGameplayOne = TemplateRoot.Instance.FindTemplate<TemplateUtMusic>("Music.Gameplay.One");
        MusicGameplayTwo = TemplateRoot.Instance.FindTemplate<TemplateUtMusic>("Music.Gameplay.Two");
        // Each template is matched by a plain string, so a template renamed in the markup breaks
        // only at run time, never at compile time.
        ParameterScore = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.Score");
        ParameterBestScore = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScore");
        ParameterBestScoreTimerMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScoreTimerMode");
        ParameterBestScoreBlitzMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScoreBlitzMode");
        ParameterBestScoreLimitMoveMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScoreLimitMoveMode");
        ParameterBestScoreTimeGeneratingMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScoreTimeGeneratingMode");
        ParameterBestScoreForDisplaying = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScoreForDisplaying");
        ParameterDebug = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.Debug");
        ParameterPucksLeft = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.PucksLeft");
        ParameterSecondGame = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SecondGame");
        ParameterLoosePhrase = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.LoosePhrase");
        ParameterCountOfChance = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.CountOfChance");
        ParameterCrowns = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.Crowns");
        ParameterPraise = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.Praise");
        ParameterSavePucks = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SavePucks");
        ParameterSavePucksTimerMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SavePucksTimerMode");
        ParameterSavePucksBlitzMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SavePucksBlitzMode");
        ParameterSavePucksLimitMoveMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SavePucksLimitMoveMode");
        ParameterSavePucksTimeGeneratingMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SavePucksTimeGeneratingMode");
        ParameterSaveScore = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SaveScore");
        ParameterSaveScoreTimerMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SaveScoreTimerMode");
        ParameterSaveScoreBlitzMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SaveScoreBlitzMode");
        ParameterSaveScoreLimitMoveMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SaveScoreLimitMoveMode");
        ParameterSaveScoreTimeGeneratingMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.SaveScoreTimeGeneratingMode");
        // The field name mirrors the string here. ParameterTimerInTimerMode maps to
        // Parameter.Gameplay.TimerInTimerMode, and the blitz timer on the next line has no In.
        ParameterTimerInTimerMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.TimerInTimerMode");
        ParameterTimerBlitzMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.TimerBlitzMode");
        ParameterCountInLimitMoveMode = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.CountInLimitMoveMode");
        // The template name has no second Gameplay. The field ParameterGameplayWatchAdsForUndo
        // maps to Parameter.Gameplay.WatchAdsForUndo.
        ParameterGameplayWatchAdsForUndo = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.WatchAdsForUndo");
        ParameterGameplayShareForUndo = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.ShareForUndo");
        // Searching for Parameter.Gameplay alone misses this lookup when renaming templates.
        ParameterSystemVolumeSound = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.System.VolumeSound");
        // Commands start here and use the Command prefix followed by target and action. For
        // example, Command.Menu.Hud.Show maps to CommandMenuHudShow.
        CommandMenuHudShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Menu.Hud.Show");
        CommandMenuScoresLooseShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Menu.Scores.Loose.Show");
        CommandCloseUndo = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Close.Undo");
        CommandShowFirstTutorial = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Show.First.Tutorial");
        CommandDialogHide = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Hide");
        CommandDialogFeedbackShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Feedback.Show");
        CommandDialogLoadShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Load.Show");
        CommandDialogLoadHide = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Load.Hide");
        // Loading has three hide-or-show commands. The purchase one has its own template name,
        // separate from Command.Dialog.Load.Hide two lines up.
        CommandDialogLoadPurchaseHide = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Load.Purchase.Hide");
        CommandDialogLoadCloudShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Dialog.Load.Cloud.Show");
        CommandButtonAds = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Button.Ads");
        CommandButtonShare = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Button.Share");
        CommandButtonBuy = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Button.Buy");
        CommandMarketLeaderboardShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Market.Leaderboard.Show");
        CommandPanelPraiseShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Panel.Praise.Show");
        CommandMenuHudPanelCrownShow = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Menu.Hud.Panel.Crown.Show");
        // The last lookup. A template added to the markup needs both a field above and a line in
        // Init, or its field keeps its Inspector value.
        CommandMenuHudPanelCrownChangeValue = TemplateRoot.Instance.FindTemplate<TemplateUtCommand>("Command.Menu.Hud.Panel.Crown.ChangeValue");
    }
}
