/*
 * A fragment that shows a labelled switch and a topo point picker, and hands the chosen point's X,
 * Y and Z to the owning activity's ComputeResult, then zooms to all. The constructor sets the
 * starting switch state and, if the survey has enough points, a default point. OnCreateView builds
 * the panels, subscribes to their events and calls RestoreState. OnPause copies the switch and
 * point back into fields so a later RestoreState can reapply them.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using MIRITIA.Components.UI;
using System;
using XPAD.Survey;

namespace XPAD.Cogo
{
    public class InversaPosTPSFragment : Fragment
    {
        public View view;
        /// <summary>
        /// Supplies the captions through ItemNames and receives ComputeResult and ZoomToAll calls.
        /// </summary>
        COGO_InversaTPS activity;
        Surveying.CommandLineInvoker app;
        PanelLabelInput tbName;
        internal PanelSwitchInput SwitchInput;
        internal PanelTopoPointInput TopoPointInput;
        /// <summary>
        /// These two fields carry the switch state and the chosen point between OnPause and
        /// RestoreState.
        /// </summary>
        bool horAzim;
        TTopoPoint pointSelected;

        public InversaPosTPSFragment() { }
        public InversaPosTPSFragment(COGO_InversaTPS activity)
        {
            this.activity = activity;
            app = MainActivity.AppActivity.Document;
            horAzim = Surveying.ResourceIds.GetInt(349875) != 0;
            // The point list is indexed only when its count exceeds the resource value, so an
            // empty survey leaves pointSelected null.
            if (app.Survey.TopoPoints.Count > Surveying.ResourceIds.GetInt(349879)) {
                pointSelected = app.Survey.TopoPoints[Surveying.ResourceIds.GetInt(349883)] as TTopoPoint;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            // OnPause reads the panels, so it relies on OnCreateView having already assigned them.
            horAzim = SwitchInput.SwitchComponent.Checked;
            pointSelected = TopoPointInput.PointSelected;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Surveying.ResourceIds.GetInt(349827), container, Surveying.ResourceIds.GetInt(349831) != 0);
            tbName = view.FindViewById<PanelLabelInput>(Surveying.ResourceIds.GetInt(349835));
            SwitchInput = view.FindViewById<PanelSwitchInput>(Surveying.ResourceIds.GetInt(349839));
            TopoPointInput = view.FindViewById<PanelTopoPointInput>(Surveying.ResourceIds.GetInt(349843));
            tbName.Caption = activity.ItemNames[Surveying.ResourceIds.GetInt(349847)];
            SwitchInput.Caption = activity.ItemNames[Surveying.ResourceIds.GetInt(349851)];
            TopoPointInput.Caption = activity.ItemNames[Surveying.ResourceIds.GetInt(349855)];
            // This handler is subscribed before RestoreState runs, while the point handler is
            // subscribed after it.
            SwitchInput.SwitchComponent.OnChangedValue += CbHorAzim_OnChangedValue;
            RestoreState();
            // Restoring the point does not reach InputPointSelected_OnSelectedPoint through this
            // subscription.
            TopoPointInput.OnSelectedPoint += InputPointSelected_OnSelectedPoint;
            return view;
        }

        private void CbHorAzim_OnChangedValue(object sender, EventArgs e)
        {
            if (SwitchInput.SwitchComponent.Checked)
            {
                SwitchInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(349859);
                TopoPointInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(349863);
            }
            else
            {
                SwitchInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(349867);
                TopoPointInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(349871);
                // When the switch is unchecked, the result is recomputed directly for the point
                // already selected.
                InputPointSelected_OnSelectedPoint(TopoPointInput, null);
            }
        }

        private void InputPointSelected_OnSelectedPoint(object sender, EventArgs e)
        {
            // With no point selected, no computation or zoom takes place.
            if (TopoPointInput.PointSelected != null)
            {
                activity.ComputeResult(TopoPointInput.PointSelected.PointPosition.X, TopoPointInput.PointSelected.PointPosition.Y, TopoPointInput.PointSelected.PointPosition.Z);
                activity.ZoomToAll();
            }
        }

        internal void RestoreState()
        {
            SwitchInput.SwitchComponent.Checked = horAzim;
            TopoPointInput.PointSelected = pointSelected;
            activity.ZoomToAll();
        }
    }
}
