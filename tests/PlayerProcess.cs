using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Starts the player (copied beside the tests) as its own process, so that each job starts from
/// fresh static state, types the commands on its standard input and gives back what it printed.
/// </summary>
public static class PlayerProcess
{
    public static string NewDataDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string commands, string dataDir = null, params string[] args)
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
        info.ArgumentList.Add(dataDir ?? NewDataDir());
        foreach (var arg in args) info.ArgumentList.Add(arg);
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("\r", ""));
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the player did not end");
        Assert.True(process.ExitCode == 0, "the player exited with " + process.ExitCode + "\n" + output.Result + error.Result);
        return output.Result;
    }
}
