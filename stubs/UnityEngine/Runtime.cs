// Stand-in for the Unity engine (written for this project, not Unity's code): application, logging,
// time, input, PlayerPrefs, resources, JsonUtility and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        /// <summary>
        /// Language, data path and platform are fixed defaults that the host may set, while in
        /// Unity these three are read-only and come from the real device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "app-persistent-data");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed to listeners is always empty in this stub, whereas Unity can
        /// supply one.
        /// </summary>
        internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, string.Empty, type);

        /// <summary>Prints the URL that the phone would open.</summary>
        public static void OpenURL(string url) => Console.WriteLine("phone opens: " + url);

        /// <summary>
        /// Only sets Engine.QuitRequested and returns, while Unity ends the running player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        static void Write(string prefix, object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(prefix + text);
            Application.Logged(text, type);
        }
        public static void Log(object message) => Write("log: ", message, LogType.Log);
        public static void LogWarning(object message) => Write("warning: ", message, LogType.Warning);
        public static void LogError(object message) => Write("error: ", message, LogType.Error);
        public static void LogException(Exception e) =>
            Write("exception: ", e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim(), LogType.Exception);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("phone vibrates");
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The host sets the pointer, buttons, touches and scroll; the scripts read them each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        /// <summary>
        /// Touches can be assigned here, unlike Unity's read-only array, and SetMouseButton has no
        /// Unity counterpart. GetMouseButtonDown is true only in a frame where BeginFrame found the
        /// button newly held.
        /// </summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        static readonly bool[] held = new bool[3], wasHeld = new bool[3], down = new bool[3];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static void SetMouseButton(int button, bool pressed) => held[button] = pressed;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];

        internal static void BeginFrame() { for (int i = 0; i < 3; i++) down[i] = held[i] && !wasHeld[i]; }
        internal static void EndFrame() { for (int i = 0; i < 3; i++) wasHeld[i] = held[i]; }
        internal static void Clear()
        {
            Array.Clear(held, 0, 3); Array.Clear(wasHeld, 0, 3); Array.Clear(down, 0, 3);
            touches = new Touch[0]; mouseScrollDelta = Vector2.zero; mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in a file under persistentDataPath, so the values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static JObject Load() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        /// <summary>
        /// Each change reads the whole file, applies the edit and writes the file back at once,
        /// while Unity keeps prefs in memory and writes them on Save or quit.
        /// </summary>
        static void Store(Action<JObject> change)
        {
            var prefs = Load();
            change(prefs);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, prefs.ToString());
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static void SetInt(string key, int value) => Store(p => p[key] = value);
        public static void SetString(string key, string value) => Store(p => p[key] = value ?? string.Empty);
        public static void DeleteKey(string key) => Store(p => p.Remove(key));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>Loads a text file from the Resources folder beside the app, by path without extension.</summary>
        public static Object Load(string path)
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    /// <summary>JsonUtility with Unity's rules: serialized fields only, Object references and object fields skipped.</summary>
    public static class JsonUtility
    {
        class UnityRules : DefaultContractResolver
        {
            /// <summary>
            /// Generic fields other than lists, such as a Dictionary, pass this filter when their
            /// first type argument is not an Object, though Unity's JsonUtility skips dictionaries.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    .Where(f => f.FieldType != typeof(object) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    .Where(f => !f.FieldType.IsGenericType || !typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    .Where(f => !(f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && objectType.IsClass)
                    c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        public static T FromJson<T>(string json)
        {
            try
            {
                if (JToken.Parse(json).Type != JTokenType.Object) throw new ArgumentException("JSON must represent an object type.");
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, while Unity's versions keep them in public fields
    /// such as header, tooltip, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
