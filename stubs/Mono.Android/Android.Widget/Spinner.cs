// Stand-in for the Android platform: Spinner (a drop-down or dialog choice of one item), with the
// platform's values of its modes.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class Spinner : AbsSpinner
    {
        public const int ModeDialog = 0;
        public const int ModeDropdown = 1;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected Spinner(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
