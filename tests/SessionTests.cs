using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static InProcess;
using static PlayerProcess;

/// <summary>
/// The game session played through the player: save and resume across runs, restart and
/// reset, pause, the undo offer on a full board (ad, share, buy), the tutorial pages, shake and
/// shuffle, the feedback prompt and the leaderboard button. Boards are set up as the game's own
/// save (Parameter.Gameplay.SavePucks) in the data folder. Then the rules they rest on.
/// </summary>
public class SessionTests : IClassFixture<PlayerScene>
{
    // ---------------------------------------------------------------- jobs, through the player

    /// <summary>The pucks in play (not the ghosts of a new wave), as "score at x,y", in screen order.</summary>
    private static string[] Pucks(string screen)
    {
        return PlayerProcess.Pucks(screen).Where(p => !p.Phantom).Select(p => p.Score + " at " + p.X + "," + p.Y).ToArray();
    }

    /// <summary>A data folder holding a saved Normal-mode board ("score,x,y[,vx,vy];..." in world
    /// units), as SaveController.Saving leaves it, the tutorial seen, and other PlayerPrefs strings.</summary>
    private static string Board(string pucks, params (string Key, string Value)[] more)
    {
        return Board("", pucks, more);
    }

    /// <summary>The same in the save slot of a mode ("TimerMode", ...; "" for Normal).</summary>
    private static string Board(string mode, string pucks, params (string Key, string Value)[] more)
    {
        var saved = pucks.Split(';').Select(p => p.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
            .Select(f => new PuckInfoForSave((int)f[0], new Vector2(f[1], f[2]), f.Length > 3 ? new Vector2(f[3], f[4]) : Vector2.zero)).ToList();
        return SavedGame(more.Prepend(("Storage.Parameter.Gameplay.SavePucks" + mode, Lib.SerializeToString(saved))).ToArray());
    }

    /// <summary>The player's default --net: the Resources folder beside it, which answers the
    /// connection probe.</summary>
    private static string[] Online()
    {
        return new[] { "--seed", "1" };
    }

    /// <summary>--net pointing at a folder of this machine where the connection probe finds nothing.</summary>
    private static string[] Offline()
    {
        return new[] { "--net", new Uri(NewDataDir() + Path.DirectorySeparatorChar).AbsoluteUri };
    }

    private const string Play = "wait 0.5\nclick Menu.Main.Play\nwait 1\n";

    [Fact]
    public void SaveAndResume_QuitThenStartAgain_BringsBackBoardScoreAndCrowns()
    {
        // Two 2048s side by side: flicking one into the other makes a crown.
        var data = Board("2048,-4,0;2048,0,0;8,-8,4;16,4,4;32,8,-4", ("Storage.Parameter.Gameplay.SaveScore", "500"), ("Storage.Parameter.Gameplay.Crowns", "2"));
        var played = Screens(Run(Play + Flick(448, 360, 380, 360) + "wait 8\nscreen\nquit\n", data, "--seed", "1"))[0];
        Assert.Equal("4596", Text(played, "Menu.Hud.Score"));
        Assert.Equal("3", Text(played, "Menu.Hud.Crowns"));

        var again = Screens(Run("wait 0.5\nscreen\nclick Menu.Main.Play\nwait 1\nscreen\nquit\n", data, "--seed", "2"));
        Assert.Equal("3", Text(again[0], "Menu.Main.Crowns"));
        Assert.Equal("4596", Text(again[1], "Menu.Hud.Score"));
        Assert.Equal("3", Text(again[1], "Menu.Hud.Crowns"));
        Assert.Equal(Pucks(played), Pucks(again[1]));
    }

    [Theory]
    // restart from the pause menu during play
    [InlineData("Menu.Hud.Pause;Menu.Pause.Restart", "")]
    // reset from the loss menu (a full board whose undo is ready is lost as it loads)
    [InlineData("Menu.Scores.Loose.Home", ";1,8,-4;3,-8,-4;5,0,-4;6,4,-4;7,-4,-4;9,8,4;10,-8,0")]
    public void RestartAndReset_EmptyTheBoardAndTheSave(string buttons, string morePucks)
    {
        var data = Board("2,-8,4;4,-4,4;8,0,4;16,4,4;32,-4,0" + morePucks, ("Storage.Parameter.Gameplay.SaveScore", "500"),
                         ("KEY_IS_UNDO_READY", Lib.SerializeToString(true)));
        var commands = Play + "screen\n" + string.Concat(buttons.Split(';').Select(b => "click " + b + "\n")) + "frames 1\nscreen\nwait 1.1\nscreen\nquit\n";
        var screens = Screens(Run(commands, data));
        Assert.NotEmpty(Pucks(screens[0]));
        Assert.DoesNotContain("\npuck ", screens[1]);
        Assert.Equal("", Prefs(data)["Storage.Parameter.Gameplay.SavePucks"]);
        Assert.Equal("0", Prefs(data)["Storage.Parameter.Gameplay.SaveScore"]);

        var again = Screens(Run("wait 0.5\nclick Menu.Main.Play\nwait 0.8\nscreen\nquit\n", data))[0];
        Assert.DoesNotContain("\npuck ", again);
        Assert.Equal("0", Text(again, "Menu.Hud.Score"));
    }

    [Fact]
    public void Pause_FreezesPucksAndTheSpawnTimer_ResumeLetsThemGoOn()
    {
        var data = Board("2,-4,0;4,4,4");
        var screens = Screens(Run(Play + Flick(448, 360, 520, 360) + "frames 5\nclick Menu.Hud.Pause\nframes 1\nscreen\nwait 4\nscreen\n" +
                                  "click Menu.Pause.Resume\nframes 10\nscreen\nwait 3\nscreen\nquit\n", data));
        Assert.Contains("status=Pause paused=True pucks=2", screens[0]);
        Assert.Contains("\nmenu Menu.Pause\n", screens[0]);
        Assert.Contains("\ncamera Main Camera depth=0", screens[0]);
        // The launched puck stays where it was, and the wave due 3 s after the launch waits.
        Assert.Equal(Pucks(screens[0]), Pucks(screens[1]));
        Assert.Equal(2, Regex.Matches(screens[1], "^puck ", RegexOptions.Multiline).Count);

        Assert.Contains("status=Playing paused=False", screens[2]);
        Assert.Contains("\nmenu Menu.Hud\n", screens[2]);
        Assert.NotEqual(Pucks(screens[1]), Pucks(screens[2]));
        Assert.True(Regex.Matches(screens[3], "^puck ", RegexOptions.Multiline).Count > 2, screens[3]);
    }

    /// <summary>A full board of 12 (distinct scores, no merge), Play, the 1024 at the right flicked
    /// into the wall: the undo snapshot is taken before the launch, and 6.3 s later the game is lost.</summary>
    private static string LostOnAFullBoard(string then)
    {
        var data = Board("2,-8,4;4,-4,4;8,0,4;16,4,4;32,8,4;64,-8,0;128,-4,0;256,0,0;512,4,0;1024,8,0;2048,-4,-4;6,4,-4",
                         ("Storage.Parameter.Gameplay.SaveScore", "100"));
        return Run(Play + "screen\n" + Flick(1024, 360, 900, 360) + "wait 7.5\nscreen\n" + then + "quit\n", data, Online());
    }

    [Theory]
    [InlineData("Panel.Undo.Ads", "[Log] AdNetwork.Show rewarded")]
    [InlineData("Panel.Undo.Share", "share(Share, , I scored 100)")]
    public void Undo_ByAdOrShare_BringsBackTheSnapshot_AndTheGameGoesOn(string button, string asked)
    {
        var output = LostOnAFullBoard("click " + button + "\nscreen\nwait 1\nscreen\nclick Dialog.Reward.Ok\nwait 1\nscreen\n" +
                                      Flick(1024, 360, 900, 360) + "frames 10\nscreen\n");
        var screens = Screens(output);
        Assert.Contains("status=Loose", screens[1]);
        Assert.Contains("\npanel Panel.Undo\n", screens[1]);
        Assert.NotEqual(Pucks(screens[0]), Pucks(screens[1]));
        // The waiting dialog comes and goes after the connection check; the reward dialog is up.
        Assert.Contains("\ndialog Dialog.Load\n", screens[2]);
        Assert.Contains("\ndialog Dialog.Reward\n", screens[3]);
        Assert.DoesNotContain("dialog Dialog.Load", screens[3]);
        Assert.Single(Regex.Matches(output, Regex.Escape(asked)));
        // Its Ok: the board before the last launch, and play.
        Assert.Contains("\nmenu Menu.Hud\n", screens[4]);
        Assert.Equal(Pucks(screens[0]), Pucks(screens[4]));
        Assert.Contains("1024 at 1024,360", Pucks(screens[4]));
        Assert.DoesNotContain("1024 at 1024,360", Pucks(screens[5]));
    }

    /// <summary>Lost in Timer mode (time out) or LimitMove mode (no moves left), the undo brings back
    /// the mode's saved board and values, plus the extra time or moves when below them.</summary>
    [Theory]
    [InlineData("Timer", "Storage.Parameter.Gameplay.TimerInTimerMode", "5", "", "0:04")]
    [InlineData("LimitMove", "Storage.Parameter.Gameplay.CountInLimitMoveMode", "1", "touch 448 360\ndrag 520 360\nrelease\n", "4")]
    public void Undo_InTimerAndLimitMoveModes_GivesExtraTimeOrMoves(string mode, string saved, string value, string launch, string after)
    {
        var data = Board(mode + "Mode", "2,-4,0;4,4,4", (saved, value));
        var screens = Screens(Run(Play + launch + "wait 6\nscreen\nclick Panel.Undo.Ads\nwait 1\nclick Dialog.Reward.Ok\nwait 0.6\nscreen\nquit\n",
                                  data, Online().Concat(new[] { "--mode", mode }).ToArray()));
        Assert.Contains("status=Loose", screens[0]);
        Assert.Contains("\nmenu Menu.Hud\n", screens[1]);
        Assert.Equal(after, Text(screens[1], "Menu.Hud.Mode"));
        Assert.Equal(2, Pucks(screens[1]).Length);
    }

    [Fact]
    public void Undo_ByBuy_EndsInThePurchaseFailedPath_BoardUnchanged()
    {
        var output = LostOnAFullBoard("click Panel.Undo.Buy\nscreen\nwait 1\nscreen\n");
        var screens = Screens(output);
        Assert.Contains("\ndialog Dialog.Load.Purchase\n", screens[2]);
        Assert.Contains("[Log] Billing.Purchase undo: unpaid", output);
        Assert.Contains("[Log] Analytics.CustomEvent PurchaseCancelTest", output);
        Assert.DoesNotContain("dialog Dialog.Load", screens[3]);
        Assert.Contains("status=Loose", screens[3]);
        Assert.Contains("\nmenu Menu.Scores.Loose\n", screens[3]);
        Assert.Equal(Pucks(screens[1]), Pucks(screens[3]));
    }

    [Fact]
    public void Tutorial_PagesSlideLeftAndRight_CloseStartsTheGame()
    {
        var screens = Screens(Run("wait 0.5\nclick Menu.Main.Play\nwait 1.1\nscreen\n" +
                                  "click Dialog.Tutorial.Right\nwait 1.1\nscreen\nclick Dialog.Tutorial.Right\nwait 1.1\nscreen\n" +
                                  "click Dialog.Tutorial.Left\nwait 1.1\nscreen\nclick Dialog.Tutorial.Close\nwait 2\nscreen\nquit\n"));
        string Page(string screen) => Regex.Match(screen, @"scroll Dialog.Tutorial x=(-?\d+)").Groups[1].Value +
                                      (screen.Contains("button Dialog.Tutorial.Left") ? " left" : "") +
                                      (screen.Contains("button Dialog.Tutorial.Right") ? " right" : "");
        Assert.Equal(new[] { "0 right", "-440 left right", "-880 left", "-440 left right" }, screens.Take(4).Select(Page));
        Assert.Contains("\ncamera Tutorial Camera", screens[3]);
        Assert.DoesNotContain("dialog Dialog.Tutorial", screens[4]);
        Assert.DoesNotContain("camera Tutorial Camera", screens[4]);
        Assert.Contains("status=Playing paused=False", screens[4]);
        Assert.Contains("\npuck score=", screens[4]);
    }

    private const string Six = "2,-8,4;4,-4,4;8,0,4;16,4,4;32,8,4;64,-8,0";

    [Fact]
    public void Shake_PushesThePucks()
    {
        var screens = Screens(Run(Play + "screen\nclick Menu.Hud.Shake\nwait 1\nscreen\nquit\n", Board(Six), "--seed", "1"));
        var before = Pucks(screens[0]);
        var after = Pucks(screens[1]);
        Assert.Equal(6, after.Length);
        Assert.True(before.Intersect(after).Count() < 2, string.Join("; ", after));
    }

    [Fact]
    public void Shuffle_PlacesThePucksAnew_WithTheSameScores()
    {
        var screens = Screens(Run(Play + "screen\nclick Menu.Hud.Shuffle\nwait 1\nscreen\nquit\n", Board(Six), "--seed", "1"));
        string Scores(string screen) => string.Join(" ", Regex.Matches(screen, @"^puck score=(\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).OrderBy(s => s));
        Assert.Equal("2 4 8 16 32 64", Scores(screens[0]));
        Assert.Equal("2 4 8 16 32 64", Scores(screens[1]));
        // All in play (no ghosts) and counted, at other places.
        Assert.Equal(6, Pucks(screens[1]).Length);
        Assert.Contains("pucks=6", screens[1]);
        Assert.True(Pucks(screens[0]).Intersect(Pucks(screens[1])).Count() < 2);

        // A new wave's ghosts stay ghosts, and the count stays.
        screens = Screens(Run(Play + Flick(256, 552, 350, 552) + "wait 4\nscreen\nclick Menu.Hud.Shuffle\nwait 1\nscreen\nquit\n", Board(Six), "--seed", "1"));
        Assert.Equal(2, PlayerProcess.Pucks(screens[0]).Count(p => p.Phantom));
        Assert.Equal(2, PlayerProcess.Pucks(screens[1]).Count(p => p.Phantom));
        Assert.Contains("pucks=8", screens[1]);

        // A shuffle on the empty board of a restart: the first wave still comes in play.
        var shot = Screens(Run(Play + "click Menu.Hud.Pause\nclick Menu.Pause.Restart\nclick Menu.Hud.Shuffle\nwait 3\nscreen\nquit\n", Board(Six), "--seed", "1"))[0];
        Assert.NotEmpty(Pucks(shot));
        Assert.DoesNotContain("phantom=True", shot);

        // A shuffle while a merge's absorbed 2 is leaving the board: it does not come back.
        shot = Screens(Run("wait 0.5\nclick Menu.Main.Play\nwait 0.6\nclick Menu.Hud.Shuffle\nwait 1.4\nscreen\nquit\n", Board("2,-4,0,6,0;2,0,0;4,4,4;8,-4,-4"), "--seed", "1"))[0];
        Assert.Equal("4 4 8", Scores(shot));
    }

    [Fact]
    public void Feedback_ShowsFromTheFifthSession_UntilAnswered()
    {
        const string Again = "click Menu.Hud.Pause\nclick Menu.Pause.Home\nwait 1\nclick Menu.Main.Play\nwait 1\nscreen\n";
        var data = Board("2,-4,0;4,4,4", ("KEY_GAME_SESSION_COUNTER_FOR_SHARING", Lib.SerializeToString(4)));
        var output = Run(Play + "screen\nclick Menu.Hud.Pause\nclick Menu.Pause.Restart\nwait 1\n" + Again +
                         "click Dialog.Feedback.Yes\nwait 1\n" + Again + "quit\n", data, Online());
        var screens = Screens(output);
        Assert.DoesNotContain("dialog Dialog.Feedback", screens[0]);
        Assert.Contains("\ndialog Dialog.Feedback\n", screens[1]);
        Assert.DoesNotContain("dialog Dialog.Feedback", screens[2]);
        Assert.Contains("[Log] Application.OpenURL http://127.0.0.1/feedback", output);
        Assert.Equal("5", Lib.DeserializeString<int>(Prefs(data)["KEY_GAME_SESSION_COUNTER_FOR_SHARING"]).ToString());

        // No closes the feedback prompt, not the rate prompt that came above it.
        data = Board("2,-4,0;4,4,4", ("KEY_GAME_SESSION_COUNTER_FOR_SHARING", Lib.SerializeToString(5)), ("Storage.comexamplegame.rate.update.year", "2000"),
                     ("Storage.comexamplegame.rate.update.month", "1"), ("Storage.comexamplegame.rate.update.day", "1"));
        screens = Screens(Run(Play + "wait 2\nscreen\nclick Dialog.Feedback.No\nwait 1\nscreen\nquit\n", data, Online()));
        Assert.Contains("\ndialog Dialog.Feedback\n", screens[0]);
        Assert.Contains("\ndialog Dialog.Rate\n", screens[0]);
        Assert.DoesNotContain("dialog Dialog.Feedback", screens[1]);
        Assert.Contains("\ndialog Dialog.Rate\n", screens[1]);
    }

    [Fact]
    public void Leaderboard_ButtonAsksForTheLeaderboard()
    {
        var output = Run("wait 0.5\nclick Menu.Main.Leaderboard\nframes 1\nquit\n");
        Assert.Contains("[Log] TemplateMarketLeaderboard.ShowAll", output);
        Assert.Contains("not signed in", output);
    }

    // ---------------------------------------------------------------- rules

    /// <summary>The save string keeps score, position and velocity: a puck saved moving comes back
    /// moving; paused and saved again on quit, the string holds where it stopped and its speed then.</summary>
    [Fact]
    public void SaveString_RoundTrip_ScoresPositionsVelocities()
    {
        var data = Board("8,-4,2,6,0;2,4,-4", ("Storage.Parameter.Gameplay.SaveScore", "40"));
        var screens = Screens(Run(Play + "click Menu.Hud.Pause\nframes 1\nscreen\nquit\n", data));
        var saved = Lib.DeserializeString<List<PuckInfoForSave>>(Prefs(data)["Storage.Parameter.Gameplay.SavePucks"]).OrderBy(p => p.Score).ToList();
        Assert.Equal(new[] { 2, 8 }, saved.Select(p => p.Score));
        Assert.Equal(new Vector2(4f, -4f), saved[0].Position);
        Assert.Equal(Vector2.zero, saved[0].Velocity);
        Assert.True(saved[1].Position.x > -4f && saved[1].Position.y == 2f, saved[1].Position.ToString());
        Assert.True(saved[1].Velocity.x > 0f && saved[1].Velocity.x < 6f && saved[1].Velocity.y == 0f, saved[1].Velocity.ToString());
        var shown = Regex.Match(screens[0], @"puck score=8 at (\d+),456 ");
        Assert.True(shown.Success, screens[0]);
        Assert.InRange(int.Parse(shown.Groups[1].Value), 639 + 48 * saved[1].Position.x, 641 + 48 * saved[1].Position.x);
        Assert.Equal("40", Prefs(data)["Storage.Parameter.Gameplay.SaveScore"]);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void LoadingAFullBoard_WithAReadyUndo_CountsAsLost(bool undoReady, bool lost)
    {
        var data = Board("2,-8,4;4,-4,4;8,0,4;16,4,4;32,8,4;64,-8,0;128,-4,0;256,0,0;512,4,0;1024,8,0;2048,-4,-4;6,4,-4",
                         ("KEY_IS_UNDO_READY", Lib.SerializeToString(undoReady)));
        var screen = Screens(Run(Play + "screen\nquit\n", data))[0];
        Assert.Equal(12, Pucks(screen).Length);
        Assert.Equal(lost, screen.Contains("status=Loose"));
        Assert.Equal(lost, screen.Contains("\nmenu Menu.Scores.Loose\n"));
    }

    [Theory]
    [InlineData(4, false, true, false)]
    [InlineData(5, false, true, true)]
    [InlineData(5, false, false, false)]
    [InlineData(9, true, true, false)]
    public void FeedbackPrompt_FromTheFifthSession_OnlineAndNotYetGiven(int sessions, bool given, bool online, bool shown)
    {
        var data = Board("2,-4,0", ("KEY_GAME_SESSION_COUNTER_FOR_SHARING", Lib.SerializeToString(sessions)),
                         ("KEY_DOES_FEEDBACK_SUCCESS", Lib.SerializeToString(given)));
        var screen = Screens(Run(Play + "wait 5\nscreen\nquit\n", data, online ? Online() : Offline()))[0];
        Assert.Equal(shown, screen.Contains("\ndialog Dialog.Feedback\n"));
    }

    /// <summary>A shake moves each camera about where it stands, and puts it back there at the end.</summary>
    [Fact]
    public void Shake_MovesTheCamerasAboutTheirPlaces_AndBack()
    {
        var camera = Camera.main.transform;
        var start = camera.position;
        camera.position = new Vector3(3f, 2f, start.z);
        Capture(() => { MainCameraController.Instance.Shake(); Frames(15); });
        Assert.True(Vector3.Distance(camera.position, new Vector3(3f, 2f, start.z)) < 0.5f, camera.position.ToString());
        Capture(() => Frames(50));
        Assert.Equal(new Vector3(3f, 2f, start.z), camera.position);
        camera.position = start;
    }

    /// <summary>Pause and resume leave a body that was kinematic before the pause kinematic.</summary>
    [Fact]
    public void PauseAndResume_KeepAKinematicBodyKinematic()
    {
        var body = new GameObject("Body");
        body.transform.parent = Timer.Instance.Gameplay.transform;
        var rigidbody = body.AddComponent<Rigidbody2D>();
        rigidbody.isKinematic = true;
        Capture(() =>
        {
            Timer.Instance.SetPause(false);
            Timer.Instance.SetPause(true);
            Timer.Instance.SetPause(false);
        });
        Assert.True(rigidbody.isKinematic);
        UnityEngine.Object.Destroy(body);
    }

    /// <summary>A due timer that cancels the next one, or clears the queue: the cancelled one does not
    /// run, and the rest still run.</summary>
    [Fact]
    public void PauseTimers_ATimerCancelledByTheOneBeforeDoesNotRun()
    {
        var owner = new GameObject("Timers");
        var queue = owner.AddComponent<PauseControll>();
        var ran = new List<string>();
        Action second = () => ran.Add("second");
        queue.InvokeTimer(owner, () => { ran.Add("first"); queue.CancelInvokeTimer(owner, second); }, 0.001f);
        queue.InvokeTimer(owner, second, 0.002f);
        queue.InvokeTimer(owner, () => ran.Add("third"), 0.003f);
        Capture(() => { Timer.Instance.SetPause(false); Frames(2); });
        Assert.Equal(new[] { "first", "third" }, ran);

        ran.Clear();
        queue.InvokeTimer(owner, () => { ran.Add("first"); queue.CancelInvokeTimer(); }, 0.001f);
        queue.InvokeTimer(owner, second, 0.002f);
        Capture(() => Frames(2));
        Assert.Equal(new[] { "first" }, ran);
        UnityEngine.Object.Destroy(owner);
    }

    /// <summary>A pause window closing after a scene's windows were destroyed brings the pause button back.</summary>
    [Fact]
    public void PauseButton_ComesBackWhenTheLastWindowCloses_PastDestroyedWindows()
    {
        var button = new GameObject("Pause.Button");
        PauseButonController Window(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var window = go.AddComponent<PauseButonController>();
            window.PauseButton = button;
            go.SetActive(true);
            return window;
        }
        var old = Window("Window.Old");
        Capture(() => Frames(1));
        UnityEngine.Object.Destroy(old.gameObject);
        var window = Window("Window.New");
        Capture(() => Frames(1));
        Assert.False(button.activeSelf);
        window.gameObject.SetActive(false);
        Assert.True(button.activeSelf);
        UnityEngine.Object.Destroy(window.gameObject);
        UnityEngine.Object.Destroy(button);
    }

    /// <summary>On a screen wider than every aspect entry (the player's is 16:9), the tutorial keeps
    /// its width.</summary>
    [Fact]
    public void TutorialScale_OnAScreenWiderThanEveryEntry_KeepsTheWidth()
    {
        var go = new GameObject("Tutorial.Scale");
        go.SetActive(false);
        var rect = go.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(400f, 300f);
        var scale = go.AddComponent<TutorialScaleController>();
        RectTransform Part(string name)
        {
            var part = new GameObject(name);
            part.transform.parent = go.transform;
            return part.AddComponent<RectTransform>();
        }
        scale.left = Part("Left");
        scale.right = Part("Right");
        scale.backFio = Part("Back");
        scale.Scroll = Part("Scroll");
        scale.Tutorials = new[] { Part("Page") };
        scale.Aspects = new[] { new TutorialAspectCamera { ScaleX = 0.8f, ScaleY = 0.8f, CameraAspect = 1.5f } };
        Capture(() => go.SetActive(true));
        Assert.Equal(400f, rect.sizeDelta.x);
        UnityEngine.Object.Destroy(go);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void PauseOff_RefusedWhileAPauseWindowIsActive(bool windowActive, bool stillPaused)
    {
        var window = new GameObject("Window.Pause");
        window.AddComponent<WindowPauseController>();
        window.SetActive(windowActive);
        Capture(() =>
        {
            GUIController.Instance.SetPauseOn();
            GUIController.Instance.SetPauseOff();
            Engine.Frame();
        });
        Assert.Equal(stillPaused, Timer.Instance.Pause);
        Assert.Equal(stillPaused, GUIController.Instance.IsPauseActive);
        Assert.Equal(stillPaused ? GameStatus.Pause : GameStatus.Playing, LevelGenerator.Instance.StatusGame);
        window.SetActive(false);
        UnityEngine.Object.Destroy(window);
        Capture(() => GUIController.Instance.SetPauseOff());
    }
}
