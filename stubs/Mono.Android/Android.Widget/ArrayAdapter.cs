// Stand-in for the Android platform: ArrayAdapter<T>. Each row is inflated from the given layout
// and its text (the layout's root TextView, or the given text view id) shows the item's ToString.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly int textViewResourceId;
        readonly List<T> objects;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, 0, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : this(context, resource, 0, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            this.objects = new List<T>(objects);
        }

        public Context Context => context;
        public override int Count => objects.Count;
        public override T this[int position] => objects[position];
        public override Java.Lang.Object GetItem(int position) => objects[position] as Java.Lang.Object ?? (objects[position] == null ? null : new Java.Lang.String(objects[position].ToString()));
        public override long GetItemId(int position) => position;
        public virtual int GetPosition(T item) => objects.IndexOf(item);
        public virtual void Add(T item) { objects.Add(item); NotifyDataSetChanged(); }
        public virtual void Clear() { objects.Clear(); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            TextView text = textViewResourceId == 0 ? view as TextView : view.FindViewById(textViewResourceId) as TextView;
            // A row whose text view is missing or is not a TextView keeps its text here; Android
            // throws IllegalStateException instead.
            if (text != null)
                text.Text = objects[position]?.ToString();
            return view;
        }
    }
}
