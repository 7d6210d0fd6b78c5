// Stand-in for the engine's services: Time, Input, PlayerPrefs, Application, Debug, Random, scenes, resources,
// Social, ScreenCapture and the Android bridge (which records each object's class and the calls made on it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            deltaTime = step;
            time += step;
            // Real time moves only by the host's step, not by the clock as in Unity, so realtime
            // waits end after enough simulated steps however fast the frames run.
            realtimeSinceStartup += step;
            frameCount++;
        }

        internal static void Clear() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>State that the host sets for a frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld, mouseWasHeld;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked; any other button reads as never pressed.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }

        // The host's calls.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetMouse(bool held, Vector2 position) { mouseHeld = held; mousePosition = position; }
        public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseWasHeld = mouseHeld;
            touches = new Touch[0];
        }

        internal static void Clear()
        {
            EndFrame();
            mouseHeld = mouseWasHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string file;

        static Dictionary<string, int> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values == null || file != path)
            {
                file = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Every SetInt rewrites the file at once, whereas Unity writes prefs to disk on quit
            // or on PlayerPrefs.Save.
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish, Unknown }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RollingBall");
        /// <summary>
        /// A fixed false here; Unity gives true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "it": return SystemLanguage.Italian;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only logged; Unity would open the address in the browser or app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Host.Log("OpenURL: " + url); }
        public static void Quit()
        {
            Host.Log("Application.Quit");
            Host.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message?.ToString()); }
        public static void LogWarning(object message) { Host.Log("Warning: " + message); }
        public static void LogError(object message) { Host.Log("Error: " + message); }
    }

    public static class Random
    {
        /// <summary>
        /// Fixed seed 1, so every run draws the same points, whereas Unity seeds its generator
        /// differently each run.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadPrefab(path); }
    }

    /// <summary>Keeps the best score per leaderboard.</summary>
    public static class Social
    {
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : 0);
            Host.Log("Leaderboard " + board + ": reported " + score);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Host.Log("Leaderboard: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores.Select(p => p.Key + " best " + p.Value))));
        }
    }

    /// <summary>The renderer is not here: the capture is a blank placeholder PNG.</summary>
    public static class ScreenCapture
    {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        /// <summary>
        /// superSize is ignored and the file is written at once, while Unity takes the shot at the
        /// end of the frame.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), blankPng);
            Host.Log("Screenshot: " + filename);
        }
    }

    /// <summary>The device is not here: each object records its class and the calls made on it.</summary>
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string method, params object[] args)
        {
            calls.Add((method, args));
            if (method == "startActivity")
            {
                Host.Log("Android: startActivity " + args[0]);
                Host.LeaveApp();
            }
        }

        public T Call<T>(string method, params object[] args)
        {
            calls.Add((method, args));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default(T);
        }

        public void CallStatic(string method, params object[] args)
        {
            calls.Add((method, args));
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            AndroidJavaObject result = new AndroidJavaObject(className);
            result.calls.Add((method, args));
            return (T)(object)result;
        }

        public T GetStatic<T>(string field)
        {
            return typeof(T) == typeof(string) ? (T)(object)(className + "." + field) : (T)(object)new AndroidJavaObject(className + "." + field);
        }

        public override string ToString()
        {
            return className + "[" + string.Join("; ", calls.Select(c => c.method + "(" + string.Join(", ", c.args) + ")")) + "]";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
