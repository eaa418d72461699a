// Stand-in for the Unity engine (UnityEngine): the engine services the game's scripts call —
// Resources, PlayerPrefs, Application, SystemInfo, Debug, Random, textures and sprites, vectors,
// and AndroidJavaClass, which here finds the C# class of that full name (the plugin stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    /// <summary>Assets by path: what the host registers (prefabs, or another config), else the text
    /// files of the Resources folder beside the program (src/Resources, copied at build).</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Called by the host. A GameObject becomes an asset: out of the scene, no lifecycle calls.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
                Player.roots.Remove(prefab);
            assets[path] = asset;
        }

        public static void Unregister(string path)
        {
            assets.Remove(path);
        }

        public static Object Load(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset))
                return asset;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file));
            }
            return null;
        }
    }

    /// <summary>Kept in a JSON file, written on every change, so a restart keeps the values.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Store store;

        /// <summary>Set by the host; a new path starts from what that file holds.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; store = null; }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(filePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) : new Store();
                return store;
            }
        }

        private static void Save()
        {
            File.WriteAllText(filePath, JsonSerializer.Serialize(Data));
        }

        private static void Set<T>(Dictionary<string, T> map, string key, T value)
        {
            DeleteKey(key);
            map[key] = value;
            Save();
        }

        private static T Get<T>(Dictionary<string, T> map, string key, T defaultValue)
        {
            T value;
            return map.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Data.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Data.ints.Remove(key) | Data.floats.Remove(key) | Data.strings.Remove(key))
                Save();
        }
    }

    /// <summary>The host sets the app's version, identifier and product name.</summary>
    public static class Application
    {
        public static string version = "";
        public static string identifier = "";
        public static string productName = "";

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on a machine: made from its machine id, or its name.</summary>
        public static readonly string deviceUniqueIdentifier = MakeDeviceId();

        private static string MakeDeviceId()
        {
            string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id") : Environment.MachineName;
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(seed))).ToString();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>min included, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG's header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.width + "x" + texture.height };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>Finds the C# class of that full name and calls its static methods.</summary>
    public class AndroidJavaClass
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(className);
                if (type != null)
                    return;
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }
    }
}
