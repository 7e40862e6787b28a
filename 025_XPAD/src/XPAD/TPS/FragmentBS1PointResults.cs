/*
 * Two Android fragments serve as pages of the TPS station setup screen: one collects backsight
 * orientation input, the other lists computed report lines. Each gets its owning TPSStationSetup
 * either through the constructor or from the host Activity in OnCreateView. Captions come from the
 * activity's Labels array by fixed index. The activity drives StoreData and RestoreData as pages
 * change. It reads the backsight page through CheckBSPointData and GetSetHorizontalAngleMode. The
 * widget fields are null until OnCreateView has run, so those calls must come after the view
 * exists.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using XPAD.Survey;


namespace XPAD.TPS
{
	#region FragmentBS1Point
    /// <summary>
    /// Backsight page with a point picker, an azimuth field, a horizontal-angle-mode combo and a
    /// switch for storing the backsight point.
    /// </summary>
    public class FragmentBS1Point : Android.Support.V4.App.Fragment
    {
        public View view;
        private TPSStationSetup activity;
        private string bspointname;
        /// <summary>
        /// Set in OnCreateView and read later by RestoreData, CheckBSPointData and the angle-mode
        /// getter.
        /// </summary>
        internal PanelTopoPointInput BsPointInput;
        internal MIRITIA.Components.UI.PanelAzimuthInput AzimuthInput;
        internal MIRITIA.Components.UI.PanelComboInput HorizAngleModeCombo;
        internal MIRITIA.Components.UI.PanelSwitchInput StoreBsPointSwitch;
        public FragmentBS1Point() { }
        /// <summary>
        /// The parameterless constructor leaves activity null, for example when Android recreates
        /// the fragment itself; OnCreateView then falls back to the host Activity.
        /// </summary>
        public FragmentBS1Point(TPSStationSetup activity)
        {
            this.activity = activity;
        }
        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (activity == null)
                activity = Activity as TPSStationSetup;
            view = inflater.Inflate(Resource.Layout.station_setup_fragment_bs1point, container, false);
            MIRITIA.Components.UI.PanelLabelInput panelLabelInput = view.FindViewById<PanelLabelInput>(Resource.Id.station_setup_panelLabelInput);
            panelLabelInput.Caption = activity.Labels[14];

            BsPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.station_setup_bs_panelTopoPointInput);
            BsPointInput.Caption = activity.Labels[1];
            BsPointInput.SelectTraversePoints = false;
            ((TextView)BsPointInput.EditComponent).AfterTextChanged += BsPointInput_AfterTextChanged;
            BsPointInput.OnSelectedPoint += BsPointInput_SelectedPoint;
            BsPointInput.SmartPoleMeasure = true;
            BsPointInput.StationSetup = true;

            AzimuthInput = view.FindViewById<MIRITIA.Components.UI.PanelAzimuthInput>(Resource.Id.station_setup_panelAzimuthInput);
            AzimuthInput.Caption = activity.Labels[18];
            // The azimuth editor takes its angle direction, unit type and decimal count from the
            // station's line store.
            AzimuthInput.EditComponent.AngleDirection = activity.StationContext.LineStore.Units.AngleDirection;
            AzimuthInput.EditComponent.AngleType = activity.StationContext.LineStore.Units.AngleType;
            AzimuthInput.EditComponent.DecDigits = (int)activity.StationContext.LineStore.Precision.DecimalsForBearings;

            var items = new string[] { activity.Labels[15], activity.Labels[16], activity.Labels[17] };
            HorizAngleModeCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resource.Id.station_setup_panelComboInput);
            HorizAngleModeCombo.Caption = activity.Labels[19];
            HorizAngleModeCombo.ComboComponent.SetDialogStyle(Resource.Style.XPAD);
            // Maps the configured mode to a combo index: THASetZero gives 0, THASetAzimuth gives
            // 1, and any other value gives 2. This must match the order of items and the reverse
            // mapping in GetSetHorizontalAngleMode.
            int nSelectItem = 0;
            if (activity.StationContext.SurveyConfig.SetHorizAngleMode == TPSSetHorizontalAngleMode.THASetZero)
                nSelectItem = 0;
            else if (activity.StationContext.SurveyConfig.SetHorizAngleMode == TPSSetHorizontalAngleMode.THASetAzimuth)
                nSelectItem = 1;
            else
                nSelectItem = 2;
            HorizAngleModeCombo.ComboComponent.SetSpinner(HorizAngleModeCombo.Caption, items, nSelectItem);

            StoreBsPointSwitch = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.station_setup_panelBSPointSave);
            StoreBsPointSwitch.Caption = activity.Labels[20];
            // The store switch is turned on each time the view is created, whatever was chosen
            // before.
            StoreBsPointSwitch.SwitchComponent.Checked = true;

            // The configured backsight name is filled in only when non-empty. Snapshotting the
            // text afterwards gives RestoreData a value even if StoreData was never called.
            if (activity.StationContext.TpsConfig.BSPointName.Length > 0)
                BsPointInput.EditComponent.Text = activity.StationContext.TpsConfig.BSPointName;
            bspointname = BsPointInput.EditComponent.Text;

            return view;
        }
        void BsPointInput_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Passes nulls because the handler ignores its arguments and reads BsPointInput
            // directly.
            BsPointInput_SelectedPoint(null, null);
        }
        void BsPointInput_SelectedPoint(object sender, System.EventArgs e)
        {
            // When no point is resolved nothing happens, so the azimuth field keeps its previous
            // value.
            if (BsPointInput.PointSelected != null)
            {
                double dxv, dyv, dlen; double daz, dh;
                // Only the plan direction from the station position to the selected point is used.
                // The length, azimuth and height outputs of Versore are discarded, and
                // Versore2Azimut turns the direction components into the azimuth written to the
                // field.
                Maths.Versore(activity.StationContext.TpsConfig.StationPos.X, activity.StationContext.TpsConfig.StationPos.Y, BsPointInput.PointSelected.PointPosition.X, BsPointInput.PointSelected.PointPosition.Y, out dxv, out dyv, out dlen, out daz, out dh);
                var aaz = Maths.Versore2Azimut(dxv, dyv);
                AzimuthInput.EditComponent.Value = aaz;
            }
        }
        public void StoreData()
        {
            // Called by the activity when leaving the page; it keeps only the typed name, not the
            // azimuth or combo state.
            bspointname = BsPointInput.EditComponent.Text;
        }
        public void RestoreData()
        {
            // Setting the text can fire AfterTextChanged, which recomputes the azimuth for the
            // restored point.
            BsPointInput.EditComponent.Text = bspointname;

            // For a double station only the point input is used. The azimuth and store switch are
            // hidden, and the early return leaves the combo's ReadOnly flag as it was.
            if (activity.StationContext.tps.DoubleStation)
            {
                BsPointInput.Visibility = ViewStates.Visible;
                BsPointInput.EditComponent.RequestFocus();
                AzimuthInput.Visibility = ViewStates.Gone;
                HorizAngleModeCombo.Separator_Visibility = ViewStates.Gone;
                StoreBsPointSwitch.Visibility = ViewStates.Gone;
                return;
            }
            // Otherwise the point picker appears, and the combo becomes editable, only for a smart
            // target type; the azimuth field gets focus.
            BsPointInput.Visibility = activity.StationContext.tps.SmartTargetType ? ViewStates.Visible : ViewStates.Gone;
            AzimuthInput.EditComponent.RequestFocus();
            HorizAngleModeCombo.ComboComponent.ReadOnly = !activity.StationContext.tps.SmartTargetType;
            HorizAngleModeCombo.Separator_Visibility = ViewStates.Visible;
            StoreBsPointSwitch.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// The azimuth and store-switch outputs are always filled, but pBSPoint stays null unless
        /// the smart-target checks pass. Each failed check shows a warning, refocuses the point
        /// field and returns false. Without a smart target it returns true with a null point.
        /// </summary>
        public bool CheckBSPointData(string sStationName, XYZPoint posStation, out TTopoPoint pBSPoint, out double dBSAzimuth, out bool bStoreBSPoint)
        {
            pBSPoint = null;
            dBSAzimuth = AzimuthInput.EditComponent.Value;
            bStoreBSPoint = StoreBsPointSwitch.SwitchComponent.Checked;
            if (activity.StationContext.tps.SmartTargetType)
            {
                if (BsPointInput.PointSelected == null)
                {
                    Messages.MessageWarningOK(activity, activity.AppBar.Title, activity.Labels[5]);
                    BsPointInput.EditComponent.RequestFocus();
                    return false;
                }
                if (BsPointInput.PointSelected.PointName == sStationName)
                {
                    Messages.MessageWarningOK(activity, activity.AppBar.Title, activity.Labels[11]);
                    BsPointInput.EditComponent.RequestFocus();
                    return false;
                }
                // Rejects a backsight whose plan distance from the station is below
                // OrientationStationMinLen, since a very short baseline would give an unreliable
                // orientation.
                if (Maths.Distance2D(BsPointInput.PointSelected.PointPosition, posStation) < XPADenums.OrientationStationMinLen)
                {
                    Messages.MessageWarningOK(activity, activity.AppBar.Title, activity.Labels[13]);
                    BsPointInput.EditComponent.RequestFocus();
                    return false;
                }
                pBSPoint = BsPointInput.PointSelected;
                return true;
            }
            return true;
        }
        /// <summary>
        /// Reverse of the index mapping in OnCreateView: position 0 gives SetZero, 1 gives
        /// SetAzimuth, and any other position gives Overriding.
        /// </summary>
        public XPAD.Survey.TPSSetHorizontalAngleMode GetSetHorizontalAngleMode
        {
            get
            {
                if (HorizAngleModeCombo.ComboComponent.SelectedItemPosition == 0)
                    return XPAD.Survey.TPSSetHorizontalAngleMode.THASetZero;
                else if (HorizAngleModeCombo.ComboComponent.SelectedItemPosition == 1)
                    return XPAD.Survey.TPSSetHorizontalAngleMode.THASetAzimuth;
                return XPAD.Survey.TPSSetHorizontalAngleMode.THASetOverriding;
            }
        }
    }
	#endregion

	#region FragmentResults
    /// <summary>
    /// Results page showing the activity's ReportLines as a read-only list.
    /// </summary>
    public class FragmentResults : Android.Support.V4.App.Fragment
    {
        public View view;
        private TPSStationSetup activity;
        private ListView lvResults;
        ResultsAdapter mListAdapter;
        public FragmentResults() { }
        public FragmentResults(TPSStationSetup activity)
        {
            this.activity = activity;
        }
        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (activity == null)
                activity = Activity as TPSStationSetup;
            view = inflater.Inflate(Resource.Layout.station_setup_result_fragment, container, false);
            MIRITIA.Components.UI.PanelLabelInput panelLabelInput = view.FindViewById<PanelLabelInput>(Resource.Id.station_setup_result_panelLabelInput);
            panelLabelInput.Caption = activity.Labels[30];
            lvResults = (ListView)view.FindViewById(Resource.Id.station_setup_result_listView);
            // The adapter holds the same list instance as activity.ReportLines. Changes the
            // activity makes to that list appear here once NotifyDataSetChanged is called.
            mListAdapter = new ResultsAdapter(this.Activity, view.Context, Resource.Layout.base_activity_listview_item_lvobjs, activity.ReportLines);
            lvResults.Adapter = mListAdapter;
            mListAdapter.NotifyDataSetChanged();
            return view;
        }
        /// <summary>
        /// Nothing to save, because the shown data belongs to the activity.
        /// </summary>
        public void StoreData()
        {
        }
        /// <summary>
        /// Redraws the list so lines the activity added or changed since the last display become
        /// visible.
        /// </summary>
        public void RestoreData()
        {
            mListAdapter.NotifyDataSetChanged();
        }
        #region ResultsAdapter
        /// <summary>
        /// Binds each ConfigEntry to a row. Label goes to the left text, Hint to the value text,
        /// and Priority chooses an optional icon.
        /// </summary>
        private class ResultsAdapter : BaseAdapter<Surveying.ConfigEntry>
        {
            Android.App.Activity _activity;
            private int item_resource;
            private List<Surveying.ConfigEntry> _lvinfo;
            public ResultsAdapter(Android.App.Activity activity, Context context, int item_resource, List<Surveying.ConfigEntry> lvInfo)
            {
                _activity = activity;
                this.item_resource = item_resource;
                _lvinfo = lvInfo;
            }
            /// <summary>
            /// Rows have no own key, so the position doubles as the id.
            /// </summary>
            public override long GetItemId(int position) { return position; }
            public override Surveying.ConfigEntry this[int position] { get { return _lvinfo[position]; } }
            public override int Count { get { return _lvinfo.Count; } }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                Surveying.ConfigEntry lvitem = this[position];
                // Rows are recycled, so every widget state below is set on each call rather than
                // only when the view is new.
                View view = convertView; // re-use an existing view, if one is available
                if (view == null) // otherwise create a new one
                    view = _activity.LayoutInflater.Inflate(item_resource, parent, false);
                TextView tvHoriAngleSlopeDist = (TextView)view.FindViewById(Resource.Id.panelTextCombo_tvHoriAngleSlopeDist);
                tvHoriAngleSlopeDist.Text = lvitem.Label;
                TextView tvValue = (TextView)view.FindViewById(Resource.Id.panelTextCombo_tvValue);
                // IsEnabled controls only the value alignment: left when enabled, right otherwise.
                if (lvitem.IsEnabled)
                    tvValue.Gravity = GravityFlags.Left;
                else
                    tvValue.Gravity = GravityFlags.Right;
                tvValue.Text = lvitem.Hint;
                ImageView imageView = (ImageView)view.FindViewById(Resource.Id.panelTextCombo_iv);
                // Priority is used as a drawable resource id. Zero or less hides the icon, and
                // hiding it explicitly stops a recycled row from showing an earlier entry's image.
                if (lvitem.Priority > 0)
                {
                    imageView.SetImageResource(lvitem.Priority);
                    imageView.Visibility = ViewStates.Visible;
                }
                else
                    imageView.Visibility = ViewStates.Gone;
                return view;
            }
        }
        #endregion
    }
	#endregion
}
