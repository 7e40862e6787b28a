// Stand-in for the Android platform: AdapterView and AdapterView<T>. Setting an adapter (or a change
// of its data) builds one child view a row through the adapter's GetView; item clicks and
// selections run the listeners and events.
using System;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AdapterView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        public View EmptyView { get; set; }
        int selected = InvalidPosition;

        protected abstract IAdapter RawAdapter { get; }
        public int Count => RawAdapter?.Count ?? 0;
        public virtual int SelectedItemPosition => selected;
        public virtual long SelectedItemId => selected < 0 || RawAdapter == null ? InvalidRowId : RawAdapter.GetItemId(selected);
        public virtual Java.Lang.Object SelectedItem => selected < 0 || RawAdapter == null ? null : RawAdapter.GetItem(selected);
        public virtual View SelectedView => GetChildAt(selected);
        /// <summary>
        /// Always 0 here, because every row of the adapter is built as a child; on Android both
        /// ends depend on how far the list is scrolled.
        /// </summary>
        public int FirstVisiblePosition => 0;
        public int LastVisiblePosition => Count - 1;
        public Java.Lang.Object GetItemAtPosition(int position) => position < 0 || position >= Count ? null : RawAdapter.GetItem(position);
        public long GetItemIdAtPosition(int position) => position < 0 || position >= Count ? InvalidRowId : RawAdapter.GetItemId(position);
        public int GetPositionForView(View view)
        {
            for (var v = view; v != null; v = v.Parent) if (v.Parent == this) return IndexOfChild(v);
            return InvalidPosition;
        }

        public virtual void SetSelection(int position)
        {
            if (position == selected) return;
            selected = position;
            // The listeners and events run at once within this call here; on Android the selection
            // callbacks come later, after the next layout.
            if (position >= 0 && position < Count)
            {
                OnItemSelectedListener?.OnItemSelected(this, GetChildAt(position), position, RawAdapter.GetItemId(position));
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, RawAdapter.GetItemId(position)));
            }
            else
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        /// <summary>Clicks a row as the user would.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = OnItemClickListener != null || ItemClick != null;
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return handled;
        }

        public virtual bool PerformItemLongClick(View view, int position, long id)
        {
            if (OnItemLongClickListener != null) return OnItemLongClickListener.OnItemLongClick(this, view, position, id);
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick?.Invoke(this, e);
            return ItemLongClick != null && e.Handled;
        }

        bool populating, changedWhilePopulating;

        /// <summary>Builds the rows again from the adapter. A change of the data while the rows are built (by a row's
        /// own handler) builds them once more after this pass, as a device lays the list out again after its pass.</summary>
        protected internal virtual void Populate()
        {
            if (populating) { changedWhilePopulating = true; return; }
            populating = true;
            try
            {
                do { changedWhilePopulating = false; PopulateOnce(); } while (changedWhilePopulating);
            }
            finally { populating = false; }
        }

        void PopulateOnce()
        {
            var a = RawAdapter;
            var old = new View[ChildCount];
            for (int i = 0; i < old.Length; i++) old[i] = GetChildAt(i);
            RemoveAllViews();
            if (a == null) return;
            // A child is built for every row of the adapter, where Android builds views only for
            // the rows that fit on screen, so here a child's index equals its position.
            for (int i = 0; i < a.Count; i++)
            {
                var row = a.GetView(i, i < old.Length ? old[i] : null, this);
                if (row != null) AddView(row);
            }
            // Only the empty view's visibility changes here; Android also hides the list itself
            // while the adapter is empty.
            if (EmptyView != null) EmptyView.Visibility = a.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        internal sealed class Observer : DataSetObserver
        {
            readonly AdapterView owner;
            public Observer(AdapterView owner) { this.owner = owner; }
            public override void OnChanged() => owner.Populate();
            public override void OnInvalidated() => owner.Populate();
        }

        public interface IOnItemClickListener : Android.Runtime.IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }
        public interface IOnItemLongClickListener : Android.Runtime.IJavaObject { bool OnItemLongClick(AdapterView parent, View view, int position, long id); }
        public interface IOnItemSelectedListener : Android.Runtime.IJavaObject { void OnItemSelected(AdapterView parent, View view, int position, long id); void OnNothingSelected(AdapterView parent); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
    }

    public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;
        Observer observer;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AdapterView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        protected override IAdapter RawAdapter => adapter;
        public virtual T Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null && observer != null) adapter.UnregisterDataSetObserver(observer);
                adapter = value;
                if (adapter != null) adapter.RegisterDataSetObserver(observer ??= new Observer(this));
                Populate();
            }
        }
    }
}
