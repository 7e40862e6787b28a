/*
 * Turns the current total-station reading (angles, slope distance, offsets, deltas) into a topo
 * point and either hands it to the StorePoint screen or saves it directly. SaveMeasurement picks a
 * calculation mode from measureMode and calls TraverseCalculator.ComputeCurvePoint, which writes
 * topoPoint.PointPosition. It then optionally converts that position through GpsStore and fills
 * the name, code and flags from the input fields. When the name is locked, it opens StorePoint
 * with summary rows from BuildStoreRows, which uses FormatRow for each row; otherwise it calls
 * SaveMeasureAndFinish. ReportStatus and OnMeasureStopped share the measureStage and UseAutoFace
 * fields with the rest of the class.
 */
using System;
using System.Collections;
using System.Timers;

using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Text;
using Android.Content.Res;
using Android.Hardware;
using Android.Views.Animations;
using Android.Webkit;
using Java.Net;

using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

using Surveying;

namespace XPAD.Survey {
    public partial class TPSSurveyPos : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Computes the point with a calculation mode read from ResourceIds and writes the result
        /// into topoPoint.PointPosition. The success flag from ComputeCurvePoint is stored in
        /// UseAutoFace and also returned. The ellipsoidal and cartesian outputs are dropped.
        /// </summary>
        private bool ComputePointPosition() {
            TPSCalcMode oTPSCalcMode = (TPSCalcMode)ResourceIds.GetInt(284961);
            XYZPoint    oEllPosition;
            XYZPoint    oCartesianPosition;

            // slopeDistance.Value is passed without checking slopeDistance.IsValue, so the
            // calculation relies on whatever that holder returns when it is empty.
            UseAutoFace = TraverseCalculator.ComputeCurvePoint(oTPSCalcMode, SurveyContext.TpsConfig.StationPos, (double)SurveyContext.TpsConfig.InstrumHeight, (double)GetTargetHeight(), horizontalAngle,
                SurveyContext.TpsConfig.CorrectionAngle, verticalAngle,
                slopeDistance.Value, offsetHorizontal, offsetVertical, deltaX, deltaY, deltaZ, (ResourceIds.GetInt(284965) != 0),
                SurveyContext.SurveyConfig.AverageElevation, SurveyContext.SurveyConfig.ScaleFactor, instrument.TPSProfile.TPSSettings.RefractionSfericity,
                out topoPoint.PointPosition, out oEllPosition, out oCartesianPosition);
            return UseAutoFace;
        }

        private void OnMeasureStopped() {
            // UseAutoFace is reset from a configured flag before the instrument is stopped and the
            // new stage is reported.
            UseAutoFace = (ResourceIds.GetInt(284969) != 0);
            instrument.StopMeasure();
            ReportStatus(ResourceIds.GetInt(284973));
        }

        /// <summary>
        /// measureStage holds the stage status; control updates must run on the UI thread,
        /// since this can be called from a measurement callback.
        /// </summary>
        private void ReportStatus(int stage) {
            // The field is written on the calling thread before the post, so UpdateStageControls,
            // when it later runs on the UI thread, reads this stage.
            measureStage = stage;
            RunOnUiThread(new Action(UpdateStageControls));
        }

        /// <summary>
        /// Fills a five-slot array in the order label, separator (string 2983), code, separator,
        /// extension and joins it. The array size and slot indexes come from ResourceIds, so they
        /// must be distinct and inside the size. An unfilled slot stays null, which String.Concat
        /// treats as empty. With empty code and extension, the row is the label followed by two
        /// separators, which the section header rows rely on.
        /// </summary>
        private String FormatRow(String s, String a_code, String a_ext) {
            String[] a_string = new String[ResourceIds.GetInt(284977)];
            a_string[ResourceIds.GetInt(284981)] = s;
            a_string[ResourceIds.GetInt(284985)] = StringTable.GetString2(2983);
            a_string[ResourceIds.GetInt(284989)] = a_code;
            a_string[ResourceIds.GetInt(284993)] = StringTable.GetString2(2983);
            a_string[ResourceIds.GetInt(284997)] = a_ext;

            return String.Concat(a_string);
        }

        /// <summary>
        /// Builds the text rows shown by StorePoint: first the raw reading, then a blank line, then
        /// a section chosen by measureMode.
        /// </summary>
        private String[] BuildStoreRows() {
            ArrayList a_qualityList = new ArrayList();
            a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285001)], StringTable.GetString2(540), SurveyContext.LineStore.FormatAngle(horizontalAngle)));
            a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285005)], StringTable.GetString2(540), SurveyContext.LineStore.FormatVerticalAngle(verticalAngle)));
            // The distance row is listed only when slopeDistance holds a value.
            if (slopeDistance.IsValue)
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285009)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(slopeDistance.Value)));
            // The empty string acts as a blank separator row between the reading and the mode
            // section.
            a_qualityList.Add("");

            // measureMode is compared as an int against configured values. The first match wins,
            // and a mode that matches none adds no section after the blank row.
            if ((int)measureMode == ResourceIds.GetInt(285013))
            {
                // Header row for the section, carrying only a label.
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285017)], "", ""));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285021)], StringTable.GetString2(540), SurveyContext.LineStore.FormatAngle(offsetHorizontal)));
            }
            else if ((int)measureMode == ResourceIds.GetInt(285025))
            {
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285029)], "", ""));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285033)], StringTable.GetString2(540), SurveyContext.LineStore.FormatAngle(offsetHorizontal)));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285037)], StringTable.GetString2(540), SurveyContext.LineStore.FormatVerticalAngle(offsetVertical)));
            }
            else if ((int)measureMode == ResourceIds.GetInt(285041))
            {
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285045)], "", ""));
                // The comparison only picks which label is used; the value is printed through
                // Math.Abs, so direction is carried by the label alone. For example, when deltaX
                // is -0.25 and not above the threshold, the else label is used and 0.25 is shown.
                if (deltaX > ResourceIds.GetDouble(285049)) {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285057)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(Math.Abs(deltaX))));
                }
                else {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285061)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(Math.Abs(deltaX))));
                }
                if (deltaY > ResourceIds.GetDouble(285065)) {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285073)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(Math.Abs(deltaY))));
                }
                else {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285077)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(Math.Abs(deltaY))));
                }
                if (deltaZ > ResourceIds.GetDouble(285081)) {
                    // Height deltas go through FormatHeight, while the X and Y deltas use
                    // FormatName.
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285089)], StringTable.GetString2(540), SurveyContext.LineStore.FormatHeight(Math.Abs(deltaZ))));
                }
                else {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285093)], StringTable.GetString2(540), SurveyContext.LineStore.FormatHeight(Math.Abs(deltaZ))));
                }
            }
            else if ((int)measureMode == ResourceIds.GetInt(285097))
            {
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285101)], "", ""));
                // The two-face section lists face-one readings under one header and face-two
                // readings under a second header.
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285105)], StringTable.GetString2(540), SurveyContext.LineStore.FormatAngle(horizontalAngleFace1)));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285109)], StringTable.GetString2(540), SurveyContext.LineStore.FormatVerticalAngle(verticalAngleFace1)));
                // Both of these rows are gated on slopeDistance, even though they show
                // slopeDistanceFace1 and slopeDistanceFace2.
                if (slopeDistance.IsValue)
                {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285113)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(slopeDistanceFace1.Value)));
                }
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285117)], "", ""));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285121)], StringTable.GetString2(540), SurveyContext.LineStore.FormatAngle(horizontalAngleFace2)));
                a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285125)], StringTable.GetString2(540), SurveyContext.LineStore.FormatVerticalAngle(verticalAngleFace2)));
                if (slopeDistance.IsValue)
                {
                    a_qualityList.Add(FormatRow(MessageTexts[ResourceIds.GetInt(285129)], StringTable.GetString2(540), SurveyContext.LineStore.FormatName(slopeDistanceFace2.Value)));
                }
            }
            // The ArrayList is copied into a string array, which is the form later passed as an
            // intent extra.
            return (String[])a_qualityList.ToArray(typeof(String));
        }

        private void SaveMeasurement() {
            try
            {
                // One measure mode skips the calculation entirely: it only takes the point name
                // from the visible input and finishes.
                if ((int)measureMode != ResourceIds.GetInt(285133))
                {
                    TPSCalcMode oTPSCalcMode;
                    // Maps measureMode to a calculation mode; any mode not listed falls to the
                    // last, default value.
                    if ((int)measureMode == ResourceIds.GetInt(285137))
                        oTPSCalcMode = (TPSCalcMode)ResourceIds.GetInt(285141);
                    else if ((int)measureMode == ResourceIds.GetInt(285145))
                        oTPSCalcMode = (TPSCalcMode)ResourceIds.GetInt(285149);
                    else if ((int)measureMode == ResourceIds.GetInt(285153))
                        oTPSCalcMode = (TPSCalcMode)ResourceIds.GetInt(285157);
                    else
                        oTPSCalcMode = (TPSCalcMode)ResourceIds.GetInt(285161);
                    XYZPoint    oEllPosition;
                    XYZPoint    oCartesianPosition;
                    // When ComputeCurvePoint returns false, nothing is stored and no message is
                    // shown.
                    if (TraverseCalculator.ComputeCurvePoint(oTPSCalcMode, SurveyContext.TpsConfig.StationPos, (double)SurveyContext.TpsConfig.InstrumHeight, (double)GetTargetHeight(), horizontalAngle,
                    SurveyContext.TpsConfig.CorrectionAngle, verticalAngle,
                    slopeDistance.Value, offsetHorizontal, offsetVertical, deltaX, deltaY, deltaZ, (ResourceIds.GetInt(285165) != 0),
                    SurveyContext.SurveyConfig.AverageElevation, SurveyContext.SurveyConfig.ScaleFactor, instrument.TPSProfile.TPSSettings.RefractionSfericity,
                    out topoPoint.PointPosition, out oEllPosition, out oCartesianPosition))
                    {
                        // GPSData starts from a configured flag and is replaced by the conversion
                        // result only when GpsStore is enabled.
                        topoPoint.GPSData = (ResourceIds.GetInt(285169) != 0);
                        if (SurveyContext.GpsStore.Enabled)
                        {
                            // Passes Y before X. The returned flag records whether latitude,
                            // longitude and height were filled.
                            topoPoint.GPSData = SurveyContext.GpsStore.TryInverse(topoPoint.PointPosition.Y, topoPoint.PointPosition.X, topoPoint.PointPosition.Z, out topoPoint.PointGPSPosition.Latitude, out topoPoint.PointGPSPosition.Longitude, out topoPoint.PointGPSPosition.Height);
                        }
                        topoPoint.ReferenceStation = SurveyContext.TpsConfig.StationName;
                        // The name comes from whichever input is in use, trimmed and upper-cased,
                        // so " p12 " becomes "P12".
                        if (IsTextEntryMode) {
                            topoPoint.PointName = ((TextView)TopoPointInput.EditComponent).Text.Trim().ToUpper();
                        }
                        else {
                            topoPoint.PointName = ((TextView)NameInput.EditComponent).Text.Trim().ToUpper();
                        }
                        topoPoint.XYZData = (ResourceIds.GetInt(285173) != 0);
                        topoPoint.PointType = (TPointType)ResourceIds.GetInt(285177);
                        topoPoint.PointCode = ((TextView)codeInput.EditComponent).Text.Trim().ToUpper();
                        // Reflectorless is true only when the instrument's reflector type equals
                        // the configured value.
                        topoPoint.ReflectorLess = (int)instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(285181);
                        if (IsNameLocked)
                        {
                            // In coded survey mode, when measureStage matches this value, only the
                            // status is reported and the storage screen is not opened for this
                            // reading.
                            if (measureMode == TPSMeasureMode.CodedSurvey && measureStage == ResourceIds.GetInt(285185))
                                ReportStatus(ResourceIds.GetInt(285189));
                            else
                            {
                                try
                                {
                                    Intent a_intent = new Intent(this, typeof(StorePoint));
                                    // The temporary list is cleared first, so StorePoint finds
                                    // exactly this one point in it.
                                    SurveyContext.Survey.ClearTmpTopoPointList();
                                    SurveyContext.Survey.AddTmpTopoPointObj(topoPoint);
                                    a_intent.PutExtra(StringTable.GetString2(1391), (ResourceIds.GetInt(285193) != 0));
                                    a_intent.PutExtra(StringTable.GetString2(1418), (ResourceIds.GetInt(285197) != 0));
                                    a_intent.PutExtra(StringTable.GetString2(969), topoPoint.PointName);
                                    a_intent.PutExtra(StringTable.GetString2(982), topoPoint.PointCode);
                                    a_intent.PutExtra(StringTable.GetString2(995), topoPoint.PointDesc);
                                    a_intent.PutExtra(StringTable.GetString2(1435), (ResourceIds.GetInt(285201) != 0));
                                    // The summary rows travel with the intent as a string array.
                                    a_intent.PutExtra(StringTable.GetString2(3025), BuildStoreRows());
                                    StartActivityForResult(a_intent, ResourceIds.GetInt(285205));
                                }
                                catch { }
                            }
                        }
                        else {
                            // Only this path passes the ellipsoidal and cartesian positions on;
                            // the StorePoint path does not use them.
                            SaveMeasureAndFinish(oEllPosition, oCartesianPosition);
                        }
                    }
                }
                else
                {
                    if (IsTextEntryMode) {
                        topoPoint.PointName = ((TextView)TopoPointInput.EditComponent).Text.Trim().ToUpper();
                    }
                    else {
                        topoPoint.PointName = ((TextView)NameInput.EditComponent).Text.Trim().ToUpper();
                    }
                    // Finishes with the name just read and no computed position.
                    FinishWithNewMeasure();
                }
            }
            catch (Exception ex) {
                // Errors thrown anywhere above are written to the instrument log and shown as a
                // long toast. The toast is posted to the UI thread because this may run from a
                // measurement callback. Errors inside the StorePoint block are caught there and
                // never reach this handler.
                instrument.WriteLog(StringTable.GetString2(3046) + ex.Message);
                RunOnUiThread(() => MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(3046) + ex.Message, ToastLength.Long).Show());
            }
        }
    }
}
