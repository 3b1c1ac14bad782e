/*
 * Tests the services in two ways. Through the player process, each job is started with the
 * markup's buttons, and the log lines and screens it prints are checked. In process, the InProcess
 * helpers are used: Build loads markup, optionally over a prepared data folder, and Execute runs
 * script text while Capture runs an action, each returning what was logged. Find picks templates
 * from that build by name. The two halves share no state: every Run starts a new process, and only
 * a data folder passed again carries PlayerPrefs from one run to the next.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using static InProcess;
using static PlayerProcess;

/// <summary>
/// The services: each job played from the player with the markup's buttons, where the
/// stand-ins log what they were asked; and the rules they rest on, in-process: the ad limiter,
/// CanBuy, the rate span, In.Share's text, the analytics prefix and the purchase events.
/// </summary>
public class ServiceTests
{
    // ---------------------------------------------------------------- jobs, through the player

    private static string Services(string commands, string dataDir = null)
    {
        // Waits a second, opens the services panel, runs the commands and quits. Each call is its
        // own process.
        return Run("wait 1\nclick Menu.Main.Services\n" + commands + "\nquit\n", dataDir);
    }

    private static int Count(string text, string part)
    {
        // The part is escaped so dots and brackets match literally; matches are counted without
        // overlap.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void Analytics_EventTransactionUserIdAndMilestone()
    {
        var dir = NewDataDir();
        // One click on the Analytics button sends every event checked below.
        var output = Services("click Services.Analytics", dir);
        Assert.Contains("Analytics.CustomEvent services {value=1}", output);
        Assert.Contains("Analytics.CustomEvent services.level {count=3}", output);
        Assert.Contains("Analytics.SetUserId player1", output);
        Assert.Contains("Analytics.Transaction noads 1 USD", output);
        Assert.Contains("Analytics.CustomEvent game {best=0}", output);
        Assert.Contains("Analytics.Transaction noads 0.99 USD", output);
        // The first start of this data folder is not a milestone; the second run on the same
        // folder is.
        Assert.DoesNotContain("GameSession2", output);
        // AnaliticsController: the second start is a milestone.
        Assert.Contains("Analytics.CustomEvent GameSession2 {value=1}", Run("frames 5\nquit\n", dir));
        // Each play of a run counts: the tutorial's close, then Play again from the main menu.
        Run("wait 0.5\nclick Menu.Main.Play\nwait 1\nclick Dialog.Tutorial.Close\nwait 1\nclick Menu.Hud.Pause\nclick Menu.Pause.Home\nwait 1\n" +
            "click Menu.Main.Play\nwait 1\nquit\n", dir);
        // The earlier runs never played, so the two Play clicks in this run give 2.
        Assert.Equal("2", Prefs(dir)["Storage.Parameter.GamePlay.GamePlaySession"]);
    }

    [Fact]
    public void Ads_ShownRewardedAndRefusedByTheLimiter()
    {
        // Services.Ad is clicked twice, once before and once after the three rewarded clicks.
        var output = Services("click Services.Ad\nclick Services.Ad.Rewarded\nclick Services.Ad.Rewarded\nclick Services.Ad.Rewarded\n" +
                              "click Services.Ad\nclick Services.Ad.Banner\nscreen");
        // Only the first Services.Ad click shows; the second comes after the three rewarded shows
        // and meets the limiter.
        Assert.Equal(1, Count(output, "AdNetwork.Show interstitial"));
        Assert.Equal(3, Count(output, "AdNetwork.Show rewarded"));
        // Everything printed after the last rewarded show, where the refusal's Check timer line
        // must appear.
        var refused = output.Substring(output.LastIndexOf("AdNetwork.Show rewarded"));
        Assert.Contains("[Log] Check timer", refused);
        Assert.Contains("AdNetwork.Show banner", output);
        Assert.Contains("AdNetwork.Show offers", output);
        // 1 interstitial + 3 rewarded = 4 ads shown.
        Assert.Contains("text Services.AdsShown: 4", output);
        Assert.Contains("Analytics.CustomEvent AdsShown1 {value=1}", output);
    }

    [Fact]
    public void Ads_BlockedThenSkipped()
    {
        var dir = NewDataDir();
        var output = Services("click Services.Ad.Block\nclick Services.Ad\nscreen", dir);
        // With ads blocked, Services.Ad neither shows an ad nor reaches the limiter's timer check.
        Assert.DoesNotContain("AdNetwork.Show", output);
        Assert.DoesNotContain("Check timer", output);
        Assert.Contains("text Services.AdsShown: 0", output);
        // The block is persisted as the string True with PlayerPrefs' s: tag.
        Assert.Contains("\"Storage.Advertizer.Blocked\":\"s:True\"", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
        // The block holds at the next start.
        Assert.DoesNotContain("AdNetwork.Show", Services("click Services.Ad\nscreen", dir));
    }

    [Fact]
    public void Shop_TabsDialogsBuyButtonsAndAnUnpaidPurchase()
    {
        // Crowns enough for the perk's price, but the best score is short of its dependency.
        var output = Run("wait 1\nclick Menu.Main.Shop\nwait 1\nclick Shop.Tab.Perks.button\nclick Shop.Item.Bounce.more\nwait 1\nscreen\nquit\n",
                         DataWithPrefs(("Storage.Parameter.Gameplay.Crowns", "25")));
        // After the click, the Perks tab's button is the one not interactable and the Items tab's
        // is.
        Assert.Contains("button Shop.Tab.Perks.button interactable=False", output);
        Assert.Contains("button Shop.Tab.Items.button interactable=True", output);
        // Only the last screen is checked: the Perks tab lists no NoAds item.
        Assert.DoesNotContain("Shop.Item.NoAds", output.Substring(output.LastIndexOf("screen time=")));
        Assert.Contains("text Shop.More.info: Pucks bounce harder for a while", output);
        // 25 crowns cover the price of 10, yet buying stays off.
        Assert.Contains("button Shop.Item.Bounce.buy interactable=False", output);

        // The dependency met: the perk is bought for its 10 crowns, then 5 left can't pay it again;
        // the in-app item goes to the billing stand-in, which answers unpaid.
        output = Run("wait 1\nclick Menu.Main.Shop\nwait 1\nclick Shop.Tab.Perks.button\nwait 1\nscreen\n" +
                     "click Shop.Item.Bounce.buy\nwait 1\nscreen\nclick Shop.Buy.ok\nwait 1\nscreen\n" +
                     "click Shop.Tab.Items.button\nclick Shop.Item.NoAds.buy\nclick Shop.Buy.ok\nwait 1\nscreen\n" +
                     "click Menu.Shop.Back\nwait 1\nclick Menu.Main.Play\nwait 1\nscreen\nclick Menu.Hud.Pause\nclick Menu.Pause.Restart\nwait 1\nscreen\n" +
                     "click Menu.Hud.Perk.Bounce\nscreen\nquit\n",
                     DataWithPrefs(("Storage.Parameter.Gameplay.BestScore", "150"), ("Storage.Parameter.Gameplay.Crowns", "15"),
                                   ("Storage.Parameter.Gameplay.SecondGame", "True")));
        // Each piece after the first holds one screen and the log printed after it until the next
        // screen. That is why the NoAds purchase logs land in screens[3].
        var screens = output.Split("screen time=");
        Assert.Contains("button Shop.Item.Bounce.buy interactable=True", screens[1]);
        Assert.Contains("text Shop.Buy.info: Bounce perk", screens[2]);
        // 15 − 10 = 5 crowns left, short of the price of 10, so buying is off again.
        Assert.Contains("text Menu.Shop.Crowns: 5", screens[3]);
        Assert.Contains("button Shop.Item.Bounce.buy interactable=False", screens[3]);
        // The confirm dialog has closed after the purchase.
        Assert.DoesNotContain("Shop.Buy.ok", screens[3]);
        // A crown-priced perk never goes to billing; only the in-app item does.
        Assert.DoesNotContain("Billing.Purchase perk", output);
        Assert.Contains("[Log] Billing.Purchase noads: unpaid", screens[3]);
        Assert.Contains("[Error] Error 1 : unpaid", screens[3]);
        Assert.DoesNotContain("Shop.Buy.ok", screens[4]);
        // The bought perk joins the game's three, through a restart, and is used from there.
        Assert.Contains("text Menu.Hud.Perk.Bounce.Count: 4", screens[5]);
        // The count holds through a restart.
        Assert.Contains("text Menu.Hud.Perk.Bounce.Count: 4", screens[6]);
        // Using the perk once takes it from 4 to 3.
        Assert.Contains("text Menu.Hud.Perk.Bounce.Count: 3", screens[7]);
    }

    [Fact]
    public void Purchase_AskedOfBilling_FailsAsUnpaid()
    {
        // Both the Market button and Buy.Undo ask billing, and both answers come back unpaid.
        var output = Services("click Services.Market\nclick Services.Buy.Undo\nwait 1\nscreen");
        Assert.Contains("[Log] Billing.Purchase noads: unpaid", output);
        Assert.Contains("[Log] Billing.Purchase undo: unpaid", output);
        // OnPurchaseFailed reaches the waiting dialog: it closes and logs the cancel.
        Assert.Contains("Analytics.CustomEvent PurchaseCancelTest {PurchaseCancel=1}", output);
        // The last screen no longer shows the waiting purchase dialog.
        Assert.DoesNotContain("dialog Dialog.Load.Purchase", output.Substring(output.LastIndexOf("screen time=")));
    }

    [Fact]
    public void LeaderboardAndAchievements_FailNotSignedIn()
    {
        var output = Services("click Services.Leaderboard\nclick Services.Achievements");
        Assert.Contains("ServiceCenter.ReportScore: failed - user not authenticated", output);
        // Saved with a best score of 0 on a fresh data folder.
        Assert.Contains("TemplateMarketLeaderboard.Save: Board.Best,board.best,board.best,0", output);
        Assert.Contains("TemplateMarketLeaderboard.Show - Authentication is failed", output);
        Assert.Contains("TemplateMarketAchievements.Show - Authentication is failed", output);
        // Only a lower bound is checked: the report and both Show calls each try to sign in.
        Assert.True(Count(output, "Social.localUser.Authenticate: not signed in") >= 3);
        // No leaderboard UI opens without a signed-in user.
        Assert.DoesNotContain("Social.ShowLeaderboardUI", output);
    }

    [Fact]
    public void Push_TagAndNotification()
    {
        var output = Services("click Services.Push");
        Assert.Contains("[Log] PushNotifications.SendTag level=3", output);
        // The return notification is set for 3600 s.
        Assert.Contains("[Log] PushNotifications.Send 'Come back' in 3600 s", output);
    }

    [Fact]
    public void Share_WithItsText()
    {
        var output = Services("click Services.Share", DataWithPrefs(("Storage.Parameter.Gameplay.BestScore", "42"), ("Storage.Parameter.Gameplay.Crowns", "3")));
        // The shared text is built from the stored best (42) and crowns (3); the second argument
        // is empty.
        Assert.Contains("AndroidJavaObject.CallStatic com.ari.tool.UnityAndroidTool.share(Share, , Best 42 with 3 crowns)", output);
    }

    [Fact]
    public void Social_TwitterPost_NotSignedIn()
    {
        var output = Services("click Services.Social", DataWithPrefs(("Storage.Parameter.Gameplay.BestScore", "42")));
        Assert.Contains("SocialSignIn.Login Twitter: not signed in", output);
        // The post is still tried after the failed login, and logout follows.
        Assert.Contains("SocialSignIn.Post Twitter 'Best 42': not signed in", output);
        Assert.Contains("SocialSignIn.Logout Twitter", output);
    }

    [Fact]
    public void Rate_PromptsOnceADayHasPassed_AndStopsAfterYes()
    {
        // Not on the first run: the span counts from it.
        Assert.DoesNotContain("dialog Dialog.Rate", Run("wait 5\nscreen\nquit\n"));
        // Keys use the product id with its dots removed, as com.test.rate gives comtestrate in the
        // markup below. A day is stored as yesterday, so the span has passed.
        var dir = RatedOn(DateTime.Now.AddDays(-1), "comexamplegame");
        // No prompt at 2 s, a prompt by 4 s; Yes closes it.
        var output = Run("wait 2\nscreen\nwait 2\nscreen\nclick Dialog.Rate.Yes\nwait 1\nscreen\nquit\n", dir);
        var screens = output.Split("screen time=");
        Assert.DoesNotContain("dialog Dialog.Rate", screens[1]);
        Assert.Contains("dialog Dialog.Rate", screens[2]);
        Assert.DoesNotContain("dialog Dialog.Rate", screens[3]);
        // Yes stores the rated flag.
        Assert.Contains("\"Storage.comexamplegame.rate.israted\":\"s:True\"", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
        // Once rated, later runs never prompt, though the span has passed.
        Assert.DoesNotContain("dialog Dialog.Rate", Run("wait 5\nscreen\nquit\n", dir));
    }

    [Fact]
    public void Music_PlaysCrossFadesAndStops()
    {
        // Screens at 1 s, 3 s after starting music and 2 s after stopping it.
        var output = Services("wait 1\nscreen\nclick Services.Music\nwait 3\nscreen\nclick Services.Music.Stop\nwait 2\nscreen");
        var screens = output.Split("screen time=");
        // Before the click, track One plays at full volume.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=1", screens[1]);
        // The Play line is printed between the first two screens, so it may land in either piece;
        // both are searched.
        Assert.Contains("[Log] AudioSource.Play Audio/MusicTwo volume 0 loop", screens[1] + screens[2]);
        // After 3 s, One has faded to 0 and Two has risen to 1.
        Assert.Contains("audio Music.Gameplay.One clip=Audio/MusicOne volume=0", screens[2]);
        Assert.Contains("audio Music.Gameplay.Two clip=Audio/MusicTwo volume=1", screens[2]);
        // Stop fades Two out to 0 within 2 s.
        Assert.Contains("audio Music.Gameplay.Two clip=Audio/MusicTwo volume=0", screens[3]);
    }

    [Fact]
    public void Sound_AtTheVolumeParameter_MutedAtZero()
    {
        // A live session is used because the drag below needs a puck position read from an earlier
        // screen.
        using (var player = new PlayerSession())
        {
            // Ut.Sound at Parameter.System.VolumeSound 1, then 0 after the sound switch.
            player.Do("wait 1\nclick Menu.Main.Services\nclick Services.Sound\nclick Services.Back\nclick Menu.Main.Sound\n" +
                      "click Menu.Main.Services\nclick Services.Sound\nclick Services.Back\nclick Menu.Main.Modes\nclick Panel.Modes.Normal\nwait 3");
            // The Normal game has started 3 s before this screen, so a puck is shown.
            var screen = player.Screen();
            Assert.Contains("[Log] AudioSource.PlayClipAtPoint Audio/Click volume 1", player.Log.ToString());
            Assert.Contains("[Log] AudioSource.PlayClipAtPoint Audio/Click volume 0", player.Log.ToString());
            // AudioController's named sounds, scaled by the same parameter: pulling a puck.
            var puck = Regex.Match(screen, @"puck score=\d+ at (\d+),(\d+)");
            int x = int.Parse(puck.Groups[1].Value), y = int.Parse(puck.Groups[2].Value);
            // Cleared so the checks below see only the drag's sounds.
            player.Log.Clear();
            // Drags 150 pixels from the puck, toward smaller y when y is above 640 and larger y
            // otherwise, then releases.
            player.Do("touch " + x + " " + y + "\ndrag " + x + " " + (y > 640 ? y - 150 : y + 150) + "\nframes 5\nrelease\nframes 5");
            player.Screen();
            // Volume 0, because the sound switch was turned off earlier in the session.
            Assert.Contains("[Log] AudioSource.Play Audio/OnPress volume 0", player.Log.ToString());
            Assert.Contains("[Log] AudioSource.Play Audio/Release volume 0", player.Log.ToString());
        }
    }

    // ---------------------------------------------------------------- rules, in-process

    private static T Find<T>(string name) where T : TemplateBase
    {
        // Looks up a template by name in the current in-process build.
        return TemplateRoot.Instance.FindTemplate<T>(name);
    }

    [Fact]
    public void AdLimiter_RefusesAfterItsCount_UntilTheWaitHasPassed()
    {
        // Allows 3 rewarded shows, then waits 5 minutes.
        var limiter = new AdsShowController(3, TimeSpan.FromMinutes(5));
        limiter.ShowRewarded();
        limiter.ShowRewarded();
        // After 2 of the 3 shows, showing is still allowed.
        Assert.True(limiter.IsEnableShow);
        limiter.ShowRewarded();
        Assert.False(limiter.IsEnableShow);
        // The 5-minute wait has not passed, so the timer check refuses.
        Capture(() => Assert.False(limiter.CheckTimer()));

        // With a zero wait, one show uses up the count, but the next check passes.
        var shortWait = new AdsShowController(1, TimeSpan.Zero);
        shortWait.ShowRewarded();
        // Lets the clock move past the moment of the show.
        Thread.Sleep(20);
        Capture(() => Assert.True(shortWait.CheckTimer()));
        // A passing timer check re-enables showing.
        Assert.True(shortWait.IsEnableShow);

        // A count of 0 never closes: five shows leave showing allowed.
        var unlimited = new AdsShowController(0, TimeSpan.FromMinutes(5));
        for (int i = 0; i < 5; i++)
            unlimited.ShowRewarded();
        Assert.True(unlimited.IsEnableShow);
    }

    [Fact]
    public void CanBuy_PriceAndDependenciesDecide_PriceIgnoredForInAppItems()
    {
        // Crowns 5, Best 50, Mode hard. Item costs 10 crowns and depends on Best 100 and Mode
        // hard; InApp has a googleSKU and the same price.
        Build("<Ut.Parameter name='Crowns' value='5'/><Ut.Parameter name='Best' value='50'/><Ut.Parameter name='Mode' value='hard'/>" +
              "<Ui.Market.Tab.Item name='Item'>" +
              "<Ui.Market.Tab.Item.Price name='Item.Price' parameter='Crowns' value='10'/>" +
              "<Ui.Market.Tab.Item.Dependency name='Item.Best' parameter='Best' value='100'/>" +
              "<Ui.Market.Tab.Item.Dependency name='Item.Mode' parameter='Mode' value='hard'/></Ui.Market.Tab.Item>" +
              "<Ui.Market.Tab.Item name='InApp' googleSKU='sku'><Ui.Market.Tab.Item.Price name='InApp.Price' parameter='Crowns' value='10'/></Ui.Market.Tab.Item>");
        var item = Find<TemplateUiMarketTabItem>("Item");
        // 5 crowns < 10, and Best 50 < 100.
        Assert.False(item.CanBuy());
        // The in-app item is buyable with only 5 crowns: its price is not checked.
        Assert.True(Find<TemplateUiMarketTabItem>("InApp").CanBuy());
        Execute("Ut.Parameter.Set('Best',100)");
        // Best 100 now meets its dependency, but 5 crowns still fall short.
        Assert.False(item.CanBuy());
        Execute("Ut.Parameter.Set('Crowns',10)");
        // 10 crowns equal the price, and every dependency holds.
        Assert.True(item.CanBuy());
        Execute("Ut.Parameter.Set('Mode','easy')");
        // Mode easy no longer matches hard.
        Assert.False(item.CanBuy());
    }

    [Fact]
    public void Leaderboard_WithOnlyItsTagIds_PostsAndShowsThem()
    {
        // The leaderboard carries only its playmarket and gamecenter ids.
        Build("<Market name='Market'/><Market.Leaderboard name='Board' playmarket='board.tag' gamecenter='board.tag'/>" +
              "<Market.Achievements name='Achievements'/>");
        var output = Execute("Market.Score(7);Market.Save()") + Capture(() => Find<TemplateMarketLeaderboard>("Board").Show());
        // The first field is empty, then the two ids and the score 7.
        Assert.Contains("TemplateMarketLeaderboard.Save: ,board.tag,board.tag,7", output);
        Assert.Contains("TemplateMarketLeaderboard.Show: board.tag,board.tag", output);
    }

    private static string RateDate(DateTime day, string product = "comtestrate")
    {
        // Builds the JSON pairs for the stored year, month and day, each a string with the s: tag,
        // such as "Storage.comtestrate.rate.update.year":"s:" followed by the year.
        return "\"Storage." + product + ".rate.update.year\":\"s:" + day.Year + "\",\"Storage." + product + ".rate.update.month\":\"s:" + day.Month +
               "\",\"Storage." + product + ".rate.update.day\":\"s:" + day.Day + "\"";
    }

    /// <summary>A data folder whose PlayerPrefs hold the day of the last rate prompt.</summary>
    private static string RatedOn(DateTime day, string product = "comtestrate")
    {
        var dir = NewDataDir();
        // Wrapped in braces, the three pairs are the whole PlayerPrefs.json.
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{" + RateDate(day, product) + "}");
        return dir;
    }

    [Fact]
    public void Rate_FiresOncePerSpan_FromTheStoredDay()
    {
        // Span one day; each prompt raises Prompts by one through onrate.
        const string markup = "<Ut.Storage name='S' type='Prefs'/><Ut.Identity name='Id' productid='com.test.rate'/>" +
                              "<Ut.Parameter name='Prompts' value='0'/><Rate name='R' storage='S' span='1.00:00:00' onrate='Ut.Math(Prompts++)'/>";
        // The stored day is two days old, past the span.
        Build(markup, RatedOn(DateTime.Now.AddDays(-2)));
        Capture(() => Frames(160));
        // The first 160 frames prompt exactly once.
        Assert.Equal(1, Find<TemplateUtParameter>("Prompts").ValueAsInteger);
        // The prompt rewrites the stored day to today.
        Assert.Contains(RateDate(DateTime.Now), File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
        Capture(() => Frames(7600));
        // 7600 more frames bring no second prompt, since the span now counts from today.
        Assert.Equal(1, Find<TemplateUtParameter>("Prompts").ValueAsInteger);

        Build(markup, RatedOn(DateTime.Now));
        Capture(() => Frames(160));
        // Stored as today, the span has not passed, and nothing fires.
        Assert.Equal(0, Find<TemplateUtParameter>("Prompts").ValueAsInteger);
    }

    [Fact]
    public void InShare_ReplacesParametersInTheText()
    {
        Build("<Ut.Parameter name='Score' value='7'/><In.Share name='Share' androidtitle='Title' text='Default text'/>");
        const string call = "AndroidJavaObject.CallStatic com.ari.tool.UnityAndroidTool.share(Title, , ";
        // Without arguments, the markup's default text is shared.
        Assert.Contains(call + "Default text)", Execute("In.Share()"));
        // PARAMETER0 takes the first extra argument, here Score's 7.
        Assert.Contains(call + "Got 7)", Execute("In.Share('Got PARAMETER0',Score)"));
        // PARAMETER1 takes the second, the literal 3.
        Assert.Contains(call + "Got 7 and 3)", Execute("In.Share('Got PARAMETER0 and PARAMETER1',Score,3)"));
        // With a tag first, the text opens with a sentence naming the score (7, the first
        // parameter) and the tag, then the second argument follows with PARAMETER1 set to 2.
        Assert.Contains(call + "I scored 7 in #game. Can you do better? Beat 2)", Execute("In.Share('#game','Beat PARAMETER1',Score,2)"));
    }

    [Fact]
    public void InAnalytics_Prefix_SendsEachEventTwice_ZeroMeansNone()
    {
        Build("<Ut.Parameter name='Prefix' value='v2'/><In.Analytics name='A' prefix='Prefix'/>");
        var output = Execute("In.Analytics.Log('start')");
        Assert.Contains("Analytics.CustomEvent start {value=1}", output);
        // Prefix v2 sends each event a second time under the name v2_start.
        Assert.Contains("Analytics.CustomEvent v2_start {value=1}", output);

        Build("<Ut.Parameter name='Prefix' value='0'/><In.Analytics name='A' prefix='Prefix'/>");
        output = Execute("In.Analytics.Log('start',3)");
        // With a number, the event carries count=3 in place of value=1.
        Assert.Contains("Analytics.CustomEvent start {count=3}", output);
        // A prefix of 0 adds no prefixed copy.
        Assert.DoesNotContain("_start", output);
    }

    [Fact]
    public void InAnalytics_Transaction_KeepsTheAmountsFraction()
    {
        Build("<In.Analytics name='A' analytics='unity'/>");
        // The amount 0.99 reaches the log unrounded.
        Assert.Contains("Analytics.Transaction noads 0.99 USD", Execute("In.Analytics.Transaction('noads',0.99,'USD')"));
    }

    [Fact]
    public void Market_RaisesThePurchaseEvents_FromTheBillingAnswer()
    {
        // The field's buy id is noads; onbought sets Owned.
        Build("<Ut.Parameter name='Owned' value='false'/><Market name='M' playmarket='app' gamecenter='app'>" +
              "<Ut.Field name='NoAds' playmarket='noads' gamecenter='noads.gc' onbought=\"Ut.Parameter.Set('Owned',true)\"/></Market>");
        var market = Find<TemplateMarket>("M");
        string bought = null;
        int failed = 0;
        market.OnPurchaseSuccess += (sender, e) => bought = e.ItemId;
        market.OnPurchaseFailed += (sender, e) => failed++;

        // The first Buy comes back unpaid: one failure and no success, and onbought does not run.
        Assert.Contains("Billing.Purchase noads: unpaid", Capture(() => market.Buy("NoAds")));
        Assert.Equal(1, failed);
        Assert.Null(bought);
        Assert.False(Find<TemplateUtParameter>("Owned").ValueAsBoolean);

        // Paid billing is switched back off in finally, so later tests meet unpaid billing again
        // even if Buy throws.
        Billing.SetPaidForTest(true);
        try
        {
            Capture(() => market.Buy("NoAds"));
        }
        finally
        {
            Billing.SetPaidForTest(false);
        }
        // The success event carries the billing id noads, not the field's name NoAds.
        Assert.Equal("noads", bought);
        // The failure count stays at 1 from the first attempt.
        Assert.Equal(1, failed);
        // On success, onbought has run and Owned is true.
        Assert.True(Find<TemplateUtParameter>("Owned").ValueAsBoolean);
    }
}
