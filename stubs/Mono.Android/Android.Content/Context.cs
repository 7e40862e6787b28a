// Stand-in for the Android platform: Context and its wrappers. Files live under the folder that
// Environment.ExternalStorageDirectory maps to on this machine.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string SensorService = "sensor";
        public const string WifiService = "wifi";
        public const string UsbService = "usb";
        public const string BluetoothService = "bluetooth";
        public const string VibratorService = "vibrator";
        public const string AudioService = "audio";
        public const string ConnectivityService = "connectivity";
        public const string WindowService = "window";
        public const string StorageService = "storage";

        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context ApplicationContext => this;
        public virtual Resources Resources => Resources.System;
        public virtual string PackageName => "com.surveying.app";
        public virtual Java.IO.File FilesDir => Android.OS.Environment.AppFolder("files");
        public virtual Java.IO.File CacheDir => Android.OS.Environment.AppFolder("cache");
        public virtual Java.IO.File GetExternalFilesDir(string type) => Android.OS.Environment.AppFolder(type == null ? "external" : "external/" + type);
        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Android.OS.Environment.AppFolder("app_" + name);

        public virtual string GetString(int resId) => Resources.GetString(resId);
        public virtual string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        static readonly Dictionary<string, ISharedPreferences> preferences = new Dictionary<string, ISharedPreferences>();
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var p))
                    preferences[name] = p = new SharedPreferencesFile(System.IO.Path.Combine(Android.OS.Environment.AppFolder("shared_prefs").AbsolutePath, name + ".xml"));
                return p;
            }
        }

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(this, name);

        public virtual void StartActivity(Intent intent) => Android.App.ActivityHost.Start(this, intent, -1);
        /// <summary>
        /// Starts nothing and returns null in this stub; StopService always returns true.
        /// </summary>
        public virtual ComponentName StartService(Intent service) => null;
        public virtual bool StopService(Intent service) => true;
        public virtual void SendBroadcast(Intent intent) => BroadcastHost.Send(this, intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { BroadcastHost.Register(receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastHost.Unregister(receiver);
    }

    public partial class ContextWrapper : Context
    {
        Context baseContext;
        /// <summary>
        /// This stub's wrapper forwards nothing to the base context: Resources, GetString and the
        /// rest use Context's own defaults, where Android delegates each call to the base.
        /// </summary>
        public ContextWrapper(Context @base) { baseContext = @base; }
        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual Context BaseContext => baseContext;
        /// <summary>
        /// A second call replaces the base context here; Android throws if one is already set.
        /// </summary>
        protected virtual void AttachBaseContext(Context @base) { baseContext = @base; }
    }

    public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }

    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, Type cls) { PackageName = pkg?.PackageName; ClassName = cls.FullName; Type = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }
    }
}
