// Stand-in for the Android platform: ScrollView, a frame that scrolls its one child (nothing is drawn or scrolled here).
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ScrollView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        // Scrolls to the top or the bottom; nothing scrolls here, so the scroll is not handled.
        public bool FullScroll(Android.Views.FocusSearchDirection direction) { return false; }
    }
}
