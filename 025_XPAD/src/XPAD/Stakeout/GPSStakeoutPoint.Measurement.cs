/*
 * Turns the current GPS position into stakeout guidance toward targetPoint, and drives the
 * measuring mode of the stakeout screen. ComputeStakeoutOffset writes the shared fields
 * horizontalDistance, forwardDistance, rightDistance, distanceToTarget, bearingToTarget and
 * elevationDifference. UpdateArrows then reads them to draw the arrows and, if enabled, play voice
 * guidance. ToggleMeasurement picks StartMeasurement or StopMeasurement from the receiver's
 * Measuring flag. Both apply the same quality limits from the survey config and call
 * SetMeasureControlsVisible to swap the buttons and panels between idle and measuring layouts.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA.Core;

using Surveying;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        //================================================================================
        //
        //    GPSStakeoutPoint
        //
        //================================================================================

        void ComputeStakeoutOffset(double dProyX, double dProyY, XDouble mdZ, double dProycX)
        {
            // Plain distance from the current position to the target. It is never multiplied by
            // distanceScale and is only passed to the voice guidance in UpdateArrows.
            horizontalDistance = MIRITIA.Core.Maths.Distance2D(dProyX, dProyY,
                targetPoint.X, targetPoint.Y);
            // The incoming angle is replaced by a constant minus itself. Math.Cos and Math.Sin
            // below treat the result as radians.
            dProycX = ResourceIds.GetDouble(158827) - dProycX;
            double dX = default, dY = default;
            // A second point along that angle, at a fixed length from the current position, sets
            // the axis direction that XY2DistSq projects the target onto.
            double dEntreX = dProyX + Math.Cos(dProycX) * ResourceIds.GetDouble(158835);
            double dEntreY = dProyY + Math.Sin(dProycX) * ResourceIds.GetDouble(158843);
            // This first projection fills only forwardDistance and rightDistance, which feed
            // the spoken guidance; the on-screen offsets come from the second projection below.
            MIRITIA.Core.Maths.XY2DistSq(dProyX, dProyY, dEntreX, dEntreY,
                targetPoint.X, targetPoint.Y, out dX, out dY, out forwardDistance, out rightDistance);

            // With no reference GPS set, the axis is taken from azimuthBase through the current
            // position. Here sine feeds X and cosine feeds Y, the reverse of the lines above, and
            // both are subtracted.
            if (session.SurveyConfig.ReferenceGPS == default)
            {
                dEntreX = dProyX - Math.Sin(azimuthBase) * ResourceIds.GetDouble(158851);
                dEntreY = dProyY - Math.Cos(azimuthBase) * ResourceIds.GetDouble(158859);
                MIRITIA.Core.Maths.XY2DistSq(dProyX, dProyY, dEntreX, dEntreY, targetPoint.X, targetPoint.Y, out dX, out dY, out distanceToTarget, out bearingToTarget);
            }
            else
            {
                // With a reference GPS, the axis angle combines a constant, azimuthOffset.Value
                // and azimuthBase.
                double dRHorizAngRef = ResourceIds.GetDouble(158867) - azimuthOffset.Value - azimuthBase;

                dEntreX = targetPoint.X + Math.Cos(dRHorizAngRef) * ResourceIds.GetDouble(158875);
                dEntreY = targetPoint.Y + Math.Sin(dRHorizAngRef) * ResourceIds.GetDouble(158883);

                // The roles are swapped here: the target is the origin and the current position is
                // the projected point, so the two results are measured from the target.
                MIRITIA.Core.Maths.XY2DistSq(targetPoint.X, targetPoint.Y, dEntreX, dEntreY,
                    dProyX, dProyY, out dX, out dY, out distanceToTarget, out bearingToTarget);

            }

            // Scaling applies to the four guidance values only. For example, with distanceScale 2,
            // a raw offset of 1.5 becomes 3.0.
            distanceToTarget *= distanceScale;
            bearingToTarget *= distanceScale;
            forwardDistance *= distanceScale;
            rightDistance *= distanceScale;

            // With a reference surface, target Z is ignored and the surface elevation at the
            // current plan position is used. For example, surface 102.40 minus measured 101.90
            // gives 0.50.
            if (session.SurveyConfig.IsReferenceSurface)
            {
                session.SurveyConfig.CalcElevationFromReferenceSurface(new XYZPoint(dProyX, dProyY, mdZ.Value, mdZ.IsValue), out XDouble dsrElev);
                if (mdZ.IsValue && dsrElev.IsValue)
                {
                    elevationDifference.IsValue = true;
                    elevationDifference.Value = dsrElev.Value - mdZ.Value;
                }
                else
                {
                    // IsValue false marks the difference as unavailable, and UpdateArrows then
                    // resets the arrow instead of reading Value.
                    elevationDifference.IsValue = false;
                    elevationDifference.Value = ResourceIds.GetDouble(158899);
                }
            }
            else if (targetPoint.Z.IsValue && mdZ.IsValue)
            {
                // For example, target Z 50.00 minus measured 49.25 gives 0.75.
                elevationDifference.IsValue = true;
                elevationDifference.Value = targetPoint.Z.Value - mdZ.Value;
            }
            else
            {
                elevationDifference.IsValue = false;
                elevationDifference.Value = ResourceIds.GetDouble(158915);
            }

        }
        void UpdateArrows()
        {
            // Each arrow gets the negated value for its direction, but its label is formatted from
            // the absolute value, so the text never carries a sign.
            eastArrow.SetValue(-distanceToTarget, session.LineStore.FormatName(System.Math.Abs(distanceToTarget)));
            northArrow.SetValue(-bearingToTarget, session.LineStore.FormatName(System.Math.Abs(bearingToTarget)));
            if (elevationDifference.IsValue)
            {
                // The height arrow gets the difference unnegated, with height formatting instead
                // of the distance formatting used above.
                azimuthArrow.SetValue(elevationDifference.Value, session.LineStore.FormatHeight(elevationDifference.Value));
            }
            else
            {
                azimuthArrow.Reset();

            }
            if (session.SurveyConfig.VocalInfo)
            {
                // Voice guidance is silent while a measurement is running.
                if (!gpsReceiver.GPSData.Measuring)
                {
                    vocalNavigator.PlaySound(horizontalDistance, forwardDistance, rightDistance);
                }
            }
        }
        void ToggleMeasurement()
        {
            // The receiver's Measuring flag alone decides the action, so one control both starts
            // and stops.
            if (gpsReceiver.GPSData.Measuring)
            {
                StopMeasurement();
            }
            else
            {
                StartMeasurement();
            }
        }

        void StartMeasurement()
        {
            // The limits are pushed to GPSData before StartMeasure is called.
            gpsReceiver.GPSData.SetControlQuality(
                session.SurveyConfig.CheckRMS, session.SurveyConfig.HRMSMax, session.SurveyConfig.VRMSMax,
                session.SurveyConfig.CheckDOP, session.SurveyConfig.DOPMax, session.SurveyConfig.CheckSatellites, (int)session.SurveyConfig.SatellitesMin,
                session.SurveyConfig.CheckEBubble, session.SurveyConfig.SensorsMode, session.SurveyConfig.EBubbleMaxErr, session.SurveyConfig.CheckFixedPosition);

            // Reference base polling stays on for the whole measurement and is turned off again in
            // StopMeasurement.
            gpsReceiver.PollingReferenceBase(true);
            SetMeasureControlsVisible(false);

            // The bar's maximum is the same count passed to StartMeasure, so step values from
            // SetProgress map onto it directly; for example, step 5 of 10 fills half the bar.
            progressBar.Max = measurementCount;
            progressBar.Progress = 0;
            gpsReceiver.GPSData.StartMeasure(measurementCount);
            gpsReceiver.GetGDOP();
        }

        void StopMeasurement()
        {
            // The measurement stops first, then limits are reapplied, polling is disabled and the
            // idle controls come back.
            gpsReceiver.GPSData.StopMeasure();
            gpsReceiver.GPSData.SetControlQuality(
                session.SurveyConfig.CheckRMS, session.SurveyConfig.HRMSMax, session.SurveyConfig.VRMSMax,
                session.SurveyConfig.CheckDOP, session.SurveyConfig.DOPMax, session.SurveyConfig.CheckSatellites, (int)session.SurveyConfig.SatellitesMin,
                session.SurveyConfig.CheckEBubble, session.SurveyConfig.SensorsMode, session.SurveyConfig.EBubbleMaxErr, session.SurveyConfig.CheckFixedPosition);

            gpsReceiver.PollingReferenceBase(false);
            SetMeasureControlsVisible(true);
        }

        /// <summary>
        /// This changes a view, so Android requires it to run on the UI thread.
        /// </summary>
        void SetProgress(short nStep)
        {
            progressBar.Progress = nStep;
        }

        void RefreshOnUiThread()
        {
            // Lets code on other threads refresh progress by posting UpdateProgressState to the UI
            // thread.
            RunOnUiThread(UpdateProgressState);
        }

        /// <summary>
        /// True restores the idle layout; false shows only the stop button and the progress bar.
        /// </summary>
        void SetMeasureControlsVisible(bool bEnabled)
        {
            if (bEnabled)
            {
                progressBar.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtInitializeMeasure, ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtStopMeasure, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtFinalMeasure, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(158971), (ViewStates)ResourceIds.GetInt(158975));
                // In the idle layout, the map button is hidden whenever a topo point is selected.
                if (selectedTopoPoint != null)
                {
                    BottomBar.SetButtonVisibility(Resource.Id.TOPO_MAP, ViewStates.Gone);
                }
                if (infoText != null)
                {
                    infoText.Visibility = ViewStates.Visible;
                }
                topoPointPanel.Visibility = ViewStates.Visible;
            }
            else
            {
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtInitializeMeasure, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtStopMeasure, ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.IGSStakeOut_ButtFinalMeasure, ViewStates.Gone);
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(159019), (ViewStates)ResourceIds.GetInt(159023));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(159027), (ViewStates)ResourceIds.GetInt(159031));
                progressBar.Visibility = ViewStates.Visible;
                if (infoText != null)
                {
                    infoText.Visibility = ViewStates.Gone;
                }
                topoPointPanel.Visibility = ViewStates.Gone;
            }

            // These controls follow bEnabled in both layouts, so they cannot be used during a
            // measurement.
            firstToolButton.Enabled = bEnabled;
            centerImageButton.Enabled = bEnabled;
            panelToggleButton.Enabled = bEnabled;
            actionButton.Enabled = bEnabled;
            coordsPanel.Enabled = bEnabled;
            gpsPanel.Enabled = bEnabled;
        }

    }

}
