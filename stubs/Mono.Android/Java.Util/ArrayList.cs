// Stand-in for the Android platform: java.util's ArrayList and Iterator over a .NET list.
using System.Collections;
using System.Collections.Generic;

namespace Java.Util
{
    public partial interface IIterator : Android.Runtime.IJavaObject
    {
        bool HasNext { get; }
        Java.Lang.Object Next();
        void Remove();
    }

    public partial class ArrayList : Java.Lang.Object, IEnumerable
    {
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();

        public ArrayList() { }

        public ArrayList(ICollection c)
        {
            foreach (object o in c) items.Add(o as Java.Lang.Object);
        }

        public bool IsEmpty => items.Count == 0;
        public int Size() => items.Count;
        public Java.Lang.Object Get(int index) => items[index];
        public bool Add(Java.Lang.Object o) { items.Add(o); return true; }
        public bool Remove(Java.Lang.Object o) => items.Remove(o);
        public Java.Lang.Object Remove(int index) { var o = items[index]; items.RemoveAt(index); return o; }
        public void Clear() => items.Clear();
        public bool Contains(Java.Lang.Object o) => items.Contains(o);
        public IIterator Iterator() => new Itr(items);
        public IEnumerator GetEnumerator() => items.GetEnumerator();

        sealed class Itr : Java.Lang.Object, IIterator
        {
            readonly List<Java.Lang.Object> items;
            /// <summary>
            /// No modification count is kept, so changing the list during iteration throws nothing;
            /// also, Remove without a fresh Next removes an earlier element, where Java throws
            /// IllegalStateException.
            /// </summary>
            int next;
            public Itr(List<Java.Lang.Object> items) { this.items = items; }
            public bool HasNext => next < items.Count;
            public Java.Lang.Object Next() => items[next++];
            /// <summary>Removes the element Next gave last.</summary>
            public void Remove() { items.RemoveAt(--next); }
        }
    }
}
