// Stand-in for the Android platform: android.content.ContentValues, the column values of a row to
// insert or update.
using System.Collections.Generic;

namespace Android.Content
{
    public sealed partial class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public ContentValues() { }
        public ContentValues(ContentValues from) { foreach (var kv in from.Values) Values[kv.Key] = kv.Value; }

        public void Put(string key, string value) => Values[key] = value;
        /// <summary>
        /// A bool is stored as 1L or 0L, a short or int as long, and a float as double, so
        /// GetAsString of true gives "1"; Android keeps the boxed type given, so it gives "true".
        /// </summary>
        public void Put(string key, bool value) => Values[key] = value ? 1L : 0L;
        public void Put(string key, short value) => Values[key] = (long)value;
        public void Put(string key, int value) => Values[key] = (long)value;
        public void Put(string key, long value) => Values[key] = value;
        public void Put(string key, float value) => Values[key] = (double)value;
        public void Put(string key, double value) => Values[key] = value;
        public void Put(string key, byte[] value) => Values[key] = value;
        public void PutNull(string key) => Values[key] = null;

        public int Size() => Values.Count;
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public void Remove(string key) => Values.Remove(key);
        public void Clear() => Values.Clear();
        public ICollection<string> KeySet() => Values.Keys;
        public string GetAsString(string key) => Values.TryGetValue(key, out var v) && v != null ? System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : null;
    }
}
