/*
 * Turns each position fix into stakeout guidance against a reference line: a straight segment, an
 * alignment held in lineOffset, or a circular arc around CircleCenter. UpdateReferenceLinePosition
 * first sets PlanimetricAngle, either from a reference point or from the sun. When centering, it
 * calls ComputeReferenceOffset. That method fills the shared fields targetPoint, heightValue,
 * optionalHeading, optionalSpeed and showPoint. UpdateOffsetLabels and the stakeout panel then
 * read those fields, and ResetReferenceDisplay clears them when no target can be found. showPoint
 * also decides whether RefreshMeasurement may start a measurement; start and stop apply the
 * quality-control settings and switch the controls and progress bar.
 */
using System;
using System.Timers;
using System.Runtime.InteropServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Views.Animations;

using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;

using Ionic.Zip;

using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
	public partial class GPSReferenceLine : BaseActivity, ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
	{
        /// <summary>
        /// The ReferenceGPS setting picks how PlanimetricAngle is set. If the display is centered
        /// and a target point is found, the offset labels are refreshed and, when the panel is
        /// shown, the target is drawn on it. In every other case the display is reset.
        /// </summary>
        private void UpdateReferenceLinePosition(double latitude, double longitude, double ellipsoidh, bool isCentering, double rotationSin, double rotationCos, XDouble geoidh, double GPSReferenceAzimuth)
        {
            // Read before any computation, then passed as the last argument of SetPosition.
            bool status = gpsReceiver.GPSData.ControlQualityStatus;

            if ((int)AppState.SurveySettings2.ReferenceGPS == ResourceIds.GetInt(4168))
            {
                if (PointReferenceGPS != null)
                {
                    XYZPoint UnitGPS, UnitRef;
                    // Rotates the reference point's plan coordinates by the given sine and cosine.
                    // Only the UnitGPS pair feeds the azimuth below.
                    Maths.Versore(rotationSin, rotationCos, PointReferenceGPS.PointPosition.X, PointReferenceGPS.PointPosition.Y, out UnitGPS.X, out UnitGPS.Y, out UnitRef.X, out UnitRef.Y, out _);
                    PlanimetricAngle.Value = Maths.Versore2Azimut(UnitGPS.X, UnitGPS.Y) - AppState.LocalizationService.Azimuth;

                    PlanimetricAngle.IsValue = true;
                }
                else
                {
                    // Without a reference point the angle cannot be refreshed, so centering is
                    // switched off and the display is reset below.
                    isCentering = false;
                }
            }
            else if (!PlanimetricAngle.IsValue && (int)AppState.SurveySettings2.ReferenceGPS == ResourceIds.GetInt(4180))
            {
                // This branch runs only while PlanimetricAngle is not yet valid. The sun azimuth
                // is therefore taken once and kept on later fixes until something clears IsValue.
                Sun.SunPosition(gpsReceiver.GPSData.UTCTime, latitude, longitude, out PlanimetricAngle.Value, out _);
                PlanimetricAngle.IsValue = true;
            }

            if (isCentering)
            {
                // A false result means no target point could be placed, for example when the arc
                // branch finds no intersection.
                if (ComputeReferenceOffset(rotationSin, rotationCos, geoidh, GPSReferenceAzimuth))
                {
                    UpdateOffsetLabels();

                    if (stakeoutPanel != null && stakeoutPanel.Visibility == ViewStates.Visible && showPoint)
                    {
                        double pointX, pointY;
                        // Rotates the target into the panel's frame and scales it to screen units
                        // before its azimuth is taken.
                        Maths.Versore(rotationSin, rotationCos, targetPoint.X, targetPoint.Y, out pointX, out pointY, out _, out _, out _);
                        pointX *= scale;
                        pointY *= scale;

                        string goodColor;
                        // The colour follows the sign of heightValue against the distance
                        // tolerance. With a tolerance of 0.02, a value of -0.05 takes the first
                        // colour, 0.05 the second and 0.01 the third.
                        if (heightValue < -AppState.SurveySettings2.DistanceTolerance)
                        {
                            goodColor = colors[ResourceIds.GetInt(4188)];
                        }
                        else if (heightValue > AppState.SurveySettings2.DistanceTolerance)
                        {
                            goodColor = colors[ResourceIds.GetInt(4192)];
                        }
                        else
                        {
                            goodColor = colors[ResourceIds.GetInt(4196)];
                        }

                        double newDistance = Math.Abs(heightValue);
                        // At or below the first threshold the panel uses a fixed limit. Above it,
                        // the limit is recomputed from the distance only when the distance falls
                        // outside the two multiples of the current limit; otherwise the current
                        // scale stays.
                        if (newDistance <= ResourceIds.GetDouble(4200))
                        {
                            stakeoutPanel.ExternalLimit = ResourceIds.GetDouble(4208);
                        }
                        else if ((newDistance <= (stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(4216))) || (newDistance >= (stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(4224))))
                        {
                            stakeoutPanel.ExternalLimit = newDistance * ResourceIds.GetDouble(4232);
                        }
                        // The direction is the target azimuth relative to GPSReferenceAzimuth, and
                        // heightValue is passed both as value and as label text.
                        stakeoutPanel.SetPosition(Maths.Versore2Azimut(pointX, pointY) - GPSReferenceAzimuth, ResourceIds.GetDouble(4240), heightValue, heightValue, ResourceIds.GetDouble(4248), AppState.Formatting.FormatName(heightValue), goodColor, status);
                        return;
                    }
                }
                else
                {
                    ResetReferenceDisplay(); // non è possibile calcolare la posizione corrente
                    return;
                }
            }
            else
            {
                ResetReferenceDisplay(); // non ho centrato
            }
        }
        /// <summary>
        /// Clears the arrows, the labels and the elevation view, and sets heightValue to a
        /// configured value. Setting showPoint false also stops RefreshMeasurement from starting a
        /// measure. Only one of the CAD view and the stakeout panel is reset, with the CAD view
        /// checked first.
        /// </summary>
        private void ResetReferenceDisplay()
        {
            secondLabel.Text = "";
            fourthLabel.Text = "";
            primaryArrow.Reset();
            secondaryArrow.Reset();
            elevationView.Reset();
            heightValue = ResourceIds.GetDouble(4256);
            showPoint = false;
            if (cadView != null && cadView.Visibility == ViewStates.Visible)
            {
                cadView.HideCurrentPosition(true);
            }
            else if (stakeoutPanel != null && stakeoutPanel.Visibility == ViewStates.Visible)
            {
                stakeoutPanel.ResetAll();
            }
        }

        /// <summary>
        /// The two coordinate parameters are used as the plan X and Y of the current position.
        /// Every output is first reset, then one of three stakeoutType branches fills it. Distances
        /// are converted grid-to-ground at the end even when no point is found.
        /// </summary>
        private bool ComputeReferenceOffset(double latitude, double longitude, XDouble geoidh, double GPSReferenceAzimuth)
        {
            optionalHeading.Value = ResourceIds.GetDouble(4272);
            optionalHeading.IsValue = ResourceIds.GetInt(4280) != 0;
            heightValue = ResourceIds.GetDouble(4284);
            showPoint = false;
            double azimuth;

            if ((int)stakeoutType == ResourceIds.GetInt(4296))
            {
                // Fills targetPoint and writes the two values that later drive the primary and
                // secondary arrows. Its boolean result decides whether anything is shown.
                showPoint = lineOffset.XYZ2StationOffset(latitude, longitude, out targetPoint.X, out targetPoint.Y, out targetPoint.Z, out optionalHeading.Value, out heightValue, out azimuth);
                optionalHeading.IsValue = showPoint;

                double dist = lineOffset.Length();
                // In this mode the along-line value is measured from the far end. With a length of
                // 100 and a value of 30, the result is 70.
                if ((int)extraDistanceMode == ResourceIds.GetInt(4300))
                {
                    optionalHeading.Value = dist - optionalHeading.Value;
                }
                // With heightOutput 0 the target Z is taken from the line at a fixed configured
                // position, and with the other configured value at the full length. Any other
                // value keeps the Z returned above.
                if (heightOutput == 0)
                {
                    lineOffset.EvaluatePoint(ResourceIds.GetDouble(4304), ResourceIds.GetDouble(4312), out _, out _, out targetPoint.Z, out _, out _, out _);
                }
                else if ((int)heightOutput == ResourceIds.GetInt(4320))
                {
                    lineOffset.EvaluatePoint(dist, ResourceIds.GetDouble(4324), out _, out _, out targetPoint.Z, out _, out _, out _);
                }
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(4332))
            {
                showPoint = true;
                // A plain segment always yields a target point, so showPoint is set without a
                // check.
                Maths.XYZ2DistSq(lineStart.X, lineStart.Y, lineStart.Z, lineEnd.X, lineEnd.Y, lineEnd.Z, latitude, longitude, out targetPoint.X, out targetPoint.Y, out targetPoint.Z, out optionalHeading.Value, out heightValue);
                optionalHeading.IsValue = true;

                if ((int)extraDistanceMode == ResourceIds.GetInt(4344))
                {
                    // Same reversal as the alignment case, using the 2D segment length as the
                    // total.
                    optionalHeading.Value = Maths.Distance2D(lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y) - optionalHeading.Value;
                }

                // Overrides the projected Z with the start or end height; other heightOutput
                // values keep the projected Z.
                if (heightOutput == 0)
                {
                    targetPoint.Z = lineStart.Z;
                }
                else if ((int)heightOutput == ResourceIds.GetInt(4348))
                {
                    targetPoint.Z = lineEnd.Z;
                }
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(4352))
            {
                XYZPoint UTMint1 = new XYZPoint();
                XYZPoint UTMint2 = new XYZPoint();
                UTMint1.Z.Value = ResourceIds.GetDouble(4356);
                UTMint1.Z.IsValue = ResourceIds.GetInt(4364) != 0;
                UTMint2.Z.Value = ResourceIds.GetDouble(4368);
                UTMint2.Z.IsValue = ResourceIds.GetInt(4376) != 0;

                // Intersects the circle of radius currentOffset with the segment from the centre
                // to the current position. It returns how many intersections were found; with
                // none, showPoint stays false and nothing is shown.
                int numIntersection = Maths.IntersectSegmentCircle(CircleCenter.X, CircleCenter.Y, currentOffset, latitude, longitude, CircleCenter.X, CircleCenter.Y, out UTMint1.X, out UTMint1.Y, out _, out UTMint2.X, out UTMint2.Y, out _);
                if (numIntersection == 1)
                {
                    targetPoint.X = UTMint1.X;
                    targetPoint.Y = UTMint1.Y;
                    showPoint = true;
                }
                else if (numIntersection == 2)
                {
                    // With two intersections, the one nearer the current position becomes the
                    // target.
                    if (Maths.Distance2D(latitude, longitude, UTMint1.X, UTMint1.Y) < Maths.Distance2D(latitude, longitude, UTMint2.X, UTMint2.Y))
                    {
                        targetPoint.X = UTMint1.X;
                        targetPoint.Y = UTMint1.Y;
                    }
                    else
                    {
                        targetPoint.X = UTMint2.X;
                        targetPoint.Y = UTMint2.Y;
                    }
                    showPoint = true;
                }

                if (showPoint)
                {
                    // Arc length from lineStart to the target along the circle, in the direction
                    // set by reverseDirection.
                    optionalHeading.Value = Maths.CalcArcLength(CircleCenter.X, CircleCenter.Y, lineStart.X, lineStart.Y, targetPoint.X, targetPoint.Y, currentOffset, reverseDirection);
                    optionalHeading.IsValue = true;
                    // Radial offset from the circle, with its sign flipped when reversed. With a
                    // radius of 50 and the position 52 from the centre, it is +2, or -2 when
                    // reversed.
                    if (reverseDirection)
                    {
                        heightValue = currentOffset - Maths.Distance2D(latitude, longitude, CircleCenter.X, CircleCenter.Y);
                    }
                    else
                    {
                        heightValue = Maths.Distance2D(latitude, longitude, CircleCenter.X, CircleCenter.Y) - currentOffset;
                    }

                    double CircleArcLength = Maths.CalcArcLength(CircleCenter.X, CircleCenter.Y, lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y, currentOffset, reverseDirection);

                    // Z is interpolated over the arc using the distance from the start. This must
                    // run before the reversal below changes optionalHeading.
                    if (lineStart.Z.IsValue && lineEnd.Z.IsValue)
                    {
                        targetPoint.Z.Value = Maths.Interpolate(ResourceIds.GetDouble(4400), lineStart.Z.Value, CircleArcLength, lineEnd.Z.Value, optionalHeading.Value);
                        targetPoint.Z.IsValue = true;
                    }

                    if ((int)extraDistanceMode == ResourceIds.GetInt(4412))
                    {
                        optionalHeading.Value = CircleArcLength - optionalHeading.Value;
                    }

                    if (heightOutput == 0)
                    {
                        targetPoint.Z = lineStart.Z;
                    }
                    else if ((int)heightOutput == ResourceIds.GetInt(4416))
                    {
                        targetPoint.Z = lineEnd.Z;
                    }
                }
            }

            // optionalSpeed holds the current height minus the target height. For 105.30 against
            // 105.00 it is 0.30, and it is invalid if either height is missing.
            if (showPoint)
            {
                if (targetPoint.Z.IsValue && geoidh.IsValue)
                {
                    optionalSpeed.IsValue = true;
                    optionalSpeed.Value = geoidh.Value - targetPoint.Z.Value;
                }
                else
                {
                    optionalSpeed.IsValue = false;
                    optionalSpeed.Value = 0;
                }
            }

            optionalHeading.Value = AppState.SurveySettings2.GridToGround(optionalHeading.Value);
            heightValue = AppState.SurveySettings2.GridToGround(heightValue);

            return showPoint;
        }

        /// <summary>
        /// Does nothing unless showPoint is set. On a phone in portrait only firstLabel is cleared
        /// when no along value exists; otherwise the second and fourth labels are cleared. The
        /// primary arrow gets the magnitude with signed text, and the secondary arrow the reverse.
        /// </summary>
        private void UpdateOffsetLabels()
        {
            if (showPoint)
            {
                if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
                {
                    if (!optionalHeading.IsValue)
                    {
                        firstLabel.Text = "";
                    }
                }
                else if (!optionalHeading.IsValue)
                {
                    secondLabel.Text = "";
                    fourthLabel.Text = "";
                }
                primaryArrow.SetValue(Math.Abs(optionalHeading.Value), AppState.Formatting.FormatDistance(optionalHeading.Value));
                secondaryArrow.SetValue(heightValue, AppState.Formatting.FormatName(Math.Abs(heightValue)));
                // In the configured stakeoutMode the elevation view is left untouched.
                if ((int)stakeoutMode != ResourceIds.GetInt(4436))
                {
                    if (optionalSpeed.IsValue)
                    {
                        elevationView.SetValue(optionalSpeed.Value, AppState.Formatting.FormatHeight(optionalSpeed.Value));
                    }
                    else
                    {
                        elevationView.Reset();
                    }
                }
            }

        }

        /// <summary>
        /// Acts as a toggle: a running measure is stopped, and a new one starts only while a target
        /// point exists.
        /// </summary>
        private void RefreshMeasurement()
        {
            if (!gpsReceiver.GPSData.Measuring)
            {
                if (showPoint)
                {
                    StartReferenceMeasure();
                }
            }
            else
            {
                StopReferenceMeasure();
            }
        }
        /// <summary>
        /// The quality thresholds from the settings are applied before measuring starts. The
        /// progress bar maximum and the StartMeasure count both use progressValue, so progress
        /// reported through SetMeasureProgress fits the bar.
        /// </summary>
        private void StartReferenceMeasure()
        {
            gpsReceiver.GPSData.SetControlQuality(
                AppState.SurveySettings2.CheckRMS,
                AppState.SurveySettings2.HRMSMax,
                AppState.SurveySettings2.VRMSMax,
                AppState.SurveySettings2.CheckDOP,
                AppState.SurveySettings2.DOPMax,
                AppState.SurveySettings2.CheckSatellites,
                (int)AppState.SurveySettings2.SatellitesMin,
                AppState.SurveySettings2.CheckEBubble,
                AppState.SurveySettings2.SensorsMode,
                AppState.SurveySettings2.EBubbleMaxErr,
                AppState.SurveySettings2.CheckFixedPosition
            );
            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(4440) != 0);

            SetStakeoutControlsState(ResourceIds.GetInt(4444) != 0);

            progressBar.Max = progressValue;
            progressBar.Progress = 0;
            gpsReceiver.GPSData.StartMeasure(progressValue);

            float gdop = gpsReceiver.GetGDOP();
        }

        private void StopReferenceMeasure()
        {
            // The measure is stopped first, then the quality settings, polling and controls are
            // set again with the configured values for the stopped state.
            gpsReceiver.GPSData.StopMeasure();

            gpsReceiver.GPSData.SetControlQuality(
                AppState.SurveySettings2.CheckRMS,
                AppState.SurveySettings2.HRMSMax,
                AppState.SurveySettings2.VRMSMax,
                AppState.SurveySettings2.CheckDOP,
                AppState.SurveySettings2.DOPMax,
                AppState.SurveySettings2.CheckSatellites,
                (int)AppState.SurveySettings2.SatellitesMin,
                AppState.SurveySettings2.CheckEBubble,
                AppState.SurveySettings2.SensorsMode,
                AppState.SurveySettings2.EBubbleMaxErr,
                AppState.SurveySettings2.CheckFixedPosition
            );
            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(4452) != 0);

            SetStakeoutControlsState(ResourceIds.GetInt(4456) != 0);
        }
        private void SetMeasureProgress(short progress)
        {
            // Expects a value between 0 and the progressValue set by StartReferenceMeasure.
            progressBar.Progress = progress;
        }
        private void RefreshOnUiThread()
        {
            // RunOnUiThread posts InitializeGpsView to the UI thread, so this can be called from a
            // non-UI thread.
            RunOnUiThread(InitializeGpsView);
        }
    }
}
