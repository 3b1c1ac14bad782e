/*
 * Runs the player as a separate process against a LocalServer on loopback to check several network
 * jobs: the connection probe and its time-out, REST and image downloads, the more-games feed with
 * its week-long cache, opening URLs, additive scene loading and the cloud store. Each test fills
 * the server's Pages, often with a body built by Feed, and runs a command script through Run with
 * --net and the server's Base. It then checks what the player printed, the screens cut out by
 * Screens, the paths the server recorded in arrival order, and the PlayerPrefs or app42 files left
 * in the data folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;
using static PlayerProcess;

/// <summary>
/// Network and cloud jobs, played through the player. The player's --net option points
/// every address the code names at a LocalServer: the connection probes ask BASE/probe, the
/// more-games feed BASE/MoreGames/ver + version. The cloud store lives in the data folder (app42/).
/// </summary>
public class NetworkTests
{
    /// <summary>
    /// Prefix for the scripts that start on the services panel: 10 frames, a click on
    /// Menu.Main.Services, then 2 more frames before the test's own commands.
    /// </summary>
    private const string OpenServices = "frames 10\nclick Menu.Main.Services\nframes 2\n";

    private static string Feed(int version, params (string id, string name, string image)[] games)
    {
        return JsonSerializer.Serialize(new Dictionary<string, object>
        {
            ["Version"] = version.ToString(),
            ["Collection"] = games.Select(g => new Dictionary<string, string>
            {
                ["GameId"] = g.id, ["GameName"] = g.name, ["GameUrl"] = "market://details?id=" + g.id, ["ImageUrl"] = g.image,
            }).ToList(),
        });
    }

    [Fact]
    public void InternetCheckSucceedsAgainstTheLocalServer()
    {
        using var server = new LocalServer();
        // Without this page the server would answer the probe with 404.
        server.Pages["/probe"] = "ok";
        // The 150 frames after the click leave time for the probe reply and the user call that
        // follows it.
        string output = Run(OpenServices + "click Services.Cloud.Load\nframes 150\nquit\n", null, "--net", server.Base);
        Assert.Contains("/probe", server.Requests);
        // Online, the cloud load goes on to the user service.
        Assert.Contains("[Log] App42 GetUser 11111", output);
    }

    [Fact]
    public void InternetCheckFailsAfterFiveSecondsWhenTheAddressDoesNotAnswer()
    {
        // With Hold set, the server records the probe but never replies, so the check can only end
        // by its own time-out.
        using var server = new LocalServer { Hold = true };
        // The key is used as the game writes it, trailing dot included; 50 is the local best the
        // offline path should fall back to.
        string data = DataWithPrefs(("LocalyUserSaver.Score.", "50"));
        // The screens at 4.9 s and 5.1 s after the click bracket the five-second limit. Back then
        // returns to the main menu for the third screen.
        string output = Run(OpenServices + "click Services.Cloud.Load\nwait 4.9\nscreen\nwait 0.2\nscreen\nclick Services.Back\nframes 2\nscreen\nquit\n",
            data, "--net", server.Base);
        Assert.Contains("/probe", server.Requests);
        var screens = Screens(output);
        Assert.Contains("dialog Dialog.Load\n", screens[0]);
        // The 5-second time-out reports offline: the load dialog closes, the local best is used.
        Assert.DoesNotContain("dialog Dialog.Load\n", screens[1]);
        Assert.Contains("text Menu.Main.Best: 50", screens[2]);
        // With no probe answer, the user service is never asked.
        Assert.DoesNotContain("App42 GetUser", output);

        // A check asked again three seconds later has its own five seconds.
        screens = Screens(Run(OpenServices + "click Services.Cloud.Load\nwait 3\nclick Services.Cloud.Load\nwait 2.5\nscreen\nwait 3\nscreen\nquit\n",
            DataWithPrefs(("LocalyUserSaver.Score.", "50")), "--net", server.Base));
        // The second click comes at 3 s. At 5.5 s the first deadline has passed but only 2.5 s of
        // the second have run, so the dialog still shows. At 8.5 s, 5.5 s after the second click,
        // it has closed.
        Assert.Contains("dialog Dialog.Load\n", screens[0]);
        Assert.DoesNotContain("dialog Dialog.Load\n", screens[1]);
    }

    [Fact]
    public void RestRequestAndImageDownloadReachTheLocalServer()
    {
        using var server = new LocalServer();
        // A fresh data folder has no cached version, so the feed is asked as ver0. The image URL
        // points back at this server.
        server.Pages["/MoreGames/ver0"] = Feed(2, ("a", "Alpha", server.Base + "img/a.png"));
        server.Pages["/img/a.png"] = "IMAGE-A";
        // No clicks are made: the feed and its image are fetched during the first 150 frames on
        // their own.
        string output = Run("frames 150\nquit\n", null, "--net", server.Base);
        // Comparing whole arrays also checks the order: the image is read only after the feed that
        // names it.
        Assert.Equal(new[] { "/MoreGames/ver0", "/img/a.png" }, server.Requests.ToArray());
        // The response text reached the request's callback, the image body the download's.
        Assert.Contains("[Log] json = {\"Version\":\"2\"", output);
        Assert.Contains("[Log] IMAGE-A", output);
    }

    [Fact]
    public void MoreGamesFeedIsCachedShownBrowsedAndOpened()
    {
        using var server = new LocalServer();
        // Only a.png is served, so b.png and c.png get 404.
        server.Pages["/MoreGames/ver0"] = Feed(2, ("a", "Alpha", server.Base + "img/a.png"), ("b", "Beta", server.Base + "img/b.png"), ("c", "Gamma", server.Base + "img/c.png"));
        server.Pages["/img/a.png"] = "IMAGE-A";
        string data = NewDataDir();
        // The cache is empty, so the feed is fetched. The second screen shows Alpha and the third
        // Beta (see below), and the image click then opens Beta's GameUrl.
        string output = Run("frames 100\nclick Menu.Main.MoreGames\nframes 50\nscreen\nclick Menu.MoreGames.next\nscreen\n" +
            "click Menu.MoreGames.previous\nclick Menu.MoreGames.previous\nscreen\nclick Menu.MoreGames.image\nframes 2\nquit\n", data, "--net", server.Base);
        var screens = Screens(output);
        // The panel opens on Gamma, the last game. Next wraps to Alpha, and two steps back from
        // Alpha pass Gamma to Beta, so browsing wraps both ways.
        Assert.Contains("text Menu.MoreGames.text: Gamma", screens[0]);
        Assert.Contains("text Menu.MoreGames.text: Alpha", screens[1]);
        Assert.Contains("text Menu.MoreGames.text: Beta", screens[2]);
        // An image read shows; one that failed (not served) shows none.
        Assert.Contains("rawimage Menu.MoreGames.image texture=" + server.Base + "img/a.png", screens[1]);
        // Gamma's image was never served, so its texture stays none.
        Assert.Contains("rawimage Menu.MoreGames.image texture=none", screens[0]);
        Assert.Contains("[Log] Application.OpenURL market://details?id=b", output);
        // The cached reply and its save date are stored in PlayerPrefs for the week-long check in
        // the next test.
        Assert.Contains("\"GameName\":\"Gamma\"", Prefs(data)["version.last.json"]);
        Assert.True(Prefs(data).ContainsKey("version.last.save.date"));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(8, true)]
    public void MoreGamesCacheIsKeptForAWeekThenRefreshed(int daysOld, bool refreshed)
    {
        using var server = new LocalServer();
        // The cache below holds version 3, so a refresh asks ver3, and the reply carries version
        // 4.
        server.Pages["/MoreGames/ver3"] = Feed(4, ("new", "Fresh", server.Base + "img/new.png"));
        string data = DataWithPrefs(("version.last.json", Feed(3, ("old", "Cached", server.Base + "img/old.png"))),
            // Written as the game writes it: DateTime.Now.ToString() in the same culture.
            ("version.last.save.date", DateTime.Now.AddDays(-daysOld).ToString()));
        string output = Run("frames 100\nclick Menu.Main.MoreGames\nframes 50\nscreen\nquit\n", data, "--net", server.Base);
        // An 8-day-old cache is past the week and asks the server. A 1-day-old one asks nothing.
        Assert.Equal(refreshed, server.Requests.Contains("/MoreGames/ver3"));
        var cached = Prefs(data)["version.last.json"];
        if (refreshed)
        {
            // The reply is merged into the cached list and the week starts again.
            Assert.Contains("\"Version\":\"4\"", cached);
            // The old entry survives in the cache next to the new one.
            Assert.Contains("Cached", cached);
            Assert.Contains("text Menu.MoreGames.text: Fresh", Screens(output).Last());
            // The stored date is parsed in the same culture it was written in, and must be within
            // the last hour.
            Assert.True(DateTime.Now - DateTime.Parse(Prefs(data)["version.last.save.date"]) < TimeSpan.FromHours(1));
        }
        else
        {
            // The log line printed when the cache is still fresh. The text, double space included,
            // must match exactly.
            Assert.Contains("[Log]  Wait = ", output);
            Assert.Contains("\"Version\":\"3\"", cached);
            Assert.Contains("text Menu.MoreGames.text: Cached", Screens(output).Last());
        }
    }

    [Fact]
    public void BrowserShowOpensTheUtUrlOrTheRawUrl()
    {
        // Runs with no server and no --net; the three OpenURL lines are checked only in the log.
        string output = Run(OpenServices + "click Services.Browser\nquit\n");
        Assert.Contains("[Log] Application.OpenURL market://details?id=com.example.game", output);
        Assert.Contains("[Log] Application.OpenURL http://127.0.0.1/feedback", output);
        Assert.Contains("[Log] Application.OpenURL http://127.0.0.1/raw", output);
    }

    [Fact]
    public void UtLoadLoadsTheSceneAdditively()
    {
        string output = Run(OpenServices + "click Services.Load\nframes 5\nquit\n");
        Assert.Contains("[Log] Application.LoadLevelAdditive Level2", output);
    }

    [Fact]
    public void CloudSaveCreatesTheUserStoresTheBestAndReadsItBackOnAnotherRun()
    {
        using var server = new LocalServer();
        server.Pages["/probe"] = "ok";
        // The local best of 120 is the score the cloud should end up holding.
        string first = DataWithPrefs(("Storage.Parameter.Gameplay.BestScore", "120"));
        // Load comes first, then Save. Afterwards users.json holds user 11111, and the mode file
        // holds the score 120.
        Run(OpenServices + "click Services.Cloud.Load\nframes 100\nclick Services.Cloud.Save\nframes 100\nquit\n", first, "--net", server.Base);
        Assert.Contains("\"userName\": \"11111\"", File.ReadAllText(Path.Combine(first, "app42", "users.json")));
        Assert.Contains("\"score\": 120", File.ReadAllText(Path.Combine(first, "app42", "test", "Nomal mode.json")));

        // Another device (fresh PlayerPrefs), the same cloud.
        string second = NewDataDir();
        // Only the app42 folder is copied, so the second run starts with no local best.
        CopyCloud(first, second);
        string output = Run(OpenServices + "click Services.Cloud.Load\nframes 100\nclick Services.Back\nframes 2\nscreen\nquit\n", second, "--net", server.Base);
        // The best shown on the main menu can only have come from the cloud copy.
        Assert.Contains("text Menu.Main.Best: 120", Screens(output).Last());
    }

    [Theory]
    [InlineData(120, 120)]
    [InlineData(30, 50)]
    public void CloudLoadKeepsTheBetterOfTheLocalAndTheStoredScore(int stored, int best)
    {
        using var server = new LocalServer();
        server.Pages["/probe"] = "ok";
        // The local best is 50 both in the gameplay parameter and in the saver key.
        string data = DataWithPrefs(("Storage.Parameter.Gameplay.BestScore", "50"), ("LocalyUserSaver.Score.", "50"));
        Directory.CreateDirectory(Path.Combine(data, "app42", "test"));
        // Seeds the cloud with user 11111 and one stored score in the same JSON shape the save
        // test reads back.
        File.WriteAllText(Path.Combine(data, "app42", "users.json"), "[{\"userName\":\"11111\",\"email\":\"11111@player.example\"}]");
        File.WriteAllText(Path.Combine(data, "app42", "test", "Nomal mode.json"),
            "[{\"docId\":\"1\",\"jsonDoc\":{\"name\":\"11111\",\"score\":" + stored + "}}]");
        string output = Run(OpenServices + "click Services.Cloud.Load\nframes 100\nclick Services.Back\nframes 2\nscreen\nquit\n", data, "--net", server.Base);
        // A "\n" is added to both sides so that "Best: 50" can't match a longer number such as
        // 500. With stored 120 against local 50, 120 wins; with stored 30, the local 50 stays.
        Assert.Contains("text Menu.Main.Best: " + best + "\n", Screens(output).Last() + "\n");
        // The better score is also written back to the local saver key.
        Assert.Equal(best.ToString(), Prefs(data)["LocalyUserSaver.Score."]);
    }

    private static void CopyCloud(string from, string to)
    {
        // Takes every file under app42, subfolders included.
        foreach (var file in Directory.GetFiles(Path.Combine(from, "app42"), "*", SearchOption.AllDirectories))
        {
            // The path relative to the data root keeps its app42 prefix, so the tree is rebuilt
            // under the target.
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            // File.Copy does not create folders, so each target folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}

/// <summary>
/// A small HTTP server on 127.0.0.1 and a free port for one test: answers the paths in Pages (404
/// otherwise), or with Hold never answers; records each path asked. Disposing it stops it.
/// </summary>
public sealed class LocalServer : IDisposable
{
    /// <summary>
    /// Serves every request on one background loop until Dispose closes it.
    /// </summary>
    private readonly HttpListener mListener = new HttpListener();
    /// <summary>
    /// A queue, so Requests keeps arrival order while the loop adds to it from another thread.
    /// </summary>
    private readonly ConcurrentQueue<string> mRequests = new ConcurrentQueue<string>();

    /// <summary>
    /// Keyed by the URL's absolute path with its leading slash, such as "/probe"; a query string is
    /// not part of the key.
    /// </summary>
    public readonly ConcurrentDictionary<string, string> Pages = new ConcurrentDictionary<string, string>();
    /// <summary>
    /// Read on each request, so it is set before the player connects.
    /// </summary>
    public bool Hold;
    public string Base { get; }

    public LocalServer()
    {
        // Port 0 lets the system pick a free port. Its number is read, then the socket is stopped
        // so HttpListener can take the port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Base = "http://127.0.0.1:" + port + "/";
        // HttpListener prefixes must end in "/", which Base does.
        mListener.Prefixes.Add(Base);
        mListener.Start();
        // The serve loop is started and not awaited; the constructor returns at once.
        Task.Run(Serve);
    }

    /// <summary>
    /// A snapshot copy, safe to enumerate while requests keep arriving.
    /// </summary>
    public string[] Requests => mRequests.ToArray();

    private async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            // GetContextAsync throws once Dispose has closed the listener, and that ends the loop.
            try { context = await mListener.GetContextAsync(); }
            catch (Exception) { return; }
            // Recorded before the Hold check, so held requests are counted too.
            mRequests.Enqueue(context.Request.Url.AbsolutePath);
            // The context is left open with no reply, so the client waits until its own time-out.
            if (Hold)
                continue;
            bool found = Pages.TryGetValue(context.Request.Url.AbsolutePath, out string body);
            context.Response.StatusCode = found ? 200 : 404;
            // A 404 sends an empty body.
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            // Write failures, such as a client that has gone, are ignored so the loop keeps
            // serving.
            try { context.Response.OutputStream.Write(bytes, 0, bytes.Length); context.Response.Close(); }
            catch (Exception) { }
        }
    }

    public void Dispose()
    {
        // Closing the listener ends Serve through the exception caught above.
        mListener.Close();
    }
}
