// Stand-in for the Unity engine (not the engine itself): time, input, screen, application and
// player prefs. The player sets the input; prefs live in a plain text file written on each set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double now, sinceLoad;
        public static float time => (float)now;
        public static float timeSinceLevelLoad { get => (float)sinceLoad; internal set => sinceLoad = value; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        internal static void Reset() { now = sinceLoad = 0; timeScale = 1; deltaTime = 0; }
        internal static void Advance(float dt) { now += dt; sinceLoad += dt; }
    }

    public enum KeyCode { None, Backspace, Escape, Space, Menu }
    public enum RuntimePlatform { Android }
    public enum ForceMode { Force, Impulse }
    public enum RigidbodyConstraints { None }

    public static class Input
    {
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string typed = "";
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }

        /// <summary>
        /// Only button 0 is reported here, unlike Unity, which also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out var v) ? v : 0;

        /// <summary>Holds or lets go of the touch; the point is in GUI pixels (y down from the top).</summary>
        public static void SetTouch(bool down, float x, float y)
        {
            held = down;
            mousePosition = new Vector3(x, Screen.height - y, 0);
        }
        public static void SetTouch(bool down) => held = down;
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void Type(string text) => typed += text;
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void EndFrame() { wasHeld = held; keys.Clear(); typed = ""; }
        internal static void Reset() { held = wasHeld = false; keys.Clear(); axes.Clear(); typed = ""; acceleration = Vector3.zero; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here, unlike Unity, which reports the real display or window.
        /// </summary>
        public static int width => 640;
        public static int height => 960;
    }

    public static class Application
    {
        /// <summary>
        /// Android is always reported, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, string value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }
    }
}

namespace UnityScript.Lang
{
    // Stand-in for the UnityScript runtime, which no registry serves: the scripts only import its namespace.
    public static class UnityBuiltins { }
}
