// Stand-in for Unity's Time, Input/Touch, Debug, Application, SystemLanguage, PlayerPrefs, JsonUtility and the
// script attributes. Time is driven by EngineLoop.Step; touches come from the start (EngineLoop.SetTouches);
// logs go to standard output, one line each; PlayerPrefs live in a JSON file under GAME_PREFS_DIR.
// Leaves out mouse/keyboard input, debug drawing (DrawRay draws nothing) and platform services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception e) => Write("Exception", e);
        public static void DrawRay(Vector3 start, Vector3 dir) { }

        static void Write(string kind, object message) =>
            Console.WriteLine("[" + kind + "] " + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", " | "));
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    public static class Application
    {
        /// <summary>
        /// This is a fixed string here, while Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version => "1.0";

        /// <summary>The GAME_PREFS_DIR folder (default: "prefs" under the current directory).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "prefs" : dir);
            }
        }

        /// <summary>From GAME_SYSTEM_LANGUAGE (a SystemLanguage name); English when unset or unknown.</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.json, written on every Set, Delete and Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = JsonSerializer.SerializeToElement(value);
            // Each Set writes the whole file at once, while Unity keeps changes in memory and
            // writes them on Save or when the application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(Data));
            File.Move(tmp, FilePath, true);
        }
    }

    /// <summary>Reads public fields (nested [Serializable] classes, lists, arrays) as Unity's JsonUtility does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
        };

        /// <summary>
        /// System.Text.Json fills public fields only and does not honour [NonSerialized]. Private
        /// [SerializeField] fields therefore stay unset and public [NonSerialized] fields are read,
        /// the reverse of Unity's JsonUtility in both cases.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
