// Stand-in for PlayerPrefs (kept in a JSON file under the persistent data path, written on every change)
// and JsonUtility (Unity's rules: public and [SerializeField] fields, no properties, arrays and List<T>,
// nested classes only when [Serializable], null strings written as "") through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_File;

        static Store Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_Store;
            }
        }

        /// <summary>Forgets the values held in memory, so the next read comes from the file (a new launch).</summary>
        internal static void Reload()
        {
            s_Store = null;
        }

        public static void Save()
        {
            File.WriteAllText(s_File ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Prefs));
        }

        static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            Store prefs = Prefs;
            prefs.ints.Remove(key);
            prefs.floats.Remove(key);
            prefs.strings.Remove(key);
            table[key] = value;
            // Unity writes prefs to disk only on Save or on quit. This stub saves after every Set,
            // so a change survives even without a Save.
            Save();
        }

        static T Get<T>(Dictionary<string, T> table, string key, T defaultValue)
        {
            T value;
            return table.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(Prefs.ints, key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(Prefs.ints, key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(Prefs.floats, key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Prefs.floats, key, defaultValue); }
        public static void SetString(string key, string value) { Set(Prefs.strings, key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(Prefs.strings, key, defaultValue); }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }
    }

    public static class JsonUtility
    {
        class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.InsertRange(0, Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType)));
                }
                return members;
            }

            static bool Supported(Type type)
            {
                if (type.IsArray)
                {
                    return Supported(type.GetElementType());
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return Supported(type.GetGenericArguments()[0]);
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                {
                    return true;
                }
                // Fields that hold a UnityEngine.Object are left out here, while Unity's
                // JsonUtility writes such a reference as an instance id.
                return !typeof(Object).IsAssignableFrom(type) && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                if (property.PropertyType == typeof(string))
                {
                    IValueProvider inner = property.ValueProvider;
                    property.ValueProvider = new EmptyForNull(inner);
                }
                return property;
            }
        }

        class EmptyForNull : IValueProvider
        {
            readonly IValueProvider m_Inner;

            public EmptyForNull(IValueProvider inner)
            {
                m_Inner = inner;
            }

            public object GetValue(object target)
            {
                return m_Inner.GetValue(target) ?? "";
            }

            public void SetValue(object target, object value)
            {
                m_Inner.SetValue(target, value);
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }
    }
}
