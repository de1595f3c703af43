// Stand-in for Unity's runtime services on an Android phone: Time, Debug (written to the log),
// Application, Screen, SystemInfo, Input (fed by Player), Random, Resources (blank placeholder
// assets) and WWW (local files). Written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;

        // One frame: 1 / targetFrameRate seconds, times timeScale.
        internal static void Advance()
        {
            // deltaTime is a fixed step of timeScale over targetFrameRate, with 30 used when that
            // is not positive, so each frame is 1/30 s at 30 fps. In Unity, deltaTime measures the
            // real time since the last frame.
            deltaTime = timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            time += deltaTime;
        }
    }

    public static class Debug
    {
        internal static void Write(string line) { Engine.Log.Add(line); }

        public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }

        public static void LogWarning(object message) { Write("Warning: " + message); }

        public static void LogError(object message) { Write("Error: " + message); }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogException(Exception exception) { Write("Exception: " + exception); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown,
    }

    public static class Application
    {
        // The game's product name, set here in one place.
        private const string ProductName = "Hoodle";

        public static int targetFrameRate = 30;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string productName { get { return ProductName; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string name = culture.Name.ToLowerInvariant();
                if (name.StartsWith("zh"))
                    return name.Contains("hant") || name.EndsWith("-tw") || name.EndsWith("-hk") || name.EndsWith("-mo")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return Enum.TryParse(culture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.English;
            }
        }

        // StreamingAssets copied beside the built game.
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        // A writable folder; UNITY_PERSISTENT_DATA_PATH points it elsewhere (the tests use a temporary one).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ProductName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            UnityStandIn.Player.Quit();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here at 720 by 1280, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        private static string _id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_id == null)
                {
                    string machine = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + machine));
                    _id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _id;
            }
        }
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        internal static bool ButtonDown, Button, ButtonUp;
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && ButtonDown; }

        public static bool GetMouseButton(int button) { return button == 0 && Button; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && ButtonUp; }

        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }

        internal static void EndFrame()
        {
            ButtonDown = false;
            ButtonUp = false;
            KeysDown.Clear();
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

        public static float value { get { return (float)_random.NextDouble(); } }

    }

    // Blank assets: one per path, the same object each time.
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Assets = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load<GameObject>(path); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        private static Object Load(string path, Type type)
        {
            Type key = typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type;
            // Every path gives an asset, made blank on first use and cached per path and type,
            // unlike Unity, which returns null when nothing is found at the path. A Component type
            // is filed under a GameObject, and the component is taken from it.
            if (!Assets.TryGetValue((path, key), out Object asset))
            {
                string last = path.Split('/').LastOrDefault(p => p.Length > 0) ?? path;
                if (key == typeof(GameObject)) asset = new GameObject(last, true, false);
                else asset = (Object)Activator.CreateInstance(type, true);
                asset.name = last;
                Assets[(path, key)] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset;
        }

        /// <summary>
        /// This always returns an empty array, unlike Unity, which returns every asset of the type
        /// in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
    }

    public class WWW : IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public void Dispose() { }
    }
}
