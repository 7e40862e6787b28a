// Stand-in for the Android platform: SurfaceView and its ISurfaceHolder; the holder keeps the format
// asked for, and no surface is ever made (nothing is drawn).
using System;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public partial interface ISurfaceHolder
    {
        void SetFormat(Android.Graphics.Format format);
        Android.Graphics.Canvas LockCanvas();
        Android.Graphics.Canvas LockCanvas(Android.Graphics.Rect dirty);
        void UnlockCanvasAndPost(Android.Graphics.Canvas canvas);
    }

    public partial interface ISurfaceHolderCallback : Android.Runtime.IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public partial class SurfaceView : View
    {
        class SurfaceHolder : ISurfaceHolder
        {
            public Android.Graphics.Format Format;
            public void SetFormat(Android.Graphics.Format format) { Format = format; }
            // No surface is made, so there is no canvas to lock (null, as Android gives then).
            public Android.Graphics.Canvas LockCanvas() => null;
            public Android.Graphics.Canvas LockCanvas(Android.Graphics.Rect dirty) => null;
            public void UnlockCanvasAndPost(Android.Graphics.Canvas canvas) { }
        }

        public SurfaceView(Context context) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SurfaceView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public ISurfaceHolder Holder { get; } = new SurfaceHolder();
        public bool ZOrderOnTop { get; private set; }
        public void SetZOrderOnTop(bool onTop) { ZOrderOnTop = onTop; }
    }
}
