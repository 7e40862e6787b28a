/*
 * Android support fragment that shows a three-column grid of nine buttons for turning a robotic
 * total station: fixed relative turns, a face change, manual positioning, aiming at a document
 * point and typing a target angle. onOptionClick dispatches by grid position. Rotation buttons run
 * onRotationProcess inside a WaitingDialogTask, with the position passed as a string. Angle
 * buttons open the keyboard dialog activity, and the host later calls RotateAngle with the request
 * code it got back. Point buttons open XCad4DActivity; the chosen position arrives through
 * SelectTopoPointCompleteProc or StartTargetPositioning, is kept in mResultTopoPointPos and is
 * consumed by onPositionTargetProcess. Around most instrument commands, polling is paused and
 * restarted only if it was active before.
 */
using System;
using System.Linq;

using Android.Content;
using Android.App;
using Android.Util;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Provider;
using Android.Net;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using XPAD.Survey;
using XPAD.CAD;

using Android.Support.V4.App;

namespace XPAD.TPS
{
    /// <summary>
    /// Most work is handed to WaitingDialogTask workers or to other activities, with the results
    /// coming back through host callbacks.
    /// </summary>
    public class RotateFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout, set by OnCreateView and returned to the fragment manager.
        /// </summary>
        public View view;

        /// <summary>
        /// Declared with new, so it hides the base Fragment.Activity property; every member here
        /// goes through this typed reference to the setup activity.
        /// </summary>
        internal new TPSRoboticSetup Activity;
        private GridButtonView GridView;
        private ButtonGridList GridItems;
        /// <summary>
        /// Target point shared between the selection callbacks and onPositionTargetProcess; it must
        /// be assigned before that worker runs.
        /// </summary>
        private XYZPoint mResultTopoPointPos = default(XYZPoint);

        // Grid options
        private const int OptManual = 0;
        /// <summary>
        /// These values are grid positions, not ids, so they must follow the order in which
        /// OnCreateView adds items: 0 Manual, 1 Targets, 2 rotation file, 3 clockwise, 4 manual
        /// orientation, 5 counterclockwise, 6 topo, 7 reference, 8 inverted.
        /// </summary>
        private const int OptTargets = 1;
        private const int OptRevCase = 2;
        private const int OptAngleCW = 3;
        private const int OptTargetCenter = 4;
        private const int OptAngleCCW = 5;
        private const int OptTargetTop = 6;
        private const int OptReferenceAngle = 7;
        private const int OptRevDir = 8;

        /// <summary>
        /// Android re-creates fragments through the public parameterless constructor; Activity is
        /// then filled in by OnCreateView.
        /// </summary>
        public RotateFragment() {
        }
        /// <summary>
        /// The owning setup activity is passed in and kept in Activity, which hides the base
        /// Fragment property. The parameterless constructor leaves it null; OnCreateView then takes
        /// the hosting activity.
        /// </summary>
        public RotateFragment(TPSRoboticSetup activity)
        {
            Activity = activity;           
        }

        public override View OnCreateView(
            LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // If the host is not a TPSRoboticSetup, the cast yields null and the first
            // Activity.Strings lookup below throws.
            if (Activity == null)
                Activity = base.Activity as TPSRoboticSetup;

            // Passing false for attachToRoot lets the fragment manager attach the view to the
            // container.
            view = inflater.Inflate(Resource.Layout.TPSRobotic_BodyFrg_GridActions, container, false);

            // Visibility to LinLayout.. if we give visibility to VIEW, no effect
            LinearLayout l1 = (LinearLayout)view.FindViewById(Resource.Id.LinGridActions);
            if (l1 != null)
                l1.Visibility = ViewStates.Visible;

            // Methods Grid Layout
            GridView = (GridButtonView)view.FindViewById(Resource.Id.tpsGridActions);
            // With three columns, the nine items form a 3x3 grid: the clockwise, manual
            // orientation and counterclockwise buttons fill the middle row.
            GridView.SetVerticalSpacing(2);
            GridView.SetHorizontalSpacing(2);
            GridView.StretchMode = StretchMode.StretchColumnWidth;
            GridView.SetNumColumns(3);
            GridView.AutoSize = true;
            GridView.ItemClick += onOptionClick;

            // --------------------------------------------------------------------------
            // Targets Menu
            // -------------------------------------------------------------------------- 
            GridItems = new ButtonGridList();
            ButtonGridItem aButtonGridItem;
            // Manual
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_MANUAL];
            aButtonGridItem.Enabled = true;
            aButtonGridItem.Image = Resource.Drawable.g_settings;
            GridItems.Add(aButtonGridItem);
            // Targets
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_TARGET];
            // Only this item is explicitly disabled; Manual sets Enabled true, and the later items
            // keep the ButtonGridItem default.
            aButtonGridItem.Enabled = false;
            aButtonGridItem.Image = Resource.Drawable.g_survey;
            GridItems.Add(aButtonGridItem);
            // Rotation file
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_ROT_FILE];
            aButtonGridItem.Image = Resource.Drawable.g_sel_item;
            GridItems.Add(aButtonGridItem);
            // Rotation Angle
            aButtonGridItem = new ButtonGridItem();
            // The label shows the turn size in the document's angle units, for example 90° for π/2
            // when the document uses degrees.
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            // Clockwise rotation
            aButtonGridItem.Text = "<" + Activity.Strings[Resource.String.ID_TPS_ROT_ALFA] + "> " +
                                    MainActivity.AppActivity.Document.LineStore.FormatAngle(Math.PI / 2)
                                    ;
            aButtonGridItem.Image = Resource.Drawable.g_angdot;
            GridItems.Add(aButtonGridItem);
            // Manual Orientation
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_AZIMUTH_MANUAL];
            aButtonGridItem.Image = Resource.Drawable.g_goto_cross;
            GridItems.Add(aButtonGridItem);
            // Counterclockwise rotation
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            // Labelled with 3π/2 (270° in degrees), the same magnitude onRotationProcess passes,
            // negated, for this option.
            aButtonGridItem.Text = "<" + Activity.Strings[Resource.String.ID_TPS_ROT_ALFA] + "> " +
                                    MainActivity.AppActivity.Document.LineStore.FormatAngle((3 * Math.PI) / 2)
                                    ;
            aButtonGridItem.Image = Resource.Drawable.g_angdot;
            GridItems.Add(aButtonGridItem);
            // Topo Orientation
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_AZIMUTH_TOPO];
            aButtonGridItem.Image = Resource.Drawable.g_topo_direct;
            GridItems.Add(aButtonGridItem);
            // Reference angle
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            aButtonGridItem.Text = Activity.Strings[Resource.String.ID_TPS_SELECT_TARGET];
            aButtonGridItem.Image = Resource.Drawable.g_angdot;
            GridItems.Add(aButtonGridItem);
            // Inverted direction
            aButtonGridItem = new ButtonGridItem();
            aButtonGridItem.ButtonType = ButtonGridType.Button;
            // π in the label, 180° in degrees, matching the half turn sent for OptRevDir.
            aButtonGridItem.Text = "<" + Activity.Strings[Resource.String.ID_TPS_ROT_ALFA] + "> " +
                                    MainActivity.AppActivity.Document.LineStore.FormatAngle(Math.PI)
                                    ;
            aButtonGridItem.Image = Resource.Drawable.g_angdot;
            GridItems.Add(aButtonGridItem);


            // The adapter renders GridItems in list order, which is what ties the Opt constants to
            // the buttons.
            GridAdapter GridAdapt = new GridAdapter(Activity, GridView, GridItems, Resource.Layout.GridItemIcon);
            GridAdapt.BackgroundItemSelection = Resource.Drawable.btnlistsel_ripple;
            GridAdapt.BackgroundItem = Resource.Drawable.btnlist_ripple;
            GridAdapt.BackgroundItemChecked = Resource.Drawable.btnlistsel_ripple;

            GridView.Adapter = GridAdapt;

            return view;
        }
        /// <summary>
        /// Every exception thrown while dispatching is swallowed, so a failed instrument call or
        /// intent leaves the screen as it was.
        /// </summary>
        private void onOptionClick(System.Object sender, AdapterView.ItemClickEventArgs evt)
        {
            try
            {

                // Rotation
                if ((evt.Position == OptManual) || 
                    (evt.Position == OptAngleCW) || 
                    (evt.Position == OptAngleCCW) || 
                    (evt.Position == OptRevCase) || 
                    (evt.Position == OptRevDir))
                {


                    // The dialog shows the tapped button's text, runs onRotationProcess and then
                    // passes its bool result to onRotationProcessComplete.
                    WaitingDialogTask task = new WaitingDialogTask(
                        Activity, 
                        Activity.Strings[Resource.String.ID_TPS_ROTATION_WAIT], 
                        GridItems[evt.Position].Text, 
                        onRotationProcess, 
                        onRotationProcessComplete);

                    // Task parameters are Java strings, so the position is sent as text and parsed
                    // back in onRotationProcess; tapping clockwise sends "3".
                    task.Execute(new Java.Lang.String(evt.Position.ToString()));

                }
                // Select Targets
                else if ((evt.Position == OptTargets) ||
                    (evt.Position == OptReferenceAngle))
                {

                    // Polling is paused only while the keyboard dialog is being launched.
                    // StartActivityForResult returns at once, so polling resumes before the user
                    // enters an angle.
                    bool bPollingAvailable = Activity.TpsInstrument.PollingActive();
                    Activity.TpsInstrument.StopPolling();
                                        
                    // True for Targets gives an editable dialog pre-filled with the current
                    // horizontal angle; false for the reference option gives a disabled field set
                    // to 0, with a different request code.
                    refreshTargetsGridMenu(evt.Position == OptTargets);
                    if (bPollingAvailable)
                        Activity.TpsInstrument.StartPolling();

                }
                else if ((evt.Position == OptTargetCenter) ||
                    (evt.Position == OptTargetTop))
                {
                    // Select point from Document topo
                    if (evt.Position == OptTargetTop)
                    {
                        ((BaseActivity)Activity).SetSelectTopoPointCompleteProc(new SelectCompleteProc(SelectTopoPointCompleteProc));
                        // This branch registers SelectTopoPointCompleteProc before launching the
                        // select mode with request code 0. The centre branch uses click mode and
                        // AngleRequestCode and registers no callback, so its result goes only
                        // through the host.
                        Intent intent = new Intent(Activity, typeof(XCad4DActivity));
                        // put some extra
                        intent.PutExtra("Mode", XCad4DActivity.cAction_Main_Select);
                        // launch the activity To perform
                        ((Android.App.Activity)Activity).StartActivityForResult(intent, 0);
                    }
                    // Selected point from Document topo
                    else if (evt.Position == OptTargetCenter)
                    {
                        // destination activity
                        Intent intent = new Intent(Activity, typeof(XCad4DActivity));
                        // put some extra
                        intent.PutExtra("Mode", XCad4DActivity.cAction_Main_Click);
                        // launch the activity
                        ((Android.App.Activity)Activity).StartActivityForResult(intent, Activity.AngleRequestCode);
                    }
                }

            }
            catch { }
        }
        // ----------------------------------------------------------------------
        // Manage the output of the selection of a topo point
        //
        public void SelectTopoPointCompleteProc(Result resultCode, Intent data)
        {
            // Check which request we're responding to
            if (resultCode == Result.FirstUser)
            {
                // A point is taken only when the activity returned Result.FirstUser with data; in
                // every case the callback is unregistered at the end.
                if (data != null)
                {
                    // Only the first temporary point (index 0) is used; the list is then cleared
                    // so the next selection starts empty.
                    TTopoPoint aTopoPoint = MainActivity.AppActivity.Document.PointCollections.GetTmpTopoPointObj(0);
                    MainActivity.AppActivity.Document.PointCollections.ClearTmpTopoPointList();
                    if (aTopoPoint != null)
                    {
                        // Stored for onPositionTargetProcess; the task is given no completion
                        // callback, so a failed aim shows nothing.
                        mResultTopoPointPos = aTopoPoint.PointPosition;
                        // Selected Target From Document
                        WaitingDialogTask task = new WaitingDialogTask(
                            Activity, 
                            Activity.Strings[Resource.String.ID_TPS_ROTATION_WAIT], 
                            GridItems[OptTargets].Text, 
                            onPositionTargetProcess, 
                            null);

                        // The worker ignores its parameter, so an empty string is passed.
                        task.Execute(new Java.Lang.String(""));
                    }
                }
            }
            ((BaseActivity)Activity).SetSelectTopoPointCompleteProc(null);
        }
        // -------------------------------------------------------------------------

        // Set the TPS to the position of the selected point
        //
        private bool onPositionTargetProcess(WaitingDialogTaskUpdateMessage OnUpdateMessage, params Java.Lang.String[] Params)
        {
            // Any exception makes the worker return false.
            try
            {
                bool bPollingAvailable = Activity.TpsInstrument.PollingActive();
                Activity.TpsInstrument.StopPolling();

                // ------------------------------------------------------------------------------
                // Calculate angle from Instrument Station and point
                double X, Y, Z, HA, HV, DS;
                // Works in plan from station X,Y to target X,Y; DS is used below as the horizontal
                // distance to the target.
                Maths.Versore(Activity.Document.TpsConfig.StationPos.X,
                    Activity.Document.TpsConfig.StationPos.Y,
                    mResultTopoPointPos.X,
                    mResultTopoPointPos.Y,
                    out X, out Y, out Z, out HA, out DS);
                // The instrument's orientation correction is subtracted from the azimuth, so a
                // 100° azimuth with a 30° correction becomes a 70° reading before it is adjusted
                // to the document's horizontal angle type.
                double angle = (Maths.Versore2Azimut(X, Y) - Activity.Document.TpsConfig.CorrectionAngle);
                double srot = Maths.AdjustAngle(angle, MainActivity.AppActivity.Document.LineStore.Units.HorizontalAngleType);


                // ------------------------------------------------------------------------------

                double svg = Activity.TpsInstrument.CurrentVA.Value;
                // The vertical angle defaults to the instrument's current one and is computed only
                // when both heights are known.
                if (Activity.Document.TpsConfig.StationPos.Z.IsValue && mResultTopoPointPos.Z.IsValue)
                {
                    // DS of zero, with the target at the station in plan, keeps the current
                    // vertical angle.
                    if (DS > 0)
                    {
                        // vert distance
                        double vdist = (mResultTopoPointPos.Z.Value + Activity.InitialAngle - Activity.Document.TpsConfig.StationPos.Z.Value - Activity.Document.TpsConfig.InstrumHeight);
                        // Zenith-style angle from the height difference: vdist 10 over DS 10 gives
                        // atan2 = π/4, so svg = π/2 − π/4 = π/4 (45°); a target level with the
                        // instrument gives π/2.
                        svg = (Math.PI / 2) - Math.Atan2(vdist, DS);
                    }
                }
                Activity.TpsInstrument.PositioningAbsolute(srot, svg);


                if (bPollingAvailable) Activity.TpsInstrument.StartPolling();

                return true;
            }
            catch
            {
                return false;
            }
        }

        // Methods Main Output....
        private bool onRotationProcess(WaitingDialogTaskUpdateMessage OnUpdateMessage, params Java.Lang.String[] Params)
        {
            // Recovers the grid position sent by onOptionClick, which selects the move below; a
            // position with no branch leaves the result false.
            int iOpt = MIRITIA.Core.Common.StringToInt(Params[0].ToString());

            bool bPollingAvailable = Activity.TpsInstrument.PollingActive();
            Activity.TpsInstrument.StopPolling();
            bool bReturnValue = false;

            // Manual positioning
            if (iOpt == OptManual)
            {
                double aHA, aHV;
                XDouble aDS;
                // Manual positioning reads the current angles and, only if the read succeeds,
                // moves absolutely to the read horizontal angle with a vertical argument of 0.
                if (Activity.TpsInstrument.ReadTPSData(true, true, out aHA, out aHV, out aDS))
                {
                    bReturnValue = Activity.TpsInstrument.PositioningAbsolute(aHA, 0);
                }
            }
            // Horizontal Angle (Clockwise)
            else if (iOpt == OptAngleCW)
            {
                // Relative move with first argument 0 and second π/2 (90° in degrees).
                bReturnValue = Activity.TpsInstrument.PositioningRelative(0, (Math.PI / 2));
            }
            // Horizontal Angle (Counterclockwise)
            else if (iOpt == OptAngleCCW)
            {
                bReturnValue = Activity.TpsInstrument.PositioningRelative(0, -((3 * Math.PI) / 2));
            }
            // Reverse
            else if (iOpt == OptRevCase)
            {
                // Position 2's button, labelled from ID_TPS_ROT_FILE, triggers the face change.
                bReturnValue = Activity.TpsInstrument.ChangeFace();
            }
            // Inverted Setup
            else if (iOpt == OptRevDir)
            {
                // Relative move with π as the first argument and 0 as the second.
                bReturnValue = Activity.TpsInstrument.PositioningRelative((Math.PI), 0);
            }



            // Polling is restored only if it ran before; the bool result goes to
            // onRotationProcessComplete.
            if (bPollingAvailable) Activity.TpsInstrument.StartPolling();

            // ---- Return
            return bReturnValue;
        }

        /// <summary>
        /// Only a failure whose LastResult is AutoMoveReadInfo shows a message; other failures and
        /// successes show nothing.
        /// </summary>
        private void onRotationProcessComplete(bool bResult)
        {
            if (!bResult)
            {
                if (Activity.TpsInstrument.LastResult == MIRITIA.Instruments.TPS.TPSResult.AutoMoveReadInfo)
                {
                    // Populate the dialog
                    MIRITIA.Messages.MessageInformationOK(
                        Activity, 
                        Activity.Strings[Resource.String.ID_TPS_ROTATION_WARNING], 
                        Activity.Strings[Resource.String.ID_TPS_COMPASS] + Common.CRCR + Activity.Strings[Resource.String.ID_TPS_COMPASS_VUOTO]);

                }
            }
        }
        // -------------------------------------------------------------------------        

        // Set the station instrument orientation from absolute topo point 
        internal void StartTargetPositioning(XYZPoint aPos)
        {
            // Entry point for the host when it already holds a target position; it follows the
            // same path as a point selected in the document.
            mResultTopoPointPos = aPos;
            WaitingDialogTask task = new WaitingDialogTask(
                Activity, 
                Activity.Strings[Resource.String.ID_TPS_ROTATION_WAIT], 
                GridItems[OptTargets].Text, 
                onPositionTargetProcess, 
                null);

            task.Execute(new Java.Lang.String(""));
        }

        // -----------------------------------------------------------------
        // Target selection dialog
        //
        private void refreshTargetsGridMenu(bool bShow)
        {
            // Shared by the Targets (bShow true) and reference angle (bShow false) buttons.
            string sText;
            if (bShow)
                sText = Activity.Strings[Resource.String.ID_TPS_CALC_TARGET_CENTER];
            else
                sText = Activity.Strings[Resource.String.ID_TPS_SELECT_TARGET];

            // The editor lives on the host and is created once; precision, angle type and
            // direction are taken from the document only at creation.
            if (Activity.AngleInput == null)
            {
                Activity.AngleInput = new AngleEdit(Activity);

                Activity.AngleInput.DecDigits = MainActivity.AppActivity.Document.LineStore.Precision.AngleDecimals;
                Activity.AngleInput.AngleType = MainActivity.AppActivity.Document.LineStore.Units.HorizontalAngleType;
                Activity.AngleInput.AngleDirection = MainActivity.AppActivity.Document.LineStore.Units.Direction;
            }

            if (bShow)
            {
                // Pre-fills the current horizontal angle when the instrument has one, otherwise 0.
                XDouble angle = Activity.TpsInstrument.CurrentHA;
                if (angle.IsValue == true)
                    Activity.AngleInput.Value = Activity.TpsInstrument.CurrentHA.Value;
                else
                    Activity.AngleInput.Value = 0;
            }
            else
                Activity.AngleInput.Value = 0;

            ((View)Activity.AngleInput).ClearFocus();
            ((View)Activity.AngleInput).Enabled = bShow;

            // The title and editor are handed to the keyboard activity before it starts, so it can
            // show them.
            BaseDlgKeyboardActivity.SetDlgKeyboard(sText, Activity.AngleInput);

            Intent intent2 = new Intent(Activity, typeof(BaseDlgKeyboardActivity));
            // The request code chosen here tells RotateAngle which move to run when the host
            // receives the result.
            if (bShow)
                ((Android.App.Activity)Activity).StartActivityForResult(intent2, Activity.RotateRequestCode);
            else
                ((Android.App.Activity)Activity).StartActivityForResult(intent2, Activity.FineRotateRequestCode);

        }
        /// <summary>
        /// Called by the host with the returned request code: RotateRequestCode gives an absolute
        /// move to the entered angle, and any other code gives a relative move by it.
        /// </summary>
        public void RotateAngle(int iRC)
        {
            if (iRC == Activity.RotateRequestCode)
            {
                WaitingDialogTask task = new WaitingDialogTask(
                    Activity, 
                    Activity.Strings[Resource.String.ID_TPS_ROTATION_WAIT], 
                    Activity.Strings[Resource.String.ID_TPS_CALC_TARGET_CENTER], 
                    onAbsolutePositioningAngleProcess, 
                    null);

                // The worker ignores its parameter.
                task.Execute("");
            }
            else
            {
                WaitingDialogTask task = new WaitingDialogTask(
                    Activity, 
                    Activity.Strings[Resource.String.ID_TPS_ROTATION_WAIT], 
                    Activity.Strings[Resource.String.ID_TPS_SETCURRENTVALUE], 
                    onAbsolutePositioningRefAngleProcess, 
                    null);

                task.Execute("");
            }
        }

        private bool onAbsolutePositioningAngleProcess(WaitingDialogTaskUpdateMessage OnUpdateMessage, params Java.Lang.String[] Params)
        {
            // Absolute move to the value typed in AngleInput; RotateAngle gives this task no
            // completion callback, so the returned bool is not acted on.
            bool bReturnValue = Activity.TpsInstrument.PositioningAbsolute(Activity.AngleInput.Value);
            return false;
        }

        private bool onAbsolutePositioningRefAngleProcess(WaitingDialogTaskUpdateMessage OnUpdateMessage, params Java.Lang.String[] Params)
        {
            // The entered value goes in as the first relative argument with 0 as the second,
            // without pausing polling.
            Activity.TpsInstrument.PositioningRelative(Activity.AngleInput.Value, 0);
            return false;
        }

    }
}
