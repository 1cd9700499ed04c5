// Stand-in for UnityEngine's Application, SystemInfo, Screen, Input, Time, Debug and PlayerPrefs (a JSON file in persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        private static string dataPath_;

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        // Set by the host (EngineHost.SetDataPath); otherwise a per-process folder under the temp directory.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath_ == null)
                {
                    dataPath_ = Path.Combine(Path.GetTempPath(), "unity-stub-" + Environment.ProcessId);
                    Directory.CreateDirectory(dataPath_);
                }
                return dataPath_;
            }
        }

        internal static void SetDataPath(string dir)
        {
            Directory.CreateDirectory(dir);
            dataPath_ = dir;
            PlayerPrefs.Load();
        }

        // From the current UI culture's two-letter code.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string code = culture.TwoLetterISOLanguageName;
                if (code == "zh")
                {
                    string n = culture.Name;
                    if (n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO"))
                    {
                        return SystemLanguage.ChineseTraditional;
                    }
                    return n.Contains("Hans") || n.EndsWith("CN") || n.EndsWith("SG") ? SystemLanguage.ChineseSimplified : SystemLanguage.Chinese;
                }
                if (code == "nb" || code == "nn" || code == "no")
                {
                    return SystemLanguage.Norwegian;
                }
                if (code == "hr" || code == "sr" || code == "bs")
                {
                    return SystemLanguage.SerboCroatian;
                }
                // The language's English name matches the enum ("ko-KR" -> "Korean (Korea)" -> Korean); others give Unknown.
                SystemLanguage lang;
                return Enum.TryParse(culture.EnglishName.Split(' ')[0], out lang) && lang < SystemLanguage.ChineseSimplified ? lang : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) => EngineHost.Print("OpenURL " + url);
        public static void Quit() => EngineHost.Print("Quit");
        public static void Quit(int exitCode) => EngineHost.Print("Quit " + exitCode);
    }

    public static class SystemInfo
    {
        public static string operatingSystem => "Android OS 10 / API-29";
        public static string deviceModel => "Stub Device";
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal static int width_ = 1080;
        internal static int height_ = 1920;

        public static int width => width_;
        public static int height => height_;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304, LeftControl = 306, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    // State set through EngineHost is taken at the start of the next frame.
    public static class Input
    {
        internal static readonly bool[] requestedButtons = new bool[3];
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] previousButtons = new bool[3];
        internal static Vector3 requestedMouse;
        private static Vector3 mouse;
        internal static HashSet<KeyCode> requestedKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && buttons[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && buttons[button] && !previousButtons[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && !buttons[button] && previousButtons[button];
        public static bool GetKey(KeyCode key) => frameKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => frameKeys.Contains(key);
        public static bool anyKeyDown => frameKeys.Count > 0 || GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);

        internal static void BeginFrame()
        {
            Array.Copy(buttons, previousButtons, 3);
            Array.Copy(requestedButtons, buttons, 3);
            mouse = requestedMouse;
            frameKeys = requestedKeys;
            requestedKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            Array.Clear(requestedButtons, 0, 3);
            Array.Clear(buttons, 0, 3);
            Array.Clear(previousButtons, 0, 3);
            requestedMouse = mouse = Vector3.zero;
            requestedKeys.Clear();
            frameKeys.Clear();
        }
    }

    // Driven by EngineHost frames, not the wall clock.
    public static class Time
    {
        public static float deltaTime => Runtime.deltaTime;
        public static float unscaledDeltaTime => Runtime.unscaledDeltaTime;
        public static float smoothDeltaTime => Runtime.deltaTime;
        public static float time => (float)Runtime.time;
        public static float unscaledTime => (float)Runtime.unscaledTime;
        public static float realtimeSinceStartup => (float)Runtime.unscaledTime;
        public static float timeSinceLevelLoad => (float)(Runtime.time - Runtime.levelLoadTime);
        public static int frameCount => Runtime.frameCount;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get => Runtime.timeScale; set => Runtime.timeScale = Math.Max(0f, value); }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    // Kept in PlayerPrefs.json in persistentDataPath: written on Save, read when the data path is set.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        writer.WriteStartArray(pair.Key);
                        writer.WriteStringValue(pair.Value is int ? "int" : pair.Value is float ? "float" : "string");
                        writer.WriteStringValue(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                        writer.WriteEndArray();
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, FileName), stream.ToArray());
            }
        }

        internal static void Load()
        {
            values.Clear();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path, Encoding.UTF8)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        string type = p.Value[0].GetString();
                        string text = p.Value[1].GetString();
                        if (type == "int")
                        {
                            values[p.Name] = int.Parse(text, CultureInfo.InvariantCulture);
                        }
                        else if (type == "float")
                        {
                            values[p.Name] = float.Parse(text, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            values[p.Name] = text;
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
            {
                Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message);
            }
        }
    }
}
