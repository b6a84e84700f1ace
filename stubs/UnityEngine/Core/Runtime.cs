// Stand-in for the Unity engine: Time, Debug, Application, Screen, Input, PlayerPrefs, Resources and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only as frames advance, as unscaledTime does; Unity reads wall-clock time since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        static float levelLoadTime;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * scale;
            unscaledTime += dt; time += deltaTime; frameCount++;
        }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void Restart() { scale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0f; frameCount = 0; }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        /// <summary>
        /// Always true here; Unity gives false in a release build.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(string prefix, object message)
        {
            lock (gate) { Console.Out.WriteLine(prefix + (message ?? "Null")); Console.Out.Flush(); }
        }
        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context object is ignored; in the Editor, Unity uses it to highlight that object.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Portuguese = 28, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum ThreadPriority { High = 4 }

    public static class Application
    {
        static string Dir(string variable, string fallback)
        {
            var d = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), fallback);
            Directory.CreateDirectory(d);
            return d;
        }
        // The desktop player; a test may set another platform.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Comes from an environment variable, or else a folder under the working directory, and is
        /// created on each read; Unity gives a fixed location for each platform.
        /// </summary>
        public static string persistentDataPath => Dir("GAME_PERSISTENT_PATH", "PersistentData");
        public static string streamingAssetsPath => Dir("GAME_STREAMING_PATH", "StreamingAssets");
        public static string dataPath => Dir("GAME_DATA_PATH", "Data");
        /// <summary>
        /// Always false here.
        /// </summary>
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = 60;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static bool isQuitting { get; private set; }
        /// <summary>
        /// Only sets the flag and logs; the Unity player exits.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public enum DeviceOrientation { Unknown }
    public static class Screen
    {
        /// <summary>
        /// Plain settable defaults; Unity reports the real window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// <summary>
        /// Fixed at 320; Unity reports the device's value.
        /// </summary>
        public static float dpi => 320f;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 2) values[Decode(p[0])] = Decode(p[1]);
                    }
                return values;
            }
        }
        static string Encode(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        static string Decode(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));
        /// <summary>
        /// Every write is saved to the file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => Encode(kv.Key) + "\t" + Encode(kv.Value)));
        // Drops the cached values so the file is read again, as a new run of the program would.
        public static void Reload() => values = null;
        public static void SetInt(string key, int value) => Set(key, "i" + value);
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v[0] == 'i' && int.TryParse(v.Substring(1), out var r) ? r : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : defaultValue ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".fnt" };
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) ?? (File.Exists(full) ? full : null);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Where Unity returns null for a path with no asset, this gives a blank placeholder for
        /// every type except TextAsset, and also for any file that is neither text nor a
        /// ScriptableObject's JSON.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            var file = FindFile(path);
            if (file != null && (type == typeof(TextAsset) || (type == typeof(Object) && textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(TextAsset)) return null;
            if (file != null && typeof(ScriptableObject).IsAssignableFrom(type) && Path.GetExtension(file) == ".json")
                return (Object)Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, type, Path.GetFileName(path));
            // Art is not here: anything else is a blank placeholder of the asked type.
            return Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path));
        }

        // A ScriptableObject's data file: its serialized fields (public or [SerializeField], not [NonSerialized]) by name.
        // A referenced object is written in place, "$type" naming its class where the field holds a base class; a
        // ScriptableObject is filled the same way, any other (prefabs, sprites: art) is a blank placeholder.
        static object Read(JsonElement json, Type type, string name)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.TryGetProperty("$type", out var t)) type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(t.GetString())).First(x => x != null);
                if (json.TryGetProperty("name", out var n)) name = n.GetString();
                if (!typeof(ScriptableObject).IsAssignableFrom(type)) return Placeholder(type == typeof(Object) ? typeof(GameObject) : type, name);
                var asset = ScriptableObject.CreateInstance(type);
                asset.name = name;
                Fill(asset, json);
                return asset;
            }
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (var e in json.EnumerateArray()) list.Add(Read(e, item, item.Name));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (json.ValueKind != JsonValueKind.Object) return json.Deserialize(type);
            var value = Activator.CreateInstance(type, true);
            Fill(value, json);
            return value;
        }

        static void Fill(object o, JsonElement json)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && json.TryGetProperty(f.Name, out var v))
                        f.SetValue(o, Read(v, f.FieldType, f.Name));
        }

        public static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject)) return GameObject.CreateAsset(name);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.CreateAsset(name).AddComponent(type);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null && type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).All(c => c.GetParameters().Length > 0)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(x => x != null).ToArray();
        }
        public static Object[] LoadAll(string path) => LoadAll<Object>(path);
        /// <summary>
        /// Completes at once and frees nothing; Unity unloads unused assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
        /// <summary>
        /// Does nothing in this stub; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
    }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public sealed class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}
