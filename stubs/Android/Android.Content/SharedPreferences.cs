// Stands in for Android.Content.ISharedPreferences and ISharedPreferencesEditor of Xamarin.Android:
// one store per name on the device, kept in memory and written to
// <data folder>/shared_prefs/<name>.json on Apply.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Clear();
        void Apply();
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> stores = new Dictionary<string, SharedPreferences>();

        private readonly string path;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                foreach (var property in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                {
                    values[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : (object)property.Value.GetBoolean();
                }
            }
        }

        internal static SharedPreferences Get(string name)
        {
            lock (stores)
            {
                if (!stores.TryGetValue(name, out SharedPreferences store))
                {
                    store = new SharedPreferences(Path.Combine(AndroidDevice.DataDir, "shared_prefs", name + ".json"));
                    stores.Add(name, store);
                }
                return store;
            }
        }

        internal static void Forget()
        {
            lock (stores)
            {
                stores.Clear();
            }
        }

        public bool Contains(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                // A key that holds a boolean makes this cast throw InvalidCastException, where
                // Xamarin.Android throws Java.Lang.ClassCastException; GetBoolean does the same
                // for a string.
                return values.TryGetValue(key, out object value) ? (string)value : defValue;
            }
        }

        public bool GetBoolean(string key, bool defValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out object value) ? (bool)value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        /// <summary>
        /// As on Android, a Clear in an edit empties the store before that edit's puts, whatever
        /// the order of the calls.
        /// </summary>
        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences store;
            private readonly Dictionary<string, object> puts = new Dictionary<string, object>();
            private bool clear;

            public Editor(SharedPreferences store)
            {
                this.store = store;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                puts[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                puts[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            /// <summary>
            /// The file is written before Apply returns, whereas Android updates memory at once and
            /// writes to disk in the background.
            /// </summary>
            public void Apply()
            {
                lock (store.values)
                {
                    if (clear)
                    {
                        store.values.Clear();
                    }
                    foreach (var put in puts)
                    {
                        // Putting null removes the key, as on Android.
                        if (put.Value == null)
                        {
                            store.values.Remove(put.Key);
                        }
                        else
                        {
                            store.values[put.Key] = put.Value;
                        }
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(store.path));
                    File.WriteAllText(store.path, JsonSerializer.Serialize(store.values.ToDictionary(v => v.Key, v => v.Value)));
                }
            }
        }
    }
}
