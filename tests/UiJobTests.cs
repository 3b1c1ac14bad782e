/*
 * Drives the UI through two harnesses. The first group runs a script in the player with Run:
 * clicks, waits, slides and frame steps. It then checks the log lines and the screen dumps that
 * Screens splits out, in the order of the script's screen commands. The second group builds markup
 * in-process with Build and calls Execute, Frames and template members directly. Player tests that
 * need saved state seed it with DataWithPrefs or NewDataDir and read it back with Prefs, so a data
 * directory carries state from one run to the next. A hide with a clip leaves its target listed
 * until a frame passes, which is why frames 1 comes before each dump that expects it gone.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static InProcess;
using static PlayerProcess;

/// <summary>
/// The UI jobs, each played from the player with clicks on the shipped markup; then the
/// rules they rest on, in-process: the dialog stack, the button delay, Options' snapshot and
/// Ui.Scores' interpolation.
/// </summary>
public class UiJobTests
{
    // ---------------------------------------------------------------- jobs, through the player

    [Fact]
    public void Menus_ShownAndHiddenWithTheirAnimations()
    {
        // Menu.Main.Shop: Ui.Menu.Show(Menu.Shop,Anim.Show,Anim.Hide); Menu.Shop.Back: Ui.Menu.Show(Menu.Main).
        var output = Run("wait 1\nclick Menu.Main.Shop\nscreen\nframes 1\nscreen\nclick Menu.Shop.Back\nscreen");
        // Each screen command yields one dump: screens[0] comes right after the Shop click,
        // screens[1] one frame later, and screens[2] after Back.
        var screens = Screens(output);
        // The log names each clip and the object it played on: the hide clip on the outgoing Main
        // and the show clip on the incoming Shop.
        Assert.Contains("[Log] Animation.Play Anim/Hide on Menu.Main", output);
        Assert.Contains("[Log] Animation.Play Anim/Show on Menu.Shop", output);
        // The outgoing menu stays while its hide clip plays, then goes.
        Assert.Contains("menu Menu.Main", screens[0]);
        Assert.Contains("menu Menu.Shop", screens[0]);
        Assert.DoesNotContain("menu Menu.Main", screens[1]);
        // Without a clip the current menu goes at once.
        Assert.Contains("menu Menu.Main", screens[2]);
        Assert.DoesNotContain("menu Menu.Shop", screens[2]);
    }

    [Fact]
    public void Dialogs_StackedOnTop_HiddenByName()
    {
        // Dialog.Rate shows 3 s after a start a day past the last prompt; Play then shows the tutorial over it.
        var screens = Screens(Run("wait 4\nclick Menu.Main.Play\nscreen\nclick Dialog.Rate.No\nframes 1\nscreen\n" +
                                  "click Dialog.Tutorial.Close\nframes 1\nscreen",
                                  DataWithPrefs(("Storage.comexamplegame.rate.update.year", "2000"), ("Storage.comexamplegame.rate.update.month", "1"),
                                                ("Storage.comexamplegame.rate.update.day", "1"))));
        // The rate dialog's position in the dump is compared with the tutorial's. A missing rate
        // dialog gives -1 and fails the first half of the check. The seeded last-prompt values lie
        // far enough back that the dialog shows within wait 4.
        int rate = screens[0].IndexOf("dialog Dialog.Rate", StringComparison.Ordinal);
        // The scene holds the tutorial before the rate dialog; shown last, it is moved to the front.
        Assert.True(rate >= 0 && rate < screens[0].IndexOf("dialog Dialog.Tutorial", StringComparison.Ordinal));
        Assert.DoesNotContain("dialog Dialog.Rate", screens[1]);
        Assert.Contains("dialog Dialog.Tutorial", screens[1]);
        // With the tutorial closed no dialog line remains at all, and the Hud shown by Play stays.
        Assert.DoesNotContain("dialog ", screens[2]);
        Assert.Contains("menu Menu.Hud", screens[2]);
    }

    [Fact]
    public void Panels_ShownWithTheLossMenu_HiddenWithTheirAnimation()
    {
        // TimeGeneration fills the board: the loss command shows Menu.Scores.Loose and Panel.Undo.
        var output = Run("wait 1\nclick Menu.Main.Play\nwait 30\nscreen\nclick Panel.Undo.Close\nscreen\nframes 1\nscreen",
                         DataWithPrefs(("Storage.Parameter.Gameplay.SecondGame", "True")), "--mode", "TimeGeneration", "--seed", "1");
        // wait 30 gives TimeGeneration with seed 1 time to fill the board before the first dump.
        var screens = Screens(output);
        Assert.Contains("menu Menu.Scores.Loose", screens[0]);
        Assert.Contains("panel Panel.Undo", screens[0]);
        Assert.Contains("[Log] Animation.Play Anim/Hide on Panel.Undo", output);
        // Right after Close the hide clip is playing, so the panel is still listed; one frame
        // later it is gone.
        Assert.Contains("panel Panel.Undo", screens[1]);
        Assert.DoesNotContain("panel Panel.Undo", screens[2]);
    }

    [Fact]
    public void Background_HiddenByAlphaOrWithItsClip_ShownAgain()
    {
        // Five dumps are taken: main menu, Services open, back on the main menu, the Hud after
        // Play, and the main menu after Pause then Home.
        var output = Run("wait 1\nscreen\nclick Menu.Main.Services\nscreen\nclick Services.Back\nscreen\nclick Menu.Main.Play\nframes 1\nscreen\n" +
                         "click Menu.Hud.Pause\nclick Menu.Pause.Home\nscreen", DataWithPrefs(("Storage.Parameter.Gameplay.SecondGame", "True")));
        var screens = Screens(output);
        Assert.Contains("background Background.Menu alpha=1", screens[0]);
        // Services hides the background by alpha, so it stays in the dump at alpha 0, and Back
        // sets it to 1 again.
        Assert.Contains("background Background.Menu alpha=0", screens[1]);
        Assert.Contains("background Background.Menu alpha=1", screens[2]);
        Assert.Contains("[Log] Animation.Play Anim/Hide on Background.Menu", output);
        // Play hides it with its clip instead, so after a frame it is gone from the dump entirely.
        // Home plays the show clip and brings it back at alpha 1.
        Assert.DoesNotContain("background ", screens[3]);
        Assert.Contains("[Log] Animation.Play Anim/Show on Background.Menu", output);
        Assert.Contains("background Background.Menu alpha=1", screens[4]);
    }

    [Fact]
    public void TogglePanel_ShowsForward_HidesBackward()
    {
        // Modes is clicked three times. The first click shows the panel, the second plays
        // Anim/Show backward to hide it, and the third shows it again.
        var output = Run("wait 1\nclick Menu.Main.Modes\nscreen\nclick Menu.Main.Modes\nscreen\nframes 1\nscreen\nclick Menu.Main.Modes\nscreen");
        var screens = Screens(output);
        Assert.Contains("panel Panel.Modes", screens[0]);
        Assert.Contains("[Log] Animation.Play Anim/Show backward on Panel.Modes", output);
        // The backward clip is still running at screens[1]; the panel is gone only after frames 1.
        Assert.Contains("panel Panel.Modes", screens[1]);
        Assert.DoesNotContain("panel Panel.Modes", screens[2]);
        Assert.Contains("panel Panel.Modes", screens[3]);
        // This pattern does not match the backward line, which has "backward" before "on", so only
        // the first and third clicks are counted.
        Assert.Equal(2, Regex.Matches(output, "Animation.Play Anim/Show on Panel.Modes").Count);
    }

    [Fact]
    public void ItemHide_HidesATemplate_OrAButtonAfterItsClip()
    {
        // Services.Item: Ui.Item.Hide(Panel.Info);Ui.Item.Hide(Services.Item,Anim.Hide).
        var output = Run("wait 1\nclick Menu.Main.Services\nclick Services.Info\nframes 1\nscreen\nclick Services.Item\nscreen\nframes 1\nscreen");
        // Both targets are still listed in the dump taken right after the Services.Item click, and
        // both are gone one frame later.
        var screens = Screens(output);
        Assert.Contains("panel Panel.Info", screens[0]);
        Assert.Contains("panel Panel.Info", screens[1]);
        // The trailing space stops the check from matching a longer name that begins with
        // Services.Item.
        Assert.Contains("button Services.Item ", screens[1]);
        Assert.Contains("[Log] Animation.Play Anim/Hide on Services.Item", output);
        Assert.DoesNotContain("panel Panel.Info", screens[2]);
        Assert.DoesNotContain("button Services.Item ", screens[2]);
    }

    [Fact]
    public void Button_RunsOnPress_AndIgnoresPressesWithinItsDelay()
    {
        // Menu.Main.Play: onpress Ut.Sound.Play(Sound.Click), delay 1 s.
        var parts = Run("wait 1\nscreen\nclick Menu.Main.Play\nclick Menu.Main.Play\nscreen\nwait 1.1\nclick Menu.Main.Play\nscreen").Split("screen time=");
        // Splitting on the dump header puts the two quick clicks in parts[1], and only one of them
        // plays the sound. The click after wait 1.1, past the delay, lands in parts[2] and plays
        // once more.
        Assert.Single(Regex.Matches(parts[1], "PlayClipAtPoint Audio/Click"));
        Assert.Single(Regex.Matches(parts[2], "PlayClipAtPoint Audio/Click"));
    }

    [Fact]
    public void Text_FollowsItsParameter()
    {
        // BestScore is seeded to 50 so the main menu's best text has a known value.
        var dir = DataWithPrefs(("Storage.Parameter.Gameplay.SecondGame", "True"), ("Storage.Parameter.Gameplay.BestScore", "50"));
        var screens = Screens(Run("wait 1\nscreen\nclick Menu.Main.Play\nwait 1\nscreen\nclick Menu.Hud.Perk.Bounce\nscreen", dir, "--seed", "1"));
        Assert.Contains("text Menu.Main.Best: 50", screens[0]);
        // The game gives three perks at the start of play and takes one per use.
        Assert.Contains("text Menu.Hud.Perk.Bounce.Count: 3", screens[1]);
        // One Bounce click uses a perk, so the count falls from 3 to 2.
        Assert.Contains("text Menu.Hud.Perk.Bounce.Count: 2", screens[2]);
    }

    [Fact]
    public void SliderAndToggle_FollowTheirParameters_AndSetThem()
    {
        // Music starts at 0.0 and sound at 0, so the slider reads 0 and the toggle off before
        // either is changed.
        var dir = DataWithPrefs(("Storage.Parameter.System.VolumeMusic", "0.0"), ("Storage.Parameter.System.VolumeSound", "0"));
        var output = Run("wait 1\nclick Menu.Main.Options\nscreen\nslide Menu.Options.Music 1\nclick Menu.Options.Sound\nclick Menu.Options.Ok\n" +
                         "click Menu.Main.Services\nclick Services.Sound\nwait 1.5\nscreen", dir);
        var screens = Screens(output);
        Assert.Contains("slider Menu.Options.Music value=0", screens[0]);
        Assert.Contains("toggle Menu.Options.Sound on=False", screens[0]);
        // The music follows Parameter.System.VolumeMusic, the click Parameter.System.VolumeSound.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=0", screens[0]);
        // After the slide to 1, the sound toggle and Ok, the music plays at volume 1 in the last
        // dump, taken after wait 1.5.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=1", screens[1]);
        // The Services.Sound click falls in the part after the first dump and plays at the new
        // sound volume of 1.
        Assert.Contains("[Log] AudioSource.PlayClipAtPoint Audio/Click volume 1", output.Split("screen time=")[1]);
        // Both values are saved in the same text forms the seeds used: the music as 1.0, the sound
        // as 1.
        Assert.Equal("1.0", Prefs(dir)["Storage.Parameter.System.VolumeMusic"]);
        Assert.Equal("1", Prefs(dir)["Storage.Parameter.System.VolumeSound"]);
    }

    [Fact]
    public void ToggleController_FlipsItsParameterAndImages()
    {
        // The directory is fresh. The first click on Menu.Main.Sound shows the Off image, so the
        // sound started on.
        var dir = NewDataDir();
        var output = Run("wait 1\nclick Menu.Main.Sound\nwait 1.5\nscreen\nclick Menu.Main.Sound\nscreen\nclick Menu.Main.Sound", dir);
        var screens = Screens(output);
        Assert.Contains("image Menu.Main.Sound.Off", screens[0]);
        Assert.DoesNotContain("image Menu.Main.Sound.On", screens[0]);
        // The music follows its own volume; turned on, the sound clicks once at the new volume.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=1", screens[0]);
        Assert.Contains("image Menu.Main.Sound.On", screens[1]);
        Assert.DoesNotContain("image Menu.Main.Sound.Off", screens[1]);
        // Only the second click runs between the first and second dumps, and it plays one click at
        // volume 1. The third click comes after the last dump and turns the sound off again, which
        // is why the saved value is 0.
        Assert.Single(Regex.Matches(output.Split("screen time=")[1], "PlayClipAtPoint Audio/Click volume 1"));
        Assert.Equal("0", Prefs(dir)["Storage.Parameter.System.VolumeSound"]);
        // Kept across runs, and the image follows the Options' switch on the same parameter.
        screens = Screens(Run("wait 1\nscreen\nclick Menu.Main.Options\nclick Menu.Options.Sound\nclick Menu.Options.Ok\nscreen", dir));
        Assert.Contains("image Menu.Main.Sound.Off", screens[0]);
        Assert.Contains("image Menu.Main.Sound.On", screens[1]);
    }

    [Fact]
    public void Options_CancelRestores_OkKeeps()
    {
        var dir = NewDataDir();
        var screens = Screens(Run("wait 1\nclick Menu.Main.Options\nslide Menu.Options.Music 0.25\nclick Menu.Options.Sound\nclick Menu.Options.Cancel\n" +
                                  "click Menu.Main.Options\nscreen\nslide Menu.Options.Music 0.5\nclick Menu.Options.Ok\nwait 2\nclick Menu.Main.Options\nscreen", dir));
        // Cancel discarded the slide to 0.25 and the sound switch, so the reopened screen shows
        // the fresh directory's values: music 1, sound on.
        Assert.Contains("slider Menu.Options.Music value=1", screens[0]);
        Assert.Contains("toggle Menu.Options.Sound on=True", screens[0]);
        Assert.Contains("slider Menu.Options.Music value=0.5", screens[1]);
        // The slide to 0.5 kept with Ok reaches the music source after the wait and is saved
        // alongside the unchanged sound.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=0.5", screens[1]);
        Assert.Equal("0.5", Prefs(dir)["Storage.Parameter.System.VolumeMusic"]);
        Assert.Equal("1", Prefs(dir)["Storage.Parameter.System.VolumeSound"]);
    }

    [Fact]
    public void Scores_CountUpToTheirTargetsOnShow()
    {
        // The best score of the mode (40) counts up from 0 over 1 s once the loss menu is shown.
        var dir = DataWithPrefs(("Storage.Parameter.Gameplay.SecondGame", "True"), ("Storage.Parameter.Gameplay.BestScoreTimeGeneratingMode", "40"));
        // The script takes 150 dumps, one every 0.2 s, so the loss menu's count is sampled many
        // times while it runs.
        var output = Run("wait 1\nclick Menu.Main.Play\n" + string.Concat(Enumerable.Repeat("wait 0.2\nscreen\n", 150)), dir,
                         "--mode", "TimeGeneration", "--seed", "1");
        // Only dumps that show the loss menu are kept, and the number after Menu.Scores.Loose.Best
        // is parsed from each.
        var shown = Screens(output).Where(s => s.Contains("menu Menu.Scores.Loose"))
            .Select(s => int.Parse(Regex.Match(s, @"text Menu\.Scores\.Loose\.Best: (\d+)").Groups[1].Value)).ToList();
        Assert.NotEmpty(shown);
        // The first sample falls inside the 1 s count, so it is above 0 and below 40. A later
        // sample lies between it and 40, the last sample reaches 40, and the sequence never falls.
        Assert.InRange(shown[0], 1, 39);
        Assert.Contains(shown, best => best > shown[0] && best < 40);
        Assert.Equal(40, shown.Last());
        Assert.Equal(shown.OrderBy(best => best), shown);
    }

    [Fact]
    public void Top_RowsFromItsDataFile_RebuiltOnEachShow()
    {
        // Top is opened, closed and opened again. The single dump taken after a frame must list
        // each row once; a duplicated row would give six matches and fail the exact comparison.
        var screen = Screens(Run("wait 1\nclick Menu.Main.Top\nclick Menu.Top.Back\nclick Menu.Main.Top\nframes 1\nscreen"))[0];
        // Each row is three consecutive text lines in the dump. Newlines become " | " so each row
        // compares as one string, with the dump's two-space indent kept after the separator.
        var rows = Regex.Matches(screen, @"text place: (\d+)\n  text name: (\w+)\n  text score: (\d+)").Select(m => m.Value.Replace("\n", " | ")).ToArray();
        Assert.Equal(new[]
        {
            "text place: 1 |   text name: Alice |   text score: 4096",
            "text place: 2 |   text name: Bob |   text score: 2048",
            "text place: 3 |   text name: Carol |   text score: 1024",
        }, rows);
    }

    [Fact]
    public void ImageAndRawImage_ShowTheirPlaceholderSpriteAndTexture()
    {
        var screens = Screens(Run("wait 1\nscreen\nclick Menu.Main.MoreGames\nwait 1\nscreen"));
        // Ui.Image sprite="Sprites/Logo"; the shipped more-games feed names no image, so none shows.
        Assert.Contains("image Menu.Main.Logo sprite=Sprites/Logo", screens[0]);
        Assert.Contains("rawimage Menu.MoreGames.image texture=none", screens[1]);
    }

    // ---------------------------------------------------------------- rules, in-process

    private const string Clips = "<Ut.Resource name='Anim.Show' file='Anim/Show.anim'/><Ut.Resource name='Anim.Hide' file='Anim/Hide.anim'/>";

    [Theory]
    [InlineData("Ui.Dialog.Hide(Anim.Hide)", "DlgA", "DlgB")]
    [InlineData("Ui.Dialog.Hide(DlgB,Anim.Hide)", "DlgB", "DlgA")]
    public void DialogStack_ShowPutsOnTop_HideTakesTheTopOrTheNamedOne(string hide, string hidden, string left)
    {
        // Both dialogs follow the clips in the markup, so DlgB is the last sibling before any
        // show.
        var root = Build(Clips + "<Ui.Dialog name='DlgA'/><Ui.Dialog name='DlgB'/>");
        var dialogs = new[] { "DlgA", "DlgB" }.ToDictionary(n => n, n => root.FindTemplate<TemplateUiDialog>(n).gameObject);
        // Both start inactive so that each Show activates one and pushes it onto the stack.
        foreach (var dialog in dialogs.Values) { dialog.SetActive(false); }
        Execute("Ui.Dialog.Show(DlgB,Anim.Show)");
        Execute("Ui.Dialog.Show(DlgA,Anim.Show)");
        // The newest is the last sibling, drawn in front.
        Assert.Same(dialogs["DlgA"].transform, root.transform.Cast<Transform>().Last());
        Execute(hide);
        // The hide plays a clip, so the check waits a frame, as the player tests do.
        Frames(1);
        // In the first case the unnamed hide takes the top, DlgA. In the second case the named
        // hide removes DlgB from under DlgA.
        Assert.False(dialogs[hidden].activeSelf);
        Assert.True(dialogs[left].activeSelf);
        // The one left is now the top; then the stack is empty and a hide does nothing.
        Execute("Ui.Dialog.Hide(Anim.Hide)");
        // This second hide meets an empty stack; a throw here would fail the test.
        Execute("Ui.Dialog.Hide(Anim.Hide)");
        Frames(1);
        Assert.False(dialogs[left].activeSelf);
    }

    [Fact]
    public void BackgroundToggleAndItemHide_ActOnTheTemplateNamedOnEachCall()
    {
        var root = Build(Clips + "<Background name='BgA'/><Background name='BgB'/><Ut.Parameter name='PnName' value='PnA'/>" +
                         "<Ui.Panel name='PnA'/><Ui.Panel name='PnB'/><Ui.Panel name='PnItem'/>");
        // The alpha helper reads each background's CanvasGroup by name, so the checks can tell the
        // two templates apart.
        var alpha = new Func<string, float>(n => root.FindTemplate<TemplateBackground>(n).GetComponent<CanvasGroup>().alpha);
        Execute("Ui.Background.Hide(BgA)");
        Execute("Ui.Background.Hide(BgB)");
        // Hiding by name without a clip sets only the named background's alpha to 0, and Show sets
        // it back to 1.
        Assert.Equal((0f, 0f), (alpha("BgA"), alpha("BgB")));
        Execute("Ui.Background.Show(BgA)");
        Execute("Ui.Background.Show(BgB)");
        Assert.Equal((1f, 1f), (alpha("BgA"), alpha("BgB")));
        var panels = new[] { "PnA", "PnB", "PnItem" }.Select(n => root.FindTemplate<TemplateUiPanel>(n).gameObject).ToArray();
        // PnA and PnB start inactive; PnItem stays active so it can be hidden later.
        panels[0].SetActive(false);
        panels[1].SetActive(false);
        // The expression is created once, with PnName holding PnA.
        var toggle = Expression.Create(root, "Toggle.Panel(PnName,Anim.Show)");
        toggle.Execute();
        // Changing the parameter between runs makes the same expression act on PnB. Both panels
        // end active only if the name is read on each execute.
        Execute("Ut.Parameter.Set('PnName','PnB')");
        toggle.Execute();
        Frames(1);
        Assert.True(panels[0].activeSelf && panels[1].activeSelf);
        // Any template hides with a clip, not only a button.
        Execute("Ui.Item.Hide(PnItem,Anim.Hide)");
        Frames(1);
        Assert.False(panels[2].activeSelf);
    }

    [Fact]
    public void TopData_FromAUrl_AndASpriteCellFromItsAddress()
    {
        // The server's Pages supply both the table and the icon. The icon body is not a real
        // image, and only the sprite's name is checked.
        using var server = new LocalServer();
        // The table holds one row: a place, and a sprite cell containing the icon's address.
        server.Pages["/top.txt"] = "table Top(int place, sprite icon)\n{\n1, " + server.Base + "icon.png;\n};";
        server.Pages["/icon.png"] = "IMAGE";
        var table = Data.GetFromUrl(server.Base + "top.txt").Tables.Single();
        // Set is given an object whose child Icon carries an Image, and that Image is where the
        // sprite from the cell appears.
        var item = new GameObject("Item");
        var icon = new GameObject("Icon");
        icon.transform.parent = item.transform;
        var image = icon.AddComponent<Image>();
        var row = table.Rows.Single();
        row.Update();
        row.Set(item);
        // The sprite is named after the address it was loaded from.
        Assert.Equal(server.Base + "icon.png", image.sprite.name);
    }

    [Theory]
    [InlineData("", 0, 2)]
    [InlineData("delay='00:00:01'", 25, 1)]
    [InlineData("delay='00:00:01'", 55, 2)]
    public void ButtonDelay_IgnoresPressesUntilItEnds(string delay, int framesBetween, int presses)
    {
        // BtnCount rises by one for each press the button accepts.
        var root = Build("<Ut.Parameter name='BtnCount' value='0'/><Ui.Button bind='BtnNode' onpress=\"Ut.Math('BtnCount++')\" " + delay + "/>", null, "BtnNode");
        var button = root.FindTemplate<TemplateUiButton>("BtnNode").GetComponent<Button>();
        button.Press();
        // Without a delay both presses count, even with no frame between them. With a 1 s delay,
        // 25 frames is too soon for the second press and 55 frames is late enough.
        Frames(framesBetween);
        button.Press();
        Assert.Equal(presses, root.FindTemplate<IParameter>("BtnCount").Value);
    }

    [Theory]
    [InlineData("Apply", 0.25f)]
    [InlineData("Cancel", 0.75f)]
    [InlineData(null, 0.25f)]
    public void Options_OnClose_ApplyKeepsCancelRestoresTheSnapshotTakenOnOpen(string choice, float expected)
    {
        // The Options child OptV shadows the global OptV. The child starts at 0.0 and the global
        // at 1.0.
        var root = Build("<Ut.Parameter name='OptV' value='1.0'/><Options name='Opts'><Ut.Parameter name='OptV' value='0.0'/></Options>");
        var options = root.FindTemplate<TemplateOptions>("Opts");
        var local = options.GetChildTemplate<TemplateUtParameter>("OptV");
        var global = root.GetChildTemplate<TemplateUtParameter>("OptV");
        // Closing, setting the global to 0.75 and reopening makes the reopened screen's snapshot
        // 0.75.
        options.gameObject.SetActive(false);
        global.Value = 0.75f;
        options.gameObject.SetActive(true);
        // Edits are live both ways; the snapshot is what the screen opened with.
        local.Value = 0.25f;
        Assert.Equal(0.25f, global.Value);
        if (choice == "Apply") { options.Apply(); }
        if (choice == "Cancel") { options.Cancel(); }
        // Apply keeps the 0.25 edit. Cancel puts both back to the snapshot, 0.75. Closing with
        // neither keeps 0.25.
        options.gameObject.SetActive(false);
        Assert.Equal(expected, global.Value);
        Assert.Equal(expected, local.Value);
    }

    [Theory]
    [InlineData("interpolation='1.0'", 15, 3f, 0.6f)]
    [InlineData("interpolation='2.0'", 15, 2f, 0.3f)]
    [InlineData("", 15, 3f, 0.6f)]
    [InlineData("interpolation='1.0'", 60, 7f, 2f)]
    public void Scores_CountFromZeroAlongTheInterpolation_IntegersRoundedUp(string interpolation, int frames, float integer, float number)
    {
        // The globals ScI 7 and ScF 2.0 are the count's targets, as the 60-frame case reaching 7
        // and 2 shows. The children's own 5 and 0.0 are not where it starts.
        var root = Build("<Ut.Parameter name='ScI' value='7'/><Ut.Parameter name='ScF' value='2.0'/><Ut.Parameter name='ScS' value='x'/>" +
                         "<Ui.Scores name='Sc' " + interpolation + "><Ut.Parameter name='ScI' value='5'/><Ut.Parameter name='ScF' value='0.0'/>" +
                         "<Ut.Parameter name='ScS' value='y'/></Ui.Scores>");
        var scores = root.FindTemplate<TemplateUiScores>("Sc");
        // OnShown starts the count and sets the numeric children to 0.
        scores.OnShown();
        Assert.Equal(0, scores.GetChildTemplate<TemplateUtParameter>("ScI").Value);
        Frames(frames);
        // After 15 frames at interpolation 1.0 the float reads 0.6 of 2, a fraction of 0.3, so the
        // integer's 7 × 0.3 = 2.1 rounds up to 3. At 2.0 the fraction halves to 0.15, giving 0.3
        // and 7 × 0.15 = 1.05, which rounds up to 2. No attribute behaves as 1.0.
        Assert.Equal(integer, scores.GetChildTemplate<TemplateUtParameter>("ScI").ValueAsFloat);
        // The float is compared to three decimal places.
        Assert.Equal(number, scores.GetChildTemplate<TemplateUtParameter>("ScF").ValueAsFloat, 3);
        // Only numbers count; a string copy is left as it is.
        Assert.Equal("y", scores.GetChildTemplate<TemplateUtParameter>("ScS").Value);
    }
}
