// Stand-in for the Android platform: the untyped ArrayAdapter (items of any type, shown by their ToString).
using System.Collections;
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public partial class ArrayAdapter : ArrayAdapter<object>
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, IList objects) : base(context, resource, 0, ToList(objects)) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects) : base(context, resource, textViewResourceId, ToList(objects)) { }
        static List<object> ToList(IList objects) { var l = new List<object>(); if (objects != null) foreach (var o in objects) l.Add(o); return l; }
        public void AddAll(ICollection collection) { foreach (var o in collection) Add(o); }
    }
}
