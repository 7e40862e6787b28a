// Stand-in for the Android platform: ContextThemeWrapper, Window, WindowManager, LayoutInflater,
// menus, key and motion events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { }
        protected ContextThemeWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void SetTheme(int resid) { }
    }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, NotFocusable = 8, NotTouchable = 16 }
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32 }

    public partial class Window : Java.Lang.Object
    {
        readonly Context context;
        public Window(Context context) { this.context = context; }
        public WindowManagerFlags Flags { get; private set; }
        public View DecorView => (context as Android.App.Activity)?.ContentView ?? new View(context);
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetLayout(int width, int height) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetBackgroundDrawableResource(int resid) { }
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetGravity(GravityFlags gravity) { }
    }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8, CustomTitle = 7 }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public float ScreenBrightness = -1f;
        public GravityFlags Gravity;
        public int X, Y;
    }

    public partial class WindowManager : Java.Lang.Object
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public partial class Display : Java.Lang.Object
    {
        /// <summary>
        /// Every display reports 1280 by 800 and rotation 0 here, whereas Android reports the real
        /// screen.
        /// </summary>
        public int Width => 1280;
        public int Height => 800;
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
        public void GetMetrics(DisplayMetrics outMetrics) { outMetrics.WidthPixels = Width; outMetrics.HeightPixels = Height; }
        public void GetSize(Android.Graphics.Point outSize) => outSize.Set(Width, Height);
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17, Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119 }

    /// <summary>Inflates a layout by its id. Loader reads the layout file that the part ships; a layout that no part ships is an empty group.</summary>
    public partial class LayoutInflater : Java.Lang.Object
    {
        public static Func<Context, int, ViewGroup, View> Loader = LayoutLoader.Load;
        readonly Context context;
        protected LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public Context Context => context;
        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var v = Loader?.Invoke(context, resource, root) ?? new ViewGroup(context);
            if (attachToRoot && root != null) { root.AddView(v); return root; }
            return v;
        }
    }

    public partial interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        int Size();
        IMenuItem GetItem(int index);
        void Clear();
    }

    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
    }

    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    public partial class MenuInflater : Java.Lang.Object
    {
        /// <summary>
        /// This adds no items here, whereas Android adds the items of the menu resource to the
        /// menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu) { }
    }

    public enum Keycode { Unknown = 0, Home = 3, Back = 4, Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, Camera = 27, Tab = 61, Space = 62, Enter = 66, Del = 67, Minus = 69, Period = 56, Comma = 55, Menu = 82, Search = 84, Escape = 111, ButtonA = 96, ButtonB = 97, F1 = 131, F2 = 132, F3 = 133, F4 = 134, NumpadEnter = 160 }
    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int RepeatCount { get; set; }
        /// <summary>
        /// Modifier states are always false and UnicodeChar is always 0 here, whereas Android reads
        /// them from the event's meta state and key character map.
        /// </summary>
        public bool IsShiftPressed => false;
        public bool IsAltPressed => false;
        public bool IsCtrlPressed => false;
        public int UnicodeChar => 0;
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Pointer1Down = 5, Pointer1Up = 6, Pointer2Down = 261, Pointer2Up = 262, Mask = 255, PointerIndexMask = 65280, PointerIndexShift = 8 }

    public sealed partial class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs, ys;
        public MotionEvent(MotionEventActions action, float[] x, float[] y) { Action = action; xs = x; ys = y; }
        /// <summary>
        /// The down time, event time and meta state are ignored here, whereas Android stores them
        /// in the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, new[] { x }, new[] { y });
        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public int ActionIndex => ((int)Action & (int)MotionEventActions.PointerIndexMask) >> 8;
        public int PointerCount => xs.Length;
        public float GetX() => xs[0];
        public float GetY() => ys[0];
        public float GetX(int pointerIndex) => xs[pointerIndex];
        public float GetY(int pointerIndex) => ys[pointerIndex];
        public float RawX => xs[0];
        public float RawY => ys[0];
        public float Pressure => 1f;
        /// <summary>
        /// The id equals the index here, whereas Android keeps an id fixed for a pointer across
        /// events while its index may change.
        /// </summary>
        public int GetPointerId(int pointerIndex) => pointerIndex;
        /// <summary>
        /// Both times are the tick count at each read here, so they change between reads, whereas
        /// Android fixes them when the event is made.
        /// </summary>
        public long EventTime => Environment.TickCount64;
        public long DownTime => Environment.TickCount64;
        public void Recycle() { }
    }
}
