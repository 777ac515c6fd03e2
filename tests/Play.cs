using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start (host) as a user does: a fresh process, typed commands on standard input, and a
/// PlayerPrefs folder that a test may hand to a second run to see what was kept.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Env = new Dictionary<string, string> { ["GAME_SEED"] = "7" };

    /// <summary>A player who has been through the new-user guide, so its mask no longer covers the main screen.</summary>
    public static Play AfterGuide()
    {
        var play = new Play();
        play.Preset("{\"NewUserGuide\":0}");
        return play;
    }

    public string Run(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["GAME_PREFS_DIR"] = PrefsDir;
        foreach (var pair in Env) info.Environment[pair.Key] = pair.Value;
        using (var process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException("host did not finish");
            }
            return output.Result + error.Result;
        }
    }

    /// <summary>Saved progress written before a run, as an earlier session would have left it.</summary>
    public void Preset(string json)
    {
        Directory.CreateDirectory(PrefsDir);
        File.WriteAllText(Path.Combine(PrefsDir, "PlayerPrefs.json"), json);
    }

    public string Prefs()
    {
        return File.ReadAllText(Path.Combine(PrefsDir, "PlayerPrefs.json"));
    }

    /// <summary>Taps, each followed by the flight to the next cannon.</summary>
    public static string[] Taps(int count)
    {
        var commands = new List<string>();
        for (int i = 0; i < count; i++)
        {
            commands.Add("tap");
            commands.Add("wait 0.6");
        }
        return commands.ToArray();
    }

    public static string[] Join(params object[] parts)
    {
        var commands = new List<string>();
        foreach (var part in parts)
        {
            if (part is string one) commands.Add(one);
            else commands.AddRange((string[])part);
        }
        return commands.ToArray();
    }

    /// <summary>What the n-th `show` printed (1-based).</summary>
    public static string Show(string output, int n)
    {
        var block = output.Split("> show\n")[n];
        int end = block.IndexOf("\n> ");
        return end < 0 ? block : block.Substring(0, end);
    }

    public void Dispose()
    {
        if (Directory.Exists(PrefsDir)) Directory.Delete(PrefsDir, true);
    }
}
