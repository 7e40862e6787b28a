// Stand-in for the Android platform: ScaleGestureDetector. Two-pointer touch events give the scale
// factor (the change of the pointers' span) and the focus point to the listener.
using System;
using Android.Content;

namespace Android.Views
{
    public partial class ScaleGestureDetector : Java.Lang.Object
    {
        readonly IOnScaleGestureListener listener;
        float prevSpan;
        bool inProgress;
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { this.listener = listener; }
        public float ScaleFactor { get; private set; } = 1f;
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float CurrentSpan { get; private set; }
        public float PreviousSpan => prevSpan;
        public bool IsInProgress => inProgress;

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Only pointers 0 and 1 give the focus and span here, whereas Android averages the
            // focus and span over all pointers that are down.
            if (e.PointerCount < 2 || e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.PointerUp || e.ActionMasked == MotionEventActions.Cancel)
            {
                if (inProgress) { inProgress = false; listener.OnScaleEnd(this); }
                return true;
            }
            float x0 = e.GetX(0), y0 = e.GetY(0), x1 = e.GetX(1), y1 = e.GetY(1);
            FocusX = (x0 + x1) / 2; FocusY = (y0 + y1) / 2;
            CurrentSpan = (float)Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            if (!inProgress) { prevSpan = CurrentSpan; ScaleFactor = 1f; inProgress = listener.OnScaleBegin(this); return true; }
            ScaleFactor = prevSpan > 0 ? CurrentSpan / prevSpan : 1f;
            if (listener.OnScale(this)) prevSpan = CurrentSpan;
            return true;
        }

        public interface IOnScaleGestureListener : Android.Runtime.IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public partial class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) => false;
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
            public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
        }
    }
}
