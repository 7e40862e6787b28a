/*
 * Switches the GPS survey screen between two control states and saves a measured point. SavePoint
 * reads the name and code from the inputs and gets a position from one of three sources chosen by
 * surveyMode. It may correct the height and reproject the position, then stores the result on
 * currentPoint. It then either opens the StorePoint activity with quality lines from
 * GetQualityInfo or hands over to RequestGisAndMeasure. The short SavePoint overload and
 * ShowNotice fill in their remaining arguments from ConstantTable, and all methods share the
 * fields currentPoint, surveyMode, gpsReceiver and surveyContext.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using XPAD;
using XPAD.GPS;
using Surveying;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Sets bottom bar buttons, inputs, progress bar and status text for one of two states.
        /// Every visibility and enabled value comes from ConstantTable, so the visible flag only
        /// picks which group of table entries is applied.
        /// </summary>
        private void ApplySurveyState(bool visible)
        {
            if (visible)
            {
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145769), (ViewStates)ConstantTable.GetInt(145773));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145777), (ViewStates)ConstantTable.GetInt(145781));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145785), (ViewStates)ConstantTable.GetInt(145789));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145793), (ViewStates)ConstantTable.GetInt(145797));
                // This bottom bar button is touched only when surveyMode differs from a table
                // value; in that mode it keeps whatever visibility it already had.
                if ((int)surveyMode != ConstantTable.GetInt(145801))
                    this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145805), (ViewStates)ConstantTable.GetInt(145809));

                // buttonLayout may be null, so it is checked before its visibility is set.
                if (buttonLayout != null)
                    buttonLayout.Visibility = (ViewStates)ConstantTable.GetInt(145813);

                progressBar.Visibility = (ViewStates)ConstantTable.GetInt(145817);
                statusText.Visibility = (ViewStates)ConstantTable.GetInt(145821);
                pointNameInput.Enabled = ConstantTable.GetInt(145825) != 0;
                // If commentEdit is set, focus returns to whichever of the two edit fields it
                // refers to; any other value leaves focus where it is.
                if ((commentEdit != null))
                {
                    if (commentEdit == pointNameInput.EditComponent)
                        pointNameInput.EditComponent.RequestFocus();
                    else if (commentEdit == codesInput.EditComponent)
                        codesInput.EditComponent.RequestFocus();
                }

                codesInput.Visibility = (ViewStates)ConstantTable.GetInt(145829);

                antennaHeightButton.Enabled = ConstantTable.GetInt(145833) != 0;

                SetRecordButtonEnabled(ConstantTable.GetInt(145837) != 0);
            }
            else
            {
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145841), (ViewStates)ConstantTable.GetInt(145845));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145849), (ViewStates)ConstantTable.GetInt(145853));
                if ((int)surveyMode != ConstantTable.GetInt(145857))
                    this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145861), (ViewStates)ConstantTable.GetInt(145865));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145869), (ViewStates)ConstantTable.GetInt(145873));
                this.BottomBar.SetButtonVisibility(ConstantTable.GetInt(145877), (ViewStates)ConstantTable.GetInt(145881));
                pointNameInput.Enabled = ConstantTable.GetInt(145885) != 0;
                // ClearFocus removes any cursor left in the name field after its enabled state is
                // set from the table.
                pointNameInput.EditComponent.ClearFocus();
                codesInput.Visibility = (ViewStates)ConstantTable.GetInt(145889);

                if ((int)surveyMode == ConstantTable.GetInt(145893))
                {
                    // The progress bar changes only when the occupation time exceeds the table
                    // threshold; otherwise it keeps its previous visibility.
                    if (surveyContext.SurveySettings2.OccupationTime > ConstantTable.GetInt(145897))
                        progressBar.Visibility = (ViewStates)ConstantTable.GetInt(145901);
                }
                else
                    progressBar.Visibility = (ViewStates)ConstantTable.GetInt(145905);

                if (buttonLayout != null)
                {
                    buttonLayout.Visibility = (ViewStates)ConstantTable.GetInt(145909);
                }

                // GPSSurveyMode.None gets the same status text visibility as the table-chosen
                // mode.
                if ((int)surveyMode == ConstantTable.GetInt(145913) || surveyMode == GPSSurveyMode.None)
                {
                    statusText.Visibility = (ViewStates)ConstantTable.GetInt(145917);
                }
                else
                {
                    statusText.Visibility = (ViewStates)ConstantTable.GetInt(145921);
                }

                antennaHeightButton.Enabled = ConstantTable.GetInt(145925) != 0;

                SetRecordButtonEnabled(ConstantTable.GetInt(145929) != 0);
            }
            // These four assignments run after either branch, so antennaHeightButton.Enabled
            // always ends equal to visible, whatever the branch set before.
            gpsPanel.Enabled = (visible);
            coordsPanel.Enabled = (visible);
            antennaHeightButton.Enabled = (visible);
            ActionButton.Enabled = (visible);
        }

        /// <summary>
        /// Joins three parts with the same separator string between each pair, so prefix A, param B
        /// and value C give A, separator, B, separator, C. String concatenation treats a null part
        /// as empty.
        /// </summary>
        private string BuildRecord(string prefix, string param, string value)
        {
            return prefix + StringLookup.GetString2(2983) + param + StringLookup.GetString2(2983) + value;
        }

        /// <summary>
        /// Builds the display lines describing the current fix quality for the StorePoint screen;
        /// with no gpsReceiver it returns an empty array.
        /// </summary>
        private string[] GetQualityInfo()
        {
            ArrayList records = new ArrayList();
            if (gpsReceiver != null)
            {
                GPSFixQuality fixQuality;
                int intValue;
                short shortValue1, shortValue2, shortValue3, shortValue4;
                float floatValue1, floatValue2, floatValue3, floatValue4, floatValue5, floatValue6, floatValue7, floatValue8;
                double doubleValue1, doubleValue2;
                DateTime time1, time2;

                // Every quality figure comes from this single MeasureQuality call through out
                // parameters, and the records below read them in a fixed order.
                gpsReceiver.GPSData.MeasureQuality(out intValue, out fixQuality, out shortValue1, out shortValue2, out shortValue3, out shortValue4,
                    out floatValue1, out floatValue2, out floatValue3, out floatValue4, out doubleValue1, out doubleValue2,
                    out floatValue5, out floatValue6, out floatValue7, out floatValue8, out time1, out time2);

                records.Add(BuildRecord(labels[ConstantTable.GetInt(145957)], StringLookup.GetString2(540), surveyContext.Formatting.FormatName(doubleValue1)));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145961)], StringLookup.GetString2(540), surveyContext.Formatting.FormatHeight(doubleValue2)));
                // The empty string becomes a blank line separating the first two records from the
                // rest.
                records.Add("");
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145965)], StringLookup.GetString2(540), surveyContext.Formatting.FormatName(floatValue1)));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145969)], StringLookup.GetString2(540), surveyContext.Formatting.FormatHeight(floatValue2)));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145973)], StringLookup.GetString2(540), intValue.ToString()));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145977)], StringLookup.GetString2(540), shortValue1.ToString()));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145981)], StringLookup.GetString2(540), shortValue2.ToString()));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145985)], StringLookup.GetString2(540), shortValue3.ToString()));
                // This record and the last one take their prefix from StringLookup instead of the
                // labels array.
                records.Add(BuildRecord(StringLookup.GetString2(2986), StringLookup.GetString2(540), shortValue4.ToString()));
                // Float values are formatted with a lookup format string and the NumberFormatInfo
                // from MIRITIA.Core.Common, not the current culture.
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145989)], StringLookup.GetString2(540), floatValue6.ToString(StringLookup.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145993)], StringLookup.GetString2(540), floatValue5.ToString(StringLookup.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
                records.Add(BuildRecord(labels[ConstantTable.GetInt(145997)], StringLookup.GetString2(540), floatValue7.ToString(StringLookup.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
                records.Add(BuildRecord(StringLookup.GetString2(3016), StringLookup.GetString2(540), floatValue8.ToString(StringLookup.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
            }

            // ToArray with typeof(string) yields a string array, which is the form passed as an
            // Intent extra.
            return (string[])records.ToArray(typeof(string));
        }

        /// <summary>
        /// Shortcut that supplies refOverride and measurementHeight from ConstantTable.
        /// </summary>
        private void SavePoint(bool autoincrement, bool editAltern)
        {
            SavePoint(autoincrement, editAltern, ConstantTable.GetInt(146001) != 0, ConstantTable.GetDouble(146005));
        }

        private void SavePoint(bool autoincrement, bool editAltern, bool refOverride, double measurementHeight)
        {
            try
            {
                // These defaults stay in effect when no branch below replaces them; the result
                // code must exceed a table threshold before anything is stored.
                bool resultGet3DPointData_XYZ = ConstantTable.GetInt(146013) != 0;
                int resultGet3DPointData_GPS = ConstantTable.GetInt(146017);
                GPSPosition resultGet3DPointData_GPSPosition = default(GPSPosition);
                XYZPoint resultGet3DPointData_XYZPoint = default(XYZPoint);

                // Name and code are trimmed and upper-cased, so " a1 " becomes "A1".
                currentPoint.PointName = pointNameInput.EditComponent.Text.Trim().ToUpper();
                String pointCode = codesInput.EditComponent.Text.Trim().ToUpper();
                // With MultiCodes on, the code is not written to currentPoint here but is still
                // passed on as pointCode.
                if (!surveyContext.LineWorkManager.MultiCodes)
                    currentPoint.PointCode = pointCode;

                // The description looked up from the code and the point's existing description is
                // sent to StorePoint when it is long enough.
                String pointPoleAndEccentric = LookupCodeDescription(pointCode, currentPoint.PointDesc);

                // This mode reuses the previously held position, XYZ point and isSyncing flag
                // instead of asking the receiver.
                if ((int)surveyMode == ConstantTable.GetInt(146021))
                {
                    resultGet3DPointData_GPS = ConstantTable.GetInt(146025);
                    resultGet3DPointData_GPSPosition = previousPosition;
                    resultGet3DPointData_XYZ = isSyncing;
                    resultGet3DPointData_XYZPoint = previousXyz;
                }
                else if ((int)surveyMode == ConstantTable.GetInt(146029))
                {
                    // Reads the receiver position; if a locator exists and returns data, its
                    // result code and height value replace the receiver's.
                    gpsReceiver.GPSData.GetPosition(out resultGet3DPointData_GPSPosition, out resultGet3DPointData_XYZ, out resultGet3DPointData_XYZPoint);
                    XDouble differenceHeightMode = new XDouble();
                    if (MainActivity.AppActivity.Locator != null)
                    {
                        if (MainActivity.AppActivity.Locator.LocatorData.GetData(out differenceHeightMode))
                        {
                            resultGet3DPointData_GPS = ConstantTable.GetInt(146033);
                            // Height is lowered by the locator value, e.g. 120.00 minus 1.25 gives
                            // 118.75.
                            resultGet3DPointData_GPSPosition.Height -= differenceHeightMode.Value;
                            resultGet3DPointData_XYZPoint.Z.Value = differenceHeightMode.Value;
                            resultGet3DPointData_XYZPoint.Z.IsValue = differenceHeightMode.IsValue;
                        }
                    }
                }
                else
                {
                    // In all other modes a fresh measurement supplies the result code and both
                    // positions.
                    resultGet3DPointData_GPS = gpsReceiver.GPSData.MeasurePosition(out resultGet3DPointData_GPSPosition, out resultGet3DPointData_XYZ, out resultGet3DPointData_XYZPoint);
                }

                // Results at or below the table threshold skip storing entirely, with no message.
                if (resultGet3DPointData_GPS > ConstantTable.GetInt(146037))
                {
                    if (refOverride)
                    {
                        // Swaps the receiver antenna height for measurementHeight, e.g. 100.00 +
                        // 2.00 - 1.50 gives 100.50. Z gets the same shift only when an XYZ value
                        // exists.
                        resultGet3DPointData_GPSPosition.Height = resultGet3DPointData_GPSPosition.Height + gpsReceiver.GPSData.AntennaHeight - measurementHeight;

                        if (resultGet3DPointData_XYZ && resultGet3DPointData_XYZPoint.Z.IsValue)
                        {
                            resultGet3DPointData_XYZPoint.Z.Value = resultGet3DPointData_XYZPoint.Z.Value + gpsReceiver.GPSData.AntennaHeight - measurementHeight;
                        }
                    }

                    // With autoincrement the position is registered with the localization service
                    // under the point name and GPS points are recalculated. Forward then
                    // recomputes XYZ, overwriting any XYZ from the receiver.
                    if (autoincrement)
                    {
                        surveyContext.LocalizationService.SetPosition(surveyContext.Database, currentPoint.PointName, resultGet3DPointData_GPSPosition);
                        surveyContext.LineProcessor.CalculateGPSPoints(surveyContext.Database);

                        resultGet3DPointData_XYZ = surveyContext.LocalizationService.Forward(resultGet3DPointData_GPSPosition.Latitude, resultGet3DPointData_GPSPosition.Longitude, resultGet3DPointData_GPSPosition.Height, out resultGet3DPointData_XYZPoint.X, out resultGet3DPointData_XYZPoint.Y, out resultGet3DPointData_XYZPoint.Z);
                    }

                    currentPoint.PointGPSPosition = resultGet3DPointData_GPSPosition;

                    currentPoint.XYZData = resultGet3DPointData_XYZ;

                    // Without XYZ the stored position is reset, not left from an earlier point.
                    if (resultGet3DPointData_XYZ)
                    {
                        currentPoint.PointPosition = resultGet3DPointData_XYZPoint;
                    }
                    else
                    {
                        currentPoint.PointPosition.Reset();
                    }

                    // The smart pole manager receives the same position just stored on the point.
                    MainActivity.AppActivity.SmartPoleManager.PointPosition = currentPoint.PointPosition;

                    // With holdFix the StorePoint activity does the saving; otherwise
                    // RequestGisAndMeasure does.
                    if (holdFix)
                    {
                        // Any exception while building or starting the intent is swallowed here,
                        // so no screen opens and nothing reaches the outer log.
                        try
                        {
                            Intent newIntent = new Intent(this, typeof(StorePoint));

                            // The temporary topo list is cleared first so it holds only this point
                            // when StorePoint opens.
                            surveyContext.LineProcessor.ClearTmpTopoPointList();
                            surveyContext.LineProcessor.AddTmpTopoPointObj(currentPoint);

                            newIntent.PutExtra(StringLookup.GetString2(1391), ConstantTable.GetInt(146041) != 0);
                            newIntent.PutExtra(StringLookup.GetString2(1418), ConstantTable.GetInt(146045) != 0);
                            newIntent.PutExtra(StringLookup.GetString2(969), currentPoint.PointName);
                            newIntent.PutExtra(StringLookup.GetString2(982), pointCode);
                            // A long enough looked-up description wins. Otherwise a description
                            // from DBTaf is sent only when the point name passes the length and
                            // character checks below.
                            if (pointPoleAndEccentric.Length > ConstantTable.GetInt(146049))
                            {
                                newIntent.PutExtra(StringLookup.GetString2(995), pointPoleAndEccentric);
                            }
                            else if ((currentPoint.PointName.Length >= ConstantTable.GetInt(146053)) && (currentPoint.PointName[ConstantTable.GetInt(146057)] == ConstantTable.GetInt(146061)))
                            {
                                if (currentPoint.PointName[ConstantTable.GetInt(146065)] == ConstantTable.GetInt(146069))
                                {
                                    String pfDescription = XPAD.Catasto.DBTaf.GetPFDescr(this, currentPoint.PointName, MainActivity.AppDataFolder);
                                    newIntent.PutExtra(StringLookup.GetString2(995), pfDescription);
                                }
                            }

                            newIntent.PutExtra(StringLookup.GetString2(1435), ConstantTable.GetInt(146073) != 0);

                            // Quality lines travel as a string array extra, and
                            // storePointRequestCode lets the result be matched when StorePoint
                            // returns.
                            newIntent.PutExtra(StringLookup.GetString2(3025), GetQualityInfo());
                            StartActivityForResult(newIntent, storePointRequestCode);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        RequestGisAndMeasure(pointCode, editAltern, refOverride, measurementHeight);
                    }
                }
            }
            catch (Exception eae)
            {
                // Any failure during measuring or saving is written to the receiver log and shown
                // to the operator, and not rethrown.
                gpsReceiver.WriteLog(StringLookup.GetString2(3046) + eae.Message);
                // The toast goes through RunOnUiThread so it can be shown whichever thread ran
                // SavePoint.
                RunOnUiThread(() => MIRITIA.Core.Toast.MakeText(this, StringLookup.GetString2(3046) + eae.Message, ToastLength.Long).Show());
            }
        }

        /// <summary>
        /// Forwards editAltern and text to MeasurePoint, filling the override flag and height from
        /// ConstantTable as the short SavePoint overload does.
        /// </summary>
        private void ShowNotice(bool editAltern, string text)
        {
            MeasurePoint(editAltern, text, ConstantTable.GetInt(146077) != 0, ConstantTable.GetDouble(146081));
        }
    }
}
