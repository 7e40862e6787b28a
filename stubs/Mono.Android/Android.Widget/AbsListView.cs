// Stand-in for the Android platform: AbsListView (choice mode and checked rows, scrolling as state).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }

    public abstract partial class AbsListView : AdapterView<IListAdapter>
    {
        readonly SparseBooleanArray checkedItems = new SparseBooleanArray();
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AbsListView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual ChoiceMode ChoiceMode { get; set; }
        public bool FastScrollEnabled { get; set; }
        public bool SmoothScrollbarEnabled { get; set; }
        public bool ScrollingCacheEnabled { get; set; }
        public bool StackFromBottom { get; set; }
        public Android.Graphics.Drawables.Drawable Selector { get; set; }
        /// <summary>
        /// Does nothing in this stub; Android sets the selector from this drawable resource.
        /// </summary>
        public void SetSelector(int resID) { }
        public virtual SparseBooleanArray CheckedItemPositions => ChoiceMode == ChoiceMode.None ? null : checkedItems;
        public virtual int CheckedItemCount { get { int n = 0; for (int i = 0; i < checkedItems.Size(); i++) if (checkedItems.ValueAt(i)) n++; return n; } }
        public virtual int CheckedItemPosition
        {
            get
            {
                if (ChoiceMode != ChoiceMode.Single) return InvalidPosition;
                for (int i = 0; i < checkedItems.Size(); i++) if (checkedItems.ValueAt(i)) return checkedItems.KeyAt(i);
                return InvalidPosition;
            }
        }
        public virtual bool IsItemChecked(int position) => checkedItems.Get(position);
        public virtual void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None) return;
            if (ChoiceMode == ChoiceMode.Single && value) checkedItems.Clear();
            checkedItems.Put(position, value);
        }
        public virtual void ClearChoices() => checkedItems.Clear();
        /// <summary>The position of the row under a point, or InvalidPosition.</summary>
        public virtual int PointToPosition(int x, int y)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                if (c.Visibility == ViewStates.Visible && x >= c.Left && x < c.Left + c.Width && y >= c.Top && y < c.Top + c.Height) return i;
            }
            return InvalidPosition;
        }
        /// <summary>
        /// Does nothing in this stub, unlike Android, which scrolls the list until the row at this
        /// position is shown.
        /// </summary>
        public virtual void SmoothScrollToPosition(int position) { }
        public virtual void SmoothScrollToPositionFromTop(int position, int offset) { }
        /// <summary>
        /// The y offset is ignored in this stub; Android places the row that many pixels below the
        /// top of the list.
        /// </summary>
        public virtual void SetSelectionFromTop(int position, int y) => SetSelection(position);
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal) SetItemChecked(position, !IsItemChecked(position));
            else if (ChoiceMode == ChoiceMode.Single) SetItemChecked(position, true);
            return base.PerformItemClick(view, position, id);
        }

        public new partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }
}
