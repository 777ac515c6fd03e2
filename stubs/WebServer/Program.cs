// Stand-in for the game's remote config server and the time server, on loopback only:
//   GET .../GameConfig               -> config.json kept beside this program (the VersionData
//                                        shape DownloadGameConfig parses, an entry for version 1.0)
//   GET /cgi-bin/gts/time5a.pr?a=1    -> "0=" + milliseconds since 1970 UTC (the game drops the
//                                        first two characters)
// Anything else: 404. Leaves out every other service of those servers, HTTPS and real hosts.
// Run: dotnet run --project stubs/WebServer -- 8085, then start the game with
// GAME_WEB_BASE=http://127.0.0.1:8085 so its requests come here.
using System;
using System.IO;
using System.Net;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("WebServer listening on http://127.0.0.1:" + port + "/");
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string path = context.Request.Url.AbsolutePath;
    string body = null;
    string type = "text/plain";
    if (path.EndsWith("/GameConfig"))
    {
        body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"));
        type = "application/json";
    }
    else if (path == "/cgi-bin/gts/time5a.pr")
    {
        body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
    context.Response.StatusCode = body == null ? 404 : 200;
    context.Response.ContentType = type + "; charset=utf-8";
    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    context.Response.Close();
}
