// Stand-in for Unity's static services (Application, Debug, Time, Input, Screen, PlayerPrefs,
// Resources, JsonUtility) and its enums and attributes. Not Unity: console output, simulated time,
// input set by the host, preferences kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }
    public enum KeyCode { None, Escape, T }
    public enum SystemLanguage { English, Russian, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum TextureFormat { RGB24 }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class GUIStyle { }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>
        /// Always Android and always reachable over a local network, whatever the host, where Unity
        /// reports the real platform and connection.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address, where Unity opens it in a browser or matching app.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity gives true only in the editor and development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(message, LogType.Log, string.Empty); }
        public static void LogError(object message) { Write(message, LogType.Error, "ERROR: "); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogException(Exception e) { Write(e, LogType.Exception, "EXCEPTION: "); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static void Write(object message, LogType type, string prefix)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            // Listeners always get an empty stack trace, where Unity can pass the call stack.
            Application.RaiseLog(text, string.Empty, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>Mouse and keys for the coming frames, set by the host.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_released = new HashSet<KeyCode>();
        private static long s_releasedFrame = -1;

        private static bool s_mouseHeld;
        private static long s_pressedFrame = -1;

        /// <summary>Set by the host; a press that starts now is reported as down during the next frame.</summary>
        public static bool mouseHeld
        {
            get { return s_mouseHeld; }
            set { if (value && !s_mouseHeld) s_pressedFrame = Engine.Frame + 1; s_mouseHeld = value; }
        }
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Only button 0 is tracked and other buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && s_pressedFrame == Engine.Frame; }

        /// <summary>Releases a key: GetKeyUp reports it during the next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            if (s_releasedFrame != Engine.Frame + 1) s_released.Clear();
            s_releasedFrame = Engine.Frame + 1;
            s_released.Add(key);
        }

        public static bool GetKeyUp(KeyCode key) { return s_releasedFrame == Engine.Frame && s_released.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 420;
    }

    /// <summary>Values kept in memory and written to playerprefs.json in persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return s_values;
            }
        }

        private static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { Values[key] = "s:" + value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class ScriptableObject : Object { }

    /// <summary>Assets from the Resources folder beside the program: text files and JSON assets.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = typeof(ScriptableObject).IsAssignableFrom(typeof(T))
                ? (Object)JsonUtility.FromJson(File.ReadAllText(file), typeof(T))
                : typeof(T).IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllText(file)) : null;
            if (asset != null) asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }

    /// <summary>JSON of public fields; enums as names or numbers.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>
        /// Enum names are read as well as numbers, and Resources.Load passes ScriptableObject types
        /// in here, while Unity's JsonUtility.FromJson reads enums only as numbers and throws for
        /// ScriptableObject types.
        /// </summary>
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, s_options); }
    }
}
