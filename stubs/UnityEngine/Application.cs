// Stand-in for the Unity engine (UnityEngine): Application, Time, Screen, SystemInfo and PlayerPrefs of a plain phone-like device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string Dir(string sub) { string p = Path.Combine(PlayerHost.DataFolder, sub); Directory.CreateDirectory(p); return p; }
        /// <summary>
        /// Unlike Unity's fixed platform folder, this is a folder under PlayerHost.DataFolder,
        /// created whenever the path is read; dataPath works the same way.
        /// </summary>
        public static string persistentDataPath => Dir("persistent");
        // The game's shipped StreamingAssets (002_Bowling/StreamingAssets), read-only as in a build.
        public static string streamingAssetsPath => Path.Combine(Path.GetDirectoryName(PlayerHost.ResourcesFolder), "StreamingAssets");
        public static string dataPath => Dir("Data");
        /// <summary>
        /// Fixed at Android, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string identifier => "com.example.bowling";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Time
    {
        internal static double t, ut, ft;
        internal static float dt;
        internal static bool inFixed;
        internal static void Clear() { t = ut = ft = 0; dt = 0; inFixed = false; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }

        public static float time => (float)(inFixed ? ft : t);
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)ut;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 320;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static string deviceModel => "Generic Phone";
        public static int systemMemorySize => 4096;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 2000;
        public static string graphicsDeviceName => "Generic GPU";
        public static string graphicsDeviceVersion => "OpenGL ES 3.0";
        public static int graphicsDeviceID => 0;
        public static int graphicsMemorySize => 1024;
        public static bool graphicsMultiThreaded => false;
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.OpenGLES3;
        /// <summary>
        /// Every format is reported as supported, unlike Unity, which answers for the device's
        /// graphics hardware.
        /// </summary>
        public static bool SupportsTextureFormat(TextureFormat format) => true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> loaded;
        static Dictionary<string, object> values => loaded ?? Load();
        static string FilePath => Path.Combine(PlayerHost.DataFolder, "PlayerPrefs.json");

        /// <summary>
        /// Unity keeps prefs in the platform's own store; here they are read once, on first use,
        /// from PlayerPrefs.json, where each value carries a type prefix, so "i:3" gives the int 3
        /// and "s:abc" the string abc.
        /// </summary>
        internal static Dictionary<string, object> Load()
        {
            loaded = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return loaded;
            var raw = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
            foreach (var kv in raw)
            {
                string v = kv.Value.Substring(2);
                loaded[kv.Key] = kv.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture) : kv.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
            return loaded;
        }

        public static void Save()
        {
            var raw = new Dictionary<string, string>();
            foreach (var kv in values)
                raw[kv.Key] = kv.Value is int i ? "i:" + i.ToString(CultureInfo.InvariantCulture) : kv.Value is float f ? "f:" + f.ToString("R", CultureInfo.InvariantCulture) : "s:" + kv.Value;
            Directory.CreateDirectory(PlayerHost.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(raw));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }
}
