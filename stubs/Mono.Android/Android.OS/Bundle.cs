// Stand-in for the Android platform: Bundle (a typed key/value map), IParcelable.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject { }

    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) PutAll(b); }

        T Get<T>(string key, T def) => map.TryGetValue(key, out var v) && v is T t ? t : def;
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public ICollection<string> KeySet() => map.Keys;
        public int Size() => map.Count;
        public bool IsEmpty => map.Count == 0;
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();
        public void PutAll(Bundle b) { foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        /// <summary>
        /// Only Java objects and strings come back from this; a stored number, boolean, array or
        /// list gives null, while Android's get returns the value itself, boxed.
        /// </summary>
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object ?? (v is string s ? new Java.Lang.String(s) : null) : null;

        public void PutString(string key, string value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutDouble(string key, double value) => map[key] = value;
        public void PutFloat(string key, float value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public void PutIntArray(string key, int[] value) => map[key] = value;
        public void PutDoubleArray(string key, double[] value) => map[key] = value;
        public void PutBooleanArray(string key, bool[] value) => map[key] = value;
        public void PutStringArrayList(string key, IList<string> value) => map[key] = value;
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public void PutSerializable(string key, Java.IO.ISerializable value) => map[key] = value;

        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public double GetDouble(string key) => Get(key, 0.0);
        public double GetDouble(string key, double defaultValue) => Get(key, defaultValue);
        public float GetFloat(string key) => Get(key, 0f);
        public float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public double[] GetDoubleArray(string key) => Get<double[]>(key, null);
        public bool[] GetBooleanArray(string key) => Get<bool[]>(key, null);
        public IList<string> GetStringArrayList(string key) => Get<IList<string>>(key, null);
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
        public Java.Lang.Object GetParcelable(string key) => Get<object>(key, null) as Java.Lang.Object;
        public Java.IO.ISerializable GetSerializable(string key) => Get<Java.IO.ISerializable>(key, null);
    }
}
