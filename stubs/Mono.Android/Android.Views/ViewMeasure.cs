// Stand-in for the Android platform: the measuring helpers of View and ViewGroup, ViewConfiguration,
// and the drawing-cache and window-token state of a view.
using Android.Content;

namespace Android.Views
{
    public partial class View
    {
        public static int ResolveSize(int size, int measureSpec)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly: return specSize;
                case MeasureSpecMode.AtMost: return System.Math.Min(size, specSize);
                default: return size;
            }
        }
        public bool WillNotDraw { get; private set; }
        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;
        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
        public bool DrawingCacheEnabled { get; set; }
        public void RefreshDrawableState() { }
        public Android.OS.IBinder WindowToken => Host == null ? null : windowToken ??= new Android.OS.Binder();
        Android.OS.IBinder windowToken;
    }

    public partial class ViewGroup
    {
        protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec) => child.Measure(parentWidthMeasureSpec, parentHeightMeasureSpec);
        protected virtual void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec) { for (int i = 0; i < ChildCount; i++) MeasureChild(GetChildAt(i), widthMeasureSpec, heightMeasureSpec); }
        public virtual void RemoveViews(int start, int count) { for (int i = start + count - 1; i >= start; i--) RemoveViewAt(i); }
    }

    public partial class ViewConfiguration : Java.Lang.Object
    {
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
        /// <summary>
        /// These values are fixed here for any context, whereas Android scales the touch slop and
        /// fling velocities by the display density.
        /// </summary>
        public int ScaledTouchSlop => 8;
        public int ScaledPagingTouchSlop => 16;
        public int ScaledMinimumFlingVelocity => 50;
        public int ScaledMaximumFlingVelocity => 8000;
        public static int LongPressTimeout => 500;
        public static int DoubleTapTimeout => 300;
    }
}
