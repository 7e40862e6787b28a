/*
 * Collects the input for a remote-elevation station setup. A combo chooses whether the tie value
 * comes from a topo point (position 0) or is typed (position 1). In point mode, the Z of the
 * selected point is copied into the distance field, which is then disabled. StoreData and
 * RestoreData save and put back the point text and the distance value. CheckData validates the
 * choice before setup goes on. OnCreateView must run before any other public method, because the
 * panels they use are only found there.
 */
using System;

using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA.Core;

using XPAD.Survey;

namespace XPAD.TPS
{
    public class FragmentRemoteElev : Fragment
    {
        public View view;

        private TPSStationSetup MyActivity;
        internal PanelTopoPointInput TopoPointInput;
        internal PanelDistanceInput DistanceInput;
        internal PanelComboInput ComboInput;
        private TextView txtTieDistanceType;

        private string sStoredTopoPoint;
        private double dStoredTieDistance;

        public FragmentRemoteElev()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves MyActivity null; OnCreateView then takes it from
        /// the hosting activity.
        /// </summary>
        public FragmentRemoteElev(TPSStationSetup activity)
        {
            MyActivity = activity;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (MyActivity == null)
                MyActivity = Activity as TPSStationSetup;

            // Every later use of MyActivity.Labels depends on MyActivity having been resolved on
            // the line above.
            view = inflater.Inflate(Resource.Layout.p_tps_remote_elev_input, container, false);

            PanelLabelInput inBeamHeight = view.FindViewById<PanelLabelInput>(Resource.Id.plStationName);
            inBeamHeight.Caption = MyActivity.Labels[6];

            int nItemSelected;
            string[] vDistanceType = new string[2] { MyActivity.Labels[12], MyActivity.Labels[13] };

            ComboInput = view.FindViewById<PanelComboInput>(Resource.Id.cbDistanceType);
            ComboInput.Caption = MyActivity.Labels[23];
            ComboInput.ComboComponent.SetDialogStyle(Spinner.ModeDialog);
            ComboInput.ComboComponent.ItemSelected += OnComboItemSelected;

            TopoPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.inTopoPointSelection);
            TopoPointInput.Caption = MyActivity.Labels[38];
            TopoPointInput.SelectTraversePoints = true;
            TopoPointInput.EditComponent.AfterTextChanged += OnTopoPointAfterTextChanged;
            TopoPointInput.OnSelectedPoint += OnPointSelected;

            DistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.inTieDistance);
            DistanceInput.Caption = MyActivity.Labels[68];
            DistanceInput.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            DistanceInput.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDecimals;


            txtTieDistanceType = view.FindViewById<TextView>(Resource.Id.txtTieDistanceType);

            // Index 1 is the second entry, Labels[13], so the form starts in typed-distance mode.
            nItemSelected = 1;

            ComboInput.ComboComponent.SetSpinner(ComboInput.Caption, vDistanceType, nItemSelected);

            // Taking a snapshot right after the views are built means a RestoreData call before
            // any StoreData puts back these initial contents.
            sStoredTopoPoint = TopoPointInput.EditComponent.Text;
            dStoredTieDistance = DistanceInput.EditComponent.Value;

            return view;
        }


        private void OnComboItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                TopoPointInput.Visibility = ViewStates.Visible;
                // Switching to point mode raises no point-selection event, so the refresh is
                // called directly to pull in the Z of any point already chosen.
                OnPointSelected(null, null);
                // The field is disabled in point mode because its value is derived from the
                // point's Z and should not be typed over.
                DistanceInput.Enabled = false;
                TopoPointInput.EditComponent.RequestFocus();
                txtTieDistanceType.Text = MyActivity.Labels[67];
            }
            else
            {
                TopoPointInput.Visibility = ViewStates.Gone;
                DistanceInput.Enabled = true;
                DistanceInput.EditComponent.RequestFocus();
                txtTieDistanceType.Text = MyActivity.Labels[66];
            }
        }

        /// <summary>
        /// Typing a point name runs the same refresh as picking from the list, so the distance
        /// follows manual edits too.
        /// </summary>
        private void OnTopoPointAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            OnPointSelected(null, null);
        }


        private void OnPointSelected(object sender, EventArgs e)
        {
            // With no resolved point, the distance is left as it was rather than cleared.
            if (TopoPointInput.PointSelected != null)
            {
                // In typed-distance mode a point change must not overwrite the value the user
                // entered.
                if (ComboInput.ComboComponent.SelectedItemPosition == 0)
                {
                    DistanceInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Z.Value;
                }
            }
        }

        public void StoreData()
        {
            sStoredTopoPoint = TopoPointInput.EditComponent.Text;
            dStoredTieDistance = DistanceInput.EditComponent.Value;
        }

        public void RestoreData()
        {
            TopoPointInput.EditComponent.Text = sStoredTopoPoint;
            DistanceInput.EditComponent.Value = dStoredTieDistance;
        }

        /// <summary>
        /// In point mode, the checks run in this order: a point must be selected, it must not have
        /// the station's name, and its 2D distance from posStation must reach the minimum. Each
        /// failure warns, refocuses the point field and returns false. For example, with a minimum
        /// of 2 and a point 1.5 away, the message reads Labels[5] + "2" + Labels[7].
        /// </summary>
        public bool CheckData(string sStationName, XYZPoint posStation)
        {
            if (ComboInput.ComboComponent.SelectedItemPosition == 0)
            {
                //Tie is a topo point
                if (TopoPointInput.PointSelected == null)
                {
                    MIRITIA.Messages.MessageWarningOK(MyActivity, MyActivity.AppBar.Title, MyActivity.Labels[2]);
                    TopoPointInput.EditComponent.RequestFocus();
                    return false;
                }
                else
                {
                    // The names are compared with exact, case-sensitive string equality.
                    if (TopoPointInput.PointSelected.PointName == sStationName)
                    {
                        MIRITIA.Messages.MessageWarningOK(MyActivity, MyActivity.AppBar.Title, MyActivity.Labels[3]);
                        TopoPointInput.EditComponent.RequestFocus();
                        return false;
                    }
                    else if (Maths.Distance2D(TopoPointInput.PointSelected.PointPosition, posStation) < Globals.GetMinRemoteElevationToPointPlanDistance())
                    {
                        MIRITIA.Messages.MessageWarningOK(MyActivity, MyActivity.AppBar.Title, MyActivity.Labels[5] + Globals.GetMinRemoteElevationToPointPlanDistance().ToString() + MyActivity.Labels[7]);
                        TopoPointInput.EditComponent.RequestFocus();
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else
            {
                // In typed-distance mode the distance value itself is not checked here.
                return true;
            }
        }
    }
}
