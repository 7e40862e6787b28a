// Stand-in for the Android support library v4: MotionEventCompat and ViewConfigurationCompat
// (they read the platform's event and configuration, as the library does).
using Android.Views;

namespace Android.Support.V4.View
{
    public static partial class MotionEventCompat
    {
        public static int GetActionMasked(MotionEvent e) => (int)e.ActionMasked;
        public static int GetActionIndex(MotionEvent e) => e.ActionIndex;
        public static int GetPointerId(MotionEvent e, int pointerIndex) => e.GetPointerId(pointerIndex);
        public static int FindPointerIndex(MotionEvent e, int pointerId)
        {
            for (int i = 0; i < e.PointerCount; i++) if (e.GetPointerId(i) == pointerId) return i;
            return -1;
        }
        public static float GetX(MotionEvent e, int pointerIndex) => e.GetX(pointerIndex);
        public static float GetY(MotionEvent e, int pointerIndex) => e.GetY(pointerIndex);
        public static int GetPointerCount(MotionEvent e) => e.PointerCount;
    }

    public static partial class ViewConfigurationCompat
    {
        public static int GetScaledPagingTouchSlop(ViewConfiguration config) => config.ScaledPagingTouchSlop;
    }
}
