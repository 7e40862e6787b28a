using System;
using Android.Content;
using Android.Views;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.XDoButton;
using Surveying;
using XPAD.GPS;

namespace XPAD.Stakeout
{
    /// <summary>
    /// The handlers that the reference line stakeout's OnCreate registers (GPSReferenceLine.cs),
    /// written after the ones its GPS and TPS sibling screens have for the same views.
    /// </summary>
    public partial class GPSReferenceLine
    {
        // The plan view follows the position (the auto-zoom button), as on the object stakeout.
        private bool autoZoom;

        protected override void OnResume()
        {
            base.OnResume();
            // The timer that OnCreate wires (five ticks per receiver update) runs while the screen shows.
            if (updateTimer != null)
                updateTimer.Start();
        }

        protected override void OnPause()
        {
            if (updateTimer != null)
                updateTimer.Stop();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            // The handlers that AttachGpsHandlers gave the receiver and the (static) button
            // manager leave with the screen.
            gpsReceiver.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(SetMeasureProgress);
            gpsReceiver.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(RefreshOnUiThread);
            XDoButtonManager.OnClick -= new EventHandler_XDoAction(OnStakeoutClick);
            XDoButtonManager.OnDoubleClick -= new EventHandler_XDoAction(OnStakeoutDoubleClick);
            XDoButtonManager.OnHoldClick -= new EventHandler_XDoAction(OnStakeoutHold);
            XDoButtonManager.UnregisterButtonsEvents();
            base.OnDestroy();
        }

        /// <summary>The receiver's measure progress and end, and the hardware buttons' actions.</summary>
        private void AttachGpsHandlers()
        {
            gpsReceiver.GPSData.OnMeasuredEpoch += new OnGPSNewEpochEventHandler(SetMeasureProgress);
            gpsReceiver.GPSData.OnMeasureCompleted += new OnGPSMeasureCompletedEventHandler(RefreshOnUiThread);

            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += new EventHandler_XDoAction(OnStakeoutClick);
            XDoButtonManager.OnDoubleClick += new EventHandler_XDoAction(OnStakeoutDoubleClick);
            XDoButtonManager.OnHoldClick += new EventHandler_XDoAction(OnStakeoutHold);
        }

        /// <summary>Each tick of the timer refreshes the position on the UI thread.</summary>
        private void OnProcessGPSPositions(object sender, System.Timers.ElapsedEventArgs e)
        {
            RunOnUiThread(RefreshGpsState);
        }

        /// <summary>The position goes to whichever of the map and the plan view is showing.</summary>
        private void OnLocationChanged(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
                UpdatePosition(gpsPos, bCoords, pos, dDir);
            else
                UpdateCadPosition(gpsPos, bCoords, pos, dDir);
        }

        private void OnHidePosition()
        {
            if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
                HidePosition();
            else
                HideCadPosition();
        }

        private void UpdateCadPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            cadView.ShowCurrentPosition(pos.X, pos.Y, dDir, autoZoom, false);
        }

        private void HideCadPosition()
        {
            cadView.HideCurrentPosition(false);
        }

        private void UpdateStakeoutDataGPSView()
        {
            UpdateOffsetLabels();
        }

        /// <summary>The set-height button of the title bar stores the staked point.</summary>
        private void ButSaveClick(object sender, EventArgs e)
        {
            LaunchStorePoint();
        }

        private void ButGPSPanelClick(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(GPSStatus)));
        }

        private void OnClickDefaultView(object sender, EventArgs e)
        {
            cadView.ZoomAll(true);
        }

        private void OnClickAddMeasures(object sender, EventArgs e)
        {
            autoZoom = !autoZoom;
            butAddMeasurements.SetImageResource(autoZoom ? MIRITIACad.Resource.Drawable.ic_autozoomPressed : MIRITIACad.Resource.Drawable.ic_autozoom);
        }

        /// <summary>The plan view's redraw: the survey, the reference surface when shown.</summary>
        private void OnRegenDrawing(object sender, EventArgs e)
        {
            session.DrawSurveyDrawing(cadView);
            if (session.SurveySettings2.IsReferenceSurface && session.SurveySettings2.DisplayReferenceSurvey)
                session.DrawReferenceSurface(cadView, session.SurveySettings2.ReferenceSurface);
        }

        private void OnCountTopoPoints(bool bCurrentView, out int count)
        {
            if (bCurrentView)
                session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
            else
                session.CountTopoPoints(out count);
        }

        private bool GetLinetype(short index, ref float[] metrics)
        {
            LayerInfo linetype = session.LineTypes[index];
            if (linetype != null)
            {
                metrics = linetype.Metrics;
                return true;
            }
            return false;
        }

        private void OnClickEBubble(object sender, EventArgs e)
        {
            XPAD.Survey.EBubbleClick bubbleClick = new XPAD.Survey.EBubbleClick(this, session, gpsReceiver, bubbleView);
            bubbleClick.OnCalibrate += new EventHandler(OnOpenCalibrationBubble);
            bubbleClick.DoClick(Resources.GetDimensionPixelSize(Resource.Dimension.icon_size));
        }

        private void OnOpenCalibrationBubble(object sender, EventArgs e)
        {
            StartBubbleCalibration();
        }

        /// <summary>The first distance is measured from the front or the back end of the line.</summary>
        private void OnClickSettingsPrior(object sender, EventArgs e)
        {
            distanceReferenceType = distanceReferenceType == TReferenceLineDistanceReference.RLDR_FRONT
                ? TReferenceLineDistanceReference.RLDR_BACK : TReferenceLineDistanceReference.RLDR_FRONT;
            RefreshSettingsPriorButton();
            UpdateOffsetLabels();
        }

        private void RefreshSettingsPriorButton()
        {
            firstImageButton.Selected = distanceReferenceType == TReferenceLineDistanceReference.RLDR_BACK;
            secondaryArrow.SetMode(distanceReferenceType == TReferenceLineDistanceReference.RLDR_BACK
                ? StakeoutArrowMode.RefLineStationFromEnd : StakeoutArrowMode.RefLineStationFromStart);
        }

        /// <summary>The second distance cycles through the front end, the back end and the target position.</summary>
        private void OnClickSettingsFollowing(object sender, EventArgs e)
        {
            if (DistanceReferenceType_2nd == TReferenceLineDistanceReference.RLDR_FRONT)
                DistanceReferenceType_2nd = TReferenceLineDistanceReference.RLDR_BACK;
            else if (DistanceReferenceType_2nd == TReferenceLineDistanceReference.RLDR_BACK)
                DistanceReferenceType_2nd = TReferenceLineDistanceReference.fromTargetPosition;
            else
                DistanceReferenceType_2nd = TReferenceLineDistanceReference.RLDR_FRONT;
            RefreshSettingsFollowingButton();
            UpdateOffsetLabels();
        }

        private void RefreshSettingsFollowingButton()
        {
            bSecondReference = DistanceReferenceType_2nd == TReferenceLineDistanceReference.fromTargetPosition;
            secondImageButton.Selected = bSecondReference;
        }

        /// <summary>The info button shows or hides the lines' details.</summary>
        private void OnClickMailForInfo(object sender, EventArgs e)
        {
            bShowLinesDetail = !bShowLinesDetail;
            RefreshMailButton();
        }

        private void RefreshMailButton()
        {
            actionButton.Selected = bShowLinesDetail;
        }
    }
}
