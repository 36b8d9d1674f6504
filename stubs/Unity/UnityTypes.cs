// Stand-in for Unity's value types and services (Vector2/3, Color, Mathf, Random, Debug, Time, Input,
// Application, PlayerPrefs, Resources, assets, audio, JsonUtility, AndroidJavaClass). Not Unity: a plain
// replacement written from the game's calls. PlayerPrefs are kept in a JSON file; Resources are read from
// the repository's Resources/ folder; AndroidJavaClass calls a stand-in class of the same name if there is one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0}, {1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum KeyCode { None, Escape }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>Integer range: max is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>Float range: max is inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? "[log] " + text : "[" + type.ToString().ToLower() + "] " + text);
            Application.Raise(text, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
    }

    public static class Input
    {
        /// <summary>True during the frame after the host typed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// A fixed value, where Unity returns the version set in the project's Player Settings;
        /// productName below is fixed in the same way.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static string productName { get { return "WordGame"; } }

        internal static void Raise(string text, LogType type)
        {
            // The stack trace is always an empty string here, where Unity can pass the trace of
            // the logged message.
            if (logMessageReceived != null) logMessageReceived(text, "", type);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id for this machine, in the form Unity gives on devices.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();
            }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, unlike Unity's JsonUtility, which writes public and [SerializeField] fields and
        /// no properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true }); }
    }

    /// <summary>Kept in a JSON file (PlayerPrefs.file), saved on every change, so a second run remembers.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "WordGame", "prefs.json");

        public static string file
        {
            get { return _file; }
            set { _file = value; values = null; }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(_file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_file)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
            File.WriteAllText(_file, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static string root;

        /// <summary>The repository's Resources/ folder, found upward from the program or the working folder.</summary>
        public static string Root
        {
            get
            {
                if (root == null)
                    foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                        for (var dir = new DirectoryInfo(start); dir != null && root == null; dir = dir.Parent)
                            if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) root = Path.Combine(dir.FullName, "Resources");
                return root;
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Engine.prefabs.TryGetValue(path, out var prefab) ? (T)(Object)prefab : null;
            var dir = Path.Combine(Root, Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // Any T other than GameObject gets a TextAsset here, so asking for another asset type,
            // such as a Sprite or an AudioClip, throws an InvalidCastException when a file
            // matches, where Unity returns that asset.
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored and the sprite only takes the texture's name, where Unity
        /// builds the sprite from that area of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Width and height are read from a PNG header when there is one.</summary>
        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return false;
            // No pixels are decoded and only a PNG header gives a size: any other non-empty data,
            // a JPG included, returns true with the size unchanged, where Unity decodes the image
            // and returns false for data it cannot read.
            if (bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
            return true;
        }
    }

    public class AudioClip : Object { }

    public class Animator : Behaviour { }

    /// <summary>Plays nothing: a played clip is logged.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying && !mute) Debug.Log("[audio] play " + clip.name);
        }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Stand-in for the Java bridge: a call to a class that has a stand-in here (found by its full name) goes to
    /// that class's static method; any other call is only printed.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        /// <summary>No Java reference is held here, so there is nothing to release.</summary>
        public void Dispose() { }

        public void CallStatic(string methodName, params object[] args)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            var method = type == null ? null : type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null)
            {
                Debug.Log(string.Format("[android] {0}.{1}({2})", className, methodName, string.Join(", ", args)));
                return;
            }
            method.Invoke(null, args);
        }
    }
}
