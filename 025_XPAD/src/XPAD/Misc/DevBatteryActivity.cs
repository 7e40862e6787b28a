/*
 * Shows an Android screen listing device details (available memory, manufacturer, model, OS
 * release) plus a battery charge line that updates live. OnCreate builds a list of "label: value"
 * strings, and InfoAdapter shows each one as a row by splitting it at its first colon into a title
 * and a detail. BatteryReceiver is registered in OnResume and unregistered in OnPause. Each
 * battery broadcast overwrites the list's second entry and asks the adapter to redraw. The bottom
 * bar listener handles only position 2, which closes the screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Android.Views;
using MIRITIA.Components.UI;
using Android.Content;

using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Android.Views.InputMethods;

namespace XPAD.Misc
{
    [Activity(Label = "")]
    public class DevBatteryActivity : BaseActivity, IOnBarListener
    {
        internal string[] labels = null;
        private BatteryReceiver batteryReceiver;
        private ListView listView;
        private InfoAdapter adapter;
        private List<string> items;

        public DevBatteryActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Indexes 1 through 9 of this string set are read below, so it must hold at least ten
            // entries.
            labels = MIRITIA.LanguageManager.LoadStrings("Misc/DevBattery");
            SetContentView(Resource.Layout.a_misc_devbattery);

            this.AppBar.Title = labels[1];

            BottomBar.AddButton(BottomBarButton.Stop, Resource.String.BB_Back); ;
            BottomBar.AddButton(BottomBarButton.Refresh, Resource.String.BB_Send);
            BottomBar.AddButton(BottomBarButton.Upload, Resource.String.BB_Upload);
            BottomBar.RegisterBarListener(this);

            PanelLabelInput email = FindViewById<PanelLabelInput>(Resource.Id.s_email);
            email.Caption = labels[9];
            
            items = new List<string>();

            items.Add(labels[2] + ": " + Common.MS);
            // Index 1 is kept for the battery line that BatteryReceiver writes. Until then it and
            // the other empty entries have no colon, so they render as blank rows.
            items.Add("");
            items.Add(labels[3] + ": " + Common.MS + GetAvailableMemory());
            items.Add("");
            items.Add(labels[4] + ": " + Common.MS + Build.Manufacturer.ToUpper());
            items.Add(labels[5] + ": " + Common.MS + Build.Model.ToUpper());
            items.Add("");
            items.Add(labels[6] + ": " + Common.MS + Build.VERSION.Release);

            listView = FindViewById<ListView>(Resource.Id.s_list_devbatt);
            adapter = new InfoAdapter(this, this, items);
            listView.Adapter = adapter;

            batteryReceiver = new BatteryReceiver();
        }

        private String GetAvailableMemory()
        {
            ActivityManager activityManager = (Android.App.ActivityManager)GetSystemService(Context.ActivityService);

            Android.App.ActivityManager.MemoryInfo memInfo = new Android.App.ActivityManager.MemoryInfo();

            activityManager.GetMemoryInfo(memInfo);

            // AvailMem is taken from the MemoryInfo filled in by GetMemoryInfo and formatted by
            // Common.FileLengthToString before the native object is disposed.
            String str = Common.FileLengthToString(memInfo.AvailMem).ToString();

            memInfo.Dispose();

            return str;
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Only position 2 of the bottom bar is acted on. Other positions and clicks
                    // from other toolbars fall through with no effect.
                    case 2:
                        Finish();
                        break;
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Battery-changed is a sticky broadcast, so registering delivers the current state
            // right away and the battery row fills in on each resume. The returned intent is not
            // used.
            Intent batteryStatus = RegisterReceiver(batteryReceiver, new IntentFilter(Intent.ActionBatteryChanged));
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Unregistering here balances the registration in OnResume, so the receiver is only
            // active while the screen is in the foreground.
            UnregisterReceiver(batteryReceiver);
        }

        protected override void OnDestroy()
        {
            if (batteryReceiver != null)
                batteryReceiver.Dispose();

            base.OnDestroy();
        }

        private class BatteryReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // A missing extra falls back to -1. For example, level 45 with scale 100 gives
                // 45.00%, and if both are missing, -1/-1 gives 100.00%.
                int level = intent.GetIntExtra(BatteryManager.ExtraLevel, -1);
                int scale = intent.GetIntExtra(BatteryManager.ExtraScale, -1);

                // This cast relies on the receiver being registered from DevBatteryActivity, so
                // the context is that activity.
                DevBatteryActivity devBatteryActivity = (DevBatteryActivity)context;

                // "N2" keeps two decimals. The ": " lets the adapter split this line into title
                // and detail.
                devBatteryActivity.items[1] = devBatteryActivity.labels[7] + ": " + Common.MS + (level * 100.0 / scale).ToString("N2") + "%";
                devBatteryActivity.adapter.NotifyDataSetChanged();
            }
        }

        private class InfoAdapter : BaseAdapter<string>
        {
            private DevBatteryActivity activity;
            private List<string> values;

            public InfoAdapter(DevBatteryActivity activity, Context context, List<string> values)
            {
                this.activity = activity;
                this.values = values;
            }

            public override long GetItemId(int position) => position;
            public override string this[int position] => values[position];
            public override int Count => values.Count;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View itemView;

                // A recycled row is reused as is, and only a new one is inflated from row_details.
                if (convertView == null)
                    itemView = activity.LayoutInflater.Inflate(Resource.Layout.row_details, parent, false);
                else
                    itemView = convertView;

                string value = values[position];

                string s1 = "";
                string s2 = "";

                // The string is split at the first colon only. The detail keeps everything after
                // it, including the leading space and Common.MS.
                int separator = value.IndexOf(':');

                if (separator >= 0)
                {
                    s1 = value.Substring(0, separator);
                    s2 = value.Substring(separator + 1);
                }
                else
                {
                    s1 = value;
                }

                TextView textLabel = (TextView)itemView.FindViewById(Resource.Id.s_Title);
                textLabel.Text = s1;

                TextView textValue = (TextView)itemView.FindViewById(Resource.Id.s_Detail);
                // Gravity is reset on every bind because rows are recycled between positions.
                textValue.Gravity = GravityFlags.Left;
                textValue.Text = s2;

                return itemView;
            }
        }
    }
}
