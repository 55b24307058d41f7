// Stand-in for Unity engine services: PlayerPrefs (a file the host names, else memory), Resources (prefabs the host
// registers, text files from Resources/, blank placeholder art), JsonUtility, Application, Input, Debug, Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data = new Dictionary<string, string>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            data.Clear();
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
                    data[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
        }

        /// <summary>
        /// Each set rewrites the whole file at once when one is open, unlike Unity, which keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            data[key] = value;
            Save();
        }
        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, data.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteAll() { data.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            foreach (var t in prefab.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.asset = true;
                Engine.objects.Remove(t.gameObject);
            }
            prefab.transform.SetParent(null, false);
            prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out var p) ? p as T : null;
            if (typeof(T) == typeof(TextAsset))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name } as T;
            }
            if (typeof(T) == typeof(AudioClip))
                return new AudioClip { name = name } as T;
            // Any path gives a new blank 1 by 1 sprite, as AudioClip gives a named clip for any
            // path, where Unity returns null when no asset is at the path.
            if (typeof(T) == typeof(Sprite))
                return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.one * 0.5f) as T;
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, not the running platform as in Unity.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        public static void Quit()
        {
            Debug.Log("[app] quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        internal static void NextFrame()
        {
            up = pressed;
            pressed = new HashSet<KeyCode>();
        }
        internal static void Clear()
        {
            pressed.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
