// Stand-in for the Unity engine (UnityEngine): Time, Input, Application, Debug, Screen, LayerMask, PlayerPrefs, GUI and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, while in Unity this is also 0.02 by default but scripts
        /// can assign it.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        F1 = 282, F2, F3
    }

    public static class Input
    {
        static Touch[] sTouches = new Touch[0];
        static KeyCode[] sKeysUp = new KeyCode[0];
        static int[] sMouse = new int[0];

        internal static void Set(Touch[] touches, KeyCode[] keysUp, int[] mouse)
        {
            sTouches = touches ?? new Touch[0];
            sKeysUp = keysUp ?? new KeyCode[0];
            sMouse = mouse ?? new int[0];
        }

        public static int touchCount { get { return sTouches.Length; } }
        public static Touch GetTouch(int index) { return sTouches[index]; }
        public static bool GetKeyUp(KeyCode key) { return Array.IndexOf(sKeysUp, key) >= 0; }
        public static bool GetMouseButton(int button) { return Array.IndexOf(sMouse, button) >= 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Read from ProjectSettings.txt beside the build, and empty when the key is absent, while
        /// Unity takes it from the player settings.
        /// </summary>
        public static string productName { get { return Settings.Get("productName") ?? ""; } }

        /// <summary>
        /// Unity picks a per-platform folder built from the company and product names; here an
        /// environment variable or, failing that, the local application data folder joined with
        /// productName decides the path.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Engine.QuitRequested = true; }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace ?? Environment.StackTrace, type);
        }
    }

    public static class Debug
    {
        static void Write(LogType type, string text, string stackTrace)
        {
            Console.Out.WriteLine("[" + type + "] " + text);
            Application.Log(text, stackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", null); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", null); }

        public static void LogException(Exception e)
        {
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }

        /// <summary>
        /// Draws nothing, while in Unity the line appears in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 size, while Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    // ProjectSettings.txt beside the build: key=value lines.
    static class Settings
    {
        static Dictionary<string, string> sValues;

        internal static string Get(string key)
        {
            if (sValues == null)
            {
                sValues = new Dictionary<string, string>();
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings.txt");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0)
                        {
                            sValues[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                        }
                    }
                }
            }
            string v;
            return sValues.TryGetValue(key, out v) ? v : null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] sBuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                return "";
            }
            return layer < 8 ? sBuiltIn[layer] : Settings.Get("layer." + layer) ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (layerName != "" && LayerToName(i) == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.txt, one "type key value" line (tab separated, escaped) per key.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> sValues = new Dictionary<string, object>();
        static string sFile;

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (file != sFile)
            {
                sFile = file;
                sValues = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3)
                        {
                            continue;
                        }
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        sValues[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                }
            }
            return sValues;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values())
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(sFile, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        // What GUI.Label drew in this frame's OnGUI pass (a host-side addition).
        public static List<string> Labels = new List<string>();

        /// <summary>
        /// Records only the text and ignores position and style, while Unity draws the label on
        /// screen.
        /// </summary>
        public static void Label(Rect position, string text) { Labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }

    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Starts the load within this call and returns an AsyncOperation with nothing to track,
        /// while Unity's offers progress, isDone and a completed event.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
