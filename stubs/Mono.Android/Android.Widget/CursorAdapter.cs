// Stand-in for the Android platform: android.widget.CursorAdapter, an adapter whose rows are the
// rows of a cursor; subclasses make and fill each row's view.
using Android.Content;
using Android.Database;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class CursorAdapter : BaseAdapter
    {
        protected CursorAdapter(Context context, ICursor c) { Context = context; Cursor = c; }
        /// <summary>
        /// The autoRequery flag is ignored here; when it is true, Android requeries the cursor each
        /// time its content changes.
        /// </summary>
        protected CursorAdapter(Context context, ICursor c, bool autoRequery) : this(context, c) { }

        protected Context Context { get; }
        public virtual ICursor Cursor { get; private set; }

        public override int Count => Cursor == null || Cursor.IsClosed ? 0 : Cursor.Count;

        // The cursor itself, moved to the row.
        public override Java.Lang.Object GetItem(int position)
        {
            if (Cursor == null) return null;
            Cursor.MoveToPosition(position);
            return Cursor as Java.Lang.Object;
        }

        public override long GetItemId(int position)
        {
            if (Cursor == null || !Cursor.MoveToPosition(position)) return 0;
            // A cursor without an _id column gives 0 here; Android requires that column and throws
            // when such a cursor is set.
            int id = Cursor.GetColumnIndex("_id");
            return id < 0 ? 0 : Cursor.GetLong(id);
        }

        public override bool HasStableIds => true;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (!Cursor.MoveToPosition(position))
                throw new Java.Lang.IllegalStateException("couldn't move cursor to position " + position);
            View v = convertView ?? NewView(Context, Cursor, parent);
            BindView(v, Context, Cursor);
            return v;
        }

        public abstract View NewView(Context context, ICursor cursor, ViewGroup parent);
        public abstract void BindView(View view, Context context, ICursor cursor);

        public virtual ICursor SwapCursor(ICursor newCursor)
        {
            if (newCursor == Cursor) return null;
            ICursor old = Cursor;
            Cursor = newCursor;
            if (newCursor != null) NotifyDataSetChanged(); else NotifyDataSetInvalidated();
            return old;
        }

        public virtual void ChangeCursor(ICursor cursor)
        {
            ICursor old = SwapCursor(cursor);
            old?.Close();
        }
    }
}
