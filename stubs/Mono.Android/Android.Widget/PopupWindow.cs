// Stand-in for the Android platform: PopupWindow. A shown popup is recorded (Showing) for the host,
// which prints it and can click the views of its content; dismissing it runs the listeners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class PopupWindow : Java.Lang.Object
    {
        /// <summary>The popups now showing, last on top; Shown fires when one appears.</summary>
        public static readonly List<PopupWindow> Showing = new List<PopupWindow>();
        public static event Action<PopupWindow> Shown;

        IOnDismissListener dismissListener;
        public PopupWindow() { }
        public PopupWindow(Context context) { }
        public PopupWindow(View contentView, int width, int height) { ContentView = contentView; Width = width; Height = height; }
        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool Touchable { get; set; } = true;
        public bool OutsideTouchable { get; set; }
        public Android.Graphics.Drawables.Drawable BackgroundDrawable { get; set; }
        public int AnimationStyle { get; set; }
        public bool IsShowing { get; private set; }
        public View Anchor { get; private set; }
        public event EventHandler DismissEvent;
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => BackgroundDrawable = background;
        public void SetOnDismissListener(IOnDismissListener l) => dismissListener = l;
        /// <summary>
        /// The interceptor is dropped, whereas Android passes touches to it first.
        /// </summary>
        public void SetTouchInterceptor(View.IOnTouchListener l) { }

        public virtual void ShowAsDropDown(View anchor) => ShowAsDropDown(anchor, 0, 0);
        public virtual void ShowAsDropDown(View anchor, int xoff, int yoff) => DoShow(anchor);
        public virtual void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => DoShow(parent);
        void DoShow(View anchor)
        {
            // Anchor is updated even when the popup is already showing, and a missing ContentView
            // is not checked; Android ignores a show call on a showing popup or one with no
            // content.
            Anchor = anchor;
            if (IsShowing) return;
            IsShowing = true;
            lock (Showing) Showing.Add(this);
            Shown?.Invoke(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Showing) Showing.Remove(this);
            dismissListener?.OnDismiss();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Update() { }

        public interface IOnDismissListener : Android.Runtime.IJavaObject { void OnDismiss(); }
    }
}
