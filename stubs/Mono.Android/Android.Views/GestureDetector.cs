// Stand-in for the Android platform: GestureDetector. Touch events are read for taps, double taps,
// long presses and flings and handed to the listener.
using System;
using Android.Content;

namespace Android.Views
{
    public partial class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        MotionEvent down;
        long lastUp = -1;
        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }
        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
        public bool IsLongpressEnabled { get; set; } = true;

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    bool handled = listener.OnDown(e);
                    long now = Environment.TickCount64;
                    // Any down within 300 ms of the last up is a double tap, with no distance
                    // check and no OnDoubleTapEvent, unlike Android.
                    if (lastUp >= 0 && now - lastUp < 300 && listener is IOnDoubleTapListener d) handled |= d.OnDoubleTap(e);
                    down = e;
                    return handled;
                case MotionEventActions.Move:
                    // Distances run from the down, not from the previous move as on Android, with
                    // no touch slop.
                    return down != null && listener.OnScroll(down, e, down.GetX() - e.GetX(), down.GetY() - e.GetY());
                case MotionEventActions.Up:
                    lastUp = Environment.TickCount64;
                    bool tap = down != null && Math.Abs(down.GetX() - e.GetX()) < 8 && Math.Abs(down.GetY() - e.GetY()) < 8;
                    bool r = tap ? listener.OnSingleTapUp(e) : false;
                    // Confirmed at once, even after a double tap; Android waits out the double-tap
                    // timeout.
                    if (tap && listener is IOnDoubleTapListener dt) r |= dt.OnSingleTapConfirmed(e);
                    down = null;
                    return r;
            }
            return false;
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : Android.Runtime.IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public partial class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
            public virtual bool OnDoubleTap(MotionEvent e) => false;
            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
        }
    }
}
