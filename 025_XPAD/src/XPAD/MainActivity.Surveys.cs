/*
 * Routes survey, stakeout, base, monitoring and status commands from a waiting-dialog task to
 * MainActivity methods. Those methods check the connected GPS, TPS or echo sounder and then open
 * the matching activity. ProcessTaskMessage stores the command number in pendingCommand, and
 * OnRtcmWarningButton replays it through RunGPSCommand after the RTCM warning that CheckRTCM31 can
 * show. Most launchers call ConnectInstrument first and open their screen only when the instrument
 * exists and reports a connection; in smart pole mode a master survey form skips the connection
 * test. TPS survey passes through CheckTPSSetup and EnsureTPSSetupDone, which can show a setup
 * warning or route to station setup, where a finished current setup may be copied into the job's
 * TPS configuration. Dialogs are posted with RunOnUiThread and answered through callbacks, so the
 * method that shows one returns before the user answers.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using A=Android;
using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.ESounder;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.Survey;
using XPAD.Stakeout;
using XPAD.SmartPole;
using Surveying;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, A.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Runs a task command.
        /// </summary>
        /// <param name="updateMessage">Update message.</param>
        /// <param name="Params">Parameters.</param>
        private bool ProcessTaskMessage(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] Params)
        {   
            // Params must hold at least three entries, and only the third carries the command
            // number. It is kept in the pendingCommand field rather than a local because
            // OnRtcmWarningButton later replays the same number through RunGPSCommand.
            pendingCommand = Common.StringToInt(Params[2].ToString());
            // Numbers 1 to 31 each map to one launcher; any other value matches no branch and
            // nothing runs. For example, a third parameter of "21" sets pendingCommand to 21 and
            // calls TPSSurvey with true when the resource entry read for it is non-zero. Several
            // commands share a launcher and differ only in the mode read from ResourceIds.
            if (pendingCommand == 1) { GPSStatus(null, null); }
            else if (pendingCommand == 2) { StartGPSSurveyMode((GPSSurveyMode)ResourceIds.GetInt(62652)); }
            else if (pendingCommand == 3) { GPSSurveyAuto(); }
            else if (pendingCommand == 4) { GPSSurveyStatic(ResourceIds.GetInt(62664) != 0); }
            else if (pendingCommand == 5) { GPSSurveyESounderSettings(); }
            else if (pendingCommand == 6) { GPSStakeoutPoint(); }
            else if (pendingCommand == 7) { GPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62680)); }
            else if (pendingCommand == 8) { GPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62688)); }
            else if (pendingCommand == 9) { GPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62696)); }
            else if (pendingCommand == 10) { GPSStakeoutSurface(); }
            else if (pendingCommand == 11) { TPSStakeoutPoint(); }
            else if (pendingCommand == 12) { TPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62712)); }
            else if (pendingCommand == 13) { TPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62720)); }
            else if (pendingCommand == 14) { TPSStakeoutObjects((ObjectStakeoutMode)ResourceIds.GetInt(62728)); }
            else if (pendingCommand == 15) { TPSStakeoutSurface(); }
            else if (pendingCommand == 16) { StartGpsBase((GPSStartBaseMode)ResourceIds.GetInt(62740)); }
            else if (pendingCommand == 17) { StartGpsBase((GPSStartBaseMode)ResourceIds.GetInt(62748)); }
            else if (pendingCommand == 18) { StartGpsBase((GPSStartBaseMode)ResourceIds.GetInt(62756)); }
            else if (pendingCommand == 19) { StartGpsBase((GPSStartBaseMode)ResourceIds.GetInt(62764)); }
            else if (pendingCommand == 20) { TPSStatus(null, null); }
            else if (pendingCommand == 21) { TPSSurvey(ResourceIds.GetInt(62776) != 0); }
            else if (pendingCommand == 22) { TPSStationSetup(); }
            else if (pendingCommand == 23) { StartTpsSimulation(); }
            else if (pendingCommand == 24) { MonitorTPSStationSetup(); }
            else if (pendingCommand == 25) { StartMonitorIfReady(); }
            else if (pendingCommand == 26) { StartMonitorTpsManual(); }
            else if (pendingCommand == 27) { StartCogoInverseTps(); }
            else if (pendingCommand == 28) { SelectTpsStakeoutObject(); }
            else if (pendingCommand == 29) { LaunchAxisSelection(); }
            else if (pendingCommand == 30) { LaunchAxisSelectionByInstrument(); }
            else if (pendingCommand == 31) { LaunchAxisSelectionPreferGps(); }
            // False is returned whatever command ran, including unknown numbers.
            return false;
        }

        /// <summary>
        /// Checks RTCM31 and mount point state.
        /// </summary>
        /// <returns><c>true</c>, if rtcm31 was checked, <c>false</c> otherwise.</returns>
        public bool CheckRTCM31()
        {
            // No path below sets bRet to true, so callers get false on every path; the method's
            // effect is the warning dialogs it may show.
            bool bRet = false;
            // This is an explicit cast, so a profile of another type throws rather than giving
            // null, while a null profile passes through and ends the check.
            InstrumentProfileGPS profileGPS = (InstrumentProfileGPS)instrumentProfile;
            if ((profileGPS != null) && (profileGPS.RTKSettings.RTCM31))
            {       
                // The warnings only apply when corrections come over internet or radio (internal or
                // external); without an RTK device every check is skipped.
                if (profileGPS.RTKSettings.RTKDevice != RTKDevice.rtkNone)
                {           
                    // With RTCM 1025 enabled the mount point state is not consulted; only a
                    // visible GPS bubble triggers the warning.
                    if (profileGPS.RTKSettings.RTCM1025)
                    {   
                        // isGpsBubbleVisible is cleared after the dialog, so this warning appears
                        // once until something sets the flag again.
                        if (isGpsBubbleVisible) {
                            // The callback fires on the user's answer, after this method has
                            // returned, and reruns the pending command.
                            Messages.MessageWarningOK(this,
                                languageStrings[3],
                                languageStrings[5],
                                new Messages.MessageProc(OnRtcmWarningButton),
                                true);
                            bRet = false;   
                            isGpsBubbleVisible = false;                            
                        } 
                    }
                    else
                    {   
                        // An undefined mount point takes priority over the bubble warning. This
                        // dialog has no callback, so no command is replayed, and
                        // isGpsBubbleVisible is left as it is.
                        if (Document.GpsStore.MountPoint == AppPreferences.RTCM31MountPointStatus.STNoDefined)
                        {   
                            Messages.MessageWarningOK(this,
                                languageStrings[6],
                                languageStrings[7]);
                            bRet = false;
                        }
                        else if (isGpsBubbleVisible) {
                            // This follows the same warning flow as the RTCM 1025 branch, only
                            // with a different message text.
                            Messages.MessageWarningOK(this,
                                languageStrings[3],
                                languageStrings[4],
                                new Messages.MessageProc(OnRtcmWarningButton),
                                true);
                            bRet = false;   
                            isGpsBubbleVisible = false;                            
                        }
                    }
                }
            }
            return bRet;
        }                       

        /// <summary>
        /// Called when user answer check RTCM31.
        /// </summary>
        /// <param name="DlgButton">Dlg button.</param>
        private void OnRtcmWarningButton(Messages.DialogButton DlgButton)
        {
            // The answer is not inspected: any button reruns the number last stored in
            // pendingCommand, with true as the second argument.
            RunGPSCommand(pendingCommand, true);
        }

        /// <summary>
        /// Show the GPS status.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void GPSStatus(object sender, EventArgs e)
        {
            // ConnectInstrument runs before the connection test, so it can create or connect Gps;
            // reading Gps first would miss an instrument it sets up.
            ConnectInstrument(null, true);
            // When Gps is missing or not connected, nothing opens and no message is shown here.
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent activityGPSStatus = new Intent(this, typeof(XPAD.GPS.GPSStatus));
                    StartActivity(activityGPSStatus);
                }
            }
        }

        /// <summary>
        /// Show the TPS status.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void TPSStatus(object sender, EventArgs e)
        {
            // This follows the same pattern as GPSStatus for the total station: connect first,
            // then open the status screen only for a connected TpsInstrument.
            ConnectInstrument(null, true);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    Intent activityTPSStatus = new Intent(this, typeof(XPAD.TPS.TPSStatus));
                    StartActivity(activityTPSStatus);
                }
            }
        }

        /// <summary>
        /// Shows job manager.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void JobManager(object sender, EventArgs e)
        {
            // The screen is started for result with a request code from ResourceIds, so its
            // returned result can be told apart from other screens' results.
            Intent activityJobsManager = new Intent(this, typeof(XPAD.Document.JobsManager));
            StartActivityForResult(activityJobsManager, ResourceIds.GetInt(62904));
        }

        /// <summary>
        /// Shows the jobs settings.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void Settings(object sender, EventArgs e)
        {
            Intent activitySettings = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
            // PutExtra returns the same Intent, so intent and activitySettings are one object and
            // the extra travels with the started activity.
            Intent intent = activitySettings.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(62908));
            StartActivityForResult(activitySettings, ResourceIds.GetInt(62912));
        }

        /// <summary>
        /// CAD4D application.
        /// </summary>
        public void XCad4D()
        {
            // No instrument connection or result is required to open this screen.
            Intent activityCAD = new Intent(this, typeof(XPAD.CAD.XCad4DActivity));
            StartActivity(activityCAD);
        }

        /// <summary>
        /// GPS auto-settings.
        /// </summary>
        public void GPSSurveyAuto()
        {
            // The auto-settings screen opens only for a connected receiver;
            // GPSSurveyESounderSettings opens the same activity with an extra and another request
            // code.
            ConnectInstrument(null, true);
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent activitySettings = new Intent(this, typeof(AutoSettingsActivity));
                    StartActivityForResult(activitySettings, ResourceIds.GetInt(62920));
                }
            }
        }

        /// <summary>
        /// GPS survey.
        /// </summary>
        /// <param name="mode">Mode.</param>
        private void StartGPSSurveyMode(GPSSurveyMode mode)
        {
            // True is always passed, so task-started surveys run as the master survey form.
            GPSSurvey(mode, true);
        }
        /// <summary>
        /// GPS survey.
        /// </summary>
        /// <param name="mode">Mode.</param>
        /// <param name="bMasterSurveyForm">True if master survey form.</param>
        public void GPSSurvey(GPSSurveyMode mode, bool bMasterSurveyForm)
        {
            // The current instrument is chosen before ConnectInstrument so that the checks apply to the
            // instrument this form will drive.
            SmartPoleManager.SetCurrentInstrument(bMasterSurveyForm);

            ConnectInstrument(null, true);
            if (Gps != null)
            {
                // With smart pole enabled, a master form opens even when the receiver is not
                // connected, but Gps must still be non-null.
                if ((SmartPoleManager.Enabled && bMasterSurveyForm) || Gps.IsConnected)
                {
                    // A null ActivityGPSSurvey means no survey screen is tracked, so a fresh
                    // intent is built and kept in gpsSurveyIntent for later calls.
                    if (SmartPoleManager.ActivityGPSSurvey == null)
                    {
                        gpsSurveyIntent = new Intent(this, typeof(XPAD.Survey.GPSSurvey));
                        // SetFlags and PutExtra modify gpsSurveyIntent itself and return it, so
                        // the flags and the mode extra are both on the intent that is started.
                        Intent intent = gpsSurveyIntent.SetFlags((ActivityFlags)ResourceIds.GetInt(62932));
                        Intent activityGPSSurvey = gpsSurveyIntent.PutExtra(StringTable.GetString2(696), (int)mode);
                        StartActivityForResult(gpsSurveyIntent, ResourceIds.GetInt(62936));                      
                    }
                    else
                    {
                        // The stored intent is reused with a different request code; the mode
                        // passed in this call is not written into it, so the extra from the
                        // earlier build stays.
                        StartActivityForResult(gpsSurveyIntent, ResourceIds.GetInt(62940));
                    }
                }
            }
        }
        /// <summary>
        /// GPS static survey.
        /// </summary>
        /// <param name="bRunStatic">True if running survey static.</param>
        public void GPSSurveyStatic(bool bRunStatic)
        {
            // Running static logging opens the static survey screen directly, skipping
            // ConnectInstrument and the connection tests.
            if (bRunStatic)
            {
                // The screen is started without a request code, so no result comes back to this
                // activity.
                Intent activityGPSSurvey = new Intent(this, typeof(XPAD.Survey.GPSStaticSurvey));
                StartActivity(activityGPSSurvey);
            }
            else
            {
                ConnectInstrument(null, true);

                // runable is always null at the check below, so each call builds a new delegate.
                Action runable = null;
                if (Gps != null)
                {
                    if (Gps.IsConnected)
                    {
                        // A receiver that reports no static survey support gets a warning titled
                        // with its profile name instead of the logging screen.
                        if (Gps.SupportStaticSurvey)
                        {
                            Intent activitySettings = new Intent(this, typeof(XPAD.Survey.LogGPSDataActivity));
                            // A boolean extra set to true is added under a key taken from
                            // StringTable; PutExtra returns the same intent that is started.
                            Intent intent = activitySettings.PutExtra(StringTable.GetString2(12478), true);
                            StartActivityForResult(activitySettings, ResourceIds.GetInt(62952));
                        }
                        else
                        {
                            if (runable == null)
                            {
                                // The delegate reads the Gps field when it runs on the UI thread,
                                // not when it is posted.
                                runable = delegate
                                {
                                    Messages.MessageWarningOK(this,
                                        Gps.GPSProfile.Name,
                                        languageStrings[8]);
                                };
                            }
                            // RunOnUiThread puts the dialog on the UI thread, so this branch also
                            // works when reached from a non-UI thread.
                            RunOnUiThread(runable);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GPS EchoSounder settings.
        /// </summary>
        public void GPSSurveyESounderSettings()
        {
            // Without the licensed feature the method does nothing, not even ConnectInstrument or the
            // sounder connection.
            if (LicenseManager.IsFeatureEleven())
            {
                ConnectInstrument(null, true);

                // ConnectESounder runs after ConnectInstrument, and both run before any test, so a
                // failed sounder connection just leaves the screen closed.
                ConnectESounder(null);

                if (Gps != null)
                {
                    if (Gps.IsConnected)
                    {
                        // Both the receiver and the sounder must be connected; if either is not,
                        // the method stops silently.
                        if (ESounder != null)
                        {
                            if (ESounder.IsConnected)
                            {
                                Intent activitySettings = new Intent(this, typeof(AutoSettingsActivity));
                                Intent intent = activitySettings.PutExtra(StringTable.GetString2(11587), true);
                                StartActivityForResult(activitySettings, ResourceIds.GetInt(62964));
                            }                           
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GPS survey with EchoSounder.
        /// </summary>
        /// <param name="dPositionTolerance">Position tolerance.</param>
        public void GPSSurveyEsounder(double dPositionTolerance)
        {
            if (LicenseManager.IsFeatureEleven())
            {
                if (LicenseManager.IsFeatureEleven())
                {
                    // No connection test is made here; the tolerance reaches the survey screen
                    // unchanged as a double extra, and the screen is started without a request
                    // code.
                    Intent activityESounderSurvey = new Intent(this, typeof(XPAD.Survey.ESounderSurvey));
                    Intent surveyParams = activityESounderSurvey.PutExtra(StringTable.GetString2(12493),dPositionTolerance);
                    StartActivity(activityESounderSurvey);
                }
            }
        }
        /// <summary>
        /// TPS survey.
        /// </summary>
        /// <param name="bMasterSurveyForm">True if master survey form.</param>
        public void TPSSurvey(bool bMasterSurveyForm)
        {
            // As in GPSSurvey, the current instrument is set before connecting, so the checks
            // below apply to the instrument this form will drive.
            SmartPoleManager.SetCurrentInstrument(bMasterSurveyForm);

            ConnectInstrument(null, true);
            if (TpsInstrument != null)
            {
                // This applies the same smart pole bypass as GPSSurvey, here to TpsInstrument.
                if ((SmartPoleManager.Enabled && bMasterSurveyForm) || TpsInstrument.IsConnected)
                {
                    // CheckTPSSetup can return false after showing a warning, starting station
                    // setup, or failing the GPS hardware connection, and then no survey screen
                    // opens now.
                    if (CheckTPSSetup())
                    {
                        if (SmartPoleManager.ActivityTPSSurvey == null)
                        {
                            // The reuse scheme matches GPSSurvey: a fresh intent is stored in
                            // smartDlgTpsIntent only when no TPS survey screen is tracked.
                            smartDlgTpsIntent = new Intent(this, typeof(XPAD.Survey.TPSSurvey));
                            Intent intent = smartDlgTpsIntent.SetFlags((ActivityFlags)ResourceIds.GetInt(62972));
                            StartActivityForResult(smartDlgTpsIntent, ResourceIds.GetInt(62976));
                        }
                        else
                        {
                            StartActivityForResult(smartDlgTpsIntent, ResourceIds.GetInt(62980));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// TPS station setup.
        /// </summary>
        public void TPSStationSetup()
        {
            Action runable = null;

            ConnectInstrument(null, true);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    // The copy offer appears only when the job's TpsConfig has no session setup
                    // yet while TPSCurrentSetup has a mode and both its setup and session setup
                    // are done. Example: TpsConfig.SessionSetupDone false, a current setup mode
                    // other than None, and SetupDone and SessionSetupDone true gives the Yes/No
                    // dialog; if any of these differs, setup starts directly.
                    if (!Document.TpsConfig.SessionSetupDone &&
                         (Document.TPSCurrentSetup.SetupMode != XPAD.Document.TPSSetupMode.None) &&
                         Document.TPSCurrentSetup.SetupDone && Document.TPSCurrentSetup.SessionSetupDone)
                    {
                        if (runable == null)
                        {
                            runable = delegate
                            {
                                Messages.MessageWarningYesNo(this,
                                    languageStrings[3],
                                    languageStrings[9],
                                    new Messages.MessageProc(OnConfirmSetupCopyButton));
                            };
                        }
                        // The setup screen is not started here; OnConfirmSetupCopyButton starts it
                        // after the user answers.
                        RunOnUiThread(runable);
                    }
                    else
                    {
                        StartTPSStationSetupActivity();
                    }
                }
            }
        }

        /// <summary>
        /// Called when user answer TPS station setup.
        /// </summary>
        /// <param name="DlgButton">Dlg button.</param>
        private void OnConfirmSetupCopyButton(Messages.DialogButton DlgButton)
        {
            if (DlgButton == Messages.DialogButton.Yes)
            {
                // RecordingTime is saved before Assign and written back after it, so the config
                // keeps its own time whatever Assign copies.
                System.DateTime tRecordingTime = Document.TpsConfig.RecordingTime;
                Document.TpsConfig.Assign(Document.TPSCurrentSetup);
                Document.TpsConfig.RecordingTime = tRecordingTime;
                // The config is saved to the database before the smart localization step, which
                // takes the same database.
                Document.TpsConfig.Save(Document.Database);
                SmartPoleManager.UsePreviousSmartLocalization(Document.Database);
            }
            // This runs for every answer, so declining the copy still opens station setup with the
            // config unchanged.
            StartTPSStationSetupActivity();
        }

        /// <summary>
        /// Checks TPS setup.
        /// </summary>
        /// <returns><c>true</c>, if TPS setup was checked, <c>false</c> otherwise.</returns>
        public bool CheckTPSSetup()
        {
            // gpsHardwareActive works as a one-shot pass. When set, it is cleared and the hardware
            // connection is skipped once; when clear, ConnectGpsHardware must succeed before the
            // setup check runs.
            if (!gpsHardwareActive)
            {
                // A failed hardware connection ends the check with false and shows no setup
                // warning.
                if (ConnectGpsHardware(false))
                {   
                    return EnsureTPSSetupDone();
                }
                else
                    return false;
            }
            else
            {   
                gpsHardwareActive = false;
                return EnsureTPSSetupDone();
            }
        }
        /// <summary>
        /// Starts the TPS station setup.
        /// </summary>
        private void StartTPSStationSetupActivity()
        {
            // The intent and the launch both use SmartPoleManager.StartActivity, so the result
            // returns to that activity, which need not be MainActivity.
            Intent activityTPSStationCalibration = new Intent(SmartPoleManager.StartActivity, typeof(XPAD.TPS.TPSStationSetup));
            // The auxiliary smart pole request code is used only when smart pole is enabled and
            // the launching activity is not AppActivity; otherwise the ResourceIds request code
            // applies.
            if (SmartPoleManager.Enabled && (SmartPoleManager.StartActivity != AppActivity))
                SmartPoleManager.StartActivity.StartActivityForResult(activityTPSStationCalibration, SmartPoleManager.RC_SMARTPOLE_AUX_STATION_SETUP);
            else
                SmartPoleManager.StartActivity.StartActivityForResult(activityTPSStationCalibration, ResourceIds.GetInt(63004));
        }
        /// <summary>
        /// Checks TPS setup continue.
        /// </summary>
        /// <returns><c>true</c>, if TPS setup was checked, <c>false</c> otherwise.</returns>
        private bool EnsureTPSSetupDone()
        {
            Action runable = null;
            // There are three outcomes. With no setup, a warning is shown and false is returned
            // before the user answers; a setup without session setup runs TPSStationSetup; with
            // both done, the method returns true.
            if (!Document.TpsConfig.SetupDone)
            {
                if (runable == null)
                {
                    runable = delegate
                    {
                        // The answer goes to OnTPSSetupDialogButton, which can start station setup
                        // or fall back to GPS polling.
                        Messages.MessageWarningOK(this,
                            languageStrings[3],
                            languageStrings[10],
                            new Messages.MessageProc(OnTPSSetupDialogButton),
                            false);
                    };
                }
                RunOnUiThread(runable);
                return false;
            }
            else if (Document.TpsConfig.SetupDone && !Document.TpsConfig.SessionSetupDone)
            {
                TPSStationSetup();
                // TPSStationSetup only shows a dialog or starts an activity, so this reads the
                // flag as it stands right after that call, not after the user finishes setup.
                return Document.TpsConfig.SessionSetupDone;
            }
            return true;
        }

        /// <summary>
        /// Called when user answer the TPS setup conditions.
        /// </summary>
        /// <param name="DlgButton">Dlg button.</param>
        private void OnTPSSetupDialogButton(Messages.DialogButton DlgButton)
        {
            // Yes starts station setup and returns, skipping the smart pole fallback.
            if (DlgButton == Messages.DialogButton.Yes)
            {
                TPSStationSetup();
                return;
            }

            if (DlgButton == Messages.DialogButton.No)
            {
                // On No with smart pole enabled, the current instrument is set again with true and
                // the tracked GPS survey screen, if any, resumes polling; without smart pole
                // nothing happens.
                if (SmartPoleManager.Enabled)
                {
                    SmartPoleManager.SetCurrentInstrument(true);
                    if (SmartPoleManager.ActivityGPSSurvey != null)
                    {
                        ((XPAD.Survey.GPSSurvey)SmartPoleManager.ActivityGPSSurvey).StartPolling();
                    }
                }
            }
        }

        /// <summary>
        /// Warns the TPS setup conditions
        /// </summary>
        /// <returns><c>true</c>, if TPS setup conditions was warn, <c>false</c> otherwise.</returns>
        /// <param name="activity">Activity.</param>
        public bool WarnTPSSetup(Activity activity)
        {
            Action runable = null;
            // True is returned at once when both setup flags are set, and no dialog is built then.
            if (Document.TpsConfig.SetupDone && Document.TpsConfig.SessionSetupDone)
            {
                return true;
            }

            if (runable == null)
            {
                runable = delegate
                {
                    // The warning is shown on the given activity but posted through MainActivity's
                    // RunOnUiThread. It has no callback, so the caller gets false and nothing
                    // follows from the answer.
                    Messages.MessageWarningOK(activity,
                        languageStrings[3],
                        languageStrings[10]);
                };
            }
            RunOnUiThread(runable);
            return false;
        }
    }
}
