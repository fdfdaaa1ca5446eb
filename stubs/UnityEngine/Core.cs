// Stand-in for the Unity engine's services: Time, Debug, Application, PlayerPrefs (kept in a file so progress
// survives a restart), Screen, Resources (what the host registered), scenes and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static partial class Time {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float seconds) {
            unscaledDeltaTime = seconds; deltaTime = seconds * timeScale;
            unscaledTime += seconds; time += deltaTime; frameCount++;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug {
        static void Write(LogType type, string message, string trace) {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.Raise(message, trace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// A null message gives empty text here and in LogError, while Unity logs "Null" for it, as
        /// Log above does.
        /// </summary>
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString(), "");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString(), "");
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace);
    }

    public static partial class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string m, string t, LogType type) => logMessageReceived?.Invoke(m, t, type);
        /// <summary>
        /// Unity's default is -1, the platform's own rate; here it is 60.
        /// </summary>
        public static int targetFrameRate = 60;
    }

    public static partial class PlayerPrefs {
        // The file the host (or a test) points at; null keeps the values in memory only.
        public static string FilePath;
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static Dictionary<string, JsonElement> Values {
            get {
                if (values == null || loadedFrom != FilePath) {
                    loadedFrom = FilePath;
                    values = FilePath != null && File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }
        /// <summary>
        /// Each change writes the whole file at once, where Unity writes only on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save() {
            if (FilePath == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static IEnumerable<KeyValuePair<string, JsonElement>> All => Values;
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int d = 0) => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (e.TryGetInt32(out var i) ? i : (int)e.GetDouble()) : d;
        public static float GetFloat(string key, float d = 0f) => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : d;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string d) => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static partial class Screen {
        /// <summary>
        /// A fixed portrait size; in Unity width and height are read-only and report the real
        /// display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static int sleepTimeout;
    }

    public static partial class Resources {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // The host registers what a build would hold under Resources/.
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => assets.TryGetValue(path, out var a) ? a : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public partial class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress does not climb: 0 while activation is allowed, 0.9 at once while it is held, 1
        /// when done; Unity's rises gradually and halts at 0.9 while activation is held.
        /// </summary>
        public float progress => isDone ? 1f : allowSceneActivation ? 0f : 0.9f;
        public bool allowSceneActivation = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.SceneManagement {
    public struct Scene { public string name { get; internal set; } }

    public static partial class SceneManager {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static (string name, AsyncOperation op)? pending;

        // The host registers, for each scene name, the code that builds that scene's objects.
        public static void Register(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string name) {
            var op = new AsyncOperation();
            // A second request before the next frame replaces the first, whose operation never
            // becomes done; Unity queues both loads.
            pending = (name, op);
            return op;
        }
        public static void LoadScene(string name) => LoadSceneAsync(name);

        // Loads a scene now: the old scene's objects go, the new one's are built and woken.
        public static void Load(string name) {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            Engine.UnloadScene();
            active = new Scene { name = name };
            Debug.Log("[scene] " + name);
            using (Engine.Loading()) build();
        }
        internal static void LoadPending() {
            if (pending is not { } p || !p.op.allowSceneActivation) return;
            pending = null;
            Load(p.name);
            p.op.isDone = true;
        }
    }
}
