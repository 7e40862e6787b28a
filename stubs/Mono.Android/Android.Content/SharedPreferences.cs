// Stand-in for the Android platform: shared preferences, kept in a small XML file under the app's folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>The host's preference file: one element a key, typed as Android writes it.</summary>
    sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        readonly string file;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public SharedPreferencesFile(string file)
        {
            this.file = file;
            if (!System.IO.File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "string": values[key] = e.Value; break;
                    case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "long": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
                    case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                    case "boolean": values[key] = v == "true"; break;
                    case "set": values[key] = e.Elements().Select(x => x.Value).ToList(); break;
                }
            }
        }

        /// <summary>
        /// A value stored under another type gives the default here, whereas Android throws
        /// ClassCastException.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key, defValues);

        void Save()
        {
            var root = new XElement("map");
            lock (values)
                foreach (var kv in values)
                {
                    var name = new XAttribute("name", kv.Key);
                    root.Add(kv.Value switch
                    {
                        string s => new XElement("string", name, s),
                        int i => new XElement("int", name, new XAttribute("value", i)),
                        long l => new XElement("long", name, new XAttribute("value", l)),
                        float f => new XElement("float", name, new XAttribute("value", f.ToString(CultureInfo.InvariantCulture))),
                        bool b => new XElement("boolean", name, new XAttribute("value", b ? "true" : "false")),
                        ICollection<string> set => new XElement("set", name, set.Select(x => new XElement("string", x))),
                        _ => null
                    });
                }
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            new XDocument(root).Save(file);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;
            public Editor(SharedPreferencesFile owner) { this.owner = owner; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// Apply writes the file synchronously, like Commit, whereas Android updates memory at
            /// once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (owner.values)
                {
                    if (clear) owner.values.Clear();
                    foreach (var kv in changes)
                        if (kv.Value == null) owner.values.Remove(kv.Key); else owner.values[kv.Key] = kv.Value;
                }
                owner.Save();
                // Always true here; a failed write throws from Save instead of giving false as
                // Android's Commit does.
                return true;
            }
        }
    }
}
