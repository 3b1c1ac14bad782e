using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static InProcess;
using static PlayerProcess;

/// <summary>
/// The gameplay core: start, flick, merge and combo, crown and loss through the player,
/// on boards saved as the game saves them; then, in-process on the player's scene, the rules they
/// rest on.
/// </summary>
public class GameplayTests : IClassFixture<PlayerScene>
{
    // ---------------------------------------------------------------- jobs, through the player

    /// <summary>A data folder with a Normal-mode board saved as SaveController.Saving does, tutorial seen.</summary>
    private static string Board(int score, int best, params (int Score, float X, float Y)[] pucks)
    {
        return SavedGame(("Storage.Parameter.Gameplay.SavePucks", SavedPucks(pucks)), ("Storage.Parameter.Gameplay.SaveScore", score.ToString(CultureInfo.InvariantCulture)),
                         ("Storage.Parameter.Gameplay.BestScore", best.ToString(CultureInfo.InvariantCulture)));
    }

    // The player's screen is 1280x720 and the camera shows 15 world units of height: 48 px a unit.
    private static int Px(float units)
    {
        return (int)Math.Round(units * 48f);
    }

    /// <summary>Touch the puck at world (x, y), pull it to (toX, toY) and let go.</summary>
    private static string Flick(float x, float y, float toX, float toY)
    {
        return PlayerProcess.Flick(Px(x + 40f / 3f), Px(y + 7.5f), Px(toX + 40f / 3f), Px(toY + 7.5f));
    }

    [Fact]
    public void Start_FirstPlayShowsTutorial_ClosingItStartsNormalMode_LaterRunsPlayAtOnce()
    {
        var dir = NewDataDir();
        var output = Run("frames 2\nscreen\nclick Menu.Main.Play\nframes 2\nscreen\nclick Dialog.Tutorial.Close\nwait 1.5\nscreen\nquit\n", dir, "--seed", "3");
        Assert.DoesNotContain("[Error]", output);
        var screens = Screens(output);
        Assert.Contains("\nmenu Menu.Main\n", screens[0]);
        Assert.Contains("status=Start paused=True pucks=0", screens[0]);
        Assert.Contains("\ndialog Dialog.Tutorial\n", screens[1]);
        Assert.Contains("status=Start paused=True", screens[1]);

        // The first wave, 1 s of game time after play: each puck shown with its score, and the HUD
        // count following the board.
        Assert.Contains("game mode=NormalMode status=Playing paused=False", screens[2]);
        Assert.Contains("\nmenu Menu.Hud\n", screens[2]);
        Assert.DoesNotContain("Dialog.Tutorial", screens[2]);
        var pucks = Pucks(screens[2]);
        Assert.InRange(pucks.Count, 1, 2);
        Assert.All(pucks, p => Assert.Equal(2, p.Score));
        Assert.Equal(pucks.Count.ToString(CultureInfo.InvariantCulture), Text(screens[2], "Menu.Hud.Pucks"));

        var later = Screens(Run("frames 2\nclick Menu.Main.Play\nframes 2\nscreen\nquit\n", dir))[0];
        Assert.Contains("status=Playing paused=False", later);
        Assert.Contains("\nmenu Menu.Hud\n", later);
        Assert.DoesNotContain("Dialog.Tutorial", later);
    }

    [Fact]
    public void Flick_PuckMovesAwayFromThePull_BouncesOffTheEdge_AndWavesFollow()
    {
        var dir = Board(0, 0, (2, 0f, 0f), (4, -9f, -4f));
        var output = Run("frames 2\nclick Menu.Main.Play\nwait 1\nscreen\n" + Flick(0f, 0f, -3f, 0f) +
                         "frames 5\nscreen\nwait 0.5\nscreen\nwait 1\nscreen\nwait 6\nscreen\nquit\n", dir);
        var screens = Screens(output);
        Assert.Equal(2, Pucks(screens[0]).Count);
        var start = Pucks(screens[0]).Single(p => p.Score == 2);
        var going = Pucks(screens[1]).Single(p => p.Score == 2);
        var atEdge = Pucks(screens[2]).Single(p => p.Score == 2);
        var back = Pucks(screens[3]).Single(p => p.Score == 2);
        Assert.Contains("AudioSource.Play Audio/Release", output);
        Assert.Equal("Move", going.State);
        Assert.True(going.X > start.X + 20 && going.Y == start.Y, "moved away from the pull");
        Assert.True(atEdge.X > 1000, "reached the right edge");
        Assert.True(back.X < atEdge.X - 50, "came back off the edge");
        Assert.Contains("ParticleSystem.Play CollisionEdge", output);
        Assert.Contains("AudioSource.Play Audio/EdgeColl", output);
        Assert.True(Pucks(screens[4]).Count > 2, "new pucks after the move");
    }

    [Fact]
    public void Merge_EqualPucksJoin_ScoreBestComboTextAndPraise()
    {
        // 2 and 2, then the merged 4 runs on into the 4: two absorptions in one launch.
        var dir = Board(0, 0, (2, -6f, 0f), (2, -2f, 0f), (4, 2f, 0f));
        var output = Run("frames 2\nclick Menu.Main.Play\nwait 1\nscreen\n" + Flick(-6f, 0f, -9f, 0f) +
                         "frames 10\nscreen\nwait 2.5\nscreen\nquit\n", dir);
        var screens = Screens(output);
        Assert.Equal(3, Pucks(screens[0]).Count);
        Assert.Equal("0", Text(screens[0], "Menu.Hud.Score"));

        Assert.Contains("AudioSource.Play Audio/Money", output);
        var merged = Pucks(screens[1]).Where(p => p.State != "Destroing").ToList();
        Assert.Equal(8, Assert.Single(merged).Score);
        // 4 + 8 for the merges, 2^(2+1) for the combo of two.
        Assert.Equal("20", Text(screens[1], "Menu.Hud.Score"));
        Assert.Equal("20", Text(screens[1], "Menu.Hud.Best"));
        Assert.Contains("\nlabel +4 at ", screens[1]);
        Assert.Equal(2, Regex.Matches(screens[1], "\nlabel \\+8 at ").Count);
        Assert.Contains("\nlabel sprite=Sprites/Combo2 at ", screens[1]);
        Assert.Contains("\npanel Panel.Praise\n", screens[1]);
        Assert.Equal("GOOD", Text(screens[1], "Panel.Badge.Text"));
        // The combo is reported as an achievement, which fails while nobody is signed in.
        Assert.Contains("ServiceCenter.ReportAchievement: failed - user not authenticated", output);

        // The absorbed pucks leave the board; the labels go when their animation ends.
        Assert.Contains(" pucks=1\n", screens[2]);
        Assert.Single(Pucks(screens[2]), p => !p.Phantom);
        Assert.DoesNotContain("\nlabel ", screens[2]);
        Assert.DoesNotContain("\npanel Panel.Praise\n", screens[2]);
        Assert.Equal("20", Text(screens[2], "Menu.Hud.Best"));
    }

    [Fact]
    public void Crown_TopScoreTurnsIntoACrown_AndTheCrownsCountGrows()
    {
        var dir = Board(0, 0, (2048, -6f, 0f), (2048, -2f, 0f));
        var output = Run("frames 2\nclick Menu.Main.Play\nwait 1\nscreen\n" + Flick(-6f, 0f, -9f, 0f) +
                         "frames 10\nscreen\nwait 2.5\nscreen\nwait 4\nscreen\nwait 2\nscreen\nquit\n", dir);
        var screens = Screens(output);
        Assert.Equal("0", Text(screens[0], "Menu.Hud.Crowns"));
        Assert.Contains("AudioSource.Play Audio/FinalMerge", output);
        Assert.Contains(Pucks(screens[1]), p => p.Score == 4096 && p.State == "FinalMerge");
        Assert.Contains(" pucks=1\n", screens[1]); // the crown left the count, the absorbed not yet
        Assert.Contains("\ncrown at ", screens[2]);
        Assert.DoesNotContain(Pucks(screens[2]), p => p.Score >= 2048);
        Assert.DoesNotContain("\ncrown at ", screens[3]);
        Assert.Equal("1", Text(screens[3], "Menu.Hud.Crowns"));
        Assert.Contains("\npanel Panel.Crown\n", screens[3]);
        Assert.DoesNotContain("\npanel Panel.Crown\n", screens[4]);
        Assert.Contains("Analytics.CustomEvent CrownsTake {Crown=1}", output);
    }

    [Fact]
    public void Loss_FullBoardEndsTheGame_LossMenuShowsScoreAndPhrase()
    {
        // Twelve pucks, no two equal side by side; 300 of a best of 1000 is 30 %.
        var dir = Board(300, 1000,
            (2, -9f, 4f), (4, -3f, 4f), (8, 3f, 4f), (16, 9f, 4f),
            (32, -9f, 0f), (64, -3f, 0f), (128, 3f, 0f), (256, 9f, 0f),
            (512, -9f, -4f), (1024, -3f, -4f), (2048, 3f, -4f), (2, 9f, -4f));
        var output = Run("frames 2\nclick Menu.Main.Play\nwait 1\nscreen\n" + Flick(-9f, 4f, -8f, 4f) +
                         "wait 5\nscreen\nwait 3\nscreen\nquit\n", dir);
        var screens = Screens(output);
        Assert.Contains("status=Playing paused=False pucks=12", screens[0]);
        Assert.Equal("1000", Text(screens[0], "Menu.Hud.Best"));
        Assert.Contains("status=Playing", screens[1]);
        Assert.Contains("status=Loose paused=True pucks=12", screens[2]);
        Assert.Contains("\nmenu Menu.Scores.Loose\n", screens[2]);
        Assert.Equal("300", Text(screens[2], "Menu.Scores.Loose.Score"));
        Assert.Equal("1000", Text(screens[2], "Menu.Scores.Loose.Best"));
        Assert.Equal("NOT BAD", Text(screens[2], "Menu.Scores.Loose.Phrase"));
        // The loss reports the best score to the leaderboard (not signed in here).
        Assert.Contains("TemplateMarketLeaderboard.Save: Board.Best,board.best,board.best,1000", output);
    }

    // ---------------------------------------------------------------- rules, in-process

    public GameplayTests()
    {
        Clear();
    }

    /// <summary>An empty board in play, Normal mode, no timers pending.</summary>
    private static void Clear()
    {
        Capture(() =>
        {
            foreach (var queue in UnityEngine.Object.FindObjectsOfType<PauseControll>())
                queue.CancelInvokeTimer();
            GamePlayObjectsGenerator.Instance.Spawns.Clear();
            PoolManagerPuck.Instance.DisableAll();
            // A pooled puck keeps the velocity it was put away with; the waves and GeneratePuck(score)
            // do not set it, so every puck here starts at rest.
            foreach (var pool in PoolManagerPuck.Instance.Pools)
                foreach (var item in pool.Objects.OfType<PuckGeneric>())
                    item.Rigidbody.velocity = Vector2.zero;
            PoolManagerCombo.Instance.DisableAll();
            PoolManagerCrown.Instance.DisableAll();
            PuckController.Instance.GameMode = GameMode.NormalMode;
            PuckController.Instance.Init();
            PuckController.Instance.CountOfAbsorption = 0;
            GamePlayObjectsGenerator.Instance.IsFirstGenerating = true;
            LevelGenerator.Instance.StatusGame = GameStatus.Playing;
            Timer.Instance.SetPause(false);
            Input.SetPointer(Vector3.zero, false);
            Engine.Frame();
        });
    }

    private static PuckGeneric Spawn(int score, float x, float y, float vx = 0f)
    {
        GamePlayObjectsGenerator.Instance.GeneratePuck(score, new Vector2(x, y), new Vector2(vx, 0f));
        return OnBoard().Single(p => Vector2.Distance(p.transform.position, new Vector2(x, y)) < 0.01f);
    }

    private static List<PuckGeneric> OnBoard()
    {
        return PoolManagerPuck.Instance.GetComponentsInChildren<PuckGeneric>().ToList();
    }

    [Theory]
    [InlineData(2, 3)]
    [InlineData(3, 2)] // a row applies while the board holds fewer than its limit
    [InlineData(20, 1)] // beyond every limit: the last row
    [InlineData(-1, 2)] // no rows: the count stays as it was
    public void WaveSize_FirstRowAboveTheBoardCount(int onBoard, int expected)
    {
        var generator = GamePlayObjectsGenerator.Instance;
        var rows = generator.GenerationData;
        generator.GenerationData = onBoard < 0 ? new GenerationData[0] : new[]
        {
            new GenerationData { MaxCountOfPucksOnBoard = 3, CountOfPuckToGenerate = 3 },
            new GenerationData { MaxCountOfPucksOnBoard = 8, CountOfPuckToGenerate = 2 },
            new GenerationData { MaxCountOfPucksOnBoard = 12, CountOfPuckToGenerate = 1 },
        };
        generator.PucksToGenerate = 2;
        generator.GetCountToGenerate(onBoard);
        generator.GenerationData = rows;
        Assert.Equal(expected, generator.PucksToGenerate);
    }

    [Theory]
    [InlineData(true, true, 5, 5)]   // a first-priority node wins over second-priority ones
    [InlineData(false, true, 6, 6)]  // none: one of the second-priority nodes
    [InlineData(false, false, -1, -1)] // no free node: nothing spawns
    public void FreeNode_FirstPriorityFirst_ThenSecond_ElseNone(bool first, bool second, int i, int j)
    {
        var nodes = FieldGenerator.Instance.NodePosition;
        foreach (var node in nodes)
            node.Priority = 0;
        if (first)
            nodes[5, 5].Priority = 1;
        if (second)
        {
            nodes[6, 6].Priority = 2;
            nodes[7, 7].Priority = 2;
        }
        Capture(() => GamePlayObjectsGenerator.Instance.GeneratePuck(2));
        if (i < 0)
            Assert.Empty(OnBoard());
        else
            Assert.Contains((Vector2)Assert.Single(OnBoard()).transform.position, first ? new[] { nodes[i, j].Position } : new[] { nodes[6, 6].Position, nodes[7, 7].Position });
    }

    [Fact]
    public void NodeIndex_OfAPointAgreesWithItsColumnAndRow()
    {
        var field = FieldGenerator.Instance;
        foreach (var node in new[] { field.NodePosition[3, 4], field.NodePosition[10, 7] })
        {
            var at = node.Position + new Vector2(0.003f, 0.003f); // just past the centre of a node ~0.99 wide
            Assert.Equal(new Vector2(field.GetXIndexByPos(at), field.GetYIndexByPosition(at)), field.GetNodeIndexByPosition(at).Position);
        }
    }

    [Fact]
    public void PoolInit_TopsUpEveryPoolToItsCount()
    {
        var level = LevelGenerator.Instance.LevelsGenerationData;
        var sizes = level.Objects;
        level.Objects = sizes.Append(new LevelObjectsData { Hash = "X2", CountPool = 3 }).ToArray();
        Capture(() => PoolManagerPuck.Instance.Init()); // the pucks' pool, first, already holds its count
        level.Objects = sizes;
        Assert.Equal(3, PoolManagerPuck.Instance.Pools.Single(p => p.Hash == "X2").Objects.Count);
    }

    [Fact]
    public void Wave_KeepsNewPucksOffTheCellsAroundOthers()
    {
        for (int seed = 1; seed <= 5; seed++)
        {
            Clear();
            UnityEngine.Random.InitState(seed);
            Capture(() =>
            {
                Spawn(2, 0f, 0f);
                Spawn(4, 6f, 2f);
                GamePlayObjectsGenerator.Instance.GeneratePuck();
                Frames(50); // the rolls repeat every 0.2 s until the wave is complete
            });
            var pucks = OnBoard();
            Assert.Equal(5, pucks.Count); // two, then a wave of three (GenerationData: fewer than 3 on the board)
            // OccupiedSlot clears 7x7 cells (less the corners) around each puck; cells are ~1 unit.
            foreach (var a in pucks)
                foreach (var b in pucks.Where(b => b != a))
                    Assert.True(Vector2.Distance(a.transform.position, b.transform.position) > 2.5f, "seed " + seed);
        }
    }

    [Theory]
    [InlineData(0.3f, 0f)]   // shorter than DistantionNeedToHold: no launch
    [InlineData(0.8f, 5f)]   // (0.8 - 0.5) * 2 is below MinForse 1: 1 * Forse 5
    [InlineData(2f, 15f)]    // (2 - 0.5) * (7 - 1) / (3.5 - 0.5) = 3, * 5
    [InlineData(3f, 25f)]
    [InlineData(6f, 35f)]    // capped at MaxForse 7
    public void Launch_SpeedFromThePullLength_AwayFromThePull(float pull, float speed)
    {
        var puck = Spawn(2, 0f, 1f);
        PuckController.Instance.CountOfAbsorption = 3;
        Capture(() =>
        {
            var at = (Vector3)ScreenReport.WorldToScreen(new Vector3(0f, 1f));
            var to = (Vector3)ScreenReport.WorldToScreen(new Vector3(-pull * 0.6f, 1f - pull * 0.8f));
            Input.SetPointer(at, true);
            Frames(2);
            Input.SetPointer(to, true);
            Frames(2);
            Input.SetPointer(to, false);
            Frames(1);
        });
        var velocity = puck.Rigidbody.velocity;
        Assert.Equal(speed, velocity.magnitude, 1);
        if (speed == 0f)
        {
            Assert.Equal(PuckState.Normal, puck.State);
            return;
        }
        Assert.Equal(PuckState.Move, puck.State);
        Assert.Equal(0.6f, velocity.x / speed, 2);
        Assert.Equal(0.8f, velocity.y / speed, 2);
        Assert.Equal(0, PuckController.Instance.CountOfAbsorption); // a launch starts a new combo
    }

    private static int TouchDownHandlers(PuckGeneric puck)
    {
        var handlers = (Delegate)typeof(InputController).GetField("OnTouchDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(InputController.Instance);
        return handlers == null ? 0 : handlers.GetInvocationList().Count(h => ReferenceEquals(h.Target, puck));
    }

    [Fact]
    public void Flick_APuckListensForTouchDownOnce_AndNotOncePutAway()
    {
        var puck = Spawn(2, 0f, 1f);
        foreach (var pull in new[] { 1f, 0.3f, 1f }) // launches, a short pull that puts it back, launches
        {
            Capture(() =>
            {
                Input.SetPointer((Vector3)ScreenReport.WorldToScreen(new Vector3(0f, 1f)), true);
                Frames(2);
                Input.SetPointer((Vector3)ScreenReport.WorldToScreen(new Vector3(0f, 1f - pull)), true);
                Frames(25); // aimed for half a second
                Input.SetPointer((Vector3)ScreenReport.WorldToScreen(new Vector3(0f, 1f - pull)), false);
                Frames(100);
                puck.SelfTransform.position = new Vector3(0f, 1f, -3f);
                puck.Rigidbody.velocity = Vector2.zero;
                Frames(10);
            });
            Assert.Equal(PuckState.Normal, puck.State);
            Assert.Equal(1, TouchDownHandlers(puck));
        }
        Capture(() => puck.SetActive(false));
        Assert.Equal(0, TouchDownHandlers(puck));
    }

    [Fact]
    public void Wall_APuckThatPassedThroughOneStaysStoppedInTheNext_WhenTheFirstBreaks()
    {
        WallGeneric Wall(float y)
        {
            var wall = (WallGeneric)PoolManagerPuck.Instance.GetObjectByHash("Wall");
            wall.SetPosition(new Vector3(0f, y, -3f));
            wall.SelfTransform.rotation = Quaternion.identity; // across the puck's way down
            wall.SetInitState();
            return wall;
        }
        PuckGeneric puck = null;
        WallGeneric first = null, second = null;
        Capture(() =>
        {
            first = Wall(2.5f);
            second = Wall(-2f);
            Frames(55); // walls stop pucks from a second after they appear
            puck = Spawn(2, 0f, 6f);
            puck.Rigidbody.velocity = new Vector2(0f, -60f);
            for (int i = 0; i < 100 && first.gameObject.activeSelf; i++)
                Frames(1); // the first breaks a second after it stopped the puck
        });
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        Assert.True(puck.IsStopped);
        Assert.Equal(puck.DragOfPux * 4, puck.Rigidbody.drag, 3);
    }

    /// <summary>Two pucks 2.6 apart on a line (radius 1.15), A left, B right, moving along it;
    /// passThrough as PuckGeneric.SetIgnoreCollision leaves equal scores, else solid.</summary>
    private static (PuckGeneric A, PuckGeneric B) Pair(int scoreA, int scoreB, float speedA, float speedB, bool passThrough)
    {
        var a = Spawn(scoreA, -1.3f, 0f, speedA);
        var b = Spawn(scoreB, 1.3f, 0f, speedB);
        Physics2D.IgnoreCollision(a.SelfCollider2D, b.SelfCollider2D, passThrough);
        Capture(() => Frames(5));
        return (a, b);
    }

    [Theory]
    [InlineData(2, 2, 8f, 0f, true, 0)]    // equal scores: the faster absorbs
    [InlineData(2, 2, 8f, -3f, true, 0)]
    [InlineData(2, 2, 0f, -8f, true, 1)]
    [InlineData(2, 2, 8f, 0f, false, 1)]   // bodies that touch first: the struck one leaves faster
    [InlineData(2, 4, 8f, 0f, false, -1)]  // different scores bounce
    public void Merge_FasterOfTwoEqualPucksAbsorbsTheOther(int scoreA, int scoreB, float speedA, float speedB, bool passThrough, int absorber)
    {
        int before = ScoreController.Instance.Score;
        var (a, b) = Pair(scoreA, scoreB, speedA, speedB, passThrough);
        if (absorber < 0)
        {
            Assert.Equal(new[] { scoreA, scoreB }, new[] { a.Score, b.Score });
            Assert.DoesNotContain(OnBoard(), p => p.State == PuckState.Destroing);
            return;
        }
        var (winner, loser) = absorber == 0 ? (a, b) : (b, a);
        Assert.Equal(scoreA * 2, winner.Score);
        Assert.Equal(PuckState.Destroing, loser.State);
        Assert.Equal(scoreA * 2, ScoreController.Instance.Score - before);
        Capture(() => Frames(30)); // the Destroy clip ends in Diactivate
        Assert.False(loser.gameObject.activeSelf);
        Assert.Equal(1f, PuckController.Instance.PucksCount);
    }

    [Theory]
    [InlineData(0, 4, "")]           // the first absorption of a launch is no combo
    [InlineData(1, 4 + 8, "GOOD")]   // the second: 2^(2+1) more, first praise
    [InlineData(2, 4 + 16, "NICE")]  // the third: 2^(3+1)
    public void Combo_NthAbsorptionOfALaunchAddsTwoToTheNPlusOne(int earlier, int points, string praise)
    {
        GUIWrapper.Instance.ParameterPraise.Value = "";
        PuckController.Instance.CountOfAbsorption = earlier;
        int before = ScoreController.Instance.Score;
        Pair(2, 2, 8f, 0f, true);
        Assert.Equal(earlier + 1, PuckController.Instance.CountOfAbsorption);
        Assert.Equal(points, ScoreController.Instance.Score - before);
        Assert.Equal(praise, GUIWrapper.Instance.ParameterPraise.ValueAsString);
    }

    [Theory]
    [InlineData(1024, false)]
    [InlineData(2048, true)] // 4096 is MaxScore
    public void Crown_MergeReachingMaxScoreLeavesTheCount_AndBecomesACrown(int score, bool crown)
    {
        var a = Pair(score, score, 8f, 0f, true).A;
        Assert.Equal(score * 2, a.Score);
        Assert.Equal(crown ? PuckState.FinalMerge : PuckState.Move, a.State);
        // The absorbed one is still counted until its Destroy clip ends.
        Assert.Equal(crown ? 1f : 2f, PuckController.Instance.PucksCount);
        Capture(() => Frames(110)); // FinalMergeProcess 2 s later
        Assert.Equal(!crown, a.gameObject.activeSelf);
        Assert.Equal(crown, UnityEngine.Object.FindObjectsOfType<SpriteCrown>().Length == 1);
    }

    /// <summary>The crown coins start from the crowns already owned.</summary>
    [Fact]
    public void CrownCoins_StartFromTheCrownsOwned()
    {
        var sceneCoins = CrownCoinsController.Instance;
        var crowns = GUIWrapper.Instance.ParameterCrowns.ValueAsInteger;
        Capture(() => GUIWrapper.Instance.ParameterCrowns.Value = 3);
        var coins = new GameObject("Coins").AddComponent<CrownCoinsController>();
        coins.Init();
        Assert.Equal(3, coins.CoinsCount);
        UnityEngine.Object.Destroy(coins.gameObject);
        CrownCoinsController.Instance = sceneCoins;
        Capture(() => { GUIWrapper.Instance.ParameterCrowns.Value = crowns; Engine.Frame(); });
    }

    private static readonly string[] Bests = { "", "TimerMode", "BlitzMode", "LimitMoveMode", "TimeGeneratingMode" };

    [Theory]
    [InlineData(GameMode.NormalMode, "")]
    [InlineData(GameMode.TimerMode, "TimerMode")]
    [InlineData(GameMode.BlitzMode, "BlitzMode")]
    [InlineData(GameMode.LimitMoveMode, "LimitMoveMode")]
    [InlineData(GameMode.TimeGenerationMode, "TimeGeneratingMode")]
    public void SetScore_RaisesOnlyThePlayedModesBest_NeverLowersIt(GameMode mode, string best)
    {
        var all = Bests.Select(b => TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Gameplay.BestScore" + b)).ToList();
        all.ForEach(p => p.Value = 50);
        PuckController.Instance.GameMode = mode;
        GUIController.Instance.SetScore(40);
        Assert.Equal(40, GUIWrapper.Instance.ParameterScore.ValueAsInteger);
        Assert.All(all, p => Assert.Equal(50, p.ValueAsInteger));
        GUIController.Instance.SetScore(60);
        Assert.All(all, p => Assert.Equal(p.Name == "Parameter.Gameplay.BestScore" + best ? 60 : 50, p.ValueAsInteger));
        all.ForEach(p => p.Value = 0);
    }

    [Theory]
    [InlineData(11f, false)] // a merge or a crown made room since the full-board check: play goes on
    [InlineData(12f, true)]
    public void Loosing_InNormalMode_OnlyOnAFullBoard(float count, bool lost)
    {
        PuckController.Instance.PucksCount = count;
        PuckController.Instance.IsPuckCanMoving = false;
        Capture(() => PuckController.Instance.Loosing());
        Assert.Equal(lost ? GameStatus.Loose : GameStatus.Playing, LevelGenerator.Instance.StatusGame);
        Assert.Equal(lost, Timer.Instance.Pause);
        Assert.Equal(!lost, PuckController.Instance.IsPuckCanMoving);
    }

    [Theory]
    [InlineData(100, 1000, "KEEP TRYING")]  // 10 %: the first threshold above it (25)
    [InlineData(250, 1000, "NOT BAD")]      // exactly 25 % is not below 25
    [InlineData(600, 1000, "GOOD")]
    [InlineData(990, 1000, "SO CLOSE")]
    [InlineData(1000, 1000, "NEW")]         // 100 % or more: the record phrase
    [InlineData(0, 0, "AW E SOME!")]        // 0 of 0: no phrase chosen
    public void LossPhrase_ByPercentOfTheBestScore(int score, int best, string phrase)
    {
        var wrapper = GUIWrapper.Instance;
        wrapper.ParameterLoosePhrase.Value = "AW E SOME!";
        wrapper.ParameterScore.Value = score;
        wrapper.ParameterBestScoreForDisplaying.Value = best;
        Capture(() => GUIController.Instance.LooseGame());
        Assert.StartsWith(phrase, wrapper.ParameterLoosePhrase.ValueAsString);
        // A phrase once written stays until play resumes.
        wrapper.ParameterScore.Value = 0;
        wrapper.ParameterBestScoreForDisplaying.Value = 1000;
        Capture(() => GUIController.Instance.LooseGame());
        Assert.StartsWith(best == 0 ? "KEEP TRYING" : phrase, wrapper.ParameterLoosePhrase.ValueAsString);
    }
}
