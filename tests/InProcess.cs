using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>The game inside the test process: a fresh PlayerPrefs folder and the data modules, made once.</summary>
public static class InProcess
{
    static bool ready;

    public static void Init()
    {
        if (ready) return;
        ready = true;
        string prefs = Path.Combine(Path.GetTempPath(), "game-inproc-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefs);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(prefs)) Directory.Delete(prefs, true); };
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        LanguageManager.SetNormalLanguage();
        DataModuleManger.getInstance.RegisterDataModule();
        PlayerInfo.getInstance.Init();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step();
    }

    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    public static FieldInfo Field(Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    public static Sprite Sprite(string name) => Resources.Load<Sprite>("Texture/Effect/" + name);
}
