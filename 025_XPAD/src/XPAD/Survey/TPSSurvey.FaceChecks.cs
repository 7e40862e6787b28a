/*
 * Checks face-one against face-two total station readings and handles the follow-up: mismatches
 * beyond the configured tolerances raise a yes/no warning whose answer either re-measures or
 * cancels. Also computes the topographic point from the current reading, cancels a measurement by
 * stopping the instrument and refreshing controls on the UI thread, and builds comma-joined record
 * lines.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Returns true when a tolerance warning was shown. The averaged out values are set whether
        /// or not the check passes.
        /// </summary>
        private bool CheckF1F2Tolerances(double aHAF1, double aVAF1, double aSDF1, double aHAF2, double aVAF2, double aSDF2, out double aExpHA, out double aExpVA, out double aExpSD_f1)
        {
            double Correction;

            // The face-two horizontal reading is turned half a circle so that it lines up with
            // face one.
            Correction = MIRITIA.Core.Maths.AdjustAngle(aHAF2 + Maths.PI, MIRITIA.Core.AngleType.atRadians);
            // If the two readings sit on either side of zero, one is shifted down by a full turn
            // before averaging. For example, 6.25 and 0.03 differ by more than PI, so 6.25 becomes
            // about -0.033, and the mean is about -0.0016 instead of about 3.14 on the opposite
            // side.
            if (Math.Abs(aHAF1 - Correction) > Maths.PI)
            {
                if (aHAF1 > Maths.PI)
                    aHAF1 -= 2 * Maths.PI;
                else if (Correction > Maths.PI)
                    Correction -= 2 * Maths.PI;
            }

            aExpHA = MIRITIA.Core.Maths.AdjustAngle((aHAF1 + Correction) / 2, MIRITIA.Core.AngleType.atRadians);
            double haDiff = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(Correction - aHAF1), MIRITIA.Core.AngleType.atRadians);

            // The face-two vertical angle is mirrored as 2PI minus the reading, so that 4.79
            // compares with face one as about 1.493.
            Correction = MIRITIA.Core.Maths.AdjustAngle(2 * Maths.PI - aVAF2, MIRITIA.Core.AngleType.atRadians);
            if (Math.Abs(aVAF1 - Correction) > Maths.PI)
            {
                if (aVAF1 > Maths.PI)
                    aVAF1 -= 2 * Maths.PI;
                else if (Correction > Maths.PI)
                    Correction -= 2 * Maths.PI;
            }

            aExpVA = MIRITIA.Core.Maths.AdjustAngle((aVAF1 + Correction) / 2, MIRITIA.Core.AngleType.atRadians);
            // Unlike haDiff, this difference is used as is.
            double vaDiff = Math.Abs(aVAF1 - Correction);
            aExpSD_f1 = (aSDF1 + aSDF2) / 2;

            double sdDiff = Math.Abs(aSDF1 - aSDF2);
            string msgTmp = "";
            if (haDiff > surveyContext.SurveyConfig.TPSHATolerance)
            {
                msgTmp = msgTmp + messages[9] + Surveying.StringTable.GetString2(435) + surveyContext.LineStore.FormatHorizontalAngle(haDiff) + Common.CR;
            }
            if (vaDiff > surveyContext.SurveyConfig.TPSVATolerance)
            {
                msgTmp = msgTmp + messages[10] + Surveying.StringTable.GetString2(435) + surveyContext.LineStore.FormatVerticalAngle(vaDiff) + Common.CR;
            }
            if (sdDiff > surveyContext.SurveyConfig.TPSSDTolerance)
            {
                msgTmp = msgTmp + messages[11] + Surveying.StringTable.GetString2(435) + surveyContext.LineStore.FormatName(sdDiff) + Common.CR;
            }

            // Any exceeded tolerance leads to the warning. The answer arrives later through
            // MeasureF1F2Error.
            if (msgTmp.Length > 0)
            {
                string tmpMsg = messages[12] + Common.CRCR + msgTmp + Common.CR + messages[12];
                Messages.MessageWarningYesNo(this, MainActivity.APP_NAME, tmpMsg, MeasureF1F2Error);
                return true;
            }
            return false;
       
        }
        public void MeasureF1F2Error(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes) // 再度進行測站照準
            {
                // Yes repeats the measurement. Any other answer cancels it.
                Measure2(true, true);
                return;
            }
            CancelMeasure();
        }


        /// <summary>
        /// Only computes when a distance is present. The result flag is stored in gpsFollowEnabled
        /// as well as returned, and the position is written into topoPoint.
        /// </summary>
        bool TryCalculateTopoPoint()
        {
            if (distance.IsValue)
            {
                gpsFollowEnabled = TraverseCalculator.ComputeCurvePoint(TPSCalcMode.Standard, surveyContext.TpsConfig.StationPos, surveyContext.TpsConfig.InstrumHeight,
                       GetTargetHeight(), horizontalAngle, surveyContext.TpsConfig.CorrectionAngle, verticalAngle, distance.Value, horizontalReading,
                       horizontalOffset, northOffset, eastOffset, angleOffset, true, surveyContext.SurveyConfig.AverageElevation,
                       surveyContext.SurveyConfig.ScaleFactor, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                       out topoPoint.PointPosition, out XYZPoint iA, out XYZPoint iB);

            }
            else
            {
                gpsFollowEnabled = false;
            }

            return gpsFollowEnabled;

        }

        void CancelMeasure()
        {
            gpsFollowEnabled = false;

            tpsInstrument.StopMeasure();
            FinishOnUiThread(Surveying.ResourceIds.GetInt(266465));
            completed();
        }

        void FinishOnUiThread(int aState)
        {
            // The state is stored before the UI callback is queued, so ApplyStateToControls reads
            // the new value.
            currentState = aState;
            RunOnUiThread(ApplyStateToControls);
        }

        string BuildLine(string aTp_point_id, string aFunction, string aString)
        {
            // Joins the id, function and text as "id,function,text". Commas inside the parts are
            // not escaped.
            string[] tmpResult = new string[] { aTp_point_id, ",", aFunction, ",", aString };
            return String.Concat(tmpResult);
        }
    }
}
