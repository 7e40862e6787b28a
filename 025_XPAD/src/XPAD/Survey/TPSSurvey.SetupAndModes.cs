/*
 * Handles the survey screen's setup commands for a total station: instrument setup, station
 * changes, measure mode, EDM mode, the electronic bubble and hardware-button gestures. Setup and
 * station changes open other activities, and station choices are offered from topoPoints through
 * prompt callbacks. Measure and EDM modes are picked from single-choice lists whose callbacks
 * update shared fields, the instrument and tpsPanel. EDM and measure mode are linked: while EDM is
 * API, the measure mode is forced to DISTANCE and cannot be changed from the list. Button gestures
 * are mapped to survey actions that run on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Hardware;

using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using static MIRITIA.Messages;
using MIRITIA.Core;
using static MIRITIA.Core.Common;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using XPAD.TPS;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, IOnQuickActionClickListener
    {


        #region Metodi Comuni

        /// <summary>
        /// Chooses the setup activity from the connected instrument: motorized instruments get the
        /// robotic setup, all others the mechanical one, each with its own request code.
        /// </summary>
        private void OnSetupClicked(object sender, EventArgs e)
        {
            //Ientifica lo Strumento connesso e mostra il setup corretto
            if (tpsInstrument.IsMotorized)
            {
                Intent intentRoboticSetup = new Intent(this, typeof(TPSRoboticSetup));
                // Passes the value of GetTargetHeight under the extra key InstrumID.
                intentRoboticSetup.PutExtra("InstrumID", GetTargetHeight());
                this.StartActivityForResult(intentRoboticSetup, (int)MessagePromptCode.ROBOTIC_SETUP);
            }
            else
            {
                Intent intentMechanicalSetup = new Intent(this, typeof(TPSMechanicalSetup));
                this.StartActivityForResult(intentMechanicalSetup, (int)MessagePromptCode.MECHANICAL_SETUP);
            }
        }

        /// <summary>
        /// Station change depends on how many points are in topoPoints: with none, or a null list,
        /// station setup opens straight away with no point; with one, a yes/no prompt names it;
        /// with several, a yes/no prompt leads to a selection list.
        /// </summary>
        private void RequestStationChange(object sender, EventArgs e)
        {
            if (topoPoints != null)
            {
                if (topoPoints.Count > 0)
                {
                    if (topoPoints.Count == 1)
                    {
                        TTopoPoint point = topoPoints[0];
                        MessageInformationYesNo(this, MainActivity.APP_NAME, messages[(int)FilesPath.LOC_STAKE_OUT_STATION] + CRCR + point.PointName, new MessageProc(ChangeStationSingle));
                    }
                    else
                        MessageInformationYesNo(this, MainActivity.APP_NAME, messages[(int)FilesPath.LOC_STAKE_OUT_STATION_MULTI], new MessageProc(ChangeStationMulti));
                }
                else
                    OpenStationSetup(null);
            }
            else
                OpenStationSetup(null);

        }

        /// <summary>
        /// Callback for the single-point prompt; only a Yes opens station setup with that point,
        /// any other button leaves things as they are.
        /// </summary>
        public void ChangeStationSingle(MIRITIA.Messages.DialogButton button)
        {
            if (button == DialogButton.Yes)
            {
                OpenStationSetup(topoPoints[0]);
            }
        }

        /// <summary>
        /// Builds the station list from the point names in topoPoints order, so a list position
        /// maps straight back to the same index in topoPoints; the first entry is preselected.
        /// </summary>
        public void ChangeStationMulti(MIRITIA.Messages.DialogButton button)
        {
            string[] nameStation = new string[topoPoints.Count];
            for (int j = 0; j < topoPoints.Count; j++)
            {
                nameStation[j] = topoPoints[j].PointName;
            }
            int selPos = 0;

            MessageSingleChoiceList(this, DialogButton.None, messages[(int)FilesPath.TPS_SETUP_Choose_Station], nameStation, selPos, new MessagePromptListProc(OnStationChosen));

        }

        /// <summary>
        /// List callback for the multi-point case; any button except Cancel opens station setup for
        /// the point at the chosen index.
        /// </summary>
        private void OnStationChosen(DialogButton button, int selectedIndex)
        {
            if (button != DialogButton.Cancel)
            {
                if ((selectedIndex >= 0) && (selectedIndex <= topoPoints.Count))
                {
                    TTopoPoint point = topoPoints[selectedIndex];
                    OpenStationSetup(point);
                }
            }
        }

        /// <summary>
        /// Starts station setup, passing the new station name and the current station name as
        /// extras, or empty strings for both when no point is given.
        /// </summary>
        private void OpenStationSetup(TTopoPoint pointOP)
        {
            Intent intent2 = new Intent(this, typeof(TPSStationSetup));
            if (pointOP != null)
            {
                intent2.PutExtra("NewStationPoint", pointOP.PointName);
                intent2.PutExtra("NewStationLastTest", surveyContext.TpsConfig.StationName);
                // The chosen point is taken out of topoPoints before the setup starts, so it is
                // not offered again on the next station change.
                topoPoints.Remove(pointOP);
            }
            else
            {
                intent2.PutExtra("NewStationPoint", "");
                intent2.PutExtra("NewStationLastTest", "");
            }
            this.StartActivityForResult(intent2, (int)MessagePromptCode.TPS_STATION_SETUP);
        }

        #endregion

        #region Methods Common TPS

        /// <summary>
        /// Pushes the current station name and instrument height from the TPS configuration to the
        /// panel.
        /// </summary>
        private void SendSetupInfoToPanel()
        {
            tpsPanel.SetTPSSetupInfo(surveyContext.TpsConfig.StationName, surveyContext.TpsConfig.InstrumHeight);
        }

        #endregion

        #region Methods Common TPS Setup

        /// <summary>
        /// Refuses to change measure mode while the instrument's EDM mode is API, since that mode
        /// ties measuring to plain distance.
        /// </summary>
        private void OnMeasureModeClicked(object sender, EventArgs e)
        {
            if (tpsInstrument.GetEDMMode() == TPSEDMMode.API)
            {
                MessageWarningOK(this, MainActivity.APP_NAME, messages[(int)FilesPath.TPS_SETUP_Change_EDM_not_permit]);
                return;
            }
            // The list has eight entries whose positions are the indexes OnMeasureModeChosen
            // switches on. Entry 1 is not a measure mode but a toggle of isCalibrated, and its
            // text depends on the current isCalibrated value.
            string[] language = new string[8];
            language[0] = messages[(int)FilesPath.MILLIMETERS_1];
            if (isCalibrated)
                language[1] = messages[(int)FilesPath.METERS_2];
            else
                language[1] = messages[(int)FilesPath.FEET];
            language[2] = messages[(int)FilesPath.METERS_2];
            language[3] = messages[(int)FilesPath.GONS_1];
            language[4] = messages[(int)FilesPath.SEXAGESIMAL_1];
            language[5] = messages[(int)FilesPath.MILLESIMAL_1];
            language[6] = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_S];
            language[7] = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_LEVELED];

            // Preselects the entry for the current mode. Entry 1 is never preselected, and any
            // mode not tested here falls to entry 7.
            int selPos;
            if (this.measureMode == TPSMeasureMode.DISTANCE)
                selPos = 0;
            else if (this.measureMode == TPSMeasureMode.DISTANCE_HORIZ_ORIZ_ELEV)
                selPos = 2;
            else if (this.measureMode == TPSMeasureMode.AZI)
                selPos = 3;
            else if (this.measureMode == TPSMeasureMode.ELEV_ANGLE_TARGET_HEIGHT)
                selPos = 4;
            else if (this.measureMode == TPSMeasureMode.ELEV_ANGLE_INSTRUM_HEIGHT)
                selPos = 5;
            else if (this.measureMode == TPSMeasureMode.ELEV_SLOPE_TARGET_HEIGHT)
                selPos = 6;
            else
                selPos = 7;
            MessageSingleChoiceList(this, DialogButton.None, messages[(int)FilesPath.CHOOSE_MEASURE_TYPE], language, selPos, new MessagePromptListProc(OnMeasureModeChosen));
        }

        
        /// <summary>
        /// Maps the chosen index back to a measure mode. Any button except Cancel applies the
        /// choice.
        /// </summary>
        private void OnMeasureModeChosen(DialogButton button, int selectedIndex)
        {
            if (button != DialogButton.Cancel)
            {
                switch (selectedIndex)
                {
                    case 0:
                        measureMode = TPSMeasureMode.DISTANCE;
                        break;
                    // Entry 1 flips isCalibrated without changing measureMode and refills the
                    // point-name field from the matching name source: NextPointNameFromList6 when
                    // calibrated, NextPointName otherwise. The current mode is then reapplied with
                    // a toast.
                    case 1:
                        isCalibrated = !isCalibrated;
                        if (isCalibrated)
                        {
                            topoPoint.PointName = surveyContext.NextPointNameFromList6();
                            ((TextView)pointNameInput.EditComponent).Text = topoPoint.PointName;
                        }
                        else
                        {
                            topoPoint.PointName = surveyContext.NextPointName();
                            ((TextView)pointNameInput.EditComponent).Text = topoPoint.PointName;
                        }
                        break;
                    case 2:
                        measureMode = TPSMeasureMode.DISTANCE_HORIZ_ORIZ_ELEV;
                        break;
                    case 3:
                        measureMode = TPSMeasureMode.AZI;
                        break;
                    case 4:
                        measureMode = TPSMeasureMode.ELEV_ANGLE_TARGET_HEIGHT;
                        break;
                    case 5:
                        measureMode = TPSMeasureMode.ELEV_ANGLE_INSTRUM_HEIGHT;
                        break;
                    case 6:
                        measureMode = TPSMeasureMode.ELEV_SLOPE_TARGET_HEIGHT;
                        break;
                    case 7:
                        measureMode = TPSMeasureMode.ELEV_ANGLE_INSTRUM_HEIGHT_LEVELED;
                        break;
                }

                // Choosing entry 0 does not leave the mode at DISTANCE: it is moved to
                // DISTANCE_HORIZ_ORIZ_ELEV, applied, and a message is shown instead of the usual
                // mode toast. For example, from AZI, picking entry 0 sets DISTANCE, then
                // DISTANCE_HORIZ_ORIZ_ELEV, and the panel shows that mode.
                if (selectedIndex == 0)
                {
                    if (measureMode == TPSMeasureMode.DISTANCE)
                    {
                        measureMode = TPSMeasureMode.DISTANCE_HORIZ_ORIZ_ELEV;
                        ApplyMeasureMode(true);
                    }
                    ShowMessageOnUiThread(messages[(int)FilesPath.TPS_SETUP_MEASURE_DISTANCES_ANGLES]);
                    return;
                }
                ApplyMeasureMode(true);
            }
        }

        /// <summary>
        /// Looks up the display text and the message id for measureMode and sends both to the
        /// panel; the last branch covers every mode not tested above. With ShowToast set, a toast
        /// joins the change heading and the mode text with a colon.
        /// </summary>
        private void ApplyMeasureMode(bool ShowToast)
        {
            string idMsg = "";
            int showMsg;
            if (measureMode == TPSMeasureMode.DISTANCE)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_MEASURE_DISTANCES];
                showMsg = (int)FilesPath.TPS_SETUP_MEASURE_DISTANCES_ID;
            }
            else if (measureMode == TPSMeasureMode.PAL)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_MEASURE_PAL];
                showMsg = (int)FilesPath.TPS_SETUP_MEASURE_PAL_ID;
            }
            else if (measureMode == TPSMeasureMode.DISTANCE_HORIZ_ORIZ_ELEV)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_MEASURE_DISTANCES_HA_V];
                showMsg = (int)FilesPath.TPS_SETUP_MEASURE_DISTANCES_HA_V_ID;
            }
            else if (measureMode == TPSMeasureMode.ELEV_ANGLE_TARGET_HEIGHT)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS];
                showMsg = (int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_ID;
            }
            else if (measureMode == TPSMeasureMode.ELEV_ANGLE_INSTRUM_HEIGHT)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_Z];
                showMsg = (int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_Z_ID;
            }
            else if (measureMode == TPSMeasureMode.ELEV_SLOPE_TARGET_HEIGHT)
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_S];
                showMsg = (int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_S_ID;
            }
            else
            {
                idMsg = messages[(int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_LEVELED];
                showMsg = (int)FilesPath.TPS_SETUP_STAKE_OUT_ELEVATIONS_LEVELED_ID;
            }
            tpsPanel.SetMeasureMode(idMsg, showMsg);

            if (ShowToast)
            {
                ShowMessageOnUiThread(messages[(int)FilesPath.TPS_SETUP_Modify_Measure_elements] + ":" + idMsg);
            }
        }

        /// <summary>
        /// The list positions match OnEdmModeChosen: 0 is APITBL, 1 is API and 2 is Standard. Any
        /// other current EDM mode, such as Fast or Continuous, preselects entry 2.
        /// </summary>
        private void OnEdmModeClicked(object sender, EventArgs e)
        {
            string[] language = new string[3];
            language[0] = messages[(int)FilesPath.MILLIMETERS_1];
            language[1] = messages[(int)FilesPath.FEET];
            language[2] = messages[(int)FilesPath.METERS_2];

            int selPos;

            if (tpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.APITBL)
                selPos = 0;
            else if (tpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.API)
                selPos = 1;
            else
                selPos = 2;

            MessageSingleChoiceList(this, DialogButton.None, messages[(int)FilesPath.TPS_SETUP_Choose_EDM_mode], language, selPos, new MessagePromptListProc(OnEdmModeChosen));
        }

        /// <summary>
        /// Sets the chosen EDM mode on the instrument and refreshes the panel from the profile
        /// settings.
        /// </summary>
        private void OnEdmModeChosen(DialogButton button, int selectedIndex)
        {

            if (button != DialogButton.Cancel)
            {

                if (selectedIndex == 0)
                {
                    tpsInstrument.SetEDMMode(TPSEDMMode.APITBL);
                }
                else if (selectedIndex == 1)
                {
                    tpsInstrument.SetEDMMode(TPSEDMMode.API);
                }
                else if (selectedIndex == 2)
                {
                    tpsInstrument.SetEDMMode(TPSEDMMode.Standard);
                }
                SyncEdmMode();
                // When the resulting mode is API, measure mode is forced to DISTANCE without a
                // toast, which keeps the rule checked in OnMeasureModeClicked.
                if (tpsInstrument.GetEDMMode() == TPSEDMMode.API)
                {
                    measureMode = TPSMeasureMode.DISTANCE;
                    ApplyMeasureMode(false);
                }
            }
        }

        /// <summary>
        /// The panel shows the EDM mode read back from the profile settings, not the value just
        /// requested.
        /// </summary>
        private void SyncEdmMode()
        {
            tpsPanel.SetEDMMode(tpsInstrument.TPSProfile.TPSSettings.EDMMode);
        }

        /// <summary>
        /// Opens the electronic bubble without a request code, so it returns no result to this
        /// screen.
        /// </summary>
        private void OpenElectronicBubble(object sender, EventArgs e)
        {
            Intent intentEBubbleTPS = new Intent(this, typeof(TPSEBubble));
            this.StartActivity(intentEBubbleTPS);
        }

        #endregion

        #region Methods Button XDo

        /// <summary>
        /// Each gesture reads the action id set up on the button for that gesture (click, double
        /// click or hold) and passes it to DispatchSurveyAction.
        /// </summary>
        private void OnButtonClick(MIRITIA.XDoButton.XDoButton button)
        {
            DispatchSurveyAction(button.TPS_SurveyActions.Click);
        }
        private void OnButtonDoubleClick(MIRITIA.XDoButton.XDoButton button)
        {
            DispatchSurveyAction(button.TPS_SurveyActions.DoubleClick);
        }
        private void OnButtonHold(MIRITIA.XDoButton.XDoButton button)
        {
            DispatchSurveyAction(button.TPS_SurveyActions.Hold);
        }
        /// <summary>
        /// Button events can arrive off the UI thread, so the action runs through RunOnUiThread
        /// before it touches the instrument.
        /// </summary>
        private void DispatchSurveyAction(int idAction)
        {
            this.RunOnUiThread(() =>
            {
                switch (idAction)
                {
                    case XDOAlias.TPS_SurvActions.TURN_AZHZ:
                        // Turns the instrument to the other face.
                        tpsInstrument.ChangeFace();
                        break;
                    case XDOAlias.TPS_SurvActions.DIST_REFLECT:
                        {
                            break;
                        }
                    case XDOAlias.TPS_SurvActions.DIST_REFLECT_QUICK:
                        {
                            // The quick, precise and tracking actions write the EDM mode straight
                            // into the profile settings. The panel's EDM display changes only when
                            // SyncEdmMode runs.
                            tpsInstrument.TPSProfile.TPSSettings.EDMMode = TPSEDMMode.Fast;
                            break;
                        }
                    case XDOAlias.TPS_SurvActions.DIST_REFLECT_PRECISE:
                        {
                            tpsInstrument.TPSProfile.TPSSettings.EDMMode = TPSEDMMode.Standard;
                            break;
                        }
                    case XDOAlias.TPS_SurvActions.DIST_REFLECT_TRACKING:
                        {
                            tpsInstrument.TPSProfile.TPSSettings.EDMMode = TPSEDMMode.Continuous;
                            break;
                        }
                    case XDOAlias.TPS_SurvActions.DIST_NO_REFLECT_APITBL:
                        {

                            break;
                        }
                    case XDOAlias.TPS_SurvActions.DIST_NO_REFLECT_VISTA:
                        {

                            break;
                        }
                    case XDOAlias.TPS_SurvActions.ADD_TO_LIST:
                        {

                            break;
                        }
                }
            });
        }
        #endregion
    }
}
