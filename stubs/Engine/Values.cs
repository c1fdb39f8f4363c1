// Stand-in for Unity's value types, attributes, assets, logging, time, application paths and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Abs(float v) { return Math.Abs(v); }
        public static float Clamp01(float v) { return Math.Clamp(v, 0f, 1f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        /// <summary>
        /// NextDouble never reaches 1, so this never returns max, while Unity's float Range can
        /// also return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace passed to listeners is always empty here, while Unity passes the
            // trace text.
            Application.logMessageReceived?.Invoke(text, "", type);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// Here this is the same stepped value as time, while in Unity it is real time since start,
        /// apart from timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }

        internal static void Advance(float dt)
        {
            time += dt;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static LogCallback logMessageReceived;

        /// <summary>Setting APP_VERSION; default 1.0.0.</summary>
        public static string version { get { return Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0"; } }

        /// <summary>The Assets folder found by walking up from the working directory.</summary>
        public static string dataPath
        {
            get
            {
                for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "Assets"))) return Path.Combine(dir.FullName, "Assets");
                }
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }

        /// <summary>Setting PERSISTENT_DATA_PATH; default a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
                       Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SydaTia");
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>TextAsset from Resources/&lt;path&gt;.txt, GameObject from the view Resources/&lt;path&gt;.json,
        /// Sprite: a blank placeholder named after the path (the art is not shipped).</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            // This always gives a new blank Sprite, even for a path with no art, while Unity's
            // Resources.Load returns null for a missing asset.
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = path } as T;
            if (typeof(T) == typeof(TextAsset))
                return File.Exists(file + ".txt") ? new TextAsset { name = path, bytes = File.ReadAllBytes(file + ".txt") } as T : null;
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".json"))
            {
                var view = JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement;
                var sizes = new Dictionary<string, int>();
                if (view.TryGetProperty("sizes", out var s))
                    foreach (var p in s.EnumerateObject()) sizes[p.Name] = p.Value.GetInt32();
                var shared = new List<string>();
                if (view.TryGetProperty("shared", out var names))
                    foreach (var n in names.EnumerateArray()) shared.Add(n.GetString());
                return Views.Build(view.GetProperty("component").GetString(), sizes, shared) as T;
            }
            return null;
        }
    }

    /// <summary>Kept in one JSON file, prefs.json, under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, string> values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Every set writes prefs.json at once, while Unity keeps changes in memory until Save
            // or quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }
}
