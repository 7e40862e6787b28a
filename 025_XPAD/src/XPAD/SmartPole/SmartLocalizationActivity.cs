/*
 * Shows the smart-pole localization points with a residual summary, lets the user edit a maximum
 * residual distance, and can clear all points. OnCreate loads the localized strings, fills the
 * residual caption, copies the manager's adjustment points into _mStationHeaders and binds that
 * list to a LocalizationListAdapter. The adapter and the activity hold the same list instance, so
 * clearing it and calling NotifyDataSetChanged empties the view. On OK, the edited distance is
 * written into the active instrument's TPS settings, that profile is passed to
 * UpdateActiveProfile, and the activity closes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.OS;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using XPAD.Instruments;
using Android.Views;
using Android.Content;
using Surveying;

namespace XPAD.SmartPole
{
    /// <summary>
    /// Has no app bar options, and implements IOnBarListener so it can receive bottom bar clicks.
    /// </summary>
    [Activity(Label = "SmartLocalizationActivity")]
    public class SmartLocalizationActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        private MIRITIA.Components.UI.PanelLabelInput _panelResidual;
        private SmartLocalizationActivity.LocalizationListAdapter _mListHeaderAdapter;
        /// <summary>
        /// This is the same list object the adapter keeps as _mData, so changes made here change
        /// the adapter's Count.
        /// </summary>
        private List<LocationRecord> _mStationHeaders;

        private ListView _mStationListView;
        private ListView _mtest;
        internal CommandLineInvoker Document;
        /// <summary>
        /// Localized strings indexed from 0 to 10. FillResidual and the adapter's GetView both read
        /// them, so they must be loaded before either runs.
        /// </summary>
        private string[] strArray;
        private MIRITIA.Components.UI.PanelDistanceInput _panelMaxResidual;

        /// <summary>
        /// Document is taken from the main activity when the object is built, before OnCreate, so
        /// it is set before any formatting reads its line store settings.
        /// </summary>
        public SmartLocalizationActivity() : base(AppBarOptions.None)
        {
            this.Document = MainActivity.AppActivity.Document;
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This load has to come first, because the title, the custom button caption and
            // FillResidual all index strArray.
            this.strArray = LanguageManager.LoadStrings("XPAD.SmartLocalization.SmartLocalizationActivity");
            SetContentView(Resource.Layout.SmartLocalization);
            AppBar.Title = this.strArray[0];
            // Buttons are added in the order OK, Help, Custom, which gives them positions 0, 1 and
            // 2 in OnBarItemClicked.
            BottomBar.AddButton(BottomBarButton.OK, Resource.Drawable.Apply32);
            BottomBar.AddButton(BottomBarButton.Help, Resource.Drawable.Help32);
            BottomBar.AddButton(BottomBarButton.Custom, this.strArray[8]);
            BottomBar.RegisterBarListener(this);

            // _panelResidual must be found before FillResidual runs, because FillResidual writes
            // its Caption.
            _panelResidual = FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.locationActivity_panel_residual);
            FillResidual();

            _mStationHeaders = new List<LocationRecord>();

            if (MainActivity.AppActivity.SmartPoleManager.SmartLocalization != null)
            {
                // This copies Adjustments.Count entries, so that count must not exceed the length of
                // Adjustments.Points. When there is no SmartLocalization, the list stays empty and the
                // view shows no rows.
                for (int i = 0; i < MainActivity.AppActivity.SmartPoleManager.SmartLocalization.Adjustments.Count; i++)
                {
                    _mStationHeaders.Add(MainActivity.AppActivity.SmartPoleManager.SmartLocalization.Adjustments.Points[i]);
                }
            }

            _mStationListView = FindViewById<ListView>(Resource.Id.locationActivity_listview_levellingList);
            _mListHeaderAdapter = new LocalizationListAdapter(this, this, _mStationHeaders);
            _mStationListView.Adapter = _mListHeaderAdapter;

            this._panelMaxResidual = this.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.locationActivity_paneldist_maxResidual);
            // The field uses the document's digit count and distance type, so it formats like the
            // residuals shown in the list.
            this._panelMaxResidual.EditComponent.DecDigits = (int)this.Document.LineStore.precisionSettings.DistancesDigits;
            this._panelMaxResidual.EditComponent.DistanceType = this.Document.LineStore.distancesSettings.DistanceType;
            this._panelMaxResidual.Caption = StringTable.GetString2(2626);
            // The value is loaded only when a TPS instrument exists; otherwise the panel keeps its
            // default value.
            if (MainActivity.AppActivity.TpsInstrument != null)
                this._panelMaxResidual.EditComponent.Value = (double)MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.SearchPrismGPSHardwareWalkStop;
        }

        /// <summary>
        /// Builds the residual caption. When the status is Calculated, it gets the average and
        /// maximum from CalcAverageResidualDist and formats both with the document's distance type
        /// and digits. Otherwise it shows strArray[4]. It is called again after a clear, so the
        /// caption follows the current status.
        /// </summary>
        private void FillResidual()
        {
            if (MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemStatus == SmartLocalSystemStatus.Calculated)
            {
                double average;
                double max;
                MainActivity.AppActivity.SmartPoleManager.CalcAverageResidualDist(out average, out max);
                string strArverage = "";
                string strMax = "";
                strArverage = this.strArray[3] + StringTable.GetString2(435) + Maths.DistanceToString(average, this.Document.LineStore.distancesSettings.DistanceType, (int)this.Document.LineStore.precisionSettings.DistancesDigits, true);
                // Only a maximum above 0.001 is shown. For example, with max 0.0005, strMax stays
                // empty and the caption uses the average-only form.
                if (max > 0.001)
                {
                    strMax = this.strArray[6] + StringTable.GetString2(435) + Maths.DistanceToString(max, this.Document.LineStore.distancesSettings.DistanceType, (int)this.Document.LineStore.precisionSettings.DistancesDigits, true);
                }
                if (strMax != "")
                {
                    this._panelResidual.Caption = this.strArray[0] + StringTable.GetString2(2669) + strArverage + StringTable.GetString2(2674) + strMax + StringTable.GetString2(2681);
                }
                else
                    this._panelResidual.Caption = this.strArray[0] + StringTable.GetString2(2669) + strArverage + StringTable.GetString2(2681);
            }
            else
            {
                _panelResidual.Caption = this.strArray[4];
            }
        }

        /// <summary>
        /// Clicks from any toolbar other than the bottom bar are ignored. Position 1 has no case in
        /// this switch.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == base.BottomBar)
            {
                switch (position)
                {
                    case 0:
                        if (MainActivity.AppActivity.TpsInstrument != null)
                        {
                            // The double from the panel is narrowed to float to fit the settings
                            // field. The updated profile is then handed to UpdateActiveProfile on
                            // a new InstrumentsProfiles.
                            MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.SearchPrismGPSHardwareWalkStop = (float)this._panelMaxResidual.EditComponent.Value;

                            var currentProfile = new InstrumentsProfiles();
                            currentProfile.UpdateActiveProfile(MainActivity.AppActivity.TpsInstrument.TPSProfile);
                        }
                        // Finish runs whether or not an instrument exists, so OK always closes the
                        // activity.
                        Finish();
                        break;
                    case 2:
                        // answerDeleteAll receives the user's choice from this yes/no warning.
                        MIRITIA.Messages.MessageWarningYesNo(this, this.strArray[9], this.strArray[10], new MIRITIA.Messages.MessageProc(answerDeleteAll));
                        break;
                }
            }
        }

        private void answerDeleteAll(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                // The manager's points are cleared first, then the local copy. After that the
                // caption is rebuilt from the status, and only then is the adapter notified, so
                // its Count reads 0 when the list redraws.
                MainActivity.AppActivity.SmartPoleManager.ClearPointsSmartLocalization();
                _mStationHeaders.Clear();
                FillResidual();
                _mListHeaderAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Feeds the points list. Row text is built from the activity's strArray and Document
        /// settings, reached through _mUI.
        /// </summary>
        private class LocalizationListAdapter : BaseAdapter<LocationRecord>
        {
            private SmartLocalizationActivity _mUI;
            private List<LocationRecord> _mData;
            public LocalizationListAdapter(SmartLocalizationActivity ui, Context context, List<LocationRecord> data)
            {
                _mUI = ui;
                _mData = data;
            }

            public override long GetItemId(int position)
            {
                // The row id is simply its index.
                return position;
            }

            public override LocationRecord this[int position]
            {
                get { return _mData[position]; }
            }

            public override int Count
            {
                get { return _mData.Count; }
            }

            /// <summary>
            /// Reuses convertView when given; otherwise it inflates listviewitem1 without attaching
            /// it to parent. The record shown is read from the manager's Adjustments.Points at the
            /// same index that OnCreate copied into the list.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view;
                if (convertView == null)
                {
                    view = _mUI.LayoutInflater.Inflate(Resource.Layout.listviewitem1, parent, false);
                }
                else
                    view = convertView;
                var stationheader = MainActivity.AppActivity.SmartPoleManager.SmartLocalization.Adjustments.Points[position];

                TextView textViewLineNumber = (TextView)view.FindViewById(Resource.Id.listviewitem1_textview_number);
                TextView textView_estimationLevell = (TextView)view.FindViewById(Resource.Id.listviewitem1_textview_estimatedheight);
                TextView textView_levell = (TextView)view.FindViewById(Resource.Id.listviewitem1_textview_levell);
                TextView textView_levellKo = (TextView)view.FindViewById(Resource.Id.listviewitem1_textview_Ko);

                // Rows are numbered from one, so position 0 shows "1".
                textViewLineNumber.Text = (position + 1).ToString();

                // Both labels are reset on every call, because a reused view still holds the text
                // appended for its previous row.
                textView_estimationLevell.Text = _mUI.strArray[5] + StringTable.GetString2(435);
                textView_levell.Text = _mUI.strArray[7] + StringTable.GetString2(435);

                // When the status is Calculated, the accuracy is appended, and the uncertainty is
                // appended only for active points. Inactive points, and every row when the status
                // is not Calculated, get string 2684 instead.
                if (MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemStatus == SmartLocalSystemStatus.Calculated)
                {
                    textView_estimationLevell.Text = textView_estimationLevell.Text + 
                        Maths.DistanceToString(stationheader.Accuracy, _mUI.Document.LineStore.distancesSettings.DistanceType, (int)_mUI.Document.LineStore.precisionSettings.DistancesDigits, true);
                    if (stationheader.IsActive)
                    {
                        textView_levell.Text = textView_levell.Text + Maths.DistanceToString(stationheader.Uncertainty, _mUI.Document.LineStore.distancesSettings.DistanceType, (int)_mUI.Document.LineStore.precisionSettings.DistancesDigits, true);
                    }
                    else
                        textView_levell.Text = textView_levell.Text + StringTable.GetString2(2684);
                }
                else
                {
                    textView_estimationLevell.Text = textView_estimationLevell.Text + StringTable.GetString2(2684);
                    textView_levell.Text = textView_levell.Text + StringTable.GetString2(2684);
                }

                // Only a Quality above zero selects strArray[1]; zero and negative values both
                // fall to string 2689.
                var j = stationheader.Quality;
                if (j > 0)
                {
                    textView_levellKo.Text = _mUI.strArray[1];
                }
                else
                    textView_levellKo.Text = StringTable.GetString2(2689);

                return view;
            }
        }
    }
}
