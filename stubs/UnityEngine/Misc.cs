// Stand-in for Unity's Application, Time, Input, PlayerPrefs, Debug, GUI and the serializer's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string persistentDataPath = ".";
        public static bool QuitRequested;
        public static event Action quitting;
        public static string loadedLevelName { get { return Engine.ActiveScene; } }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }

        /// <summary>
        /// Unlike Unity, this does not shut the player down. It only logs, sets QuitRequested and
        /// raises quitting at once.
        /// </summary>
        public static void Quit()
        {
            Engine.Log("Quit");
            QuitRequested = true;
            quitting?.Invoke();
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Unity Device";
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of one thirtieth of a second, where Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime = 1f / 30;
        public static float time;
        public static float timeScale = 1;
        public static int frameCount { get { return Engine.FrameCount; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Goes through Log, so errors are not set apart from ordinary messages as they are in
        /// Unity.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void LogException(Exception e) { Engine.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    // keys come from the device's commands, down for the one frame after the command
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
    }

    // kept in a file in the device's folder
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once, where Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }

        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    // labels are recorded for the device's screen
    public static class GUI
    {
        public static int depth;
        /// <summary>
        /// Ignores the position and draws nothing, only recording the text, unlike Unity's
        /// on-screen label.
        /// </summary>
        public static void Label(Rect position, string text) { Engine.GuiLabels.Add(text); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.LoadScene(name); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action a) { listeners.Add(a); }
        public void Invoke() { foreach (Action a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) { listeners.Add(a); }
        public void RemoveListener(Action<T> a) { listeners.Remove(a); }
        public void Invoke(T value) { foreach (Action<T> a in listeners.ToList()) a(value); }
    }
}
