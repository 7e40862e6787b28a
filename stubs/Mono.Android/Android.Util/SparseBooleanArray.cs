// Stand-in for the Android platform: SparseBooleanArray, a map of int keys to booleans kept in key order.
using System.Collections.Generic;

namespace Android.Util
{
    public partial class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedList<int, bool> map = new SortedList<int, bool>();
        public SparseBooleanArray() { }
        public SparseBooleanArray(int initialCapacity) { }
        public bool Get(int key) => Get(key, false);
        public bool Get(int key, bool valueIfKeyNotFound) => map.TryGetValue(key, out var v) ? v : valueIfKeyNotFound;
        public void Put(int key, bool value) => map[key] = value;
        public void Delete(int key) => map.Remove(key);
        public void Clear() => map.Clear();
        public int Size() => map.Count;
        public int KeyAt(int index) => map.Keys[index];
        public bool ValueAt(int index) => map.Values[index];
        /// <summary>
        /// A missing key gives -1; Android gives a negative insertion-point complement instead.
        /// </summary>
        public int IndexOfKey(int key) => map.IndexOfKey(key);
        public void Append(int key, bool value) => Put(key, value);
    }
}
