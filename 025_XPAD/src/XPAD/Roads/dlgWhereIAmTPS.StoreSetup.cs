using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Hardware;

using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using XPAD.Survey;
using Surveying;
using static MIRITIA.Messages;

namespace XPAD.Roads
{
	public partial class dlgWhereIAmTPS : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Passes the alert and send flags and the horizontal angle, vertical angle and slope
        /// distance to the manual measure dialog as intent extras.
        /// </summary>
        private void  StartManualMeasure(bool Alert, bool SendPointPos, bool SendAngles, double pHorAngle, double pVertAngle, XDouble pSlopeDist)
        {
			Intent dlgWhereIAmTPSManualMeasure = new Intent(this, typeof(TPS.TPSManualMeasure));
			 dlgWhereIAmTPSManualMeasure.PutExtra("pAlert", Alert);
			 dlgWhereIAmTPSManualMeasure.PutExtra("pSendPointPos", SendPointPos);
			 dlgWhereIAmTPSManualMeasure.PutExtra("pSendAngles", SendAngles);
			 dlgWhereIAmTPSManualMeasure.PutExtra("pHorAngle", pHorAngle);
			 dlgWhereIAmTPSManualMeasure.PutExtra("pVertAngle", pVertAngle);
			 // Only the numeric Value of the XDouble goes into the intent, so the receiving dialog
			 // gets a plain double.
			 dlgWhereIAmTPSManualMeasure.PutExtra("pSlopeDist", pSlopeDist.Value);
			StartActivityForResult(dlgWhereIAmTPSManualMeasure, (int)ActivityEnum.DIALOG_WHEREIAM_TPS_MANUAL);

        }

        /// <summary>
        /// Each mode gets its own layout, and the first matching branch wins. InitialMode shows
        /// buttons 0 and 1. LayoutResId hides all five buttons and shows the progress bar reset to
        /// 0. MenuResId shows buttons 2 to 4. Any other value leaves the buttons and progress bar
        /// as they were.
        /// </summary>
        internal void ApplyState(int newStatus)
        {
            currentMode = newStatus;
            if (currentMode == InitialMode)
            {
                progressBar.Visibility = ViewStates.Gone;
                BottomBar.SetButtonVisibility(0, ViewStates.Visible);
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(2, ViewStates.Gone);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                BottomBar.SetButtonVisibility(4, ViewStates.Gone);
            }
            else if (currentMode == LayoutResId)
            {
                BottomBar.SetButtonVisibility(0, ViewStates.Gone);
                BottomBar.SetButtonVisibility(1, ViewStates.Gone);
                BottomBar.SetButtonVisibility(2, ViewStates.Gone);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                BottomBar.SetButtonVisibility(4, ViewStates.Gone);
                progressBar.Visibility = ViewStates.Visible;
                progressBar.Progress = 0;
            }
            else if (currentMode == MenuResId)
            { 
                BottomBar.SetButtonVisibility(0, ViewStates.Gone);
                BottomBar.SetButtonVisibility(1, ViewStates.Gone);
                BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Visible);
                BottomBar.SetButtonVisibility(4, ViewStates.Visible);
                progressBar.Visibility = ViewStates.Gone;
            }
            // This runs for every mode, so the station and coordinate panels accept input only in
            // InitialMode, including when no branch above matched.
            tpsPanel.Enabled = (currentMode == InitialMode);
            coordsPanel.Enabled = (currentMode == InitialMode);
        }

        /// <summary>
        /// Opens the store dialog for a TPS point with a proposed name. GPSData is false, TPSData
        /// is true and DrawPoint is false.
        /// </summary>
        private void StartStorePoint()
        {
            String PointName, PointDesc;
            GetDefaultPointName(out PointName, out PointDesc);
			Intent StorePointIntent = new Intent(this, typeof(StorePoint));
            StorePointIntent.PutExtra("PointName", PointName);
            // The PointCode extra gets the description from GetDefaultPointName, which is always
            // empty, so both the description and code fields start blank.
            StorePointIntent.PutExtra("PointDesc", "");
            StorePointIntent.PutExtra("PointCode", PointDesc);
            StorePointIntent.PutExtra("GPSData", false);
            StorePointIntent.PutExtra("TPSData", true);
            StorePointIntent.PutExtra("DrawPoint", false);
            StartActivityForResult(StorePointIntent, (int)ActivityEnum.ACTIVITY_STORE_POINT);
        }

        private void SavePoint(string pointName, string pointCode, string pointDesc, bool useSymbol, int layer, short symbol, short color, float symbolSize)
        {
            // An empty name is replaced by the next name from the session list, and pointDesc is
            // kept as typed.
            if (pointName.Length == 0)
            {
                GetDefaultPointName(out pointName, out _);
            }
            // XYZData records whether the last calculation succeeded. When it did not,
            // PointPosition keeps the new point's default value.
            TTopoPoint topoPoint = new TTopoPoint();
            topoPoint.PointName = pointName;
            topoPoint.PointCode = pointCode;
            topoPoint.PointDesc = pointDesc;
            topoPoint.XYZData = calcSucceeded;
            if (calcSucceeded)
            {
                topoPoint.PointPosition = lastPosition;
            }
            topoPoint.GPSData = false;
            topoPoint.PointType = TPointType.TPS;
            // Layer, color, symbol and size are copied only when useSymbol is true. Otherwise they
            // stay at TTopoPoint's defaults.
            if (useSymbol)
            {
                topoPoint.LayerIndex = layer;
                topoPoint.ColorIndex = color;
                topoPoint.PointSymbol = symbol;
                topoPoint.SymbolSize = symbolSize;
            }
            // The point is saved to the session database first. It is then put at index 0 of the
            // in-memory list, so the newest point comes first.
            topoPoint.SaveWithSound(appSession.Database);
            appSession.Survey.TopoPoints.Insert(0, topoPoint);

            // The fieldbook record combines the raw horizontal angle, vertical angle and slope
            // distance saved from the measurement with the current station setup and instrument
            // profile. Together these describe how the point was observed.
            FieldbookMeasureTPS measure = new FieldbookMeasureTPS();
            measure.LayerIndex = appSession.CadConfig.LayerMeasures;
            measure.AzimutCorr = appSession.TpsConfig.CorrectionAngle;
            measure.Refraction = tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity;
            measure.HorizAngle = FirstSavedDouble;
            measure.VertAngle = SecondSavedDouble;
            measure.SlopeDist = SavedXDouble;
            measure.InstrumentHeight = appSession.TpsConfig.InstrumHeight;
            measure.StationID = appSession.TpsConfig.StationID;
            measure.StationName = appSession.TpsConfig.StationName;
            measure.StationPos = appSession.TpsConfig.StationPos;
            measure.PointName = topoPoint.PointName;
            measure.PointCode = topoPoint.PointCode;
            measure.PointDesc = topoPoint.PointDesc;
            measure.PointPos = topoPoint.PointPosition;
            // PointID is read from the point's DataFlags after the point has been saved above.
            measure.PointID = topoPoint.DataFlags;
            measure.PrismHeight = GetTargetHeight();
            measure.ReflectorType = tpsInstrument.TPSProfile.TPSSettings.ReflectorType;
            measure.MeasureMode = TPSMeasureMode.Standard;
            measure.TPSModelID = (short)tpsInstrument.TPSProfile.IDInstrument;
            measure.TargetModelID = (short)TPSUtilities.GetPrismType(tpsInstrument.TPSProfile);
            measure.PrismConstant = TPSUtilities.TargetConstant(tpsInstrument);
            measure.PrismAimMode = TPSUtilities.PrismAimMode(tpsInstrument);
            // PPM comes from the refraction setting, the survey's average elevation and its scale
            // factor.
            measure.PPM = TraverseCalculator.ComputeGradeTerm(true, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, appSession.SurveyConfig.AverageElevation, appSession.SurveyConfig.ScaleFactor);
            measure.Save(appSession.Database);
            appSession.Survey.Fieldbook.Insert(0, measure);
            // After both records are saved, the screen returns to InitialMode, so the entry
            // buttons come back and the panels are enabled again.
            ApplyState(InitialMode);
        }

        /// <summary>
        /// Takes the next name from the session's point name list and always returns an empty
        /// description.
        /// </summary>
        private void GetDefaultPointName(out String PointName, out String PointDesc)
        {
            PointName = appSession.NextPointNameFromList2();
            PointDesc = "";
        }

        /// <summary>
        /// The toast is posted with RunOnUiThread, so callers do not have to be on the UI thread.
        /// </summary>
        private void ShowMessage(string Message)
        {
            MessageDisplay display = new MessageDisplay();
            display.message = Message;
			RunOnUiThread(display.ShowToast);
        }

        /// <summary>
        /// Queues the target display refresh on the UI thread. RequestUiRefresh below only forwards
        /// here.
        /// </summary>
        private void UpdateUi()
        {
            RunOnUiThread(UpdateTargetDisplay);
        }

        private void OpenSelectTarget(object sender, EventArgs e)
        {
            Intent dlgTPSSelectTarget = new Intent(this, typeof(TPS.TPSSelectTarget));
            dlgTPSSelectTarget.PutExtra("pSelectTarget", true);
            this.StartActivityForResult(dlgTPSSelectTarget, (int)ActivityEnum.DIALOG_TPS_SELECT_TARGET);
        }

        /// <summary>
        /// The DistanceEdit is created once and reused. Its decimals and distance units are fixed
        /// from the settings at first creation, while its value is reloaded from the profile's
        /// target height on every call. Arrow steps change it by 0.01.
        /// </summary>
        private void OpenHeightEdit(object sender, EventArgs e)
        {
            if (distanceEdit == null)
            {
				distanceEdit = new DistanceEdit(this);
				distanceEdit.DecDigits = (int)appSession.LineStore.Precision.DistanceDecimals;
				distanceEdit.DistanceType = appSession.LineStore.DistanceUnits2.DistanceType;
				distanceEdit.StepIncrease = 0.01;
            }
            distanceEdit.Value = (double)tpsInstrument.TPSProfile.TargetHeight;
            BaseDlgKeyboardActivity.SetDlgKeyboard(choiceLabels[(int)Msgs.targetHeightCaption], distanceEdit);
            Intent DistanceEditIntent = new Intent(this, typeof(BaseDlgKeyboardActivity));
            this.StartActivityForResult(DistanceEditIntent, (int)ActivityEnum.ACTIVITY_KEYBOARD);
        }

        private void RequestUiRefresh()
        {
            UpdateUi();
        }

        private float GetTargetHeight()
        {
            return tpsInstrument.TPSProfile.TargetHeight;
        }

        /// <summary>
        /// A motorized instrument opens the robotic setup and receives the current target height.
        /// Any other instrument opens the mechanical setup, which gets no extras.
        /// </summary>
        private void OpenInstrumentSetup(object sender, EventArgs e)
        {
            if (tpsInstrument.IsMotorized)
            {
				Intent dlgTPSRoboticSetup = new Intent(this, typeof(TPS.TPSRoboticSetup));
                dlgTPSRoboticSetup.PutExtra("pPrismHeight", GetTargetHeight());
                this.StartActivityForResult(dlgTPSRoboticSetup, (int)ActivityEnum.DIALOG_TPS_ROBOTIC_SETUP);
            }
            else
            {
				Intent dlgTPSMechanicalSetup = new Intent(this, typeof(TPS.TPSMechanicalSetup));
                this.StartActivityForResult(dlgTPSMechanicalSetup, (int)ActivityEnum.DIALOG_TPS_MECHANICAL_SETUP);
            }
        }

        /// <summary>
        /// A null or empty nearby-point list goes straight to station setup with no suggested
        /// point. One point asks a yes/no question that names it. Several points ask yes/no first,
        /// and Yes then leads to a selection list.
        /// </summary>
        private void OnChangeStation(object sender, EventArgs e)
        {
            if (topoPoints != null)
            {
                if (topoPoints.Count > 0)
                {
                    if (topoPoints.Count == 1)
                    {
                       TTopoPoint nearStation = topoPoints[0];
                        MessageInformationYesNo(this, MainActivity.APP_NAME, choiceLabels[(int)Msgs.nearby_point_found] + Common.CRCR + nearStation.PointName, ChangeStationSingle);
                    }
                    else
                    {
                        MessageInformationYesNo(this, MainActivity.APP_NAME, choiceLabels[(int)Msgs.nearby_point_found], ChangeStationMulti);
                    }
                }
                else
                {
                    StartStationSetup(null);
                }
            }
            else
            {
                StartStationSetup(null);
            }
        }

        /// <summary>
        /// Only Yes uses the single nearby point. Any other button closes the prompt and nothing
        /// more happens.
        /// </summary>
        public void ChangeStationSingle(DialogButton button)
        {
            if (button == DialogButton.Yes)
            {
                StartStationSetup(topoPoints[0]);
            }
        }

        /// <summary>
        /// The names are built in list order, so the index chosen in the dialog points back to the
        /// same entry in topoPoints. The first item is preselected.
        /// </summary>
        public void ChangeStationMulti(DialogButton button)
        {
            string[] items = new string[topoPoints.Count];
            int k = 0;
            while (k < topoPoints.Count)
            {
                items[k] = topoPoints[k].PointName;
                k++;
            }

            MessageSingleChoiceList(this, DialogButton.Ok, choiceLabels[(int)Msgs.selectStation], items, 0, OnStationChosen);
        }

        /// <summary>
        /// Cancel is ignored. For any other button, the chosen index is used to pick the point from
        /// topoPoints.
        /// </summary>
        private void OnStationChosen(DialogButton result, int selectedOption)
        {
            if (result != DialogButton.Cancel)
            {
                if (selectedOption >= 0)
                {
                    if (selectedOption <= topoPoints.Count)
                    {
                        TTopoPoint nearStation = topoPoints[selectedOption];
                        StartStationSetup(nearStation);
                    }
                }
            }
        }

        /// <summary>
        /// Opens station setup. When a nearby point is given, its name and the current station name
        /// are sent, and the point is removed from topoPoints so later prompts no longer offer it.
        /// With null, both extras are empty strings.
        /// </summary>
        private void StartStationSetup(TTopoPoint nearStation)
        {
			Intent dlgTPSStationSetup = new Intent(this, typeof(XPAD.TPS.TPSStationSetup));
            if (nearStation != null)
            {
                dlgTPSStationSetup.PutExtra("NearPointName", nearStation.PointName);
                dlgTPSStationSetup.PutExtra("StationName", appSession.TpsConfig.StationName);
                topoPoints.Remove(nearStation);
            }
            else
            {
                dlgTPSStationSetup.PutExtra("NearPointName", "");
                dlgTPSStationSetup.PutExtra("StationName", "");
            }
            this.StartActivityForResult(dlgTPSStationSetup, (int)ActivityEnum.DIALOG_TPS_STATION_SETUP);
        }

        /// <summary>
        /// Shows the configured station name and instrument height on the TPS panel.
        /// </summary>
        private void UpdateSetupInfo()
        {
            tpsPanel.SetTPSSetupInfo(appSession.TpsConfig.StationName, appSession.TpsConfig.InstrumHeight);
        }
    }
}
