using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>A puck as the player's `screen` shows it.</summary>
public sealed record Puck(int Score, int X, int Y, string State, bool Phantom);

/// <summary>
/// Starts the player (copied beside the tests) as its own process, so that each job starts from
/// fresh static state, types the commands on its standard input and gives back what it printed;
/// reads its screens, and writes and reads the PlayerPrefs of its data folder.
/// </summary>
public static class PlayerProcess
{
    public static string NewDataDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    internal static Process Start(string dataDir, string[] args)
    {
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(dataDir);
        foreach (var arg in args) info.ArgumentList.Add(arg);
        return Process.Start(info);
    }

    public static string Run(string commands, string dataDir = null, params string[] args)
    {
        using var process = Start(dataDir ?? NewDataDir(), args);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("\r", ""));
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the player did not end");
        Assert.True(process.ExitCode == 0, "the player exited with " + process.ExitCode + "\n" + output.Result + error.Result);
        return output.Result;
    }

    /// <summary>What each `screen` printed, from its time up to its "end".</summary>
    public static string[] Screens(string output)
    {
        return output.Split("screen time=").Skip(1).Select(s => s.Substring(0, s.IndexOf("\nend", StringComparison.Ordinal))).ToArray();
    }

    /// <summary>What a screen shows for a text node.</summary>
    public static string Text(string screen, string node)
    {
        var match = Regex.Match(screen, "^  text " + Regex.Escape(node) + ": (.*)$", RegexOptions.Multiline);
        Assert.True(match.Success, node + " is not shown in\n" + screen);
        return match.Groups[1].Value;
    }

    public static List<Puck> Pucks(string screen)
    {
        int Int(Match m, int group) => int.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
        return Regex.Matches(screen, @"^puck score=(\d+) at (-?\d+),(-?\d+) state=(\w+) phantom=(\w+)", RegexOptions.Multiline)
            .Select(m => new Puck(Int(m, 1), Int(m, 2), Int(m, 3), m.Groups[4].Value, m.Groups[5].Value == "True")).ToList();
    }

    /// <summary>Touch the puck at screen (x, y), pull it to (toX, toY) and let go.</summary>
    public static string Flick(int x, int y, int toX, int toY)
    {
        return "touch " + x + " " + y + "\ndrag " + (x + toX) / 2 + " " + (y + toY) / 2 + "\ndrag " + toX + " " + toY + "\nrelease\n";
    }

    /// <summary>A new data folder whose PlayerPrefs hold these strings.</summary>
    public static string DataWithPrefs(params (string Key, string Value)[] strings)
    {
        return WritePrefs(NewDataDir(), strings);
    }

    public static string WritePrefs(string dataDir, IEnumerable<(string Key, string Value)> strings)
    {
        var prefs = new Dictionary<string, string>();
        foreach (var (key, value) in strings)
            prefs[key] = "s:" + value;
        File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs));
        return dataDir;
    }

    /// <summary>A data folder as SaveController.Saving leaves it, the tutorial seen, with these strings
    /// (saved boards, scores, a mode's clock or moves).</summary>
    public static string SavedGame(params (string Key, string Value)[] strings)
    {
        // Set after the first run; without it SaveController.Init drops the Normal-mode save.
        var saved = new[] { ("KEY_FIRST_GAME_SECOND_UPDATE", "Update_2"), ("Storage.Parameter.Gameplay.SecondGame", "True"), ("MassTime", Lib.SerializeToString(new float[0])) };
        return DataWithPrefs(saved.Concat(strings).ToArray());
    }

    /// <summary>A saved board (Parameter.Gameplay.SavePucks*): score and world x, y per puck, at rest.
    /// The screen shows world (x, y) at pixel (640 + 48x, 360 + 48y).</summary>
    public static string SavedPucks(params (int Score, float X, float Y)[] pucks)
    {
        return Lib.SerializeToString(pucks.Select(p => new PuckInfoForSave(p.Score, new Vector2(p.X, p.Y), Vector2.zero)).ToList());
    }

    /// <summary>The PlayerPrefs a run left, without their type tags.</summary>
    public static Dictionary<string, string> Prefs(string dataDir)
    {
        var raw = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")));
        return raw.ToDictionary(p => p.Key, p => p.Value.Substring(2));
    }
}

/// <summary>A player run typed into while it goes, so that each command can follow what the last
/// screen showed.</summary>
public class PlayerSession : IDisposable
{
    private readonly Process mProcess;
    private readonly string mDataDir;
    /// <summary>What the player printed outside the screens read.</summary>
    public readonly StringBuilder Log = new StringBuilder();

    public PlayerSession(string dataDir = null, params string[] args)
    {
        mDataDir = dataDir ?? PlayerProcess.NewDataDir();
        mProcess = PlayerProcess.Start(mDataDir, args);
        mProcess.ErrorDataReceived += (s, e) => { };
        mProcess.BeginErrorReadLine();
    }

    public void Do(string commands)
    {
        mProcess.StandardInput.Write(commands.Replace("\r", "") + "\n");
        mProcess.StandardInput.Flush();
    }

    /// <summary>Types `screen` and reads up to its "end": the lines before it go to Log.</summary>
    public string Screen()
    {
        Do("screen");
        StringBuilder shot = null;
        string line;
        while ((line = mProcess.StandardOutput.ReadLine()) != null)
        {
            if (line.StartsWith("screen time=", StringComparison.Ordinal))
                shot = new StringBuilder();
            if (shot == null)
            {
                Log.AppendLine(line);
                continue;
            }
            shot.AppendLine(line);
            if (line == "end")
                return shot.ToString();
        }
        throw new InvalidOperationException("the player ended:\n" + Log);
    }

    public void Dispose()
    {
        try
        {
            Do("quit");
            mProcess.StandardInput.Close();
            Log.Append(mProcess.StandardOutput.ReadToEnd());
            if (!mProcess.WaitForExit(30000))
                mProcess.Kill();
        }
        finally
        {
            mProcess.Dispose();
            try { Directory.Delete(mDataDir, true); } catch (IOException) { }
        }
    }
}
