// Stand-in for UnityEngine's data APIs: PlayerPrefs (a file), JsonUtility (Newtonsoft.Json), Resources, TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Key/value store written through to EngineHost.DataPath/PlayerPrefs.json on every change.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");

        private static Store S
        {
            get
            {
                if (store != null) return store;
                try { store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return store ?? (store = new Store());
            }
        }

        /// <summary>Drops the in-memory copy, so the file is read again.</summary>
        internal static void Forget() => store = null;

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));
        }

        private static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            S.ints.Remove(key);
            S.strings.Remove(key);
            into[key] = value;
            // Every Set call writes the whole file at once in this stub; Unity keeps changes in
            // memory and writes them on Save or when the application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(S.ints, key, value);
        public static void SetString(string key, string value) => Set(S.strings, key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
    }

    /// <summary>Public and [SerializeField] fields (not properties), nested [Serializable] classes, lists, arrays, enums as numbers.</summary>
    public static class JsonUtility
    {
        private sealed class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Fields that hold engine objects, or arrays or lists of them, are left out of the
            /// JSON here, while Unity's JsonUtility writes such references as instance IDs.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => Cloner.Fields(objectType).Where(f => !RefersToObject(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            private static bool RefersToObject(Type t)
                => typeof(Object).IsAssignableFrom(t) || (t.IsArray && RefersToObject(t.GetElementType()))
                   || (Cloner.IsList(t) && RefersToObject(t.GetGenericArguments()[0]));
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var result = JsonConvert.DeserializeObject(json, type, settings);
            Cloner.InitDefaults(result, 0);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            Cloner.InitDefaults(objectToOverwrite, 0);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; }
        /// <summary>
        /// The bytes here are the UTF-8 encoding of the text read by ReadAllText, unlike Unity,
        /// which gives the file's raw bytes, so a binary .bytes file does not come back unchanged.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    /// <summary>A data object; CreateInstance sends Awake and OnEnable as Unity does.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.InitDefaults(so, 0);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    /// <summary>Registered prefabs (EngineHost.RegisterPrefab) and files under EngineHost.ResourcesPath.</summary>
    public static class Resources
    {
        private static readonly string[] extensions = { ".json", ".txt", ".bytes", "" };
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Reset()
        {
            registered.Clear();
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>A prefab (or its component of the type), else a file as a TextAsset or as a ScriptableObject filled from JSON.</summary>
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            bool text = type.IsAssignableFrom(typeof(TextAsset));
            string key = (text ? "text:" : "data:") + path;
            if (cache.TryGetValue(key, out var hit) && hit != null) return type.IsInstanceOfType(hit) ? hit : null;
            var file = extensions.Select(e => Path.Combine(EngineHost.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            Object result = null;
            string fileName = Path.GetFileNameWithoutExtension(file);
            if (text) result = new TextAsset(File.ReadAllText(file));
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var concrete = !type.IsAbstract ? type : FindType(fileName, type);
                if (concrete == null) return null;
                result = ScriptableObject.CreateInstance(concrete);
                // This stub fills a new instance from a JSON file at the path, whereas Unity loads
                // a ScriptableObject from its serialized asset data.
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), result);
            }
            if (result != null) result.name = fileName;
            return cache[key] = result;
        }

        private static Type FindType(string name, Type baseType)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types) if (t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
