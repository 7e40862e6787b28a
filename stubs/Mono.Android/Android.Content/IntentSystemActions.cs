// Stand-in for the Android platform: the system's broadcast actions and categories that the app
// listens for, and the short-valued extras (kept as ints, as a Bundle keeps them).
using Android.Content;

namespace Android.Content
{
    public partial class Intent
    {
        public const string ActionTimeTick = "android.intent.action.TIME_TICK";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionMediaMounted = "android.intent.action.MEDIA_MOUNTED";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent PutExtra(string name, short value) { E.PutInt(name, value); return this; }
        public short GetShortExtra(string name, short defaultValue) => extras == null || !extras.ContainsKey(name) ? defaultValue : (short)extras.GetInt(name, defaultValue);
    }
}

namespace Android.OS
{
    /// <summary>The battery's broadcast extras. The host sends no battery broadcast: no battery level is reported.</summary>
    public partial class BatteryManager : Java.Lang.Object
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
        public const string ExtraStatus = "status";
        public const string ExtraPlugged = "plugged";
        public const string ExtraTemperature = "temperature";
    }
}

namespace Android.App
{
    public partial class AlertDialog
    {
        public Android.Widget.IListAdapter ListAdapter { get; private set; }
        public partial class Builder
        {
            /// <summary>A list dialog over an adapter: its items are the adapter's rows; PickItem runs the handler.</summary>
            public Builder SetAdapter(Android.Widget.IListAdapter adapter, System.EventHandler<Android.Content.DialogClickEventArgs> handler)
            {
                var texts = new string[adapter?.Count ?? 0];
                for (int i = 0; i < texts.Length; i++) texts[i] = adapter.GetItem(i)?.ToString();
                dialog.ListAdapter = adapter;
                return SetItems(texts, handler);
            }
        }
    }
}
