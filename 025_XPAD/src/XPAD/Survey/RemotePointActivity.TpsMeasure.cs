/*
 * Drives the total-station side of a remote-point screen: opening setup and e-bubble screens,
 * choosing the EDM mode, checking the telescope face, and starting or stopping a measurement. A
 * measurement runs ToggleMeasure, then CheckFaceAllowed, then StartMeasure. From there it takes
 * one of three paths: an asynchronous read task (after a prism-lock step when needed), a direct
 * save in manual mode, or CalculateSurveyPoints followed by SavePoint. MeasureF2 handles the
 * second-face check. The methods share tpsInstrument, MeasureMode and the Target, Measured,
 * Backsight and SurveyPoint fields, so the Target values must be set before a point is computed or
 * saved.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Instruments;
using MIRITIA.Core;
using static MIRITIA.Messages;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.TPS;

namespace XPAD.Survey
{
    public partial class RemotePointActivity : BaseTabFormActivity, IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        private void StartSetupActivity(object sender, EventArgs e)
        {
            // Motorized instruments get the robotic setup screen, which is told whether to measure
            // continuously from a resource value. All others get the mechanical one. Both use
            // SetupRequestCode, so the result handler cannot tell them apart by request code.
            if (tpsInstrument.IsMotorized)
            {
                Intent intent = new Intent(this, typeof(XPAD.TPS.TPSRoboticSetup));
                intent.PutExtra(XPAD.TPS.TPSRoboticSetup.PARAM_MEASURE_CONTINUOS, Surveying.ResourceIds.GetInt(54188) != 0);
                StartActivityForResult(intent, SetupRequestCode);
                return;
            }
            Intent intent2 = new Intent(this, typeof(XPAD.TPS.TPSMechanicalSetup));
            StartActivityForResult(intent2, SetupRequestCode);
        }
        private void ApplyMeasureMode(bool ShowMessage)
        {
            string str = "";
            str = Labels[11];
            // The label at index 11 and mode number 4 are applied every time, whatever the
            // instrument reports.
            int num = 4;
            Panel.SetMeasureMode(str, num);
            if (ShowMessage)
            {
                ShowOnUiThread(Labels[10] + " " + str);
            }
        }
        private void ShowEdmModeDialog(object sender, EventArgs e)
        {
            // Item order must match OnEdmModeChosen: index 0 maps to DELANTE and index 1 to MEDIA.
            // Any mode other than MEDIA preselects index 0.
            string[] items = { Labels[12], Labels[13] };
            int selectedItem = 0;
            if ((int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == (int)MIRITIA.Instruments.TPS.TPSEDMMode.MEDIA)
            {
                selectedItem = 1;
            }
            MIRITIA.Messages.MessageSingleChoiceList(this, DialogButton.Ok, Labels[14], items, selectedItem, new MessagePromptListProc(OnEdmModeChosen));
        }
        private void OnEdmModeChosen(DialogButton button, int selectedItem)
        {
            // Any button except Cancel applies the choice. The panel is refreshed from the
            // instrument profile rather than from the chosen index.
            if (button != DialogButton.Cancel)
            {
                if (selectedItem == 0)
                {
                    tpsInstrument.SetEDMMode(MIRITIA.Instruments.TPS.TPSEDMMode.DELANTE);
                }
                else if (selectedItem == 1)
                {
                    tpsInstrument.SetEDMMode(MIRITIA.Instruments.TPS.TPSEDMMode.MEDIA);
                }
                ApplyEdmMode();
            }
        }
        internal void ApplyEdmMode()
        {
            Panel.SetEDMMode(tpsInstrument.TPSProfile.TPSSettings.EDMMode);
        }
        private void OpenEBubble(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.TPS.TPSEBubble));
            this.StartActivity(intent);
        }
        private bool CheckFaceAllowed(int NeededFace)
        {
            // The check only applies in CLOSED mode. When the current face differs from the needed
            // one, a warning specific to face A or face B is shown. Any other needed value, such
            // as both faces, gets the generic label at index 8.
            if (MeasureMode == TPSMeasureMode.CLOSED && tpsInstrument.GetCurrentFace() != NeededFace)
            {
                if (NeededFace == MIRITIA.Instruments.TPS.TPSConstants.TPS_POSITION_A_FACE)
                {
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, Labels[6]);
                    return false;
                }
                if (NeededFace == MIRITIA.Instruments.TPS.TPSConstants.TPS_POSITION_B_FACE)
                {
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, Labels[7]);
                    return false;
                }
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, Labels[8]);
                return false;
            }
            return true;
        }
        private void ToggleMeasure()
        {
            // When not measuring and the face check fails, nothing starts; the warning is the only
            // feedback.
            if (!tpsInstrument.IsMeasuring)
            {
                if (CheckFaceAllowed(MIRITIA.Instruments.TPS.TPSConstants.TPS_POSITION_BOTH_FACES))
                {
                    StartMeasure(false);
                    return;
                }
            }
            else
            {
                StopMeasuring();
            }
        }
        private void StopMeasuring()
        {
            // The instrument is stopped first, and then the Cancel callback is queued so the UI
            // resets after the stop request.
            tpsInstrument.StopMeasure();
            PostToUiThread(MeasureCallback.Cancel);
        }
        private void StartMeasure(bool SupportsRTA)
        {
            // Auto-read is turned off on every path, so a pending automatic read cannot overlap
            // this measurement.
            isAutoReadEnabled = false;
            if (SupportsRTA)
            {
                // A locked-out prism in CLOSED mode with remote control runs the lock task first;
                // its callback, RunLockPrismTask, then starts the same read task. Without remote
                // control the read starts directly.
                if (MeasureMode == TPSMeasureMode.CLOSED && tpsInstrument.TPSProfile.TPSSettings.ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Prism && tpsInstrument.CurrentLockStatus == MIRITIA.Instruments.TPS.TPSLockStatus.LockedOut)
                {
                    if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                    {
                        LockUnlockPrism lockUnlockPrism = new LockUnlockPrism(this, new EventHandler(RunLockPrismTask), SupportsRTA);
                        lockUnlockPrism.Execute();
                        return;
                    }
                }
                new RemotePointActivity.ReadDataTask(this).Execute(
                    new Java.Lang.Object[] { "" });
                return;
            }
            // Without RTA support, MANUAL mode saves immediately. Otherwise the readings are
            // turned into coordinates, and a failed computation warns and posts Error.
            if (MeasureMode == TPSMeasureMode.MANUAL)
            {
                SavePoint(Surveying.ResourceIds.GetInt(54336) != 0);
                return;
            }
            if (CalculateSurveyPoints())
            {
                SavePoint(Surveying.ResourceIds.GetInt(54340) != 0);
                return;
            }
            MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, Labels[Surveying.ResourceIds.GetInt(54344)]);
            PostToUiThread(MeasureCallback.Error);
        }
        private void StartManualMeasure(bool enableHorizontal, bool enableVertical, bool enableDistance, double horizontal, double vertical, XDouble distance)
        {
            Intent intent = new Intent(this, typeof(XPAD.TPS.TPSManualMeasure));
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_ASK_HA, enableHorizontal);
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_ASK_VA, enableVertical);
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_ASK_SD, enableDistance);
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_HA, horizontal);
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_VA, vertical);
            intent.PutExtra(XPAD.TPS.TPSManualMeasure.PARAM_SD, distance.Value);
            // The distance is unwrapped to its raw double, because the intent carries primitive
            // values only.
            StartActivityForResult(intent, Surveying.ResourceIds.GetInt(53200));
        }
        private void ShowFindTargetDialog()
        {
            tpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
            tpsInstrument.ShowFinTargetDialog(this, AppBar.Title);
        }
        private void PostResultsToUi(double Hz, double Vz, XDouble Distance)
        {
            // The Target fields are written before the refresh is posted, so RefreshPrismMode on
            // the UI thread reads the new values.
            TargetHorizontal = Hz;
            TargetVertical = Vz;
            TargetDistance = Distance;
            RunOnUiThread(new Action(RefreshPrismMode));
        }
        private bool CalculateSurveyPoints()
        {
            TPSCalcMode theCalcMode = TPSCalcMode.Standard;
            // The B and C points are reset before the computation. The result depends on the
            // station position, instrument height, correction angle, offsets, average elevation,
            // scale factor and refraction settings.
            SurveyPointB = default(XYZPoint);
            SurveyPointC = default(XYZPoint);
            return Surveying.TraverseCalculator.ComputeCurvePoint(theCalcMode, AppHost.TpsConfig.StationPos, (double)AppHost.TpsConfig.InstrumHeight, Surveying.ResourceIds.GetDouble(54360), TargetHorizontal, AppHost.TpsConfig.CorrectionAngle, TargetVertical, TargetDistance.Value, OffsetHorizontal, OffsetVertical, OffsetAlong, OffsetAcross, OffsetZ, Surveying.ResourceIds.GetInt(54368) != 0, AppHost.SurveyConfig.AverageElevation, AppHost.SurveyConfig.ScaleFactor, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, out SurveyPointA, out SurveyPointB, out SurveyPointC);
        }
        private void RunLockPrismTask(object sender, EventArgs args)
        {
            new RemotePointActivity.ReadDataTask(this).Execute(
                new Java.Lang.Object[] { "" });
        }
        public void MeasureF2(DialogButton button)
        {
            bool ok = true;
            // Any button other than Ok skips the second-face reading and keeps ok true, so the
            // point is still saved.
            if (button == DialogButton.Ok)
            {
                // On motorized instruments the face is flipped before reading and flipped back
                // afterwards, so the instrument ends on its original face even if the read fails.
                if (tpsInstrument.IsMotorized)
                {
                    tpsInstrument.ChangeFace();
                }
                if (tpsInstrument.ReadTPSData(true, true, out MeasuredHorizontal, out MeasuredVertical, out MeasuredDistance))
                {
                    ok = ValidateAngles(BacksightHorizontal, BacksightVertical, MeasuredHorizontal, MeasuredVertical);
                }
                else
                {
                    ok = false;
                }
                if (tpsInstrument.IsMotorized)
                {
                    tpsInstrument.ChangeFace();
                }
                // The error check runs only when the read and angle checks passed. It writes the
                // Target values that SavePoint then uses.
                if (ok)
                {
                    ok = ValidateSurveyErrors(BacksightHorizontal, BacksightVertical, BacksightDistance.Value, MeasuredHorizontal, MeasuredVertical, MeasuredDistance.Value, out TargetHorizontal, out TargetVertical, out TargetDistance.Value);
                }
            }
            if (ok)
            {
                SavePoint(true);
                return;
            }
            EndMeasure();
        }
        private bool ValidateAngles(double ClosedHz, double ClosedVz, double ReadHz, double ReadVz)
        {
            // Each difference is taken as an absolute value and then normalized as a degree angle
            // before testing.
            double hz2 = Maths.AdjustAngle(Math.Abs(ReadHz - ClosedHz), AngleType.atDegree);
            double v2 = Maths.AdjustAngle(Math.Abs(ReadVz - ClosedVz), AngleType.atDegree);
            bool result;
            // A normalized difference of zero or less on either axis shows the warning at index 15
            // and rejects the reading.
            if (hz2 <= 0 || v2 <= 0)
            {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, Labels[15]);
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
