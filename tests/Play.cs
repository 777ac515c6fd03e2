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

    public void Dispose()
    {
        if (Directory.Exists(PrefsDir)) Directory.Delete(PrefsDir, true);
    }
}
