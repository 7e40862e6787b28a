/*
 * Handles results from activities started by the TPS survey screen and feeds each one back into
 * the survey state. OnActivityResult compares the request code against values from
 * Surveying.ConstantTable in a fixed else-if order, so only the first matching branch runs;
 * several branches also test the result code or require non-null data. Results arrive in two ways:
 * as Intent extras whose keys come from Surveying.StringLookup, and as temporary objects on a line
 * processor, which are read and then cleared. Branches then re-run measurement, refresh the UI or
 * regenerate drawing views, and a forced garbage collection ends every call.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using System;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Android.Content;
using XPAD.SmartPole;
using MIRITIA.Dialogs;
using Android.Hardware;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
    {
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // The base handler runs before any survey-specific branch.
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == Surveying.ConstantTable.GetInt(264305))
            {
                if ((int)resultCode == Surveying.ConstantTable.GetInt(264309))
                {
                    // The returned point is read from the temporary list before the list is
                    // cleared; reversing these two lines would lose it.
                    topoPoint = surveyContext.LineProcessor.GetTmpTopoPointObj(Surveying.ConstantTable.GetInt(264313));
                    surveyContext.LineProcessor.ClearTmpTopoPointList();
                    // Each extra read here falls back to a table default when the Intent lacks the
                    // key, so a missing extra never throws.
                    isRecording = data.GetBooleanExtra(Surveying.StringLookup.GetString2(26850), Surveying.ConstantTable.GetInt(264317) != 0);
                    // currentPoint is looked up by the returned point's name only while recording,
                    // so it keeps its earlier value otherwise.
                    if (isRecording)
                        surveyContext.LineProcessor.FindPointByName(topoPoint.PointName, Surveying.ConstantTable.GetInt(264321) != 0, Surveying.ConstantTable.GetInt(264325) != 0, out currentPoint);

                    // The retraction is read before the refresh so it can be passed to MeasureCore
                    // below.
                    double retraction = data.GetDoubleExtra(Surveying.StringLookup.GetString2(2836), Surveying.ConstantTable.GetDouble(264329));
                    OnRefreshClick();
                    bool recode = Surveying.ConstantTable.GetInt(264337) != 0;
                    // The description is captured before the name and code inputs are written,
                    // because only those two writes happen before the comparison below. If they
                    // change PointDesc as a side effect, recode takes its other table value and
                    // the original description is restored.
                    string old_desc = topoPoint.PointDesc;
                    pointNameInput.EditComponent.Text = topoPoint.PointName;
                    // The code text is written only when it differs, so an equal code does not
                    // re-run whatever the text setter triggers.
                    if (codesInputPanel.EditComponent.Text != topoPoint.PointCode)
                    {
                        codesInputPanel.EditComponent.Text = topoPoint.PointCode;
                    }
                    if (old_desc != topoPoint.PointDesc)
                        recode = Surveying.ConstantTable.GetInt(264341) != 0;
                    topoPoint.PointDesc = old_desc;
                    isMeasuring = Surveying.ConstantTable.GetInt(264345) != 0;
                    // isPointStored is overridden just for the MeasureCore call and then restored,
                    // so the stored flag seen by other code is unchanged afterwards.
                    bool save_previous = isPointStored;
                    isPointStored = Surveying.ConstantTable.GetInt(264349) != 0;
                    MeasureCore(recode, Surveying.ConstantTable.GetInt(264353) != 0, retraction, Surveying.ConstantTable.GetInt(264357) != 0);
                    isPointStored = save_previous;
                }
                else
                {
                    // When the result code does not match, GPS following is set from the table and
                    // the screen is finished on the UI thread; the same pattern appears in two
                    // later branches.
                    gpsFollowEnabled = Surveying.ConstantTable.GetInt(264361) != 0;
                    FinishOnUiThread(Surveying.ConstantTable.GetInt(264365));
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264369))
            {
                // Settings may have changed in the returned activity, so the bubble tolerance, its
                // visibility and the code input type are re-read from SurveySettings2.
                bubbleView.Tolerance = surveyContext.SurveySettings2.EBubbleMaxErr;
                if (surveyContext.SurveySettings2.CheckEBubble)
                {
                    // Calibration is requested only when the electronic bubble check is on, and
                    // then follows eBubbleEnabled.
                    calibrationRequested = eBubbleEnabled;
                    bubbleView.Visibility = ViewStates.Visible;
                }
                else
                    bubbleView.Visibility = ViewStates.Invisible;
                codesInputPanel.UpdateInputType();
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264381))
            {
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264385))
            {
                OnRefreshClick();
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264389) && (int)resultCode == Surveying.ConstantTable.GetInt(264393))
            {
                // The fieldbook note is taken from the temporary measure list, the list is
                // cleared, and the note is saved to the database before it is inserted into the
                // in-memory Fieldbook at a table-given index.
                if (data != null)
                {
                    FieldbookNote note = (FieldbookNote)surveyContext.LineProcessor.GetTmpMeasureObj(Surveying.ConstantTable.GetInt(264397));
                    surveyContext.LineProcessor.ClearTmpMeasureList();
                    note.Save(surveyContext.Database);
                    surveyContext.LineProcessor.Fieldbook.Insert(Surveying.ConstantTable.GetInt(264401), note);
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264405))
            {
                // After line work changes, the line work button and CAD view are refreshed; the
                // map is rebuilt only while it is visible.
                surveyContext.LineWorkManager.SetLineworkButton();
                cadView.Regen();
                if (mapViewer.Visibility == ViewStates.Visible)
                    InitializeMapView();
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264409))
            {
                // After a UI refresh and EDM sync, if the instrument's EDM mode equals a table
                // value the measure mode is forced to another table value and applied.
                RefreshUi();
                SyncEdmMode();
                if ((int)tpsInstrument.GetEDMMode() == Surveying.ConstantTable.GetInt(264413))
                {
                    measureMode = (TPSMeasureMode)Surveying.ConstantTable.GetInt(264417);
                    ApplyMeasureMode(Surveying.ConstantTable.GetInt(264421) != 0);
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264425))
            {
                if ((int)resultCode == Surveying.ConstantTable.GetInt(264429))
                {
                    // With hasFix set, each angle and the distance are copied only when their
                    // matching boolean extra is true, so missing parts keep their current values
                    // before AdvanceSurvey runs.
                    if (hasFix)
                    {
                        if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1450), Surveying.ConstantTable.GetInt(264433) != 0))
                            horizontalAngle = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1459), Surveying.ConstantTable.GetDouble(264437));
                        if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1466), Surveying.ConstantTable.GetInt(264445) != 0))
                            verticalAngle = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1475), Surveying.ConstantTable.GetDouble(264449));
                        if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1482), Surveying.ConstantTable.GetInt(264457) != 0))
                        {
                            distance.Value = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1491), Surveying.ConstantTable.GetDouble(264461));
                            distance.IsValue = Surveying.ConstantTable.GetInt(264469) != 0;
                        }
                        AdvanceSurvey(Surveying.ConstantTable.GetInt(264473) != 0, Surveying.ConstantTable.GetInt(264477) != 0);
                    }
                    else
                    {
                        // Without a fix, the measure mode decides what the same extra keys mean:
                        // the first value key fills horizontalReading in one mode and
                        // horizontalAngle in another, and the second fills horizontalOffset
                        // instead of verticalAngle.
                        if ((int)measureMode == Surveying.ConstantTable.GetInt(264481))
                        {
                            if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1450), Surveying.ConstantTable.GetInt(264485) != 0))
                                horizontalReading = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1459), Surveying.ConstantTable.GetDouble(264489));
                            Measure2(Surveying.ConstantTable.GetInt(264497) != 0, Surveying.ConstantTable.GetInt(264501) != 0);
                        }
                        else if ((int)measureMode == Surveying.ConstantTable.GetInt(264505))
                        {
                            if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1450), Surveying.ConstantTable.GetInt(264509) != 0))
                                horizontalAngle = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1459), Surveying.ConstantTable.GetDouble(264513));

                            if (data.GetBooleanExtra(Surveying.StringLookup.GetString2(1466), Surveying.ConstantTable.GetInt(264521) != 0))
                                horizontalOffset = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1475), Surveying.ConstantTable.GetDouble(264525));
                            Measure2(Surveying.ConstantTable.GetInt(264533) != 0, Surveying.ConstantTable.GetInt(264537) != 0);
                        }
                        else if ((int)measureMode == Surveying.ConstantTable.GetInt(264541))
                        {
                            // In this mode the face values are read without checking presence
                            // flags, so absent extras yield the table defaults.
                            faceHorizontalAngle = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1459), Surveying.ConstantTable.GetDouble(264545));
                            faceVerticalAngle = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1475), Surveying.ConstantTable.GetDouble(264553));
                            faceDistance.Value = data.GetDoubleExtra(Surveying.StringLookup.GetString2(1491), Surveying.ConstantTable.GetDouble(264561));
                            faceDistance.IsValue = Surveying.ConstantTable.GetInt(264569) != 0;
                            // horizontalAngle, verticalAngle and distance.Value are out arguments,
                            // so they are overwritten whether the tolerance check passes or not; a
                            // pass measures and a failure cancels the measurement.
                            if (CheckF1F2Tolerances(inclinationAngle, lastVerticalAngle2, eastingValue.Value, faceHorizontalAngle, faceVerticalAngle, faceDistance.Value, out horizontalAngle, out verticalAngle, out distance.Value))
                                Measure2(Surveying.ConstantTable.GetInt(264573) != 0, Surveying.ConstantTable.GetInt(264577) != 0);
                            else
                                CancelMeasure();
                        }
                    }
                }
                else
                {
                    gpsFollowEnabled = Surveying.ConstantTable.GetInt(264581) != 0;
                    FinishOnUiThread(Surveying.ConstantTable.GetInt(264585));
                }

            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264589))
            {
                if ((int)resultCode == Surveying.ConstantTable.GetInt(264593))
                {
                    // The north, east and angle offsets from the result are stored before Measure2
                    // uses them.
                    northOffset = data.GetDoubleExtra(Surveying.StringLookup.GetString2(60575), Surveying.ConstantTable.GetDouble(264597));
                    eastOffset = data.GetDoubleExtra(Surveying.StringLookup.GetString2(60582), Surveying.ConstantTable.GetDouble(264605));
                    angleOffset = data.GetDoubleExtra(Surveying.StringLookup.GetString2(60589), Surveying.ConstantTable.GetDouble(264613));
                    Measure2(Surveying.ConstantTable.GetInt(264621) != 0, Surveying.ConstantTable.GetInt(264625) != 0);
                }
                else
                {
                    gpsFollowEnabled = Surveying.ConstantTable.GetInt(264629) != 0;
                    FinishOnUiThread(Surveying.ConstantTable.GetInt(264633));
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264637))
            {
                if ((int)resultCode == Surveying.ConstantTable.GetInt(264641))
                {
                    // The station name and instrument height are pushed to the TPS panel only on a
                    // matching result, but the refresh and EDM sync below run for any result code.
                    tpsPanel.SetTPSSetupInfo(surveyContext.StationSetup.StationName, surveyContext.StationSetup.InstrumHeight);
                    gpsFollowEnabled = Surveying.ConstantTable.GetInt(264645) != 0;
                    cadView.Regen();
                    if (mapViewer.Visibility == ViewStates.Visible)
                        InitializeMapView();
                }
                OnRefreshClick();
                SyncEdmMode();
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264649) && (int)resultCode == Surveying.ConstantTable.GetInt(264653))
            {
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264657) && data != null)
            {
                // A null point code becomes an empty string; the other extras fall back to table
                // defaults before SaveMeasuredPoint gets the current start and end points.
                bool saveFlag = data.GetBooleanExtra(Surveying.StringLookup.GetString2(26867), Surveying.ConstantTable.GetInt(264661) != 0);
                string pointCode = data.GetStringExtra(Surveying.StringLookup.GetString2(10386)) ?? "";
                bool extraFlag = data.GetBooleanExtra(Surveying.StringLookup.GetString2(26886), Surveying.ConstantTable.GetInt(264665) != 0);
                double value = data.GetDoubleExtra(Surveying.StringLookup.GetString2(10105), Surveying.ConstantTable.GetDouble(264669));
                SaveMeasuredPoint(startPoint, endPoint, saveFlag, pointCode, extraFlag, value);
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264677) && (int)resultCode == Surveying.ConstantTable.GetInt(264681))
            {
                // The target height is taken from distanceEdit, which must be a DoubleEdit here or
                // the cast throws, and is narrowed to float for the instrument profile.
                double current_targetheight = ((DoubleEdit)distanceEdit).Value;
                tpsInstrument.TPSProfile.TargetHeight = (float)current_targetheight;
                // The smart pole antenna height is updated after the target height changes, and
                // the display is then refreshed.
                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
                OnRefreshClick();
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264685) && (int)resultCode == Surveying.ConstantTable.GetInt(264689) && data != null)
            {
                // The point handed back through the temporary list is read, the list is cleared,
                // and the save flag from the Intent decides how RecalculateStation treats it.
                TTopoPoint point = surveyContext.LineProcessor.GetTmpTopoPointObj(Surveying.ConstantTable.GetInt(264693));
                surveyContext.LineProcessor.ClearTmpTopoPointList();
                bool save = data.GetBooleanExtra(Surveying.StringLookup.GetString2(10306), Surveying.ConstantTable.GetInt(264697) != 0);

                RecalculateStation(point, save);
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264701))
            {
                if ((int)resultCode == Surveying.ConstantTable.GetInt(264705))
                {
                    // This branch reads the temporary point from the application document's line
                    // processor rather than from surveyContext, then measures with it.
                    topoPoint = MainActivity.AppActivity.Document.LineProcessor.GetTmpTopoPointObj(Surveying.ConstantTable.GetInt(264709));
                    MainActivity.AppActivity.Document.LineProcessor.ClearTmpTopoPointList();
                    Measure2(Surveying.ConstantTable.GetInt(264713) != 0, Surveying.ConstantTable.GetInt(264717) != 0);
                }
            }
            else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT)
            {
                // After choosing an auxiliary instrument, an enabled smart pole switches to GPS
                // surveying; otherwise instrument polling resumes.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled)
                {
                    MainActivity.AppActivity.GPSSurvey((GPSSurveyMode)Surveying.ConstantTable.GetInt(264721), Surveying.ConstantTable.GetInt(264725) != 0);
                }
                else
                {
                    BeginPolling();
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264729) && data != null)
            {
                // The selected map in the result is applied to the map viewer.
                MAP.dlgSelectMap.SetMap(data, mapViewer, surveyContext);
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264733))
            {
                // The defaults hold when data is null; codeFlag changes only when the Intent
                // carries a code string.
                bool cleanCurrentdrawing = Surveying.ConstantTable.GetInt(264737) != 0;
                string code = "";
                bool codeFlag = Surveying.ConstantTable.GetInt(264741) != 0;

                if (data != null)
                {
                    cleanCurrentdrawing = data.GetBooleanExtra(Surveying.StringLookup.GetString2(3568), Surveying.ConstantTable.GetInt(264745) != 0);
                    if (data.GetStringExtra(Surveying.StringLookup.GetString2(3581)) != null)
                    {
                        codeFlag = Surveying.ConstantTable.GetInt(264749) != 0;
                        code = data.GetStringExtra(Surveying.StringLookup.GetString2(3581));
                    }
                }

                // When no code came back and a line work is active, its code, or all codes when
                // multiple codes are on, fills the input.
                if (!codeFlag && surveyContext.LineWorkManager.CurrentLineWork != null)
                {
                    // The code-selected handler is detached around the text write so setting the
                    // text does not run OnCodeSelected, then re-attached.
                    codesInputPanel.OnSelectedSurveyCode -= OnCodeSelected;
                    if (surveyContext.LineWorkManager.MultiCodes)
                        codesInputPanel.EditComponent.Text = surveyContext.LineWorkManager.GetMultiCodes();
                    else
                        codesInputPanel.EditComponent.Text = surveyContext.LineWorkManager.CurrentLineWork.Code;
                    codesInputPanel.OnSelectedSurveyCode += OnCodeSelected;
                    // The active line work is set again to itself, re-applying it after the code
                    // text changed.
                    surveyContext.LineWorkManager.SetCurrentLineWork(surveyContext.LineWorkManager.CurrentLineWork);
                }
                else
                {
                    // Otherwise the active line work is cleared and the input shows the multi-code
                    // list or the returned code, which is empty when none came back.
                    surveyContext.LineWorkManager.SetCurrentLineWork(null);
                    if (surveyContext.LineWorkManager.MultiCodes)
                        codesInputPanel.EditComponent.Text = surveyContext.LineWorkManager.GetMultiCodes();
                    else
                        codesInputPanel.EditComponent.Text = code;
                }
                // Only one view is regenerated, with the CAD view taking precedence when both are
                // visible.
                if (cleanCurrentdrawing)
                {
                    if (cadView != null && cadView.Visibility == ViewStates.Visible)
                    {
                        cadView.Regen();
                    }
                    else if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
                        mapViewer.Regen();
                }
            }
            else if (requestCode == Surveying.ConstantTable.GetInt(264753) && (int)resultCode == Surveying.ConstantTable.GetInt(264757) && data != null)
            {
                // One table value of the returned command opens the line work dialog with its own
                // request code; any other value goes straight to SetDrawingCommand.
                int plExpand = data.GetIntExtra(Surveying.StringLookup.GetString2(2208), Surveying.ConstantTable.GetInt(264761));

                if (plExpand == Surveying.ConstantTable.GetInt(264765))
                {
                    Intent intent = new Intent(this, typeof(dlgLineWork));
                    StartActivityForResult(intent, Surveying.ConstantTable.GetInt(264769));
                }
                else
                    surveyContext.LineWorkManager.SetDrawingCommand(plExpand);
            }
            // The collection runs after every branch, including request codes that match none of
            // them.
            System.GC.Collect();
        }
    }
}
