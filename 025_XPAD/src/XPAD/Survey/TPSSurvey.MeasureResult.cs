/*
 * Turns the current instrument observation into display rows and carries a finished measurement
 * through to a recorded point. BuildRows reads the instance's angle, distance and offset fields,
 * formats them through surveyContext.LineStore and adds extra rows chosen by measureMode. Measure2
 * settles whether the result needs confirming and hands off to MeasureCore. MeasureCore computes
 * the target point with TraverseCalculator, fills pendingResult and then either records it through
 * MeasurePoint or passes it to ConfirmPoint. ConfirmPoint compares each new point with the one
 * before it, held in currentPosition, and asks the operator before recording a point that lies too
 * close; OnConfirmResult acts on the answer.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// Survey sequence activity
    /// </summary>
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Builds the rows in a fixed order. The two angle rows come first, then the
        /// distance-derived rows, then an empty separator row, then the rows for the active mode.
        /// </summary>
        string[] BuildRows()
        {
            // ToArray(typeof(string)) at the end needs every item added here to be a string, so
            // anything added must be a BuildLine result or a literal string.
            ArrayList modeList = new ArrayList();

            modeList.Add(BuildLine(messages[ResourceIds.GetInt(266493)], StringTable.GetString2(540),
                surveyContext.LineStore.FormatAngle(horizontalAngle)));
            modeList.Add(BuildLine(messages[ResourceIds.GetInt(266497)], StringTable.GetString2(540),
                surveyContext.LineStore.FormatVerticalAngle(verticalAngle)));

            // The three distance rows depend on distance.Value, so they are left out completely
            // when no distance was observed. The two angle rows above still appear.
            if (distance.IsValue)
            {
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266501)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatName(distance.Value)));

                // Both derived values reuse the same raw slope distance and vertical angle with
                // the instrument's refraction/sphericity setting. Only the offset distance also
                // applies the survey's average elevation and scale factor.
                double offsetDistance = TraverseCalculator.ComputeOffsetDistance(distance.Value, verticalAngle,
                    ResourceIds.GetInt(266505) != 0,
                    tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                    surveyContext.SurveyConfig.AverageElevation,
                    surveyContext.SurveyConfig.ScaleFactor);
                double verticalOffset = TraverseCalculator.ComputeVerticalOffset(distance.Value, verticalAngle,
                    ResourceIds.GetInt(266509) != 0,
                    tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity);

                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266513)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatName(offsetDistance)));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266517)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatHeight(verticalOffset)));
            }

            // The empty string is a blank separator between the common rows and the mode-specific
            // block.
            modeList.Add("");

            // Each mode block opens with a header row built with an empty unit and value, followed
            // by its value rows.
            if ((int)measureMode == ResourceIds.GetInt(266521))
            {
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266525)], "", ""));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266529)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatAngle(horizontalReading)));
            }
            else if ((int)measureMode == ResourceIds.GetInt(266533))
            {
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266537)], "", ""));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266541)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatAngle(horizontalReading)));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266545)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatVerticalAngle(horizontalOffset)));

                // This recomputes the observed point from station position, instrument height,
                // target height and corrected angles, so it can be compared with the stored point.
                XYZPoint curvePoint;
                TraverseCalculator.ComputeCurvePoint(
                    surveyContext.TpsConfig.StationPos,
                    surveyContext.TpsConfig.InstrumHeight,
                    GetTargetHeight(),
                    horizontalAngle,
                    surveyContext.TpsConfig.CorrectionAngle,
                    verticalAngle,
                    distance.Value,
                    ResourceIds.GetInt(266549) != 0,
                    surveyContext.SurveyConfig.AverageElevation,
                    surveyContext.SurveyConfig.ScaleFactor,
                    tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                    out curvePoint);
                // A positive result means the stored point is higher than the observed one. For
                // example, a stored Z of 105.20 and an observed Z of 104.95 give 0.25.
                double heightDifference = topoPoint.PointPosition.Z.Value - curvePoint.Z.Value;

                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266553)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatHeight(heightDifference)));
            }
            else if ((int)measureMode == ResourceIds.GetInt(266557))
            {
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266561)], "", ""));

                // The sign of each offset, checked against a threshold, only chooses between two
                // labels. Math.Abs drops the sign from the value, so -1.5 and 1.5 both display as
                // 1.5, and the label carries the direction.
                if (northOffset > ResourceIds.GetDouble(266565))
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266573)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(Math.Abs(northOffset))));
                }
                else
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266577)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(Math.Abs(northOffset))));
                }
                if (eastOffset > ResourceIds.GetDouble(266581))
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266589)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(Math.Abs(eastOffset))));
                }
                else
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266593)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(Math.Abs(eastOffset))));
                }
                // The angle offset uses FormatHeight rather than an angle formatter, so it takes
                // the height formatting.
                if (angleOffset > ResourceIds.GetDouble(266597))
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266605)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatHeight(Math.Abs(angleOffset))));
                }
                else
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266609)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatHeight(Math.Abs(angleOffset))));
                }
            }
            else if ((int)measureMode == ResourceIds.GetInt(266613))
            {
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266617)], "", ""));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266621)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatAngle(inclinationAngle)));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266625)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatVerticalAngle(lastVerticalAngle2)));
                // The distance-dependent rows in this block are gated on distance.IsValue, like
                // the common rows. The two angle rows of each group still appear without a
                // distance.
                if (distance.IsValue)
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266629)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(eastingValue.Value)));
                }

                // A second header starts the face group: horizontal angle, vertical angle and,
                // when there is a distance, the face distance.
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266633)], "", ""));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266637)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatAngle(faceHorizontalAngle)));
                modeList.Add(BuildLine(messages[ResourceIds.GetInt(266641)], StringTable.GetString2(540),
                    surveyContext.LineStore.FormatVerticalAngle(faceVerticalAngle)));
                if (distance.IsValue)
                {
                    modeList.Add(BuildLine(messages[ResourceIds.GetInt(266645)], StringTable.GetString2(540),
                        surveyContext.LineStore.FormatName(faceDistance.Value)));
                }
            }
            return (string[])modeList.ToArray(typeof(string));
        }

        /// <summary>
        /// Converts the caller's confirm flag into the actual confirmation decision, then delegates
        /// everything else to MeasureCore.
        /// </summary>
        private void Measure2(bool succeeded, bool confirm = true)
        {
            bool measured = succeeded;
            // isFinal and measuredDistance come from ResourceIds rather than the caller, so this
            // path does not pass a measured target height of its own.
            int isFinal = ResourceIds.GetInt(266649);
            double measuredDistance = ResourceIds.GetDouble(266653);
            int askConfirm;
            if (confirm)
            {
                // For a robotic instrument, confirmation depends on the configured reflector type.
                // Otherwise it comes straight from a ResourceIds value.
                if (tpsInstrument.IsRobotic)
                {
                    askConfirm = (int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(266661) ? 1 : 0;
                }
                else
                {
                    askConfirm = ResourceIds.GetInt(266665);
                }
            }
            else
            {
                // With confirm false, the decision still comes from ResourceIds rather than being
                // forced off.
                askConfirm = ResourceIds.GetInt(266669);
            }
            MeasureCore(measured, isFinal != 0, measuredDistance, askConfirm != 0);
        }

        /// <summary>
        /// Computes the measured point for the current mode and routes it either to the duplicate
        /// check or straight to recording. Any exception stops the flow before anything is
        /// recorded.
        /// </summary>
        private void MeasureCore(bool succeeded, bool isFinal, double measuredDistance, bool confirm)
        {
            try
            {
                float targetHeight;
                // When isFinal is set, measuredDistance is reused as the target height. The cast
                // to float can drop precision from the double.
                if (isFinal)
                {
                    targetHeight = (float)measuredDistance;
                }
                else
                {
                    targetHeight = GetTargetHeight();
                }

                // One mode skips point computation entirely and saves the measurement directly.
                if ((int)measureMode != ResourceIds.GetInt(266673))
                {
                    // Maps measureMode onto a TPSCalcMode. Any mode not matched explicitly falls
                    // to the last value.
                    TPSCalcMode calcMode;
                    if ((int)measureMode == ResourceIds.GetInt(266677))
                    {
                        calcMode = (TPSCalcMode)ResourceIds.GetInt(266681);
                    }
                    else if ((int)measureMode == ResourceIds.GetInt(266685))
                    {
                        calcMode = (TPSCalcMode)ResourceIds.GetInt(266689);
                    }
                    else if ((int)measureMode == ResourceIds.GetInt(266693))
                    {
                        calcMode = (TPSCalcMode)ResourceIds.GetInt(266697);
                    }
                    else
                    {
                        calcMode = (TPSCalcMode)ResourceIds.GetInt(266701);
                    }

                    XYZPoint measuredPoint = default(XYZPoint);
                    XYZPoint referencePoint = default(XYZPoint);
                    bool computed;
                    // For one mode, the success flag is read from ResourceIds instead of being
                    // calculated. In that case, measuredPoint and referencePoint keep their
                    // default values.
                    if ((int)measureMode == ResourceIds.GetInt(266705))
                    {
                        computed = ResourceIds.GetInt(266709) != 0;
                    }
                    else
                    {
                        // This overload writes the computed target straight into
                        // topoPoint.PointPosition, which ConfirmPoint then receives. It also
                        // returns the measured and reference points for pendingResult.
                        computed = TraverseCalculator.ComputeCurvePoint(calcMode,
                            surveyContext.TpsConfig.StationPos,
                            surveyContext.TpsConfig.InstrumHeight,
                            targetHeight,
                            horizontalAngle,
                            surveyContext.TpsConfig.CorrectionAngle,
                            verticalAngle,
                            distance.Value,
                            horizontalReading,
                            horizontalOffset,
                            northOffset,
                            eastOffset,
                            angleOffset,
                            ResourceIds.GetInt(266713) != 0,
                            surveyContext.SurveyConfig.AverageElevation,
                            surveyContext.SurveyConfig.ScaleFactor,
                            tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                            out topoPoint.PointPosition, out measuredPoint, out referencePoint);
                    }

                    // When the computation reports failure, nothing is stored and no message is
                    // shown.
                    if (computed)
                    {
                        // pendingResult is filled before MeasurePoint or ConfirmPoint runs, so the
                        // measured values are already in place when the point is recorded.
                        pendingResult.Succeeded = succeeded;
                        pendingResult.MeasuredPoint = measuredPoint;
                        pendingResult.ReferencePoint = referencePoint;
                        pendingResult.IsFinal = isFinal;
                        pendingResult.Distance = measuredDistance;
                        if (confirm)
                        {
                            ConfirmPoint(topoPoint.PointPosition);
                        }
                        else
                        {
                            MeasurePoint();
                        }
                    }
                }
                else
                {
                    SaveMeasurement();
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the instrument log and shown to the operator, and not
                // rethrown, so nothing is recorded.
                string errorText = StringTable.GetString2(3046) + ex.Message;
                tpsInstrument.WriteLog(errorText);
                // RunOnUiThread lets the toast be shown whatever thread this runs on.
                RunOnUiThread(() => MIRITIA.Core.Toast.MakeText(this, errorText, ToastLength.Long).Show());
            }
        }

        /// <summary>
        /// Compares the new point with the previous one so that an accidental repeat shot is not
        /// recorded silently.
        /// </summary>
        private void ConfirmPoint(XYZPoint point)
        {
            // The first point has nothing to compare against. It becomes the reference and is
            // recorded at once.
            if (!hasLastPoint)
            {
                currentPosition = point;
                hasLastPoint = ResourceIds.GetInt(266717) != 0;
                MeasurePoint();
                return;
            }

            // A point closer in 3D than the threshold to the previous one counts as a possible
            // repeat and needs operator confirmation.
            if (Maths.Distance3D(point, currentPosition) < ResourceIds.GetDouble(266721))
            {
                // Depending on the EDM mode, the activity is also asked to finish on the UI thread
                // before the warning is raised.
                if ((int)tpsInstrument.GetEDMMode() != ResourceIds.GetInt(266729))
                {
                    FinishOnUiThread(ResourceIds.GetInt(266733));
                }
                // The dialog is asynchronous, so recording happens later in OnConfirmResult, and
                // only if the operator agrees.
                Messages.MessageWarningYesNo((Context)this,
                    messages[ResourceIds.GetInt(266737)],
                    messages[ResourceIds.GetInt(266741)],
                    new Messages.MessageProc(OnConfirmResult));
            }
            else
            {
                MeasurePoint();
            }
            // The new point becomes the reference whichever branch ran, even when the operator
            // later declines it.
            currentPosition = point;
        }

        /// <summary>
        /// Only the matching button records the point. Any other answer discards it without further
        /// action.
        /// </summary>
        private void OnConfirmResult(Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(266745))
            {
                MeasurePoint();
            }
        }
    }
}
