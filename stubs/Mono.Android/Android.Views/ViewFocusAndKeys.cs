// Stand-in for the Android platform: View's focus and key hooks, and ViewGroup's drawing and
// child-transformation hooks (called by the host as on Android; nothing is drawn).
using Android.Graphics;

namespace Android.Views
{
    public partial class View
    {
        public virtual bool FocusableInTouchMode { get; set; }
        [System.ThreadStatic] static View focusedView;
        bool focused;
        /// <summary>One view holds the focus at a time (on the UI thread); taking it tells the view that had it.</summary>
        public virtual bool IsFocused => focused;
        bool TakeFocus()
        {
            if (focused) return true;
            var previous = focusedView;
            focusedView = this;
            previous?.DropFocus();
            focused = true;
            OnFocusChanged(true, FocusSearchDirection.Forward, null);
            RaiseFocusChange(true);
            return true;
        }
        void DropFocus()
        {
            if (!focused) return;
            focused = false;
            if (focusedView == this) focusedView = null;
            OnFocusChanged(false, FocusSearchDirection.Forward, null);
            RaiseFocusChange(false);
        }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e) => false;
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }
        public View FocusSearch(FocusSearchDirection direction) => null;
    }

    public partial class ViewGroup : IViewParent
    {
        public bool MotionEventSplittingEnabled { get; set; } = true;
        IViewParent IViewParent.Parent => Parent;
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }
        public virtual IViewParent InvalidateChildInParent(int[] location, Rect dirty) => Parent;
        protected virtual void DispatchDraw(Canvas canvas) { }
        protected virtual bool GetChildStaticTransformation(View child, Android.Views.Animations.Transformation t) => false;
        protected void SetStaticTransformationsEnabled(bool enabled) { }
    }
}
