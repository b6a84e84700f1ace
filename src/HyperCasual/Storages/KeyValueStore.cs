/*
 * A named store of values by key, kept in PlayerPrefs as one JSON entry, so it lasts across runs.
 * Get returns the one store of a name. Values are kept whole, private fields included. With
 * AutoSave on (the default) every Set is written at once; otherwise Save writes them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace HyperCasual.Storages
{
    public class KeyValueStore
    {
        private static readonly Dictionary<string, KeyValueStore> stores = new Dictionary<string, KeyValueStore>();

        private readonly string prefsKey;
        private readonly Dictionary<string, string> values;

        public bool AutoSave { get; set; } = true;

        private KeyValueStore(string name)
        {
            prefsKey = "KeyValueStore." + name;
            values = PlayerPrefs.HasKey(prefsKey)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayerPrefs.GetString(prefsKey))
                : new Dictionary<string, string>();
        }

        public static KeyValueStore Get(string name)
        {
            if (!stores.TryGetValue(name, out var store))
            {
                store = new KeyValueStore(name);
                stores[name] = store;
            }
            return store;
        }

        public bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            return values.TryGetValue(key, out var json) ? FieldSerializer.FromJson<T>(json, true) : default(T);
        }

        public bool GetBool(string key)
        {
            return Get<bool>(key);
        }

        public int GetInt(string key)
        {
            return Get<int>(key);
        }

        public float GetFloat(string key)
        {
            return Get<float>(key);
        }

        public void Set<T>(string key, T value)
        {
            values[key] = FieldSerializer.ToJson(value, true);
            if (AutoSave) Save();
        }

        public void RemoveAll()
        {
            values.Clear();
            Save();
        }

        public void Save()
        {
            PlayerPrefs.SetString(prefsKey, JsonConvert.SerializeObject(values));
            PlayerPrefs.Save();
        }
    }
}
