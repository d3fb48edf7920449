// Stand-in of the Unity engine: time, input, application, scenes, PlayerPrefs, Resources, JSON,
// logging and the few settings classes the game's scripts touch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        private static float _TimeScale = 1f;
        public static float timeScale { get { return _TimeScale; } set { _TimeScale = Math.Max(0f, value); } }

        internal static void Reset() { deltaTime = 0; time = 0; _TimeScale = 1f; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Input
    {
        private static Vector3 _MousePosition, _LastMousePosition;
        private static bool _Mouse, _MouseDown, _MouseUp;
        private static readonly HashSet<KeyCode> _KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return _MousePosition; } }
        /// <summary>
        /// Only button 0 can read as pressed here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _MouseUp; }
        public static bool GetKeyDown(KeyCode key) { return _KeysDown.Contains(key); }

        /// <summary>"Mouse X" / "Mouse Y": the pointer's move this frame, scaled as a mouse axis.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return (_MousePosition.x - _LastMousePosition.x) * 0.1f;
            if (axisName == "Mouse Y") return (_MousePosition.y - _LastMousePosition.y) * 0.1f;
            // Any other axis name gives 0 here, unlike Unity, which throws for an axis not set up
            // in its input manager.
            return 0f;
        }

        internal static void Press(Vector3 p) { _LastMousePosition = _MousePosition = p; _Mouse = true; _MouseDown = true; }
        internal static void Move(Vector3 p) { _MousePosition = p; }
        internal static void Release() { _Mouse = false; _MouseUp = true; }
        internal static void PressKey(KeyCode key) { _KeysDown.Add(key); }

        internal static void EndFrame()
        {
            _MouseDown = false; _MouseUp = false; _KeysDown.Clear();
            _LastMousePosition = _MousePosition;
        }

        internal static void Reset() { _MousePosition = _LastMousePosition = Vector3.zero; _Mouse = false; EndFrame(); }
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever the host runs on, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        [Obsolete] public static string loadedLevelName { get { return Engine.SceneName; } }
        [Obsolete] public static int loadedLevel { get { return Engine.SceneIndex; } }
        [Obsolete] public static void LoadLevel(string name) { Engine.Requested(name); }
        [Obsolete] public static void LoadLevel(int index) { Engine.Requested(Engine.SceneAt(index)); }
        [Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.Requested(levelName); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.LogHandler?.Invoke(message?.ToString()); }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Engine.LogHandler?.Invoke("ERROR " + message);
        }
    }

    /// <summary>A real store of ints and strings, kept in a JSON file.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _Values = new Dictionary<string, object>();
        private static string _Path;
        private static bool _Dirty;

        internal static void Open(string path)
        {
            _Path = path;
            _Dirty = false;
            _Values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path) || new FileInfo(path).Length == 0) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
                _Values[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
        }

        private static void Set(string key, object value) { _Values[key] = value; _Dirty = true; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return _Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return _Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return _Values.ContainsKey(key); }
        public static void DeleteKey(string key) { _Dirty |= _Values.Remove(key); }
        public static void DeleteAll() { _Values.Clear(); _Dirty = true; }

        public static void Save()
        {
            if (!_Dirty || _Path == null) return;
            File.WriteAllText(_Path, JsonSerializer.Serialize(_Values.ToDictionary(p => p.Key,
                p => new[] { p.Value is int ? "int" : "string", Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));
            _Dirty = false;
        }

        /// <summary>Host side: every saved key with its value, sorted by key.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            return _Values.OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => new KeyValuePair<string, string>(p.Key, Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out,
        /// and it skips private [SerializeField] fields, which JsonUtility writes.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), _Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _Options); }
    }

    public struct LayerMask
    {
        private static readonly string[] _Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Plane",
            "Land", "MilitaryBase", "", "DestroyableItem", "GarrisonBuilding", "SUI", "", "", "", "EnemySpawner", "Enemy" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(_Names, layerName); }
    }

    public sealed class QualitySettings : Object
    {
        public static float shadowDistance { get; set; }
    }

    public sealed class RenderSettings : Object
    {
        public static bool fog { get; set; }
        public static float ambientIntensity { get; set; }
        public static float reflectionIntensity { get; set; }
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
        public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName }; }
        public static void LoadScene(string sceneName) { Engine.Requested(sceneName); }
    }
}
