/*
 * Hosts the game inside the test process. Init prepares the shared environment once. The helpers
 * step the engine, capture console output, reach private fields, stand up a short-lived loopback
 * HTTP server and load test sprites.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>The game inside the test process: a fresh PlayerPrefs folder and the data modules, made once.</summary>
public static class InProcess
{
    static bool ready;

    public static void Init()
    {
        // Runs once per process, so every test after the first shares the same prefs folder and
        // registered modules.
        if (ready) return;
        ready = true;
        // A unique temporary folder, set before the game setup below runs and removed when the
        // process exits.
        string prefs = Path.Combine(Path.GetTempPath(), "game-inproc-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefs);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(prefs)) Directory.Delete(prefs, true); };
        // Invariant culture keeps number formatting and parsing the same on every machine.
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

    /// <summary>Frames, with a pause for the network between them, until done holds (five seconds at most).</summary>
    public static void FramesUntil(Func<bool> done)
    {
        // Up to 500 rounds with a 10 ms sleep each, about five seconds plus frame time; it returns
        // early once done is true.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Frames(1);
            System.Threading.Thread.Sleep(10);
        }
    }

    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The old writer is restored in finally, so a failing assert inside action does not leave
        // output captured.
        try { action(); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    public static FieldInfo Field(Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>A loopback server that answers each request with the next body; GAME_WEB_BASE points the game at it.</summary>
    public static HttpListener Serve(params string[] bodies)
    {
        // Binding to port 0 picks a free port, which is then released for HttpListener to take.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string web = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        var server = new HttpListener();
        server.Prefixes.Add(web);
        server.Start();
        // Answers one request per body, in order, then stops answering.
        Task.Run(() =>
        {
            foreach (string body in bodies)
            {
                HttpListenerContext context = server.GetContext();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", web);
        return server;
    }

    public static Sprite Sprite(string name) => Resources.Load<Sprite>("Texture/Effect/" + name);
}
