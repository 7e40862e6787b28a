// Stand-in for the Android platform: ExpandableListView and its adapters. The rows are the groups,
// each followed by its children while the group is expanded; they come from the adapter as in ListView.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
        int GroupCount { get; }
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        int GetChildrenCount(int groupPosition);
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        bool HasStableIds { get; }
        bool IsChildSelectable(int groupPosition, int childPosition);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();
        public BaseExpandableListAdapter() { }
        protected BaseExpandableListAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract int GroupCount { get; }
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool HasStableIds { get; }
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);
        public virtual bool IsEmpty => GroupCount == 0;
        public virtual void RegisterDataSetObserver(DataSetObserver observer) { if (!observers.Contains(observer)) observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
        /// <summary>
        /// Only a change is sent here; this stub has no NotifyDataSetInvalidated, which Android's
        /// BaseExpandableListAdapter has.
        /// </summary>
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToArray()) o.OnChanged(); }
    }

    public partial class ExpandableListView : ListView
    {
        IExpandableListAdapter expandableAdapter;
        readonly HashSet<int> expandedGroups = new HashSet<int>();

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ExpandableListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ExpandableListView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>
        /// The inherited Adapter setter is still open here; Android throws when a plain list
        /// adapter is set on an ExpandableListView.
        /// </summary>
        public IExpandableListAdapter ExpandableListAdapter => expandableAdapter;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            expandableAdapter = adapter;
            expandedGroups.Clear();
            Adapter = adapter == null ? null : new FlatAdapter(this);
        }

        public bool IsGroupExpanded(int groupPosition) => expandedGroups.Contains(groupPosition);

        /// <summary>
        /// Clicking a group row does not call this in the stub; on Android a click on a group row
        /// expands or collapses that group.
        /// </summary>
        public bool ExpandGroup(int groupPosition)
        {
            bool added = expandedGroups.Add(groupPosition);
            (Adapter as FlatAdapter)?.NotifyDataSetChanged();
            return added;
        }

        public bool CollapseGroup(int groupPosition)
        {
            bool removed = expandedGroups.Remove(groupPosition);
            (Adapter as FlatAdapter)?.NotifyDataSetChanged();
            return removed;
        }

        // Lists the groups and the children of the expanded groups as the plain rows of the list.
        sealed class FlatAdapter : BaseAdapter
        {
            readonly ExpandableListView owner;
            readonly Observer observer;
            public FlatAdapter(ExpandableListView owner)
            {
                this.owner = owner;
                observer = new Observer(this);
                owner.expandableAdapter.RegisterDataSetObserver(observer);
            }

            IExpandableListAdapter Source => owner.expandableAdapter;

            // Group and child (-1 for the group row) of a flat position.
            void Locate(int position, out int group, out int child)
            {
                for (group = 0; group < Source.GroupCount; group++)
                {
                    if (position == 0) { child = -1; return; }
                    position--;
                    int n = owner.IsGroupExpanded(group) ? Source.GetChildrenCount(group) : 0;
                    if (position < n) { child = position; return; }
                    position -= n;
                }
                child = -1;
            }

            public override int Count
            {
                get
                {
                    int count = 0;
                    for (int g = 0; g < Source.GroupCount; g++)
                        count += 1 + (owner.IsGroupExpanded(g) ? Source.GetChildrenCount(g) : 0);
                    return count;
                }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                Locate(position, out int g, out int c);
                return c < 0 ? Source.GetGroup(g) : Source.GetChild(g, c);
            }

            public override long GetItemId(int position)
            {
                Locate(position, out int g, out int c);
                return c < 0 ? Source.GetGroupId(g) : Source.GetChildId(g, c);
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                Locate(position, out int g, out int c);
                if (c < 0)
                    return Source.GetGroupView(g, owner.IsGroupExpanded(g), null, parent);
                return Source.GetChildView(g, c, c == Source.GetChildrenCount(g) - 1, null, parent);
            }

            sealed class Observer : DataSetObserver
            {
                readonly FlatAdapter adapter;
                public Observer(FlatAdapter adapter) { this.adapter = adapter; }
                public override void OnChanged() => adapter.NotifyDataSetChanged();
            }
        }
    }
}
