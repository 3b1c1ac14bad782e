/*
 * Drives a separate player process through text commands (wait, frames, click, touch, drag,
 * release) and reads its `screen` output back as parsed shots, so each test can act on positions
 * the game itself reported. Boards come from saved-game keys handed to the process, and a fixed
 * --seed makes the waves repeatable. Game wraps the session and starts play in its constructor, so
 * every test begins with a mode already running. Bonus and obstacle tests search seeds for a run
 * whose first wave holds the wanted item. Timing assertions are set a fraction of a second either
 * side of each mode's deadline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerProcess;

/// <summary>
/// Perks, bonuses and obstacles, and the game modes with their ends, played
/// through the player: boards are laid out as the game's own saves in the data folder, bonuses and
/// obstacles come from the spawn table in the first wave after the saved board (--seed picks a run
/// that rolls the wanted one), and each flick aims at what the last screen showed. Then the rule
/// each mode's end rests on: an absorbed puck adds time (Timer), a launch refills the clock (Blitz),
/// a combo earns a move (LimitMove), a full board ends the game after a delay (TimeGeneration).
/// </summary>
public class ModesAndPerksTests
{
    /// <summary>
    /// One `item NAME at X,Y` line of a screen; the name may carry a suffix after its kind, such as
    /// the multiplier of an X bonus.
    /// </summary>
    private sealed record Item(string Name, int X, int Y);

    /// <summary>What one `screen` printed.</summary>
    private sealed class Shot
    {
        /// <summary>
        /// The raw screen text, kept so other queries can run on it and failed assertions can print
        /// it.
        /// </summary>
        public readonly string Text;
        public readonly List<Puck> Pucks;
        public readonly List<Item> Items;

        public Shot(string text)
        {
            Text = text;
            Pucks = PlayerProcess.Pucks(text);
            // Multiline anchors each match to the start of a line, and the optional minus sign
            // keeps items left of or above the origin.
            Items = Regex.Matches(text, @"^item (\S+) at (-?\d+),(-?\d+)", RegexOptions.Multiline)
                .Select(m => new Item(m.Groups[1].Value, Int(m, 2), Int(m, 3))).ToList();
        }

        private static int Int(Match m, int group) => int.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gives an empty string when the screen has no status field, since a failed match's group
        /// value is empty.
        /// </summary>
        public string Status => Regex.Match(Text, @"status=(\w+)").Groups[1].Value;

        /// <summary>
        /// The leading space keeps longer keys that end in "pucks=" from matching; with no such
        /// field, int.Parse throws.
        /// </summary>
        public int Count => int.Parse(Regex.Match(Text, @" pucks=(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// The whole line must be the kind and the name, so "Menu.Scores.Loose" does not match a
        /// longer node name; Escape stops its dots from matching any character.
        /// </summary>
        public bool Shows(string menu) => Regex.IsMatch(Text, "^(menu|dialog|panel) " + Regex.Escape(menu) + "$", RegexOptions.Multiline);

        public string Hud(string node) => PlayerProcess.Text(Text, node);

        /// <summary>
        /// Ordinal prefix match, so "X" finds an X bonus whatever its multiplier suffix; gives null
        /// when no item matches.
        /// </summary>
        public Item Item(string prefix) => Items.FirstOrDefault(i => i.Name.StartsWith(prefix, StringComparison.Ordinal));

        /// <summary>The solid puck at rest nearest to a point: one the player can flick.</summary>
        public Puck Nearest(int x, int y, Puck except = null) =>
            Pucks.Where(p => !p.Phantom && p.State == "Normal" && p != except).OrderBy(p => Distance(p.X, p.Y, x, y)).First();
    }

    /// <summary>A player session in play from the start, its screens read as shots.</summary>
    private sealed class Game : PlayerSession
    {
        /// <summary>
        /// Runs through the base session first, so the process is up before the start commands are
        /// sent.
        /// </summary>
        public Game(string dir, params string[] args) : base(dir, args)
        {
            // The tutorial is seen (Parameter.Gameplay.SecondGame), so Play starts the mode at once.
            Do("frames 5\nclick Menu.Main.Play");
        }

        /// <summary>
        /// Hides the base Screen so tests get a parsed Shot instead of raw text.
        /// </summary>
        public new Shot Screen() => new Shot(base.Screen());

        /// <summary>Touch the puck, pull it away from the target by `pull` pixels and let go.</summary>
        public void Flick(Puck puck, int toX, int toY, float pull = 150f)
        {
            // The target must not be the puck's own point, since d is the divisor below.
            float d = Distance(puck.X, puck.Y, toX, toY);
            // A unit vector from the puck toward the target; the drag goes the other way,
            // slingshot-style.
            float ux = (toX - puck.X) / d, uy = (toY - puck.Y) / d;
            // For the puck at 496,360 aimed at 784,360 with pull 96, u is (1, 0), so the drags go
            // to 448,360 and then 400,360; {n:0} rounds each point to a whole pixel.
            Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}\ndrag {2:0} {3:0}\ndrag {4:0} {5:0}\nrelease",
                puck.X, puck.Y, puck.X - ux * pull / 2, puck.Y - uy * pull / 2, puck.X - ux * pull, puck.Y - uy * pull));
        }
    }

    private static float Distance(int x1, int y1, int x2, int y2) => (float)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

    // ---------------------------------------------------------------- perks, through the HUD buttons

    private static Game NormalBoard(params (int Score, float X, float Y)[] pucks)
    {
        // Seed 1 fixes which waves come after the saved board.
        var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucks", SavedPucks(pucks))), "--seed", "1");
        // Gives the saved board a second to appear before the test touches it.
        game.Do("wait 1");
        return game;
    }

    /// <summary>
    /// The touch at 640,456 lands on the 4 saved at (0, 2); it becomes an 8 in place, and the
    /// Bounce count stays at 3, so only Multiply's own count is spent.
    /// </summary>
    [Fact]
    public void MultiplyPerk_DoublesTheTouchedPuck()
    {
        using var game = NormalBoard((2, -6f, -3f), (4, 0f, 2f), (8, 6f, -3f));
        game.Do("click Menu.Hud.Perk.Multiply\ntouch 640 456\nrelease\nwait 0.1");
        var shot = game.Screen();
        Assert.Contains(new Puck(8, 640, 456, "Normal", false), shot.Pucks);
        Assert.Equal(new[] { 2, 8, 8 }, shot.Pucks.Select(p => p.Score).OrderBy(s => s));
        Assert.Equal("2", shot.Hud("Menu.Hud.Perk.Multiply.Count"));
        Assert.Equal("3", shot.Hud("Menu.Hud.Perk.Bounce.Count"));
    }

    /// <summary>
    /// The touch at 928,216 lands on the 8 saved at (6, -3), leaving the 2 and the 4.
    /// </summary>
    [Fact]
    public void DestroyerPerk_RemovesTheTouchedPuck()
    {
        using var game = NormalBoard((2, -6f, -3f), (4, 0f, 2f), (8, 6f, -3f));
        game.Do("click Menu.Hud.Perk.Destroyer\ntouch 928 216\nrelease\nwait 1");
        var shot = game.Screen();
        Assert.Equal(2, shot.Count);
        Assert.Equal(new[] { 2, 4 }, shot.Pucks.Select(p => p.Score).OrderBy(s => s));
        Assert.Equal("2", shot.Hud("Menu.Hud.Perk.Destroyer.Count"));
    }

    [Fact]
    public void BouncePerk_KeepsTheNextLaunchFastForThreeSeconds()
    {
        // One puck, so nothing stops it; the next wave comes after the check. Launched hard, a puck
        // with its drag slows below the settling speed in about a second.
        using var game = NormalBoard((2, -6f, -3f));
        // This touch on the lone puck's own point applies the perk; the flick that follows is the
        // launch it speeds up.
        game.Do("click Menu.Hud.Perk.Bounce\ntouch 352 216\nrelease\nwait 0.3");
        game.Flick(new Puck(2, 352, 216, "Normal", false), 1000, 300, 205f);
        // At 1.8 s the puck must still be moving, well past the second it would take without the
        // perk.
        game.Do("wait 1.8");
        var shot = game.Screen();
        Assert.Equal("Move", Assert.Single(shot.Pucks).State);
        Assert.Equal("2", shot.Hud("Menu.Hud.Perk.Bounce.Count"));
        // Five seconds after the launch the effect has run out and every puck is at rest.
        game.Do("wait 3.2");
        Assert.All(game.Screen().Pucks, p => Assert.Equal("Normal", p.State));
    }

    /// <summary>
    /// Four clicks leave the count at 0, not below it, and the shop is called exactly once in the
    /// whole log.
    /// </summary>
    [Fact]
    public void PerkWithNoneLeft_OnlyCallsTheShop()
    {
        using var game = NormalBoard((2, -6f, -3f), (4, 0f, 2f));
        game.Do("click Menu.Hud.Perk.Multiply\nclick Menu.Hud.Perk.Multiply\nclick Menu.Hud.Perk.Multiply\nclick Menu.Hud.Perk.Multiply\nframes 1");
        var shot = game.Screen();
        Assert.Equal("0", shot.Hud("Menu.Hud.Perk.Multiply.Count"));
        Assert.Single(Regex.Matches(game.Log.ToString(), "Expression that call Shop into game"));
    }

    // ---------------------------------------------------------------- bonuses and obstacles

    /// <summary>Plays the saved board (2, 4, 8 in a row) with seeds from `seed` on until the first
    /// wave, 3.5 s after Play, holds the wanted item; the first seed is one that does.</summary>
    private static (Game, Shot) WithItem(string name, int seed)
    {
        // Up to 150 seeds are tried; the given seed is one known to work, so normally the first
        // run is kept.
        for (int s = seed; s < seed + 150; s++)
        {
            var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucks", SavedPucks((2, -6f, 0f), (4, 0f, 2f), (8, 6f, 0f)))),
                "--seed", s.ToString(CultureInfo.InvariantCulture));
            // Waits past the first wave at 3.5 s so its items are on the screen.
            game.Do("wait 4.5");
            var shot = game.Screen();
            if (shot.Item(name) != null)
                return (game, shot);
            // A run without the item is closed before the next one starts, so processes do not
            // pile up.
            game.Dispose();
        }
        throw new InvalidOperationException("no run from seed " + seed + " brought " + name);
    }

    [Fact]
    public void XBonus_MultipliesThePuckThatRunsIntoIt()
    {
        var (game, shot) = WithItem("X", 23);
        using (game)
        {
            var bonus = shot.Item("X");
            // An item named "X3" gives a multiplier of 3.
            int times = int.Parse(bonus.Name.Substring(1), CultureInfo.InvariantCulture);
            var puck = shot.Nearest(bonus.X, bonus.Y);
            game.Flick(puck, bonus.X, bonus.Y);
            game.Do("wait 1.5");
            shot = game.Screen();
            Assert.Null(shot.Item("X"));
            // The puck's score times the multiplier must be on the board and also be the whole
            // score in the HUD.
            Assert.Contains(shot.Pucks, p => p.Score == puck.Score * times);
            Assert.Equal((puck.Score * times).ToString(CultureInfo.InvariantCulture), shot.Hud("Menu.Hud.Score"));
        }
    }

    [Fact]
    public void BlackHole_SwallowsThePuckAndCloses()
    {
        var (game, shot) = WithItem("BlackHole", 37);
        using (game)
        {
            var hole = shot.Item("BlackHole");
            // Taken before the flick, so a swallowed puck shows as one fewer.
            int count = shot.Count;
            game.Flick(shot.Nearest(hole.X, hole.Y), hole.X, hole.Y);
            game.Do("wait 1.5");
            shot = game.Screen();
            Assert.Null(shot.Item("BlackHole"));
            Assert.Equal(count - 1, shot.Count);
        }
    }

    [Fact]
    public void Wall_StopsThePuckInItAndBreaks()
    {
        var (game, shot) = WithItem("Wall", 39);
        using (game)
        {
            var wall = shot.Item("Wall");
            var puck = shot.Nearest(wall.X, wall.Y);
            // The puck must start well away from the wall, so ending near it proves the wall
            // stopped it rather than that it stayed put.
            Assert.True(Distance(puck.X, puck.Y, wall.X, wall.Y) > 150f);
            game.Flick(puck, wall.X, wall.Y);
            game.Do("wait 2");
            shot = game.Screen();
            Assert.Null(shot.Item("Wall"));
            // Launched hard enough to cross the board, it came to rest where the wall stood.
            var stopped = shot.Nearest(wall.X, wall.Y);
            Assert.True(Distance(stopped.X, stopped.Y, wall.X, wall.Y) < 100f, shot.Text);
        }
    }

    [Fact]
    public void WallObstacle_PinsARestingPuckUntilAnotherRunsIntoIt()
    {
        // On this seed the obstacle lands on a puck, which sits at exactly the obstacle's point.
        var (game, shot) = WithItem("WallObstacle", 6);
        using (game)
        {
            var wall = shot.Item("WallObstacle");
            var pinned = Assert.Single(shot.Pucks, p => p.X == wall.X && p.Y == wall.Y);
            game.Flick(pinned, pinned.X + 100, pinned.Y + 50);
            game.Do("wait 1");
            shot = game.Screen();
            // Same score, place and state as before the flick: the pin held it.
            Assert.Contains(pinned, shot.Pucks);
            Assert.NotNull(shot.Item("WallObstacle"));

            // Excludes the pinned puck so a different one hits the obstacle.
            game.Flick(shot.Nearest(wall.X, wall.Y, pinned), wall.X, wall.Y);
            game.Do("wait 2");
            shot = game.Screen();
            Assert.Null(shot.Item("WallObstacle"));
            // The hit may have moved the pinned puck, so it is found again as the puck of its
            // score nearest the obstacle.
            var freed = shot.Pucks.Where(p => p.Score == pinned.Score).OrderBy(p => Distance(p.X, p.Y, wall.X, wall.Y)).First();
            game.Flick(freed, freed.X + 100, freed.Y + 50);
            game.Do("wait 1");
            // No puck of that score is still within 100 px of where it rested, so it moved once
            // the obstacle was gone.
            Assert.DoesNotContain(game.Screen().Pucks, p => Distance(p.X, p.Y, freed.X, freed.Y) < 100f && p.Score == freed.Score);
        }
    }

    [Fact]
    public void Rock_BreaksOnAHit()
    {
        // Seed 3 gives a rock in the first wave.
        var (game, shot) = WithItem("Rock", 3);
        using (game)
        {
            var rock = shot.Item("Rock");
            game.Flick(shot.Nearest(rock.X, rock.Y), rock.X, rock.Y);
            game.Do("wait 1.5");
            Assert.Null(game.Screen().Item("Rock"));
        }
    }

    [Fact]
    public void ZeroPuck_TakesSeveralHitsToBreak()
    {
        var (game, shot) = WithItem("Zero", 21);
        using (game)
        {
            var zero = shot.Item("Zero");
            game.Flick(shot.Nearest(zero.X, zero.Y), zero.X, zero.Y);
            game.Do("wait 1.5");
            shot = game.Screen();
            var hit = shot.Item("Zero");
            Assert.NotNull(hit);
            // The item differs after one hit, in name or place, so the hit was counted but did not
            // break it.
            Assert.NotEqual(zero, hit);
            // At most five more hits; the loop stops as soon as the item is gone.
            for (int i = 0; i < 5 && shot.Item("Zero") != null; i++)
            {
                zero = shot.Item("Zero");
                game.Flick(shot.Nearest(zero.X, zero.Y), zero.X, zero.Y);
                game.Do("wait 1.5");
                shot = game.Screen();
            }
            Assert.Null(shot.Item("Zero"));
        }
    }

    // ---------------------------------------------------------------- modes and their ends

    [Fact]
    public void TimerMode_EndsWhenTheClockRunsOut()
    {
        // A clock of 4 is saved with the board, so the loss comes near 4 s.
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksTimerMode", SavedPucks((2, -3f, 0f), (4, 3f, 0f))),
            ("Storage.Parameter.Gameplay.TimerInTimerMode", "4")), "--seed", "1", "--mode", "Timer");
        game.Do("wait 1");
        var shot = game.Screen();
        Assert.Equal("Playing", shot.Status);
        // One second in, the clock reads 0:03.
        Assert.Equal("0:03", shot.Hud("Menu.Hud.Mode"));
        game.Do("wait 3.6");
        shot = game.Screen();
        // 4.6 s in, past the saved 4, the game is lost, the loss screen shows and the game is
        // paused.
        Assert.Equal("Loose", shot.Status);
        Assert.True(shot.Shows("Menu.Scores.Loose"), shot.Text);
        Assert.Contains("paused=True", shot.Text);
    }

    [Fact]
    public void TimerMode_AnAbsorbedPuckAddsTime()
    {
        // Two equal 2s, at 496,360 and 784,360 on screen, so a flick of the left one merges them.
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksTimerMode", SavedPucks((2, -3f, 0f), (2, 3f, 0f))),
            ("Storage.Parameter.Gameplay.TimerInTimerMode", "4")), "--seed", "1", "--mode", "Timer");
        game.Do("wait 1");
        game.Flick(new Puck(2, 496, 360, "Normal", false), 784, 360, 96f);
        game.Do("wait 3.5");
        var shot = game.Screen();
        // The merge scored 4, and at 4.5 s the game still plays although the saved clock of 4 has
        // passed.
        Assert.Equal("4", shot.Hud("Menu.Hud.Score"));
        Assert.Equal("Playing", shot.Status);
        game.Do("wait 1.5");
        // With no further merge, the added time runs out by 6 s.
        Assert.Equal("Loose", game.Screen().Status);
    }

    [Fact]
    public void BlitzMode_EndsWhenAMoveTakesTooLong()
    {
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksBlitzMode", SavedPucks((2, -3f, 0f), (4, 3f, 0f)))),
            "--seed", "1", "--mode", "Blitz");
        game.Do("wait 1");
        // With no saved clock the mode starts its own, reading 0:04 one second in.
        Assert.Equal("0:04", game.Screen().Hud("Menu.Hud.Mode"));
        game.Do("wait 3.4");
        // Still playing at 4.4 s, lost by 5.4 s with no launch.
        Assert.Equal("Playing", game.Screen().Status);
        game.Do("wait 1");
        var shot = game.Screen();
        Assert.Equal("Loose", shot.Status);
        Assert.True(shot.Shows("Menu.Scores.Loose"), shot.Text);

        // A resumed game goes on with the clock it was saved with.
        using var resumed = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksBlitzMode", SavedPucks((2, -3f, 0f), (4, 3f, 0f))),
            ("Storage.Parameter.Gameplay.TimerBlitzMode", "3")), "--seed", "1", "--mode", "Blitz");
        resumed.Do("wait 1");
        // The saved 3 reads 0:02 after one second, not the fresh clock's 0:04.
        Assert.Equal("0:02", resumed.Screen().Hud("Menu.Hud.Mode"));
    }

    [Fact]
    public void BlitzMode_ALaunchRefillsTheClock()
    {
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksBlitzMode", SavedPucks((2, -3f, 0f), (4, 3f, 0f)))),
            "--seed", "1", "--mode", "Blitz");
        game.Do("wait 3");
        // Flicks the left 2 upward, away from the 4, so nothing merges and only the launch counts.
        game.Flick(new Puck(2, 496, 360, "Normal", false), 496, 200, 100f);
        game.Do("wait 3");
        // At 6 s the game plays on past the limit the untouched clock in the test above reached,
        // so the launch reset it.
        Assert.Equal("Playing", game.Screen().Status);
        game.Do("wait 3");
        // With no second launch, the refilled clock runs out by 9 s.
        Assert.Equal("Loose", game.Screen().Status);
    }

    [Fact]
    public void LimitMoveMode_EndsAfterTheLastMove()
    {
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksLimitMoveMode", SavedPucks((2, -3f, 0f), (4, 3f, 0f))),
            ("Storage.Parameter.Gameplay.CountInLimitMoveMode", "1")), "--seed", "1", "--mode", "LimitMove");
        game.Do("wait 1");
        Assert.Equal("1", game.Screen().Hud("Menu.Hud.Mode"));
        game.Flick(new Puck(2, 496, 360, "Normal", false), 496, 200, 100f);
        game.Do("wait 2.5");
        var shot = game.Screen();
        Assert.Equal("0", shot.Hud("Menu.Hud.Mode"));
        // The move is spent, yet the game waits for the puck to settle before ending.
        Assert.Equal("Playing", shot.Status);
        game.Do("wait 1.5");
        shot = game.Screen();
        Assert.Equal("Loose", shot.Status);
        Assert.True(shot.Shows("Menu.Scores.Loose"), shot.Text);
    }

    [Fact]
    public void LimitMoveMode_AComboEarnsTheLastMoveBack()
    {
        // 2, 2, 4 in a row: the left 2 takes the other 2, then the 4, a combo of two.
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksLimitMoveMode", SavedPucks((2, -6f, 0f), (2, -3f, 0f), (4, 1f, 0f))),
            ("Storage.Parameter.Gameplay.CountInLimitMoveMode", "1")), "--seed", "1", "--mode", "LimitMove");
        game.Do("wait 1");
        // Flicks the 2 at 352,360 toward the 4 at 688,360, through the other 2 at 496,360.
        game.Flick(new Puck(2, 352, 360, "Normal", false), 688, 360, 152f);
        game.Do("wait 0.5");
        var shot = game.Screen();
        Assert.Equal("20", shot.Hud("Menu.Hud.Score"));
        // The moves count is back to 1 after the combo, so the game goes on past the delay that
        // ended the test above.
        Assert.Equal("1", shot.Hud("Menu.Hud.Mode"));
        game.Do("wait 4");
        Assert.Equal("Playing", game.Screen().Status);
    }

    [Fact]
    public void TimeGenerationMode_FillsOnTheClockAndEnds()
    {
        using var game = new Game(SavedGame(), "--seed", "1", "--mode", "TimeGeneration");
        var counts = new List<int>();
        Shot shot = null;
        // Samples every 2 s, for at most 30 s, stopping at the first loss.
        for (int i = 0; i < 15 && (shot == null || shot.Status != "Loose"); i++)
        {
            game.Do("wait 2");
            shot = game.Screen();
            counts.Add(shot.Count);
        }
        // No puck was launched: each wave came on the clock until the board was full.
        Assert.Equal("Loose", shot.Status);
        Assert.True(shot.Shows("Menu.Scores.Loose"), shot.Text);
        // 12 is the most the board held, so a full board is 12 pucks.
        Assert.Equal(12, counts.Max());
        // The first sample is under 12, so waves came on the clock with no launch.
        Assert.True(counts[0] < 12, string.Join(",", counts));
        // The game logs its loss with this marker.
        Assert.Contains("[Error] Loosing", game.Log.ToString());
    }

    [Fact]
    public void TimeGenerationMode_AFullBoardLocksInputAndEndsAfterADelay()
    {
        var board = new List<(int, float, float)>();
        foreach (var y in new[] { -3f, 3f })
            foreach (var x in new[] { -9f, -5.4f, -1.8f, 1.8f, 5.4f, 9f })
                board.Add((2 << board.Count % 11, x, y));
        // A saved score of 300 over a best of 100 makes this loss a record.
        using var game = new Game(SavedGame(("Storage.Parameter.Gameplay.SavePucksTimeGeneratingMode", SavedPucks(board.ToArray())),
                ("Storage.Parameter.Gameplay.SaveScoreTimeGeneratingMode", "300"), ("Storage.Parameter.Gameplay.BestScoreTimeGeneratingMode", "100")),
            "--seed", "1", "--mode", "TimeGeneration");
        game.Do("wait 1");
        var shot = game.Screen();
        Assert.Equal(12, shot.Count);
        // The 4 saved at (-5.4, -3) appears at 381,216.
        var puck = Assert.Single(shot.Pucks, p => p.X == 381 && p.Y == 216);
        game.Flick(puck, 381, 400, 100f);
        game.Do("wait 2");
        shot = game.Screen();
        // Still in place after the flick, since input is locked while the board is full.
        Assert.Contains(puck, shot.Pucks);
        Assert.Equal("Playing", shot.Status);
        game.Do("wait 1");
        shot = game.Screen();
        Assert.Equal("Loose", shot.Status);
        // The loss phrase mentions the new record.
        Assert.Contains("RECORD", shot.Hud("Menu.Scores.Loose.Phrase"));

        // A restart plays a fresh board, and the next loss picks its own phrase.
        game.Do("click Menu.Scores.Loose.Restart\nwait 1.5");
        shot = game.Screen();
        Assert.Equal("Playing", shot.Status);
        Assert.True(shot.Count < 12, shot.Text);
        // 25 s of waves is enough to fill the fresh board again.
        game.Do("wait 25");
        shot = game.Screen();
        Assert.Equal("Loose", shot.Status);
        Assert.DoesNotContain("RECORD", shot.Hud("Menu.Scores.Loose.Phrase"));
    }
}
