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
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Korean, Unknown
    }

    public static class Application
    {
        private static string dataPath_;

        /// <summary>
        /// Always Android and never the editor, whatever machine runs this; Unity reports the
        /// player's actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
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

        // From the current UI culture's two-letter code: Korean, or Unknown for every other language.
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.Unknown;

        /// <summary>
        /// Both only print; Unity opens the URL in the device's handler and closes the player.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Print("OpenURL " + url);
        public static void Quit() => EngineHost.Print("Quit");
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string, not read from the machine as Unity does.
        /// </summary>
        public static string operatingSystem => "Android OS 10 / API-29";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed 1080 by 1920 portrait unless internal code assigns these fields; Unity reads the
        /// real display.
        /// </summary>
        internal static int width_ = 1080;
        internal static int height_ = 1920;

        public static int width => width_;
        public static int height => height_;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        Escape = 27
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
        /// <summary>
        /// True for one frame for each key requested before that frame began, with no held state;
        /// Unity's GetKeyUp fires in the frame a held key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => frameKeys.Contains(key);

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
        public static float realtimeSinceStartup => (float)Runtime.unscaledTime;
        public static float timeScale { get => Runtime.timeScale; set => Runtime.timeScale = Math.Max(0f, value); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    // Kept in PlayerPrefs.json in persistentDataPath: written on Save, read when the data path is set.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Only int and string values exist here; Unity's PlayerPrefs also stores floats and offers
        /// DeleteKey and DeleteAll.
        /// </summary>
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>
        /// Only this writes the file; Unity also saves prefs itself when the player quits.
        /// </summary>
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
                        writer.WriteStringValue(pair.Value is int ? "int" : "string");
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
