/*
 * Runs the measurement side of a GPS stakeout screen. UpdateStakeoutDisplay reads offsets held in
 * fields (hasTarget, heightValue, directionAngle, slopeDelta, cutDepth and others) and writes them
 * into labels and arrow widgets; it can also drive voice guidance. ToggleMeasurement chooses
 * between StartMeasurement and StopMeasurement from gpsReceiver.GPSData.Measuring. Both of those
 * re-apply the survey config's quality limits, set reference-base polling and call
 * SetControlsEnabled to switch the toolbar and panels. SetMeasureProgress and PostToUiThread feed
 * sample progress and status refreshes back to the views.
 */
using System;

using Android.App;
using Android.Hardware;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using Surveying;
using XPAD.GPS;

namespace XPAD.Stakeout
{

    /// <summary>
    /// Schermata che permette lo stakeout di un oggetto.
    /// </summary>
    public partial class GPSStakeoutObject : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {

        /// <summary>
        /// Builds the readouts only from fields computed elsewhere. When hasTarget is false,
        /// nothing is touched, so the last values stay on screen.
        /// </summary>
        private void UpdateStakeoutDisplay()
        {
            if (hasTarget)
            {
                // On a phone in portrait, both values share one scrolling distanceLabel. On a
                // tablet or in landscape, they go into separate bearingLabel and elevationLabel,
                // matching the visibility split in SetControlsEnabled.
                if (!MIRITIA.Core.Utils.IsTablet(this) && !MIRITIA.Core.Utils.IsLandscape(this))
                {
                    if (heightValue.IsValue)
                    {
                        // The array size and slot indices come from ResourceIds. Any slot left
                        // unset stays null, and string.Concat treats a null element as an empty
                        // string.
                        string[] parts = new string[ResourceIds.GetInt(246005)];
                        parts[ResourceIds.GetInt(246009)] = labels[ResourceIds.GetInt(246013)];
                        parts[ResourceIds.GetInt(246017)] = session.LineStore.FormatAngle(heightValue.Value);
                        parts[ResourceIds.GetInt(246021)] = StringTable.GetString2(435);
                        parts[ResourceIds.GetInt(246025)] = labels[ResourceIds.GetInt(246029)];
                        parts[ResourceIds.GetInt(246033)] = session.LineStore.FormatName(axisOffset);
                        distanceLabel.Text = string.Concat(parts);
                        distanceLabel.Measure(distanceLabel.MeasuredWidth, distanceLabel.MeasuredHeight);
                        // The animation is attached only once, so later refreshes change the text
                        // without restarting the scroll.
                        if (distanceLabel.Animation == null)
                        {
                            // The travel distance is the negated label width read when the
                            // animation is built. If the text later gets longer, the scroll keeps
                            // that first distance.
                            Animation animation = new TranslateAnimation(ResourceIds.GetSingle(246037), -distanceLabel.Width, ResourceIds.GetSingle(246041), ResourceIds.GetSingle(246045));
                            animation.Duration = ResourceIds.GetInt(246049);
                            animation.RepeatMode = (RepeatMode)ResourceIds.GetInt(246053);
                            animation.RepeatCount = ResourceIds.GetInt(246057);
                            distanceLabel.Animation = animation;
                        }
                    }
                    else
                    {
                        distanceLabel.Text = "";
                    }
                }
                else if (heightValue.IsValue)
                {
                    bearingLabel.Text = session.LineStore.FormatAngle(heightValue.Value);
                    elevationLabel.Text = session.LineStore.FormatName(axisOffset);
                }
                else
                {
                    bearingLabel.Text = "";
                    elevationLabel.Text = "";
                }
                // The arrow gets the negated value, so its sign carries the direction, while the
                // text shows only the size. For example, directionAngle 1.5 gives arrow value -1.5
                // and text formatted from 1.5.
                arrowNorth.SetValue(-directionAngle, session.LineStore.FormatName(System.Math.Abs(directionAngle)));
                arrowEast.SetValue(-eastOffset, session.LineStore.FormatName(System.Math.Abs(eastOffset)));
                // The slope and cut logic applies only to the two stakeout modes matched here.
                // Every other mode shows elevationDelta directly.
                if ((int)stakeoutMode == ResourceIds.GetInt(246061) || (int)stakeoutMode == ResourceIds.GetInt(246065))
                {
                    if (slopeDelta.IsValue)
                    {
                        // When slopeMode equals the ResourceIds value, the arrow is driven by
                        // cutDepth. Otherwise slopeDelta is compared with a threshold to pick the
                        // arrow mode.
                        if ((int)slopeMode != ResourceIds.GetInt(246069))
                        {
                            if (slopeDelta.Value > ResourceIds.GetDouble(246073))
                            {
                                // Each side of the threshold has two arrow modes, and isClosed
                                // chooses between them.
                                if (isClosed)
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246081));
                                }
                                else
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246085));
                                }
                                // With the default slopeMode, the arrow shows the gap between
                                // leftOffset and slopeDelta. For example, leftOffset 2.0 and
                                // slopeDelta 2.5 give value -0.5, while the text shows 2.5. Any
                                // other slopeMode shows fillHeight instead.
                                if (slopeMode == default(StakeoutSlope))
                                {
                                    arrowHeight.SetValue(leftOffset - slopeDelta.Value, session.LineStore.FormatElevation(System.Math.Abs(slopeDelta.Value)));
                                }
                                else
                                {
                                    arrowHeight.SetValue(fillHeight, session.LineStore.FormatName(System.Math.Abs(fillHeight)));
                                }
                            }
                            else
                            {
                                if (isClosed)
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246089));
                                }
                                else
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246093));
                                }
                                if (slopeMode == default(StakeoutSlope))
                                {
                                    // This side mirrors the branch above but measures against
                                    // lowerBound. For example, slopeDelta 0.4 and lowerBound 1.0
                                    // give value -0.6, with text 0.4.
                                    arrowHeight.SetValue(slopeDelta.Value - lowerBound, session.LineStore.FormatElevation(System.Math.Abs(slopeDelta.Value)));
                                }
                                else
                                {
                                    arrowHeight.SetValue(fillHeight, session.LineStore.FormatName(System.Math.Abs(fillHeight)));
                                }
                            }
                        }
                        else
                        {
                            // cutDepth picks the arrow mode through the same
                            // threshold-and-isClosed pattern. Its signed value feeds the arrow,
                            // and its absolute value feeds the text.
                            if (cutDepth > ResourceIds.GetDouble(246097))
                            {
                                if (isClosed)
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246105));
                                }
                                else
                                {
                                    arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246109));
                                }
                            }
                            else if (isClosed)
                            {
                                arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246113));
                            }
                            else
                            {
                                arrowHeight.SetMode((StakeoutArrowMode)ResourceIds.GetInt(246117));
                            }
                            arrowHeight.SetValue(cutDepth, session.LineStore.FormatHeight(System.Math.Abs(cutDepth)));
                        }
                    }
                    else
                    {
                        // With no slopeDelta, the arrow is cleared rather than left showing stale
                        // values.
                        arrowHeight.Reset();
                    }
                    // Asks Android to recompute the arrow's drawable state after the mode and
                    // value changes in this branch.
                    arrowHeight.RefreshDrawableState();
                }
                else if (elevationDelta.IsValue)
                {
                    // Unlike the other readouts, the text here is formatted from the signed value,
                    // so a negative elevation difference keeps its minus sign.
                    arrowHeight.SetValue(elevationDelta.Value, session.LineStore.FormatHeight(elevationDelta.Value));
                }
                else
                {
                    arrowHeight.Reset();
                }
                // Voice guidance plays only when VocalInfo is on and no measurement is running, so
                // sounds pause while samples are collected.
                if (session.SurveyConfig.VocalInfo)
                {
                    if (!gpsReceiver.GPSData.Measuring)
                    {
                        vocalNavigator.PlaySound(System.Math.Abs(targetDistance), forwardDistance, rightDistance);
                    }
                }
            }
        }

        /// <summary>
        /// A new measurement starts only when a target exists. If none is running and there is no
        /// target, the call does nothing.
        /// </summary>
        private void ToggleMeasurement()
        {
            if (!gpsReceiver.GPSData.Measuring)
            {
                if (hasTarget)
                {
                    StartMeasurement();
                }
                return;
            }
            StopMeasurement();
        }

        /// <summary>
        /// Quality limits are re-read from SurveyConfig on every start, so edits made between
        /// measurements take effect. progressBar.Max receives the same measureDuration passed to
        /// StartMeasure, so the counts sent to SetMeasureProgress are measured against it.
        /// </summary>
        private void StartMeasurement()
        {
            gpsReceiver.GPSData.SetControlQuality(session.SurveyConfig.CheckRMS, session.SurveyConfig.HRMSMax, session.SurveyConfig.VRMSMax, session.SurveyConfig.CheckDOP, session.SurveyConfig.DOPMax, session.SurveyConfig.CheckSatellites, (int)session.SurveyConfig.SatellitesMin, session.SurveyConfig.CheckEBubble, session.SurveyConfig.SensorsMode, session.SurveyConfig.EBubbleMaxErr, session.SurveyConfig.CheckFixedPosition);
            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(246121) != 0);
            // Controls are switched and the progress bar is reset before StartMeasure is called,
            // so the screen is already in its measuring state when sampling begins.
            SetControlsEnabled(ResourceIds.GetInt(246125) != 0);
            progressBar.Max = measureDuration;
            progressBar.Progress = ResourceIds.GetInt(246129);
            gpsReceiver.GPSData.StartMeasure(measureDuration);
            gpsReceiver.GetGDOP();
        }

        /// <summary>
        /// Stops sampling first. It then re-applies the same quality limits and a polling flag, and
        /// finally restores the controls through SetControlsEnabled.
        /// </summary>
        private void StopMeasurement()
        {
            gpsReceiver.GPSData.StopMeasure();
            gpsReceiver.GPSData.SetControlQuality(session.SurveyConfig.CheckRMS, session.SurveyConfig.HRMSMax, session.SurveyConfig.VRMSMax, session.SurveyConfig.CheckDOP, session.SurveyConfig.DOPMax, session.SurveyConfig.CheckSatellites, (int)session.SurveyConfig.SatellitesMin, session.SurveyConfig.CheckEBubble, session.SurveyConfig.SensorsMode, session.SurveyConfig.EBubbleMaxErr, session.SurveyConfig.CheckFixedPosition);
            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(246133) != 0);
            SetControlsEnabled(ResourceIds.GetInt(246137) != 0);
        }

        /// <summary>
        /// The short sample count is widened to int with no clamping here. Android's ProgressBar
        /// caps Progress at Max.
        /// </summary>
        private void SetMeasureProgress(short nSamplesCollectd)
        {
            progressBar.Progress = (int)nSamplesCollectd;
        }

        /// <summary>
        /// RefreshStatus touches views, so it is handed to the UI thread; this lets callers on
        /// other threads request a refresh.
        /// </summary>
        private void PostToUiThread()
        {
            RunOnUiThread(RefreshStatus);
        }

        /// <summary>
        /// The enable branch and the disable branch each set toolbar button and label visibilities
        /// from ResourceIds values. Both branches then copy the flag into the Enabled state of the
        /// same six views.
        /// </summary>
        private void SetControlsEnabled(bool enable)
        {
            if (enable)
            {
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(246141);
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246145), (ViewStates)ResourceIds.GetInt(246149));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246153), (ViewStates)ResourceIds.GetInt(246157));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246161), (ViewStates)ResourceIds.GetInt(246165));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246169), (ViewStates)ResourceIds.GetInt(246173));
                // This extra button's visibility is set only when stakeoutMode differs from the
                // ResourceIds value and isAutoAdvance is true. Otherwise its current visibility is
                // left as is.
                if ((int)stakeoutMode != ResourceIds.GetInt(246177) && isAutoAdvance)
                {
                    ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246181), (ViewStates)ResourceIds.GetInt(246185));
                }
                // The label visibilities follow the same phone-portrait versus tablet-or-landscape
                // split used in UpdateStakeoutDisplay.
                if (!MIRITIA.Core.Utils.IsTablet(this) && !MIRITIA.Core.Utils.IsLandscape(this))
                {
                    distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(246189);
                }
                else
                {
                    distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(246193);
                    bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(246197);
                    captionText.Visibility = (ViewStates)ResourceIds.GetInt(246201);
                    elevationLabel.Visibility = (ViewStates)ResourceIds.GetInt(246205);
                }
            }
            else
            {
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246209), (ViewStates)ResourceIds.GetInt(246213));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246217), (ViewStates)ResourceIds.GetInt(246221));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246225), (ViewStates)ResourceIds.GetInt(246229));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246233), (ViewStates)ResourceIds.GetInt(246237));
                ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(246241), (ViewStates)ResourceIds.GetInt(246245));
                // The disable branch sets all four labels and the progress bar whatever the
                // layout, unlike the enable branch.
                distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(246249);
                bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(246253);
                captionText.Visibility = (ViewStates)ResourceIds.GetInt(246257);
                elevationLabel.Visibility = (ViewStates)ResourceIds.GetInt(246261);
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(246265);
            }
            // These Enabled assignments run after either branch, so the buttons and panels always
            // end up matching the flag.
            imageButtonOne.Enabled = enable;
            imageButtonTwo.Enabled = enable;
            centerButton.Enabled = enable;
            actionButton.Enabled = enable;
            gpsPanel.Enabled = enable;
            coordsPanel.Enabled = enable;
        }
    }
}
