// Stand-in for Unity's platform classes: Time, PlayerPrefs, Debug, Application, Screen, Camera,
// Handheld and Physics. PlayerPrefs live in memory; a host may keep them in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>Keeps the values in this file from now on, reading what it already holds.</summary>
        public static void KeepIn(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            string v;
            return values.TryGetValue(key, out v) && int.TryParse(v, out var i) ? i : 0;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static string GetString(string key)
        {
            string v;
            return values.TryGetValue(key, out v) ? v : string.Empty;
        }

        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values.Clear();
            if (file != null) File.Delete(file);
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the scene was loaded, for the host and the tests.</summary>
        public static readonly List<string> lines = new List<string>();

        static void Write(string line)
        {
            lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        /// <summary>Pauses the host, as the editor's pause button would.</summary>
        public static void Break()
        {
            Player.paused = true;
            Write("Debug.Break: paused");
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// A fixed value, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable sizes, unlike Unity's read-only values taken from the actual display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    /// <summary>The activity indicator is an on/off state the host shows.</summary>
    public static class Handheld
    {
        public static bool indicatorOn { get; private set; }
        public static AndroidActivityIndicatorStyle indicatorStyle { get; private set; }

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { indicatorStyle = style; }
        /// <summary>
        /// Only records the flag, while Unity shows a spinner on the device.
        /// </summary>
        public static void StartActivityIndicator() { indicatorOn = true; }
        public static void StopActivityIndicator() { indicatorOn = false; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }
}
