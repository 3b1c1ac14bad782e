using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerProcess;

/// <summary>
/// The markup framework's jobs, each played from the player with the shipped markup:
/// the tree it builds, setup before start, parameters and the Ut commands, driven by the buttons
/// of the markup's menus, the start trigger and the game's own calls.
/// </summary>
public class FrameworkJobTests
{
    private const string Services = "wait 1\nclick Menu.Main.Services\n";

    /// <summary>A wall-clock time as Ut.Timer stores it.</summary>
    private static string Stamp(TimeSpan fromNow)
    {
        return (DateTime.UtcNow + fromNow).ToString(CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Tree_FollowsTheBindNameCloneAndSharedObjectRules()
    {
        var output = Run("frames 1\ntree");
        // bind: the template sits on the scene node; name: a new object under the parent's object.
        Assert.Contains("\n  Ui.Menu Menu.Main parent=Canvas\n", output);
        Assert.Contains("\n    Ui.Text Menu.Main.Best parent=Menu.Main\n", output);
        Assert.Contains("\n  Ut.Parameter Parameter.Gameplay.Score parent=Canvas\n", output);
        Assert.Contains("\n    Ut.Parameter Parameter.System.VolumeMusic parent=Menu.Options\n", output);
        // name + bind: two inactive clones of Panel.Badge beside it, each with its own subtree.
        Assert.Contains("\n    Ui.Panel Panel.Praise parent=Menu.Hud inactive\n      Ui.Text Panel.Badge.Text parent=Panel.Praise\n", output);
        Assert.Contains("\n    Ui.Panel Panel.Crown parent=Menu.Hud inactive\n      Ui.Text Panel.Badge.Text parent=Panel.Crown\n", output);
        // neither: another component on the parent's object.
        Assert.Contains("\n    Ui.Size Menu.Main parent=Canvas shared\n", output);
        Assert.DoesNotContain("[Error]", output);
    }

    [Fact]
    public void Setup_RunsOverTheWholeTree_BeforeAnyStart()
    {
        var output = Run("frames 1");
        int lastSetup = output.IndexOf("IT IS START OF TemplateUtTrigger", StringComparison.Ordinal);
        int firstStart = output.IndexOf("TemplateMarket.OnStart", StringComparison.Ordinal);
        // The trigger is the markup's last template and the market an earlier one; a parent is set
        // up before its children; starts follow the document (the trigger's onstart comes last).
        Assert.True(lastSetup > 0 && lastSetup < firstStart);
        Assert.True(output.IndexOf("IT IS START OF TemplateUtTimer ", StringComparison.Ordinal) < output.IndexOf("IT IS START OF TemplateUtTimerAction", StringComparison.Ordinal));
        Assert.True(firstStart < output.IndexOf("no json version", StringComparison.Ordinal));
    }

    [Fact]
    public void Parameter_MarkupValue_ClampedAndChangedLive_KeptAcrossRuns()
    {
        var dir = NewDataDir();
        var output = Run(Services + "screen\nclick Services.Count\nscreen\n" + string.Concat(Enumerable.Repeat("click Services.Count\n", 6)) + "screen", dir);
        var screens = Screens(output);
        Assert.Contains("text Services.Counter: 0", screens[0]);
        Assert.Contains("text Services.Counter: 1", screens[1]);
        // max="5.0": seven counts stop at 5.
        Assert.Contains("text Services.Counter: 5", screens[2]);
        Assert.Equal("5", Prefs(dir)["Storage.Parameter.Test.Counter"]);
        // The stored value replaces the markup's in the next run; min="0.0" holds Set(-2) at 0.
        screens = Screens(Run(Services + "screen\nclick Services.Set\nscreen", dir));
        Assert.Contains("text Services.Counter: 5", screens[0]);
        Assert.Contains("text Services.Counter: 0", screens[1]);
    }

    [Fact]
    public void ParameterSet_SetsTypedValuesByQuotedName()
    {
        var screens = Screens(Run(Services + "click Services.Math\nscreen\nclick Services.Set\nscreen"));
        Assert.Contains("text Services.A: 4", screens[0]);
        Assert.Contains("text Services.A: 6", screens[1]);
        Assert.Contains("text Services.R: 0", screens[1]);
        Assert.Contains("text Services.F: 1.5", screens[1]);
        Assert.Contains("text Services.Text: set by markup", screens[1]);
    }

    [Fact]
    public void Math_AppliesEachForm()
    {
        // A=6, B=3: A++ 7, A+=B 10, A*=2 20, A-=5 15, A/=B 5, A-- 4; R=A*B 12, R=R-A 8, R=R+B 11; F=R/A 2.75.
        var screen = Screens(Run(Services + "click Services.Math\nscreen"))[0];
        Assert.Contains("text Services.A: 4", screen);
        Assert.Contains("text Services.R: 11", screen);
        Assert.Contains("text Services.F: 2.75", screen);
    }

    [Fact]
    public void Notify_ReachesTheNotifiersSubscribers()
    {
        // AnaliticsController listens to both notifiers: ShowAd (with a value) logs the ads milestone,
        // ShareResultEvent the sessions before the first share.
        var output = Run(Services + "screen\nclick Services.Notify", DataWithPrefs(("Storage.Parameter.Ads.Shown", "1")));
        output = output.Substring(output.LastIndexOf("\nend", StringComparison.Ordinal));
        Assert.Contains("[Log] Analytics.CustomEvent AdsShown1 {value=1}", output);
        Assert.Contains("[Log] Analytics.CustomEvent SessionBeforePlayerShare {count=0}", output);
    }

    [Fact]
    public void Trigger_RunsItsOnStartOnce_AfterSetup()
    {
        // Trigger.Start: Ut.GetVersion, the music and Route.Run(Route.Start) -> the main menu.
        var output = Run("frames 1\nscreen\nwait 2\nscreen");
        var screens = Screens(output);
        Assert.Contains("menu Menu.Main", screens[0]);
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne", screens[1]);
        Assert.Single(Regex.Matches(output, "no json version"));
    }

    [Fact]
    public void Command_ExecutedFromTheGamesCode()
    {
        // GUIController runs Command.Show.First.Tutorial on the first Play, then Command.Dialog.Hide
        // and Command.Menu.Hud.Show when the tutorial closes.
        var screens = Screens(Run("wait 1\nclick Menu.Main.Play\nscreen\nclick Dialog.Tutorial.Close\nframes 1\nscreen"));
        Assert.Contains("dialog Dialog.Tutorial", screens[0]);
        Assert.DoesNotContain("dialog Dialog.Tutorial", screens[1]);
        Assert.Contains("menu Menu.Hud", screens[1]);
    }

    [Fact]
    public void Route_SetAndRun_TheRouteIsKeptForTheNextStart()
    {
        var dir = NewDataDir();
        var screen = Screens(Run("wait 1\nclick Menu.Main.Shop\nframes 1\nscreen", dir))[0];
        Assert.Contains("menu Menu.Shop", screen);
        Assert.Equal("shop", Prefs(dir)["Storage.Route.Route.Start"]);
        var screens = Screens(Run("frames 1\nscreen\nclick Menu.Shop.Back\nframes 1\nscreen", dir));
        Assert.Contains("menu Menu.Shop", screens[0]);
        Assert.DoesNotContain("menu Menu.Main", screens[0]);
        Assert.Contains("menu Menu.Main", screens[1]);
        Assert.Equal("main", Prefs(dir)["Storage.Route.Route.Start"]);
    }

    [Fact]
    public void Timer_RunFiresWhenDue_TheNextActionAndTimeAreKept()
    {
        var dir = NewDataDir();
        // start 0: due at once; the first run of Small schedules Big a period (1 minute) later.
        var output = Run(Services + "click Services.Timer.Run\nclick Services.Timer.Run\nscreen\nclick Services.Timer.SetTime", dir);
        Assert.Contains("text Services.Bonus: 1", Screens(output)[0]);
        var prefs = Prefs(dir);
        Assert.Equal("Action.Bonus.Big", prefs["Storage.Timer.Timer.Bonus.Action"]);
        Assert.Contains("TemplateUtTimer.SetTime - time is loaded from storage: " + prefs["Storage.Timer.Timer.Bonus.Time"], output);
        // Next run, once the stored time has passed: Big.
        prefs["Storage.Timer.Timer.Bonus.Time"] = Stamp(TimeSpan.FromMinutes(-2));
        WritePrefs(dir, prefs.Select(p => (p.Key, p.Value)));
        Assert.Contains("text Services.Bonus: 11", Screens(Run(Services + "click Services.Timer.Run\nscreen", dir))[0]);
        // Past the reset window (a day): Small again, and the next one waits a period.
        prefs = Prefs(dir);
        prefs["Storage.Timer.Timer.Bonus.Time"] = Stamp(TimeSpan.FromDays(-2));
        WritePrefs(dir, prefs.Select(p => (p.Key, p.Value)));
        Assert.Contains("text Services.Bonus: 12", Screens(Run(Services + "click Services.Timer.Run\nclick Services.Timer.Run\nscreen", dir))[0]);
    }

    [Fact]
    public void Timer_DeactivatedActionIsSkipped_AndStaysOff()
    {
        var dir = DataWithPrefs(("Storage.Timer.Timer.Bonus.Time", Stamp(TimeSpan.FromMinutes(-2))), ("Storage.Timer.Timer.Bonus.Action", "Action.Bonus.Big"));
        Assert.Contains("text Services.Bonus: 1", Screens(Run(Services + "click Services.Timer.Deactivate\nclick Services.Timer.Run\nscreen", dir))[0]);
        Assert.Equal("False", Prefs(dir)["Storage.Timer.Timer.Bonus.Action.Bonus.Big"]);
    }

    [Fact]
    public void Timer_Auto_CatchesUpMissedPeriods_ThenRunsEveryPeriod()
    {
        // Timer.Auto (period 10 s) was due 34 s ago: three actions at start, the next one in about
        // 4 s, then every 10 s; the ticks are stored.
        var dir = DataWithPrefs(("Storage.Timer.Timer.Auto.Time", Stamp(TimeSpan.FromSeconds(-34))), ("Storage.Parameter.Test.Ticks", "7"));
        var screens = Screens(Run(Services + "screen\nwait 9\nscreen\nwait 10\nscreen", dir));
        Assert.Contains("text Services.Ticks: 10", screens[0]);
        Assert.Contains("text Services.Ticks: 11", screens[1]);
        Assert.Contains("text Services.Ticks: 12", screens[2]);
        Assert.Equal("12", Prefs(dir)["Storage.Parameter.Test.Ticks"]);
    }

    [Fact]
    public void Object_DisableNow_EnableNowOrAfterADelay()
    {
        var screens = Screens(Run(Services + "click Services.Item\nframes 1\nclick Services.Object.Hide\nscreen\n" +
                                  "click Services.Object.Show\nscreen\nwait 1.1\nscreen"));
        // Services.Item hid itself (Ui.Item.Hide); Services.Flag is switched off, then on 1 s later.
        Assert.DoesNotContain("Services.Flag", screens[0]);
        Assert.DoesNotContain("button Services.Item ", screens[0]);
        Assert.Contains("button Services.Item ", screens[1]);
        Assert.DoesNotContain("Services.Flag", screens[1]);
        Assert.Contains("text Services.Flag", screens[2]);
    }

    [Fact]
    public void Quit_LogsTheQuit_AndThePlayerEnds()
    {
        // The quit is invoked (after 0 s): the press returns, the next frame quits.
        var output = Run("wait 1\nclick Menu.Main.Quit\nscreen\nframes 1\nscreen");
        Assert.Contains("[Log] Application.Quit", output);
        Assert.Single(Screens(output));
    }
}
