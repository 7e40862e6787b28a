// Stand-in for the Android platform: View and ViewGroup. Views keep their state (id, visibility,
// enabled, tag, layout parameters, children) and run their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float TranslationX { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual int Left { get; set; }
        public virtual int Top { get; set; }
        /// <summary>
        /// Every view reports 1280 by 800 here until Layout sets its size; in Android, width and
        /// height come from the layout bounds and are 0 before the first layout.
        /// </summary>
        public virtual int Width { get; set; } = 1280;
        public virtual int Height { get; set; } = 800;
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public virtual int PaddingLeft { get; private set; }
        public virtual int PaddingTop { get; private set; }
        public virtual int PaddingRight { get; private set; }
        public virtual int PaddingBottom { get; private set; }
        public virtual ViewGroup Parent { get; internal set; }
        public virtual View RootView => Parent == null ? this : Parent.RootView;
        public virtual Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
        public virtual Android.Graphics.Drawables.Drawable Background { get; set; }
        public virtual bool KeepScreenOn { get; set; }
        public virtual bool HasFocus => false;
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        internal Android.App.Activity Host;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        IOnClickListener clickListener;
        IOnLongClickListener longClickListener;
        IOnTouchListener touchListener;

        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        public virtual bool PerformClick()
        {
            // A disabled view ignores PerformClick here, whereas Android's performClick calls the
            // click listener whatever the enabled state.
            if (!Enabled) return false;
            bool handled = clickListener != null || Click != null;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }
        public virtual bool PerformLongClick()
        {
            if (longClickListener != null) return longClickListener.OnLongClick(this);
            var e = new LongClickEventArgs(true);
            LongClick?.Invoke(this, e);
            return LongClick != null && e.Handled;
        }
        /// <summary>
        /// The touch listener runs even on a disabled view here, and a ViewGroup passes nothing to
        /// its children; Android skips the touch listener on a disabled view and routes events
        /// through the children.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
            return OnTouchEvent(e);
        }
        protected internal void RaiseFocusChange(bool hasFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
            OnFocusChangeListener?.OnFocusChange(this, hasFocus);
        }
        /// <summary>The listener told of each focus change, after the FocusChange handlers.</summary>
        public IOnFocusChangeListener OnFocusChangeListener { get; set; }
        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => OnFocusChangeListener = l;
        protected internal void RaiseKeyPress(KeyEvent e) => KeyPress?.Invoke(this, new KeyEventArgs(true, e.KeyCode, e));

        /// <summary>
        /// This is always false here and performs no click, whereas Android's onTouchEvent consumes
        /// events for clickable views and calls performClick on a tap.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();
        /// <summary>
        /// The sizes are dropped, so MeasuredWidth and MeasuredHeight just give Width and Height;
        /// Android keeps the measured sizes apart from the laid-out ones.
        /// </summary>
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }
        public virtual void Draw(Android.Graphics.Canvas canvas) => OnDraw(canvas);
        public void Invalidate() { }
        // No screen reader runs here: the announcement reaches no one.
        public void AnnounceForAccessibility(string text) { }
        public void PostInvalidate() { }
        public void RequestLayout() { }
        public virtual bool RequestFocus() => TakeFocus();
        public void ClearFocus() => DropFocus();
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public virtual void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) { }
        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
        public bool Post(Action action) { Android.OS.Looper.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable action) { Android.OS.Looper.Post(action.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) => new Android.OS.Handler().PostDelayed(action, delayMillis);
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => new Android.OS.Handler().PostDelayed(action, delayMillis);
        /// <summary>
        /// This gives only the view's own Left and Top, with no parent offsets, whereas Android
        /// gives coordinates on the whole screen.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { location[0] = Left; location[1] = Top; }
        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        /// <summary>
        /// This always passes changed as true and never calls OnSizeChanged; Android passes whether
        /// the bounds changed and calls onSizeChanged when the size did.
        /// </summary>
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Width = r - l; Height = b - t; OnLayout(true, l, t, r, b); }

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        /// <summary>
        /// This checks this view only, even in a ViewGroup, whereas Android also searches the
        /// children.
        /// </summary>
        public View FindViewWithTag(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;
        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        internal virtual void AttachTo(Android.App.Activity host) { Host = host; OnAttachedToWindow(); }

        public interface IOnClickListener : Android.Runtime.IJavaObject { void OnClick(View v); }
        public interface IOnLongClickListener : Android.Runtime.IJavaObject { bool OnLongClick(View v); }
        public interface IOnTouchListener : Android.Runtime.IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnFocusChangeListener : Android.Runtime.IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public interface IOnKeyListener : Android.Runtime.IJavaObject { bool OnKey(View v, Keycode keyCode, KeyEvent e); }

        public class LongClickEventArgs : EventArgs { public LongClickEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
        public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
        public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
        public class KeyEventArgs : EventArgs { public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; } public bool Handled { get; set; } public Keycode KeyCode { get; } public KeyEvent Event { get; } }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
        }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public partial class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener l) { }
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener l) { }
        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject { void OnGlobalLayout(); }
    }

    public partial class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here, whereas Android throws in that
            // case.
            child.Parent?.RemoveView(child);
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.Parent = this;
            if (Host != null) child.AttachTo(Host);
        }
        public virtual void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child); }
        public virtual void AddView(View child, int index, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, index); }
        public virtual void AddView(View child, int width, int height) { child.LayoutParameters = new LayoutParams(width, height); AddView(child); }
        /// <summary>
        /// A removed child gets no OnDetachedFromWindow call here, unlike Android, which detaches
        /// an attached child from the window.
        /// </summary>
        public virtual void RemoveView(View view) { if (children.Remove(view)) view.Parent = null; }
        public virtual void RemoveViewAt(int index) => RemoveView(GetChildAt(index));
        public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }
        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children) { var v = c.FindViewTraversal(id); if (v != null) return v; }
            return null;
        }
        internal override void AttachTo(Android.App.Activity host) { base.AttachTo(host); foreach (var c in children.ToArray()) c.AttachTo(host); }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public int Width, Height;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public LayoutParams(Context c, IAttributeSet attrs) { }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }
}
