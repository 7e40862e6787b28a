// Stand-in for the Android platform: Java.Lang.StringBuilder over System.Text.StringBuilder.
namespace Java.Lang
{
    public sealed partial class StringBuilder : Object, ICharSequence
    {
        readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();
        public StringBuilder() { }
        public StringBuilder(string s) { sb.Append(s); }
        public StringBuilder Append(char c) { sb.Append(c); return this; }
        public StringBuilder Append(string s) { sb.Append(s); return this; }
        public StringBuilder Append(int i) { sb.Append(i); return this; }
        /// <summary>Removes the characters from start up to, not including, end.</summary>
        public StringBuilder Delete(int start, int end) { sb.Remove(start, System.Math.Min(end, sb.Length) - start); return this; }
        public void SetLength(int length) => sb.Length = length;
        public int Length() => sb.Length;
        /// <summary>
        /// An out-of-range index throws .NET's IndexOutOfRangeException, not
        /// StringIndexOutOfBoundsException.
        /// </summary>
        public char CharAt(int index) => sb[index];
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(sb.ToString(start, end - start));
        public override string ToString() => sb.ToString();
    }
}
