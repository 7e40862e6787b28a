// Stand-in for the Android platform: GridView (columns and spacing are state only).
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public enum StretchMode { NoStretch = 0, StretchSpacing = 1, StretchColumnWidth = 2, StretchSpacingUniform = 3 }

    public partial class GridView : AbsListView
    {
        public const int AutoFit = -1;
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected GridView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual StretchMode StretchMode { get; set; } = StretchMode.StretchColumnWidth;
        public virtual int NumColumns { get; private set; } = AutoFit;
        public virtual int ColumnWidth { get; private set; }
        public virtual int HorizontalSpacing { get; private set; }
        public virtual int VerticalSpacing { get; private set; }
        /// <summary>
        /// The value is only stored; Android's NumColumns reports the count chosen at layout, so
        /// AutoFit resolves there but stays -1 here.
        /// </summary>
        public virtual void SetNumColumns(int numColumns) => NumColumns = numColumns;
        public virtual void SetColumnWidth(int columnWidth) => ColumnWidth = columnWidth;
        public virtual void SetHorizontalSpacing(int spacing) => HorizontalSpacing = spacing;
        public virtual void SetVerticalSpacing(int spacing) => VerticalSpacing = spacing;
    }
}
