/*
 * Shows receiver details from the TPS instrument as a two-column list. OnCreate loads localized
 * labels, builds the bottom bar and hands PerformUpdate and OnTaskComplete to a waiting dialog
 * task. PerformUpdate pauses instrument polling if it is active and passes the shared info list to
 * GetReceiverInfo. OnTaskComplete binds or refreshes the adapter over that same list and resumes
 * polling only if it had been running. The adapter splits each entry at its first colon into a
 * caption and a value.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

using Surveying;

namespace XPAD.TPS
{
    [Activity(Label = "")]
    public class TPSBatteryActivity
        : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        private ListView viewList = null;
        private BatteryListAdapter adapter = null;
        /// <summary>
        /// The adapter keeps this same list reference, so whatever GetReceiverInfo puts here is
        /// what the list shows after NotifyDataSetChanged.
        /// </summary>
        private List<string> info;

        private MIRITIA.Instruments.TPS.TPSInstrument TpsInstrument;
        /// <summary>
        /// Remembers whether polling was running before the query, so OnTaskComplete restarts it
        /// only in that case.
        /// </summary>
        private bool polling;

        private String[] CellLabels;

        public TPSBatteryActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CellLabels = LanguageManager.LoadStrings("TPS");
            this.TpsInstrument = MainActivity.AppActivity.TpsInstrument;

            SetContentView(Resource.Layout.TPSBatteryPage);

            this.AppBar.Title = CellLabels[ResourceIds.GetInt(280037)];

            this.BottomBar.AddButton(BottomBarButton.Back, ResourceIds.GetInt(280045));
            this.BottomBar.AddButton(BottomBarButton.Save, ResourceIds.GetInt(280053));
            this.BottomBar.AddButton(BottomBarButton.Refresh, ResourceIds.GetInt(280061));
            this.BottomBar.RegisterBarListener(this);
            this.info = new List<string>();

            this.viewList = FindViewById<ListView>(Resource.Id.listView);
            var batt = FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.tpsBattery);
            batt.Caption = CellLabels[ResourceIds.GetInt(280073)];

            new WaitingDialogTask(this, CellLabels[ResourceIds.GetInt(280077)], CellLabels[ResourceIds.GetInt(280081)],
                PerformUpdate, OnTaskComplete).Execute("");
        }

        private bool PerformUpdate(WaitingDialogTaskUpdateMessage mess, params Java.Lang.String[] s)
        {
            // Reset on every run so a value from an earlier run is never reused.
            this.polling = false;
            if (TpsInstrument != null)
            {
                this.polling = TpsInstrument.PollingActive();
                if (this.polling)
                {
                    TpsInstrument.StopPolling();
                }
                var q = TpsInstrument.GetReceiverInfo(info);
                return true;
            }
            else
            {
                // With no instrument, OnTaskComplete gets false and neither binds the adapter nor
                // touches polling.
                return false;
            }
        }

        void OnTaskComplete(bool res)
        {
            if (res)
            {
                // The first successful run creates and attaches the adapter; later runs only
                // notify it, because it already reads the shared list.
                if (adapter == null)
                {
                    adapter = new BatteryListAdapter(this, this, this.info);
                    this.viewList.Adapter = adapter;
                }
                else
                {
                    adapter.NotifyDataSetChanged();
                }
                // Only true when PerformUpdate found polling active, which also means the
                // instrument was not null.
                if (this.polling)
                {
                    TpsInstrument.StartPolling();
                }
            }

        }

        #region Implementation of MIRITIA.Components.UI.ToolBar.IOnBarListener

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    // Position 0 is the first button added in OnCreate, Back.
                    case 0:
                        Finish();
                        break;
                }
            }
        }
        #endregion

        private class BatteryListAdapter : BaseAdapter<string>
        {
            /// <summary>
            /// Holds the owning activity, used only for its LayoutInflater.
            /// </summary>
            private TPSBatteryActivity ColumnLabels;
            private List<string> mItems;

            public BatteryListAdapter(TPSBatteryActivity parent, Context context, List<string> items) : base()
            {
                this.ColumnLabels = parent;
                this.mItems = items;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override string this[int position]
            {
                get { return this.mItems[position]; }
            }

            public override int Count
            {
                get { return this.mItems.Count; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row;

                // A null convertView means there is no recycled row, so a new one is inflated;
                // otherwise the given row is reused and overwritten.
                if (convertView == null)
                {
                    row = this.ColumnLabels.LayoutInflater.Inflate(Resource.Layout.TPSBatteryRowPage, parent, false);
                }
                else
                {
                    row = convertView;
                }

                var elem = this.mItems[position];
                string cap = "";
                string val = "";

                // Splits at the first colon only: "ab:cd:e" gives caption "ab" and value "cd:e",
                // ":x" gives an empty caption, and an entry without a colon becomes the caption
                // with an empty value.
                int i = elem.IndexOf(':');
                if (i >= 0)
                {
                    cap = elem.Substring(0, i);
                    val = elem.Substring(i + 1);
                }
                else
                {
                    cap = elem;
                }

                var caption = (TextView)row.FindViewById(Resource.Id.editLabel);
                caption.Text = cap;

                var editvalue = (TextView)row.FindViewById(Resource.Id.editValue);
                // Set on every call, so recycled rows also get centred values.
                editvalue.Gravity = GravityFlags.Center;
                editvalue.Text = val;

                return row;
            }
        }
    }
}
