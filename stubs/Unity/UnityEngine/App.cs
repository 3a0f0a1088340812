// Stand-in for Unity's application services: Time, Input (keys pressed by the host), Application (platform and
// reachability set by the host), Screen, Camera, Debug (stdout), PlayerPrefs (in memory, kept in a file by the host),
// WWW (a real GET), and GUI/Gizmos, which draw nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            unscaledTime += seconds;
        }
    }

    public enum KeyCode { None, A, D, Escape, Space, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        /// <summary>The host presses a key; GetKeyDown answers true for it in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isMobilePlatform;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        /// <summary>Set by Quit: the host ends its loop.</summary>
        public static bool quitRequested;
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
        /// <summary>
        /// Only prints the address, whereas Unity opens it in the browser or the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers that any code can change; in Unity both are read-only and report the real
        /// screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Takes the first MainCamera-tagged object with a Camera without checking that the
                // camera is enabled, whereas Unity's Camera.main returns only an enabled one.
                GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(o => o.GetComponent<Camera>() != null);
                return g?.GetComponent<Camera>();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>The host keeps the prefs in this file: loads it now, and Save writes it.</summary>
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
            }
        }
        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
        internal static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        internal static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        internal static float GetFloat(string key) =>
            values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        internal static void SetFloat(string key, float value) => values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        internal static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        internal static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public class WWW : IDisposable
    {
        readonly System.Threading.Tasks.Task<string> request;
        string failure;
        public WWW(string url)
        {
            request = new HttpClient().GetStringAsync(url).ContinueWith(t =>
            {
                if (t.IsFaulted) failure = t.Exception.GetBaseException().Message;
                return t.IsFaulted ? null : t.Result;
            });
        }
        public bool isDone => request.IsCompleted;
        public string error => isDone ? failure : null;
        public string text => isDone ? request.Result : null;
        public void Dispose() { }
    }

    public static class GUI
    {
        public static Color color;
        public static int depth;
        public static void DrawTexture(Rect r, Texture t) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}

namespace UnityEngine.UI
{
    /// <summary>Placeholder so that `using UnityEngine.UI;` resolves; the game's UI is NGUI.</summary>
    internal static class Namespace { }
}
