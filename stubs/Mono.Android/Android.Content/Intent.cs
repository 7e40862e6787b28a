// Stand-in for the Android platform: Intent, IntentFilter, BroadcastReceiver and the host's broadcast delivery.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraHtmlText = "android.intent.extra.HTML_TEXT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        Bundle extras;
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        /// <summary>
        /// Unlike Android's copy constructor, this one does not copy Type, so a copied intent
        /// always has a null Type.
        /// </summary>
        public Intent(Intent o) { Action = o.Action; Data = o.Data; Component = o.Component; Flags = o.Flags; if (o.extras != null) extras = new Bundle(o.extras); }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras => extras;

        Bundle E => extras ??= new Bundle();
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }
        /// <summary>
        /// The category is dropped here, whereas Android adds it to the intent's set of categories.
        /// </summary>
        public Intent AddCategory(string category) => this;
        public Intent PutExtras(Bundle bundle) { E.PutAll(bundle); return this; }
        public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
        public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { E.PutIntArray(name, value); return this; }
        public Intent PutExtra(string name, double[] value) { E.PutDoubleArray(name, value); return this; }
        public Intent PutExtra(string name, bool[] value) { E.PutBooleanArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { E.PutSerializable(name, value); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { E.PutStringArrayList(name, value); return this; }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => extras == null ? defaultValue : extras.GetFloat(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
        public int[] GetIntArrayExtra(string name) => extras?.GetIntArray(name);
        public double[] GetDoubleArrayExtra(string name) => extras?.GetDoubleArray(name);
        public bool[] GetBooleanArrayExtra(string name) => extras?.GetBooleanArray(name);
        public IList<string> GetStringArrayListExtra(string name) => extras?.GetStringArrayList(name);
        public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);
        public Java.IO.ISerializable GetSerializableExtra(string name) => extras?.GetSerializable(name);

        /// <summary>
        /// Gives back the target itself, whereas Android returns a new chooser intent that carries
        /// the target as an extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => target;
    }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000, NoHistory = 0x40000000, ClearTask = 0x8000, GrantReadUriPermission = 1, GrantWriteUriPermission = 2, ReorderToFront = 0x20000, NoAnimation = 0x10000 }

    public partial class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>The host's delivery of broadcasts to registered receivers.</summary>
    public static class BroadcastHost
    {
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        public static void Register(BroadcastReceiver r, IntentFilter f) { lock (receivers) receivers.Add((r, f)); }
        public static void Unregister(BroadcastReceiver r) { lock (receivers) receivers.RemoveAll(x => x.receiver == r); }
        public static void Send(Context context, Intent intent)
        {
            List<BroadcastReceiver> targets;
            // Receivers are matched only by action, with a null filter matching every intent;
            // Android's filters also test categories and data.
            lock (receivers) targets = receivers.FindAll(x => x.filter == null || x.filter.actions.Contains(intent.Action)).ConvertAll(x => x.receiver);
            // OnReceive runs synchronously on the sender's thread, whereas Android's sendBroadcast
            // returns at once and delivers later on the main thread.
            foreach (var r in targets) r.OnReceive(context, intent);
        }
    }
}
