// Stand-in for the Android platform: java.util.BitSet.
using System.Collections.Generic;

namespace Java.Util
{
    public partial class BitSet : Java.Lang.Object
    {
        readonly SortedSet<int> bits = new SortedSet<int>();
        /// <summary>
        /// Negative indexes are accepted, where Java throws IndexOutOfBoundsException.
        /// </summary>
        public void Set(int bitIndex) => bits.Add(bitIndex);
        public void Clear(int bitIndex) => bits.Remove(bitIndex);
        public void Clear() => bits.Clear();
        public bool Get(int bitIndex) => bits.Contains(bitIndex);
        public int Cardinality() => bits.Count;
        public bool IsEmpty => bits.Count == 0;
    }
}
