/*
 * Runs one measurement step of the total-station survey screen, from the first reading through the
 * offset and two-face paths to the save. RunMeasureStep is the entry point: with automatic aiming
 * it hands off to a prism lock or a background MeasureTask, and otherwise it computes the point,
 * shows the readings and branches on measureMode. The offset modes continue through a dialog
 * callback (MeasureOffsetHA or MeasureOffsetVA) or through a TPSInputOffset activity. The two-face
 * mode stores the face-one readings in fields, changes face and waits for MeasureF2. MeasureF2
 * checks the two faces with CheckAngleTolerance, and ComputeAverageAngles then writes the averages
 * into horizontalAngle, verticalAngle and slopeDistance before SaveMeasurement.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Core;
using MIRITIA.Cloud;
using XPAD.TPS;
using XPAD.GIS;
using Android.Hardware;
using BrileDex;
using Newtonsoft.Json;
using MIRITIA.Instruments.TPS;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurveyPos : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Chooses the next action from bAutoAim, the reflector and lock state, and measureMode.
        /// Every branch ends in a save, a dialog, an activity, a background task or a status reset,
        /// so the step finishes later in whichever callback it started.
        /// </summary>
        private void RunMeasureStep(bool bAutoAim)
        {
            // isBusy is set from a resource flag here, and again in each offset branch below.
            isBusy = ResourceIds.GetInt(284489) != 0;

            if (bAutoAim)
            {
                if (instrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
                {
                    if (instrument.CurrentLockStatus == TPSLockStatus.LockedIn)
                    {
                        if (instrument.TPSProfile.TPSSettings.RemoteControl)
                        {
                            // The remote-control lock path applies only when all four conditions
                            // hold and the mode is not MeasureOffset. In every other auto-aim
                            // case, execution falls through to MeasureTask.
                            if (measureMode != TPSMeasureMode.MeasureOffset)
                            {
                                // StartBackgroundTask is passed as the completion handler, so the
                                // measurement goes on after the lock or unlock finishes. The early
                                // return keeps MeasureTask from also being started.
                                LockUnlockPrism lockUnlockPrism = new LockUnlockPrism(this, new EventHandler(StartBackgroundTask), true);
                                lockUnlockPrism.Execute();
                                return;
                            }
                        }
                    }
                }

                TPSSurveyPos.MeasureTask measureTask = new TPSSurveyPos.MeasureTask(this);
                measureTask.Execute("");
                return;
            }
            else
            {
                // A one-shot automatic measurement is saved as it stands, without computing or
                // showing the point position first.
                if (measureMode == TPSMeasureMode.AutomaticOneShot)
                {
                    SaveMeasurement();
                    return;
                }

                // The readings are shown and the offset or face branches are reached only when the
                // position can be computed. A failure goes to the warning branch at the end of
                // this method.
                if (ComputePointPosition())
                {
                    measureData.ShowMeasureData(topoPoint.PointPosition.X, 
                        topoPoint.PointPosition.Y,
                        topoPoint.PointPosition.Z,
                        horizontalAngle,
                        verticalAngle,
                        slopeDistance.Value,
                        SurveyContext.TpsConfig.InstrumHeight,
                        (double)GetTargetHeight());

                    // In this mode the save happens in MeasureOffsetHA, after the user confirms
                    // the warning.
                    if (measureMode == TPSMeasureMode.MeasureOffset)
                    {
                        isBusy = ResourceIds.GetInt(284525) != 0;
                        MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[24] + MIRITIA.Core.Common.CRCR + MessageTexts[25],
                        new MIRITIA.Messages.MessageProc(MeasureOffsetHA), true);
                    }
                    else if (measureMode == TPSMeasureMode.MeasureOffset2)
                    {
                        isBusy = ResourceIds.GetInt(284545) != 0;
                        MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[24] + MIRITIA.Core.Common.CRCR + MessageTexts[26],
                        new MIRITIA.Messages.MessageProc(MeasureOffsetVA), true);
                    }
                    else if (measureMode == TPSMeasureMode.MeasureOffset3)
                    {
                        isBusy = ResourceIds.GetInt(284565) != 0;
                        // The current deltaX, deltaY and deltaZ and the remote-control setting go
                        // to the offset input screen. Its result comes back under the INPUT_OFFSET
                        // request code.
                        Intent tpsSurveyInputOffset = new Intent(this, typeof(TPSInputOffset));
                        tpsSurveyInputOffset.PutExtra(StringTable.GetString2(60575), deltaX);
                        tpsSurveyInputOffset.PutExtra(StringTable.GetString2(60582), deltaY);
                        tpsSurveyInputOffset.PutExtra(StringTable.GetString2(60589), deltaZ);
                        tpsSurveyInputOffset.PutExtra(StringTable.GetString2(60596), instrument.TPSProfile.TPSSettings.RemoteControl);
                        this.StartActivityForResult(tpsSurveyInputOffset, (int)REQUEST_CODE.INPUT_OFFSET);
                    }
                    else if (measureMode == TPSMeasureMode.MeasureOffset4)
                    {
                        isBusy = ResourceIds.GetInt(284577) != 0;

                        // These face-one readings are the first inputs to ComputeAverageAngles.
                        // They must be stored before the face change, because the averaging writes
                        // its results back into horizontalAngle, verticalAngle and slopeDistance.
                        horizontalAngleFace1 = horizontalAngle;
                        verticalAngleFace1 = verticalAngle;
                        slopeDistanceFace1 = slopeDistance;
                        // A non-motorized instrument skips the face change, so the user must turn
                        // it before answering the face-two prompt.
                        if (instrument.IsMotorized)
                        {
                            // A robotic instrument locked on the prism is unlocked before the face
                            // change, so that it does not keep tracking during the turn.
                            bool changePosition = (instrument.IsRobotic && (instrument.CurrentLockStatus == TPSLockStatus.LockedIn));
                            if (changePosition)
                            {
                                instrument.UnlockTarget();
                            }
                            instrument.ChangeFace();
                            if (changePosition)
                            {
                                // After a locked robotic face change, the prism is re-locked on
                                // the UI thread and ShowF2Prompt is not called from here.
                                RunOnUiThread(OnLockUnlockPrismClick);
                                return;
                            }
                        }

                        ShowF2Prompt(null, null);
                    }
                    else
                    {
                        SaveMeasurement();
                    }
                }
                else
                {
                    // A position that cannot be computed aborts the step: automatic face use is
                    // switched off and the screen returns to the entry stage.
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[29]);
                    UseAutoFace = false;
                    ReportStatus(STAGE_ENTRY);
                }
            }
        }

        /// <summary>
        /// The signature matches an EventHandler, so this can also be used as a completion
        /// callback. The answer to the prompt goes to MeasureF2, which treats anything other than
        /// Ok as a stop.
        /// </summary>
        private void ShowF2Prompt(object sender, EventArgs e)
        {
            MIRITIA.Messages.MessageInformationOkCancel(this, MainActivity.APP_NAME, MessageTexts[25] + MIRITIA.Core.Common.CRCR + MessageTexts[28],
            new MIRITIA.Messages.MessageProc(MeasureF2));
        }

        /// <summary>
        /// Opens the manual measurement screen. Each enable flag and starting value is passed as an
        /// extra, and the distance is passed as its plain Value. The request code is read from
        /// ResourceIds.
        /// </summary>
        private void StartManualMeasure(bool enableHorizontal, bool enableVertical, bool enableDistance, double horizontal, double vertical, XDouble distance)
        {
            Intent manualMeasure = new Intent(this, typeof(TPSManualMeasure));
            manualMeasure.PutExtra(StringTable.GetString2(1450), enableHorizontal);
            manualMeasure.PutExtra(StringTable.GetString2(1466), enableVertical);
            manualMeasure.PutExtra(StringTable.GetString2(1482), enableDistance);
            manualMeasure.PutExtra(StringTable.GetString2(1459), horizontal);
            manualMeasure.PutExtra(StringTable.GetString2(1475), vertical);
            manualMeasure.PutExtra(StringTable.GetString2(1491), distance.Value);
            this.StartActivityForResult(manualMeasure, ResourceIds.GetInt(284613));
        }

        /// <summary>
        /// The button is not checked. Only the horizontal reading is kept, in offsetHorizontal, and
        /// the vertical and distance readings are discarded. A failed read saves nothing.
        /// </summary>
        public void MeasureOffsetHA(MIRITIA.Messages.DialogButton button)
        {
            double verticalReading;
            XDouble distanceReading;
            if (instrument.ReadTPSData(ResourceIds.GetInt(284617) != 0, ResourceIds.GetInt(284621) != 0, out offsetHorizontal, out verticalReading, out distanceReading))
            {
                SaveMeasurement();
            }
        }

        /// <summary>
        /// The distance reading is discarded, and a failed read neither saves nor stops the
        /// measurement.
        /// </summary>
        public void MeasureOffsetVA(MIRITIA.Messages.DialogButton button)
        {
            XDouble distanceReading;
            // On a successful read the angles overwrite horizontalAngle and offsetVertical before
            // saving.
            if (instrument.ReadTPSData(ResourceIds.GetInt(284625) != 0, ResourceIds.GetInt(284629) != 0, out horizontalAngle, out offsetVertical, out distanceReading))
            {
                SaveMeasurement();
            }
        }

        /// <summary>
        /// Only Ok leads to a face-two read, and any other button ends in OnMeasureStopped. The
        /// measurement is saved only when the read succeeds, the tolerance check passes and the
        /// averages stay within tolerance.
        /// </summary>
        public void MeasureF2(MIRITIA.Messages.DialogButton button)
        {
            bool bSecondMeasurement = false;
            if (button == MIRITIA.Messages.DialogButton.Ok)
            {
                if (instrument.ReadTPSData(true, true, out horizontalAngleFace2, out verticalAngleFace2, out slopeDistanceFace2))
                {
                    bSecondMeasurement = CheckAngleTolerance(horizontalAngleFace1, verticalAngleFace1, horizontalAngleFace2, verticalAngleFace2);
                }
                else
                {
                    bSecondMeasurement = false;
                }

                // A motorized instrument changes face again after the read, whether or not the
                // read succeeded.
                if (instrument.IsMotorized)
                {
                    instrument.ChangeFace();
                }

                if (bSecondMeasurement)
                {
                    // The out arguments overwrite horizontalAngle, verticalAngle and
                    // slopeDistance.Value even when false is returned. If the averages are out of
                    // tolerance, ComputeAverageAngles has already shown a Yes/No prompt, which
                    // MeasureF1F2Error handles.
                    bSecondMeasurement = ComputeAverageAngles(
                        horizontalAngleFace1, verticalAngleFace1,
                        slopeDistanceFace1.Value,
                        horizontalAngleFace2,
                        verticalAngleFace2, 
                        slopeDistanceFace2.Value,
                        out horizontalAngle,
                        out verticalAngle,
                        out slopeDistance.Value);
                }
            }

            if (bSecondMeasurement)
            {
                SaveMeasurement();
            }
            else
            {
                OnMeasureStopped();
            }
        }

        /// <summary>
        /// Fails with a warning when either the horizontal or the vertical face difference is at or
        /// below its resource threshold. Both differences must be above their thresholds for the
        /// second face to be accepted.
        /// </summary>
        private bool CheckAngleTolerance(double HAFace1, double VAFace1, double HAFace2, double VAFace2)
        {
            double HADifference = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(HAFace2 - HAFace1), MIRITIA.Core.AngleType.atDegree);
            double VADifference = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(VAFace2 - VAFace1), MIRITIA.Core.AngleType.atDegree);
            if (HADifference <= ResourceIds.GetDouble(284661) || VADifference <= ResourceIds.GetDouble(284669))
            {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284677)]);
                return false;
            }
            return true;
        }

        private bool ComputeAverageAngles(
            double HAFace1,
            double VAFace1,
            double SDFace1,
            double HAFace2,
            double VAFace2,
            double SDFace2,
            out double averageHA,
            out double averageVA,
            out double averageSD)
        {
            //test that HAFace2 = HAFace1+/-180
            HAFace2 = MIRITIA.Core.Maths.AdjustAngle(HAFace2 + MIRITIA.Core.Common.DEG_180, MIRITIA.Core.AngleType.atDegree);
            // When the two horizontal readings straddle zero, the one above 180 is moved down by
            // 360 so that the mean lands between them. Example: face one reads 359.99 and face two
            // reads 180.01. Adding 180 gives 360.01, which wraps to 0.01 if AdjustAngle normalizes
            // to 0..360. The gap 359.98 exceeds 180, so face one becomes -0.01 and the average is
            // 0.00, not 180.
            if (Math.Abs(HAFace1 - HAFace2) > MIRITIA.Core.Common.DEG_180)
            {
                //one of them need to be adjust to an interval
                if (HAFace1 > MIRITIA.Core.Common.DEG_180)
                {
                    HAFace1 = HAFace1 - MIRITIA.Core.Common.DEG_360;
                }
                else if (HAFace2 > MIRITIA.Core.Common.DEG_180)
                {
                    HAFace2 = HAFace2 - MIRITIA.Core.Common.DEG_360;
                }
            }
            averageHA = MIRITIA.Core.Maths.AdjustAngle(((HAFace1 + HAFace2) / MIRITIA.Core.Common.DEG_2), MIRITIA.Core.AngleType.atDegree);
            // HA is the spread between the two faces after alignment, and it is compared against
            // TPSHATolerance below.
            double HA = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(HAFace2 - HAFace1), MIRITIA.Core.AngleType.atDegree);

            //test that VAFace2 = 360-VAFace1
            VAFace2 = MIRITIA.Core.Maths.AdjustAngle(Convert.ToDouble(360) - VAFace2, MIRITIA.Core.AngleType.atDegree);
            if (Math.Abs(VAFace1 - VAFace2) > MIRITIA.Core.Common.DEG_180)
            {
                //one of them need to be adjust to an interval
                if (VAFace1 > MIRITIA.Core.Common.DEG_180)
                {
                    VAFace1 = VAFace1 - MIRITIA.Core.Common.DEG_360;
                }
                else if (VAFace2 > MIRITIA.Core.Common.DEG_180)
                {
                    VAFace2 = VAFace2 - MIRITIA.Core.Common.DEG_360;
                }
            }
            averageVA = MIRITIA.Core.Maths.AdjustAngle(((VAFace1 + VAFace2) / MIRITIA.Core.Common.DEG_2), MIRITIA.Core.AngleType.atDegree);

            double VA = Math.Abs(VAFace1 - VAFace2);
            // The slope distance is the plain mean of the two faces, and SD is their absolute
            // difference.
            averageSD = (SDFace1 + SDFace2) / MIRITIA.Core.Common.DEG_2;
            double SD = Math.Abs(SDFace1 - SDFace2);

            string message = "";
            // Each tolerance that is exceeded adds its own line to the message, so one prompt can
            // report the horizontal angle, the vertical angle and the distance together.
            if (HA > SurveyContext.SurveyConfig.TPSHATolerance)
            {
                message = message + MessageTexts[11] + StringTable.GetString2(435) + SurveyContext.LineStore.FormatHorizontalAngle(HA) + MIRITIA.Core.Common.CR;
            }

            if (VA > SurveyContext.SurveyConfig.TPSVATolerance)
            {
                message = message + MessageTexts[12] + StringTable.GetString2(435) + SurveyContext.LineStore.FormatVerticalAngle(VA) + MIRITIA.Core.Common.CR;
            }

            if (SD > SurveyContext.SurveyConfig.TPSSDTolerance)
            {
                message = message + MessageTexts[13] + StringTable.GetString2(435) + SurveyContext.LineStore.FormatName(SD) + MIRITIA.Core.Common.CR;
            }

            // Any exceeded tolerance returns false and leaves the choice to the user. Yes saves
            // the averages already written to the out parameters, and No stops the measurement.
            if (message.Length > 0)
            {
                message = MessageTexts[6] + MIRITIA.Core.Common.CRCR + message + MIRITIA.Core.Common.CR + MessageTexts[14];
                MIRITIA.Messages.MessageWarningYesNo(this, MainActivity.APP_NAME, message, new MIRITIA.Messages.MessageProc(MeasureF1F2Error));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the out-of-tolerance prompt. Yes saves the averaged values anyway, and any other
        /// answer stops the measurement.
        /// </summary>
        public void MeasureF1F2Error(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                SaveMeasurement();
            }
            else
            {
                OnMeasureStopped();
            }
        }
    }
}
