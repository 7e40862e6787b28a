/*
 * Handles the results of screens that the GPS survey activity started, picking a branch by request
 * code and, in many branches, also by comparing the result code with a resource lookup. Each
 * branch reads intent extras or objects left in the line processor's temporary lists. It then
 * updates shared activity state: the current point, the calibration and logging flags, the antenna
 * height button, and the point name and code inputs. Depending on the branch, it then saves or
 * measures a point, reapplies GPS quality limits, or restarts polling or logging. The branches are
 * tested in order and at most one runs.
 */
using System;
using System.Web;
using Android.App;
using Android.Content;

using Android.Graphics;
using Android.OS;
using Android.Runtime;

using Android.Views;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;

using MIRITIA.Core;
using MIRITIA.GMaps;
using Environment = System.Environment;
using Android.Hardware;

using Android.Graphics.Drawables;
using XPAD.MAP;
using XPAD.TPS;
using Android.Provider;
using MIRITIA.Update;
using MIRITIA.Instruments;
using Android.Support.V4.App;
using MIRITIA.Cloud;
using MIRITIA.XDoButton;
using MIRITIA.Monitor;
using Surveying;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
    {
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {

            // The base call runs before any branch. A request code that matches no branch reaches
            // only the final collection.
            base.OnActivityResult(requestCode, resultCode, data);

            // A point capture counts only when the result code matches the resource value. Any
            // other result leaves currentPoint and the inputs unchanged.
            if (requestCode == storePointRequestCode && (int)resultCode == ResourceIds.GetInt(143833))
            {
                // The capturing screen returns the point through the line processor's temporary
                // list, not the intent. It is read and the list is cleared at once, so no stale
                // entry is left for the next capture.
                currentPoint = surveyContext.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(143837));
                surveyContext.LineProcessor.ClearTmpTopoPointList();
                // A missing scan-area extra reads as false, and then the earlier point with the
                // same name is not looked up.
                hasFix = data.GetBooleanExtra(ExtNames.CaptureTpsPoint_ScanArea, false);

                // A missing antenna height extra reads as 0, and that value is passed on to
                // SavePoint.
                double antennaHeight = data.GetDoubleExtra(ExtNames.TakeMeasure_AntennaHeight, 0);

                RefreshAntennaHeightButton();

                if (hasFix)
                {
                    // The stored point with the captured point's name is searched, with both
                    // optional flags false, and the result is written into previousPoint through
                    // the out parameter.
                    surveyContext.LineProcessor.FindPointByName(currentPoint.PointName, false, false, out previousPoint);
                }

                bool descChanged = false;
                string oldDesc = currentPoint.PointDesc;
                pointNameInput.EditComponent.Text = currentPoint.PointName;

                // The code text is reassigned only when it differs, so a code that already matches
                // is not rewritten.
                if ((codesInput.EditComponent.Text != currentPoint.PointCode))
                {
                    codesInput.EditComponent.Text = currentPoint.PointCode;
                }
                if (oldDesc != currentPoint.PointDesc)
                {
                    descChanged = true;
                }

                // The description is set back to the value read before the inputs were filled.
                // descChanged carries whether it differed into SavePoint.
                currentPoint.PointDesc = oldDesc;
                isNetworkReady = ResourceIds.GetInt(143869) != 0;
                holdFix = ResourceIds.GetInt(143873) != 0;
                // The first argument is a flag read from resources. The third is always true, and
                // the antenna height from the intent comes last.
                SavePoint(ResourceIds.GetInt(143877) != 0, descChanged, true, antennaHeight);
            }
            else if (requestCode == settingsRequestCode)
            {
                // Quality limits are pushed to the receiver only when the survey mode differs from
                // the resource value. The bubble and display updates below run in either case.
                if ((int)surveyMode != ResourceIds.GetInt(143885))
                {
                    // All eleven limits come from the GpsSettings just edited, so the receiver
                    // checks RMS, DOP, satellite count, electronic bubble and fixed position
                    // against the new values. The satellite minimum is cast to int.
                    gpsReceiver.GPSData.SetControlQuality(
                    surveyContext.GpsSettings.CheckRMS,
                    surveyContext.GpsSettings.HRMSMax,
                    surveyContext.GpsSettings.VRMSMax,
                    surveyContext.GpsSettings.CheckDOP,
                    surveyContext.GpsSettings.DOPMax,
                    surveyContext.GpsSettings.CheckSatellites,
                    (int)surveyContext.GpsSettings.SatellitesMin,
                    surveyContext.GpsSettings.CheckEBubble,
                    surveyContext.GpsSettings.SensorsMode,
                    surveyContext.GpsSettings.EBubbleMaxErr,
                    surveyContext.GpsSettings.CheckFixedPosition

                    );
                    // The epoch count is recomputed because the settings it depends on may have
                    // changed.
                    UpdateEpochCount();
                    gpsReceiver.UseCompass = surveyContext.GpsSettings.CheckEBubblePlusCompass;
                }
                bubbleView.DisplayNorth = surveyContext.GpsSettings.CheckEBubblePlusCompass;
                bubbleView.Tolerance = surveyContext.GpsSettings.EBubbleMaxErr;

                // When bubble checking is on, the pending calibration flag copies eBubbleEnabled.
                // When it is off, the flag keeps its earlier value.
                if (surveyContext.GpsSettings.CheckEBubble)
                    calibrationPending = eBubbleEnabled;
                // Bubble visibility depends both on the settings and on whether the receiver
                // reports tilt on board.
                bubbleView.Visibility = surveyContext.GpsSettings.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);

                codesInput.UpdateInputType();
                UpdateLocalizationState();

                // When the scan area is drawn, the CAD view switches to a display mode read from
                // resources and uses the configured radius. Otherwise it falls back to the
                // app-wide GPS symbol setting.
                if (surveyContext.GpsSettings.ScanningSettings.DrawScanArea)
                {
                    cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(143889);
                    cadView.ScanZoneRadius = surveyContext.GpsSettings.ScanningSettings.ScanRadius;
                }
                else
                {
                    cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
                }
            }
            else if (requestCode == calibrateRequestCode)
            {
                // Nothing to update after calibration.
            }
            else if (requestCode == antennaHeightRequestCode && (int)resultCode == ResourceIds.GetInt(143893))
            {
                // Only the antenna height button needs refreshing after an accepted antenna height
                // result.
                RefreshAntennaHeightButton();
            }
            else if (requestCode == fieldBookNoteRequestCode && (int)resultCode == ResourceIds.GetInt(143897))
            {
                // The note comes from the temporary measure list, not from the intent. The intent
                // is only checked to be present.
                if (data != null)
                {
                    FieldbookNote LastSurveyPoint = (FieldbookNote)surveyContext.LineProcessor.GetTmpMeasureObj(ResourceIds.GetInt(143901));
                    surveyContext.LineProcessor.ClearTmpMeasureList();
                    // The note is saved to the database first and then inserted at index 0, so it
                    // heads the in-memory field book.
                    LastSurveyPoint.Save(surveyContext.Database);
                    surveyContext.LineProcessor.Fieldbook.Insert(0, LastSurveyPoint);
                }
            }
            else if (requestCode == cadRequestCode)
            {
                // After the CAD screen, the linework button state and the hidden views are
                // restored.
                surveyContext.LineWorkManager.SetLineworkButton();

                RestoreViewVisibility();
            }
            else if (requestCode == distDistRequestCode)
            {
                // The back key closes this screen with no intent, which keeps the calibrate flag
                // and the logging state; the alignment screen always returns one.
                calibrationPending = data?.GetBooleanExtra(HiddenPointsDistDist.PARAM_CALIBRATE, false) ?? calibrationPending;

                // A missing intent or extra counts as false. This branch can only switch logging
                // on and never switches it off.
                bool retCode = data?.GetBooleanExtra(StringTable.GetString2(11606), false) ?? false;

                if (retCode)
                    isLoggingEnabled = retCode;

                RefreshAntennaHeightButton();

                // Points collected by the hidden point screen are added to the linework in list
                // order, with the second argument false. The list is then cleared so the same
                // points are not added again by a later result.
                if (lstHiddePoints.Count > 0)
                {
                    for (int i = 0; i < lstHiddePoints.Count; i++)
                    {
                        surveyContext.LineWorkManager.AddPoint(lstHiddePoints[i], false);

                    }
                    lstHiddePoints.Clear();
                }

                // The name input is refilled with the survey context's next point name.
                pointNameInput.EditComponent.Text = surveyContext.NextPointName();
            }
            else if (requestCode == alignOffRequestCode)
            {
                // This branch works like the distance-distance one, except that it leaves the
                // calibration flag alone and reads the intent without a null check.
                bool retCode = data.GetBooleanExtra(StringTable.GetString2(11606), false);

                if (retCode)
                    isLoggingEnabled = retCode;

                RefreshAntennaHeightButton();

                if (lstHiddePoints.Count > 0)
                {
                    for (int i = 0; i < lstHiddePoints.Count; i++)
                    {
                        surveyContext.LineWorkManager.AddPoint(lstHiddePoints[i], false);
                    }
                    lstHiddePoints.Clear();
                }

                pointNameInput.EditComponent.Text = surveyContext.NextPointName();
            }
            else if (requestCode == logDataRequestCode && (int)resultCode == ResourceIds.GetInt(143953))
            {
                // Survey logging starts only when the logging screen returns the matching result
                // code.
                StartSurveyLogging();
            }
            else if (requestCode == fieldBookMeasRequestCode && (int)resultCode == ResourceIds.GetInt(143957))
            {
                // Nothing to update for this result.
            }
            else if (requestCode == gisRequestCode && data != null)
            {
                // The GIS screen's choices reach MeasurePoint. A missing name becomes an empty
                // string, a missing height 0, and the missing flags false.
                bool addToDB = data.GetBooleanExtra(StringTable.GetString2(26867), false);

                string pointName = data.GetStringExtra("PointName") ?? "";
                double antennaHeight = data.GetDoubleExtra("antennaHeight", 0);
                bool exit = data.GetBooleanExtra("Exit", false);

                MeasurePoint(addToDB, pointName, exit, antennaHeight);
            }
            else if (requestCode == pointAverageRequestCode && (int)resultCode == ResourceIds.GetInt(143977) && data != null)
            {
                // The averaged point is passed back through the temporary topo point list, and the
                // list is cleared straight after reading it.
                TTopoPoint ptTopo = surveyContext.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(143981));
                surveyContext.LineProcessor.ClearTmpTopoPointList();

                // When "BoolAdd" is absent, the default comes from whether a resource value is
                // nonzero.
                bool addToDB = data.GetBooleanExtra("BoolAdd", ResourceIds.GetInt(143985) != 0);

                CaptureCoordsInTPS(ptTopo, addToDB);
            }
            else if (requestCode == poleConeRequestCode)
            {
                // Unlike the settings branch, this branch reapplies the quality limits regardless
                // of survey mode.
                gpsReceiver.GPSData.SetControlQuality(
                surveyContext.GpsSettings.CheckRMS,
                surveyContext.GpsSettings.HRMSMax,
                surveyContext.GpsSettings.VRMSMax,
                surveyContext.GpsSettings.CheckDOP,
                surveyContext.GpsSettings.DOPMax,
                surveyContext.GpsSettings.CheckSatellites,
                (int)surveyContext.GpsSettings.SatellitesMin,
                surveyContext.GpsSettings.CheckEBubble,
                surveyContext.GpsSettings.SensorsMode,
                surveyContext.GpsSettings.EBubbleMaxErr,
                surveyContext.GpsSettings.CheckFixedPosition
                );
                // The calibration flag is replaced outright, and a missing extra sets it to false.
                calibrationPending = data.GetBooleanExtra(HiddenPointsPoleCone.PARAM_CALIBRATE, false);

                bubbleView.Visibility = surveyContext.GpsSettings.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);

                RefreshAntennaHeightButton();

                if (lstHiddePoints.Count > 0)
                {
                    for (int i = 0; i < lstHiddePoints.Count; i++)
                    {
                        surveyContext.LineWorkManager.AddPoint(lstHiddePoints[i], false);

                    }
                    lstHiddePoints.Clear();
                }

                // Views are regenerated after the hidden points have been added, so the new
                // linework is drawn.
                RegenerateVisibleViews();
            }
            else if (requestCode == liveViewRequestCode)
            {
                // The message handler is attached again when returning from the live view.
                Collaboration.OnReceiveMessage += new EventHandler_ReceiveMessage(OnTextMessageReceived);
                // Both notification calls pass values read from resources. Which pair is used
                // depends only on the collaboration connection state.
                if (Collaboration.Connected)
                {
                    this.AppBar.SetNotyfyVisibility(ResourceIds.GetInt(144009), (ViewStates)ResourceIds.GetInt(144013));
                }
                else
                {
                    this.AppBar.SetNotyfyVisibility(ResourceIds.GetInt(144017), (ViewStates)ResourceIds.GetInt(144021));
                }

                // The message button icon shows whether unread collaboration messages exist.
                if (Collaboration.ExistsNewMessage)
                    MessageButton.SetImageResource(ResourceIds.GetInt(144025));
                else
                    MessageButton.SetImageResource(ResourceIds.GetInt(144029));
            }
            else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT)
            {
                // If the smart pole is enabled, the main activity switches to the TPS survey.
                // Otherwise GPS polling resumes here.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled)
                {
                    MainActivity.AppActivity.TPSSurvey(true);
                }
                else
                {
                    StartPolling();
                }
            }
            else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_AUX_STATION_SETUP)
            {
                // The TPS survey opens only when the smart pole is enabled and setup returned the
                // matching result. In every other case the current instrument flag is set to false
                // and the antenna height button is refreshed.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled && (int)resultCode == ResourceIds.GetInt(144037))
                {
                    MainActivity.AppActivity.TPSSurvey(true);
                }
                else
                {
                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(false);

                    RefreshAntennaHeightButton();
                }
            }
            else if (requestCode == xLiveMenuRequestCode)
            {
                if ((int)resultCode == ResourceIds.GetInt(144049) && data != null)
                {
                    // Simulated settings can request a reload of the survey file. This runs as a
                    // HistoryLoadTask started with an empty string argument.
                    bool mustLoadSimulationSurveyFile = data.GetBooleanExtra(ExtNames.SmartPolesSimulatedSettings_ForceNewImput, false);

                    if (mustLoadSimulationSurveyFile)
                    {
                        HistoryLoadTask task = new HistoryLoadTask(this);
                        task.Execute("");
                    }
                }

                // The topo point handler is attached or detached to match the collaboration
                // receive setting. Removing a handler that is not attached leaves the event
                // unchanged.
                if (Collaboration.Settings.Receive_TopoPoint)
                {
                    Collaboration.OnReceiveTopoPoint += new EventHandler_ReceiveTopoPoint(OnTopoPointReceived);
                }
                else
                {
                    Collaboration.OnReceiveTopoPoint -= new EventHandler_ReceiveTopoPoint(OnTopoPointReceived);
                }

                Collaboration.OnReceiveMessage += new EventHandler_ReceiveMessage(OnTextMessageReceived);
                if (Collaboration.Settings.Receive_UserPos)
                {
                    Collaboration.OnReceiveTopoPoint -= new EventHandler_ReceiveTopoPoint(OnTopoPointReceived);
                }
            }
            else if (requestCode == ResourceIds.GetInt(144065) && data != null)
            {
                // The returned map choice is applied to the map viewer through dlgSelectMap, using
                // the survey context.
                dlgSelectMap.SetMap(data, mapViewer, surveyContext);
            }
            else if (requestCode == ResourceIds.GetInt(144069))
            {
                // Without an intent, polling restarts and no code is treated as returned.
                bool startPoll = true;
                string pointCode = "";
                bool retCode = false;

                if (data != null)
                {
                    startPoll = data.GetBooleanExtra(ExtNames.Configuration_SurveyComplete, true);

                    // A code counts as returned only when the "PointCode" extra is present, even
                    // if it is empty.
                    if (data.GetStringExtra("PointCode") != null)
                    {
                        retCode = true;
                        pointCode = data.GetStringExtra("PointCode");
                    }
                }

                // With no code returned and a linework active, the code input is refilled from the
                // linework, or from all codes when MultiCodes is set. OnSurveyCodeClicked is
                // unsubscribed while this text is set and subscribed again afterwards.
                if (!retCode && surveyContext.LineWorkManager.CurrentLineWork != null)
                {
                    codesInput.OnSelectedSurveyCode -= OnSurveyCodeClicked;

                    if (surveyContext.LineWorkManager.MultiCodes)
                    {
                        codesInput.EditComponent.Text = surveyContext.LineWorkManager.GetMultiCodes();
                    }
                    else
                    {
                        codesInput.EditComponent.Text = surveyContext.LineWorkManager.CurrentLineWork.Code;
                    }

                    codesInput.OnSelectedSurveyCode += OnSurveyCodeClicked;

                    // The current linework is set again with its own value.
                    surveyContext.LineWorkManager.SetCurrentLineWork(surveyContext.LineWorkManager.CurrentLineWork);
                }
                else
                {
                    // Otherwise the current linework is cleared. The input then gets the
                    // multi-code text or the returned code, which is empty when none came back.
                    surveyContext.LineWorkManager.SetCurrentLineWork(null);
                    if (surveyContext.LineWorkManager.MultiCodes)
                    {
                        codesInput.EditComponent.Text = surveyContext.LineWorkManager.GetMultiCodes();
                    }
                    else
                    {
                        codesInput.EditComponent.Text = pointCode;
                    }
                }

                // Views are restored only when the survey-complete extra is true or missing.
                if (startPoll)
                {
                    RestoreViewVisibility();
                }
            }
            else if (requestCode == ResourceIds.GetInt(144089) && (int)resultCode == ResourceIds.GetInt(144093) && data != null)
            {
                // Actions will be different depending on the settings clicked
                int activePanel = data.GetIntExtra("ActivePanel", 0);


                // One panel value, read from resources, opens the linework dialog for a result.
                // Any other value is passed to the linework manager as a drawing command.
                if (activePanel == ResourceIds.GetInt(144101))
                {
                    Intent mIntent = new Intent(this, typeof(dlgLineWork));
                    StartActivityForResult(mIntent, ResourceIds.GetInt(144105));


                }
                else
                {
                    surveyContext.LineWorkManager.SetDrawingCommand(activePanel);
                }
            }
            else if (requestCode == ResourceIds.GetInt(144109) && (int)resultCode == ResourceIds.GetInt(144113))
            {
                // The calibration app is launched for the bubble device after an accepted result.
                ExecuteCalibrationApk(bubbleClick);
            }
            else if (requestCode == ResourceIds.GetInt(144117))
            {
                // The device connection runs as a waiting task, and RefreshOnUiThread is called
                // when it completes.
                bubbleClick.ConnectDevice(this,
                    new WaitingDialogTaskMainProc(RunWaitingTask),
                    new ProgressDialogTaskCompleteProc(RefreshOnUiThread));
            }
            else if (requestCode == surveyPosRequestCode && (int)resultCode == ResourceIds.GetInt(144121))
            {
                string pointName = data.GetStringExtra(StringTable.GetString2(6390));
                string pointCode = data.GetStringExtra("PointCode");

                // A missing height extra keeps the receiver's current antenna height.
                gpsReceiver.GPSData.AntennaHeight = data.GetDoubleExtra(GPSSurveyPos.PARAM_HANTENNA, gpsReceiver.GPSData.AntennaHeight);

                RefreshAntennaHeightButton();

                pointNameInput.EditComponent.Text = pointName;

                // OnSurveyCodeClicked is unsubscribed while the returned code is written, then
                // subscribed again.
                this.codesInput.OnSelectedSurveyCode -= OnSurveyCodeClicked;
                this.codesInput.EditComponent.Text = pointCode;
                this.codesInput.OnSelectedSurveyCode += OnSurveyCodeClicked;


                // The document's seconds-on-point value is converted into an epoch count using the
                // receiver profile's update frequency.
                EpochCount = surveyContext.GpsSettings.SecsToEpochs(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency, MainActivity.AppActivity.Document.GpsSettings.SecsOnPointMasterPoint);

                // Measuring is toggled with the current holdFix flag.
                ToggleMeasuring(holdFix);
            }

            // A garbage collection is forced after every result, including request codes that no
            // branch matched.
            GC.Collect();
        }
    }
}
