// Stand-in for the Android platform: Activity, Application and the host's activity stack. Starting an
// activity creates it and runs OnCreate, OnStart, OnResume; Finish only asks for the close: after the
// current handler returns, the host's loop runs OnPause, OnStop, OnDestroy and hands the result back
// to the caller's OnActivityResult.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public partial class Application : ContextWrapper
    {
        public static Context Context { get; internal set; } = new Application();
        public Application() : base(null) { }
        protected Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void OnCreate() { }
    }

    public partial class Activity : ContextThemeWrapper
    {
        public Activity() : base(null, 0) { }
        protected Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Intent Intent { get; set; } = new Intent();
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public Activity Parent => null;
        public virtual string Title { get; set; }
        public virtual Window Window => window ??= new Window(this);
        Window window;
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public virtual WindowManager WindowManager => new WindowManager();
        public virtual Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        /// <summary>
        /// This is always null here, where Android returns the focused view, if any.
        /// </summary>
        public virtual View CurrentFocus => null;
        public override Context ApplicationContext => Application.Context;

        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        bool resumed;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostResume() { }
        protected virtual void OnRestart() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnLowMemory() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool DispatchKeyEvent(KeyEvent e) => false;

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) { ContentView = view; view?.AttachTo(this); }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) => SetContentView(view);
        public View ContentView { get; private set; }
        public virtual View FindViewById(int id) => ContentView?.FindViewById(id);
        public virtual T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityHost.Start(this, intent, requestCode);
        public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual void Finish() { if (IsFinishing) return; IsFinishing = true; ActivityHost.Finish(this); }
        public virtual void FinishAffinity() => Finish();
        /// <summary>
        /// The body is empty, whereas Android destroys the activity and makes it anew, so no
        /// lifecycle callbacks run here.
        /// </summary>
        public virtual void Recreate() { }
        public void RunOnUiThread(Action action) => Looper.Post(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => Looper.Post(action.Run);
        /// <summary>
        /// Nothing is asked, so OnRequestPermissionsResult is never called, and
        /// InvalidateOptionsMenu and ShowDialog below do nothing. Android calls back with the
        /// user's answer, rebuilds the menu and shows the dialog.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) { }
        public void InvalidateOptionsMenu() { }
        public void SetTitle(int titleId) => Title = GetString(titleId);
        public virtual MenuInflater MenuInflater => new MenuInflater();
        public Android.Content.Res.AssetManager Assets => new Android.Content.Res.AssetManager();
        public void ShowDialog(int id) { }

        // Called by the host.
        internal void HostCreate(Bundle state) { OnCreate(state); OnPostCreate(state); }
        internal void HostStart() { resumed = true; OnStart(); OnResume(); OnPostResume(); }
        internal void HostPause() { if (!resumed) return; resumed = false; OnPause(); OnStop(); }
        internal void HostRestart() { resumed = true; OnRestart(); OnStart(); OnResume(); }
        internal void HostDestroy() { IsDestroyed = true; OnDestroy(); }
        internal void HostResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal void HostNewIntent(Intent intent) => OnNewIntent(intent);
    }

    /// <summary>The host's activity stack: what Android's activity manager does for the app.</summary>
    public static class ActivityHost
    {
        static readonly List<Activity> stack = new List<Activity>();
        public static event Action<Activity> Shown;
        public static Activity Current { get { lock (stack) return stack.Count == 0 ? null : stack[stack.Count - 1]; } }
        public static Func<Intent, Type> Resolve = intent => intent.Component?.Type;

        public static Activity Start(Context from, Intent intent, int requestCode)
        {
            var type = Resolve(intent);
            if (type == null) return null;
            var a = (Activity)Activator.CreateInstance(type, true);
            a.Intent = intent;
            a.Caller = from as Activity;
            a.RequestCode = requestCode;
            var previous = Current;
            lock (stack) stack.Add(a);
            // The previous activity gets OnPause and OnStop together, before the new one's
            // OnCreate, whereas Android runs its OnStop only after the new activity has resumed.
            previous?.HostPause();
            a.HostCreate(null);
            if (!a.IsFinishing) a.HostStart();
            if (Current == a && !a.IsFinishing) Shown?.Invoke(a);
            return a;
        }

        internal static void Finish(Activity a) => Android.OS.Looper.Post(() =>
        {
            bool top;
            lock (stack) { top = stack.Count > 0 && stack[stack.Count - 1] == a; stack.Remove(a); }
            // The finished activity is paused, stopped and destroyed before the caller gets its
            // result and restarts. Android restarts the caller and delivers the result before the
            // finished activity's OnStop and OnDestroy.
            a.HostPause();
            a.HostDestroy();
            var caller = a.Caller;
            if (caller != null && a.RequestCode >= 0 && !caller.IsDestroyed)
                caller.HostResult(a.RequestCode, a.ResultCode, a.ResultData);
            var next = Current;
            if (top && next != null) { next.HostRestart(); Shown?.Invoke(next); }
        });
    }
}
