/*
 * Shows the remote-elevation result in a read-only distance panel. It takes its captions from the
 * activity's labels and its unit and decimal count from the document settings. SetRemoteElevation
 * writes the computed value into that panel, so it works only after OnCreateView has assigned
 * DistanceInput. StoreData and RestoreData are empty, so nothing is saved or put back.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;

namespace XPAD.TPS
{
    public class FragmentRemoteElevRes : Fragment
    {
        public View view;

        private TPSStationSetup MyActivity;
        internal PanelDistanceInput DistanceInput;
        private TextView txtTieDistanceType;

        public FragmentRemoteElevRes()
        {
        }

        /// <summary>
        /// MyActivity is needed by OnCreateView; the parameterless constructor leaves it null, and
        /// OnCreateView then takes it from the hosting activity.
        /// </summary>
        public FragmentRemoteElevRes(TPSStationSetup activity)
        {
            MyActivity = activity;
        }

        /// <summary>
        /// DistanceInput is null until OnCreateView has run.
        /// </summary>
        public void SetRemoteElevation(double dRemoteElev)
        {
            DistanceInput.EditComponent.Value = dRemoteElev;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating before MyActivity is resolved is fine, because inflation does not use it;
            // the captions below do.
            view = inflater.Inflate(Resource.Layout.p_tps_remote_elev_iresult, container, false);
            if (MyActivity == null)
                MyActivity = Activity as TPSStationSetup;

            PanelLabelInput inBeamHeight = view.FindViewById<PanelLabelInput>(Resource.Id.plStationName);
            inBeamHeight.Caption = MyActivity.Labels[6];

            DistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.inTieDistance);
            DistanceInput.Caption = MyActivity.Labels[68];
            DistanceInput.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            DistanceInput.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDecimals;
            // The result is shown for reading only, so editing is disabled.
            DistanceInput.Enabled = false;
            txtTieDistanceType = view.FindViewById<TextView>(Resource.Id.txtTieDistanceType);
            // This fixed label is the same one the input fragment shows in typed-distance mode.
            txtTieDistanceType.Text = MyActivity.Labels[66];

            return view;
        }

        public void StoreData()
        {
        }

        public void RestoreData()
        {
        }
    }
}
