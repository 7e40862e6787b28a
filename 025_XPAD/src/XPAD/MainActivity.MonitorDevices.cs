/*
 * Gates each survey, monitoring and instrument screen behind license feature checks and, where
 * needed, a connected GPS or total station, then launches the matching Android activity, some of
 * them for a result under a request code. Instrument state is shared through the Gps,
 * TpsInstrument and instrumentProfile members and the SmartPoleManager. Connection-dependent paths
 * call ConnectInstrument first and go on only when the instrument reports IsConnected. UI work is
 * posted with RunOnUiThread, often through small state objects that carry a message or activity.
 * Disconnection funnels into DisconnectAllDevices, directly or through a WaitingDialogTask
 * progress dialog. RTCM 1021, 1023 and 1025 messages are forwarded into the document's GPS store,
 * and an accepted 1025 is saved and the RTCM 3.1 mode is reapplied from the GPS profile.
 */
using android = Android;
using id = MIRITIA.Instruments;
using System;
using System.Collections.Generic;
using MIRITIA.Dialogs;
using static MIRITIA.Messages;

namespace XPAD
{
    public partial class MainActivity : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Imports a cadastral DAT file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private void ImportCatastoFile(string filePath)
        {
            // The import runs only when the license feature value exceeds a threshold read from
            // the resource table; otherwise the method returns without any message.
            if (Surveying.LicenseManager.GetFeatureFlags()[Surveying.LicenseManager.FeatureThree] > Surveying.ResourceIds.GetInt(63240))
            {
                // A path that does not exist is skipped silently, so the caller cannot tell a
                // skipped import from a started one.
                if (System.IO.File.Exists(filePath))
                {
                    // The importer receives this activity and the current document, so the
                    // imported data goes into the open document; StartImport then runs it.
                    XPAD.Catasto.ImportDAT import = new XPAD.Catasto.ImportDAT(this, this.Document, filePath);
                    import.StartImport();
                }
            }
        }

        /// <summary>
        /// Saves the point held to archeological photos file.
        /// </summary>
        public void SavePointToArchPF(){
            // Uses the same license feature as the DAT import, compared against its own threshold
            // from the resource table.
            if (Surveying.LicenseManager.GetFeatureFlags()[Surveying.LicenseManager.FeatureThree] > Surveying.ResourceIds.GetInt(63244)){
                // Started with StartActivity rather than for a result, so no result for this
                // dialog comes back through a request code.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(Catasto.dlgSavePF));
                StartActivity(intent);
            }

        }

        /// <summary>
        /// Result of dialog to save point held to archeological photos file.
        /// </summary>
        /// <param name="result"></param>
        private void OnSavePointDialogResult(DialogButton result) {
            // The dialog button is compared as an integer with a resource value; only that button
            // reopens the save activity, and SavePointToArchPF repeats its own license check.
            if ((int)result == Surveying.ResourceIds.GetInt(63248)){
                SavePointToArchPF();
            }
        }
        
        /// <summary>
        /// Shows form <see cref="XPAD.Surfaces.dlgSurfaces"/> to calculate surfaces.
        /// </summary> 
        private void OpenSurfacesDialog()
        {
            // Surfaces and volumes share the same IsFeatureFour gate; without the feature, nothing
            // opens and nothing is reported.
            if (Surveying.LicenseManager.IsFeatureFour())
            {
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Surfaces.dlgSurfaces));
                StartActivity(intent);
            }
        }
        
        /// <summary>
        /// Shows form <see cref="XPAD.Surfaces.dlgVolumes"/> to calculate volumes.
        /// </summary>
        private void OpenVolumesDialog()
        {
            if (Surveying.LicenseManager.IsFeatureFour())
            {
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Surfaces.dlgVolumes));
                StartActivity(intent);
            }
        }
        
        /// <summary>
        /// Shows form <see cref="XPAD.Survey.GPSStartBase"/> to set GPS base.
        /// </summary>
        private void StartGpsBase(XPAD.Survey.GPSStartBaseMode Mode)
        {
            System.Action f = null;
            // In the one mode equal to the resource value, the surface store must hold more points
            // than a resource-set count. With too few points, a warning is posted to the UI thread
            // and the method returns before any instrument connection is attempted.
            if  ((int)Mode == Surveying.ResourceIds.GetInt(63252)){
                if (this.Document.SurfaceStore.Points.Length <= Surveying.ResourceIds.GetInt(63256)){
                    if(f == null) f = new System.Action(WarnTooFewSurfacePoints);
                    RunOnUiThread(f);
                    return;
                }
            }

            // The main instrument is connected (when it is not yet) before the base dialog opens.
            ConnectInstrument(null, Surveying.ResourceIds.GetInt(63260) != 0);

            // ConnectInstrument may leave Gps null or not connected; in either case the base
            // dialog does not open and nothing is reported from here.
            if (Gps != null){
                if (Gps.IsConnected){
                    android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Survey.GPSStartBase));
                    // The mode travels as an Int16 extra under a key from the string table, so the
                    // receiving activity has to read it with that key and type.
                    intent.PutExtra(Surveying.StringTable.GetString2(696), (Int16)Mode);
                    // The outcome comes back through the activity-result callback under this
                    // resource request code.
                    StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63264));
                }
            }
        }

        private void NoOp()
        {
        }

        /// <summary>
        /// Shows the monitor activity.
        /// </summary>
        private void OpenMonitorActivity()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureEight()){
                // The boolean extra under string key 12657 is also set by OpenMonitorReport,
                // StartMonitorIfReady and OpenMonitorReportWithFlag, each from its own resource
                // value.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorActivity));
                android.Content.Intent databack = intent.PutExtra(Surveying.StringTable.GetString2(12657), Surveying.ResourceIds.GetInt(63268) != 0);
                StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63272));
            }
        }
        
        /// <summary>
        /// Shows the monitor report.
        /// </summary>
        private void OpenMonitorReport()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureEight()){
                // The monitor report opens for a result here under the IsFeatureEight gate, while
                // OpenMonitorReportWithFlag opens the same activity under IsFeatureNine and
                // without a result.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorReportActivity));
                android.Content.Intent databack = intent.PutExtra(Surveying.StringTable.GetString2(12657), Surveying.ResourceIds.GetInt(63276) != 0);
                StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63280));
            }
        }
        
        /// <summary>
        /// Monitors the GPS settings.
        /// </summary>
        private void OpenMonitorGpsSettings()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureEight()){
                // The GPS monitor settings activity gets no extras; only the request code tells
                // its result apart.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorGPSSettingsActivity));
                StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63284));
            }
        }
        
        /// <summary>
        /// Shows the monitor from total station.
        /// </summary>
        private void OpenMonitorTpsPoints()
        {
            //Startup activity only if checked
            if (Surveying.LicenseManager.IsFeatureNine()){           
                // This method and OpenMonitorTpsPointsAlternate differ only in the resource value
                // that sets the boolean extra under key 12680; both start without a result.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorTPSPoints));
                intent.PutExtra(Surveying.StringTable.GetString2(12680), Surveying.ResourceIds.GetInt(63288) != 0);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Shows the monitor points from total station.
        /// </summary>
        private void OpenMonitorTpsPointsAlternate()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine())
            {
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorTPSPoints));
                intent.PutExtra(Surveying.StringTable.GetString2(12680), Surveying.ResourceIds.GetInt(63292) != 0);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Monitors the total check setup.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <returns>True if setup was done correctly.</returns>
        public bool MonitorCheckTPSSetup(android.App.Activity activity){
            // Three outcomes follow. When setup was never done, a warning is posted and a resource
            // flag is returned at once, before the user answers. When only the session setup is
            // missing, station setup starts. Otherwise a second resource flag is returned.
            System.Action myAction = null;
            // The state object carries both the calling activity and this main activity into the
            // warning callback that runs later on the UI thread.
            MainActivity.TpsSetupCallbackState state = new MainActivity.TpsSetupCallbackState();
            state.activity = activity;
            state.mainActivity = this;
            if (!Document.TpsConfig.SetupDone){
                if (myAction == null) myAction = new System.Action(state.ShowWarningYesNo);
                RunOnUiThread(myAction);

                return Surveying.ResourceIds.GetInt(63296) != 0;
            }

            //If setup was done but not the session one we call the tps station setup dialog
            if (Document.TpsConfig.SetupDone && !Document.TpsConfig.SessionSetupDone){
                MonitorTPSStationSetup();
                // The flag is read as soon as MonitorTPSStationSetup returns. A station setup
                // started there through StartActivityForResult has not finished yet, because that
                // call is asynchronous.
                return Document.TpsConfig.SessionSetupDone;
            }

            return Surveying.ResourceIds.GetInt(63300) != 0;
        }

        /// <summary>
        /// Result of dialog to run the TPS station setup.
        /// </summary>
        /// <param name="result"></param>
        private void OnStationSetupDialogResult(DialogButton result)
        {
            // Only the button that matches the resource value starts the station setup; any other
            // answer leaves it alone.
            if ((int)result == Surveying.ResourceIds.GetInt(63304))
            {
                MonitorTPSStationSetup();
            }
        }

        /// <summary>
        /// Monitors the TPS station setup.
        /// </summary>
        public void MonitorTPSStationSetup()
        {
            System.Action myAction = null;
            // Connects first, because the TpsInstrument checks below depend on the connection
            // attempt having run.
            ConnectInstrument(null, Surveying.ResourceIds.GetInt(63308) != 0);
            if (TpsInstrument != null){//If TPS is setted and is connected
                if (TpsInstrument.IsConnected){
                    // When the station info already has a setup mode and both setup flags are set,
                    // the user is asked on the UI thread about applying that session setup. In
                    // every other case the station setup activity opens directly.
                    if (Document.TPSStationInfo.SetupMode != XPAD.Document.TPSSetupMode.None && 
                        Document.TPSStationInfo.SetupDone && 
                        Document.TPSStationInfo.SessionSetupDone){
                        if (myAction == null) myAction = new System.Action(AskApplySessionSetup);
                        RunOnUiThread(myAction);
                    }else{
                        StartTpsStationSetup();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the TPS station setup.
        /// </summary>
        private void StartTpsStationSetup(){
            // The instrument connection is repeated here even when the caller has just connected
            // it, because this method is also reached from OnSaveSetupDialogResult.
            if (Surveying.LicenseManager.IsFeatureNine()) {
                ConnectInstrument(null, Surveying.ResourceIds.GetInt(63312) != 0);
                if (TpsInstrument != null)
                {
                    if (TpsInstrument.IsConnected)
                    {
                        android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.TPS.TPSStationSetup));
                        // PutExtra returns the same intent, so both boolean extras, under string
                        // keys 12701 and 12736, end up on the intent that is started.
                        android.Content.Intent databack = intent.PutExtra(Surveying.StringTable.GetString2(12701), Surveying.ResourceIds.GetInt(63316) != 0);
                        databack = intent.PutExtra(Surveying.StringTable.GetString2(12736), Surveying.ResourceIds.GetInt(63320) != 0);
                        StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63324));
                    }
                }
            }
        }

        /// <summary>
        /// Monitors the TPS configuration.
        /// </summary>
        private void OpenMonitorTpsSettings()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine()){
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorTPSSettingsActivity));
                StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63328));
            }
        }

        /// <summary>
        /// Result of the question to apply the new session; then shows the TPS station setup.
        /// </summary>
        /// <param name="result"></param>
        private void OnSaveSetupDialogResult(DialogButton result)
        {
            // On the matching button, TpsConfig takes the values that Assign copies from
            // TPSStationInfo and is then persisted to the database.
            if ((int)result == Surveying.ResourceIds.GetInt(63332)){

                // FirstPointCode is saved before Assign and restored after it, so the
                // configuration keeps its own first point code instead of the station info's.
                var oldPointCode = Document.TpsConfig.FirstPointCode;

                Document.TpsConfig.Assign(Document.TPSStationInfo);
                Document.TpsConfig.FirstPointCode = oldPointCode;
                Document.TpsConfig.Save(Document.Database);
            }

            // The station setup runs whichever button was pressed; only the copy into TpsConfig
            // depends on the answer.
            StartTpsStationSetup();
        }
        
        /// <summary>
        /// Starts the monitor when the total station setup and tolerances are valid.
        /// </summary>
        private void StartMonitorIfReady()
        {
            System.Action action = null;
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine()){
                // The initial value is overwritten in both branches below.
                bool b = Surveying.ResourceIds.GetInt(63336) != 0;
                // When either setup flag is missing, MonitorCheckTPSSetup decides, and it may show
                // a warning or start station setup instead. When both flags are set, a resource
                // flag decides.
                if (!Document.TpsConfig.SetupDone || !Document.TpsConfig.SessionSetupDone){
                    b = MonitorCheckTPSSetup(this);
                }else{
                    b = Surveying.ResourceIds.GetInt(63340) != 0;
                }
                if (b){
                    // With valid tolerances, the monitor opens and the return skips the warning;
                    // with invalid tolerances, only the warning is posted.
                    if (MonitorTPS.MonitorSettings.TPSSettings.IsValidTolerance){
                        android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorActivity));
                        android.Content.Intent databack = intent.PutExtra(Surveying.StringTable.GetString2(12657), Surveying.ResourceIds.GetInt(63344) != 0);
                        StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63348));
                        return;
                    }
                    if (action == null) action = new System.Action(WarnMonitorToleranceInvalid);
                    RunOnUiThread(action);
                }
            }
        }

        /// <summary>
        /// Monitors the manual total station point survey.
        /// </summary>
        private void StartMonitorTpsManual()
        {
            System.Action action = null;
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine()){
                // Unlike StartMonitorIfReady, this method connects the instrument first and always
                // calls MonitorCheckTPSSetup, even when both setup flags are already set.
                ConnectInstrument(null, Surveying.ResourceIds.GetInt(63352) != 0);
                if (TpsInstrument != null){
                    if (TpsInstrument.IsConnected){
                        if (MonitorCheckTPSSetup(this)){
                            // The tolerance check comes last, so a tolerance warning appears only
                            // when connection and setup have both passed.
                            if (MonitorTPS.MonitorSettings.TPSSettings.IsValidTolerance){
                                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorTPSManual));
                                StartActivity(intent);
                                return;
                            }
                            if (action == null) action = new System.Action(WarnManualMonitorToleranceInvalid);
                            RunOnUiThread(action);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Monitors the total reading.
        /// </summary>
        private void OpenMonitorTpsResult()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine()) {
                // The TPS result view needs no instrument connection, only the IsFeatureNine
                // license.
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorTPSResult));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Monitors the report from total station.
        /// </summary>
        private void OpenMonitorReportWithFlag()
        {
            //Startup activity only if checked	
            if (Surveying.LicenseManager.IsFeatureNine())
            {
                android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.Monitor.MonitorReportActivity));
                android.Content.Intent databack = intent.PutExtra(Surveying.StringTable.GetString2(12657), Surveying.ResourceIds.GetInt(63356) != 0);
                StartActivity(intent);
            }
        }

        #region Connect/Disconnect device
        /// Dialogstring
        /// "Wait please" - "Starting" 
        public void StartFirstGPSPolling(android.Content.Context context, ProgressDialogTaskCompleteProc StartGPSPollingCompleteProc = null){
            // With the NMEA GPSHW profile, polling starts directly on the calling thread with no
            // dialog. StartGPSPollingCompleteProc is not invoked on that path.
            if (Gps.GPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_GPS_NMEA_GPSHW){
                Gps.StartPolling((id.GPS.GPSPollingRequest)Surveying.ResourceIds.GetInt(63360));
                return;
            }
            // For other profiles, a progress dialog titled with the profile name runs PollGpsTask
            // and hands the completion procedure to the task.
            WaitingDialogTask n = new WaitingDialogTask(context, Gps.GPSProfile.Name, languageStrings[Surveying.ResourceIds.GetInt(63364)], PollGpsTask, StartGPSPollingCompleteProc);
            // The argument array is sized and indexed by resource values and filled with an empty
            // string; PollGpsTask does not read its args.
            Java.Lang.Object[] args = new Java.Lang.Object[Surveying.ResourceIds.GetInt(63368)];
            args[Surveying.ResourceIds.GetInt(63372)] = "";
            n.Execute(args);
        }

        private bool PollGpsTask(WaitingDialogTaskUpdateMessage UpdateMessage, params Java.Lang.String[] args){
            Gps.StartPolling((id.GPS.GPSPollingRequest)Surveying.ResourceIds.GetInt(63376));
            return Surveying.ResourceIds.GetInt(63380) != 0;
        }

        /// <summary>
        /// Disconnects the device.
        /// Dialogstring
        /// "Please wait" - "Disconnecting"
        /// </summary>
        /// <param name="context">The context.</param>
        public void DisconnectDevice(android.Content.Context context = null, ProgressDialogTaskCompleteProc completeProc = null){

            // With a context and an instrument, disconnection runs inside a progress dialog task.
            // With a context but no instrument, devices are disconnected at once and completeProc
            // is called directly with a resource flag. Without a context, devices are disconnected
            // at once and completeProc is never called.
            if (context != null){
                if (Gps != null || TpsInstrument != null){
                    WaitingDialogTask dialog = new WaitingDialogTask(context, languageStrings[Surveying.ResourceIds.GetInt(63492)], languageStrings[Surveying.ResourceIds.GetInt(63496)], DisconnectTask, completeProc);
                    Java.Lang.Object[] args = new Java.Lang.Object[Surveying.ResourceIds.GetInt(63500)];
                    args[Surveying.ResourceIds.GetInt(63504)] = "";
                    dialog.Execute(args);
                }else{
                    DisconnectAllDevices(Surveying.ResourceIds.GetInt(63508) != 0);
                    if (completeProc != null){
                        completeProc(Surveying.ResourceIds.GetInt(63512) != 0);
                    }
                }
            }else{
                DisconnectAllDevices(Surveying.ResourceIds.GetInt(63516) != 0);
            }
        }

        /// <summary>
        /// Disconnects the device.
        /// </summary>
        /// <param name="bStopLog">if set to <c>true</c> stop log.</param>
        public void DisconnectDevice(bool bStopLog){
            // Passes the caller's stop-log choice straight through, whereas the other overload and
            // DisconnectTask take it from resource values.
            DisconnectAllDevices(bStopLog);
        }

        /// <summary>
        /// Disconnect device from task dialog.
        /// </summary>
        private bool DisconnectTask(WaitingDialogTaskUpdateMessage UpdateMessage, params Java.Lang.String[] args){
            DisconnectAllDevices(Surveying.ResourceIds.GetInt(63520) != 0);
            return Surveying.ResourceIds.GetInt(63524) != 0;
        }

        /// <summary>
        /// Disconnects the device.
        /// </summary>
        /// <param name="bStopLog">if set to <c>true</c> stop log.</param>
        private void DisconnectAllDevices(bool bStopLog){
            // The smart pole profile is saved before its instrument is disconnected. GPS and total
            // station are each disconnected, then disposed, then cleared, so later null checks see
            // no instrument.
            SmartPoleManager.SaveInstrumentsProfile();
            SmartPoleManager.DisconnectInstrument();
            if (Gps != null){
                Gps.DisconnectDevice(bStopLog);
                Gps.DisposeDevice(Surveying.ResourceIds.GetInt(63528) != 0);
                Gps = null;
            }

            if (TpsInstrument != null){
                TpsInstrument.DisconnectDevice();
                TpsInstrument.DisposeDevice(Surveying.ResourceIds.GetInt(63532) != 0);
                TpsInstrument = null;
            }
            
            // Resetting the smart pole and clearing instrumentProfile makes LoadMainProfile choose
            // a profile again on its next call.
            SmartPoleManager.ResetInstrument();
            instrumentProfile = null;
        }
        
        /// <summary>
        /// Gets the profile of the instrument.
        /// </summary>
        private void LoadMainProfile()
        {
            // A profile is loaded only when none is cached. An enabled smart pole supplies the
            // main profile; otherwise the profile list is loaded from InstrumentsProfiles.
            if (instrumentProfile == null){ //Set a default 
                if (SmartPoleManager != null){
                    if (SmartPoleManager.Enabled){
                        instrumentProfile = SmartPoleManager.GetMainProfile();
                        return;
                    }
                }
                XPAD.Instruments.InstrumentsProfiles manager = new XPAD.Instruments.InstrumentsProfiles();
                var profileslist = new List<id.InstrumentProfile>();
                Int32 index = manager.LoadProfilesList(profileslist);
                // LoadProfilesList returns an index into the list it fills; the profile is taken
                // only when that index reaches the resource minimum, otherwise instrumentProfile
                // stays null.
                if (index >= Surveying.ResourceIds.GetInt(63536)){
                    instrumentProfile = profileslist[index];
                }
            }
        }
        #endregion                
        
        /// <summary>
        /// Shows the GPUID form.
        /// </summary>
        private void OpenGpuidSend()
        {
            // The GPUID form has no license or connection check before it opens.
            android.Content.Intent intent = new android.Content.Intent(this, typeof(XPAD.GPS.GPSSendGPUID));
            StartActivityForResult(intent, Surveying.ResourceIds.GetInt(63540));
        }

        /// <summary>
        /// Shows the brand and model of the connected instrument and adds its connection data to the notes.
        /// </summary>
        /// <param name="detail">The detail text.</param>
        private void ShowBrandModelNote(string detail){
            string strBrand;
            System.Action action = null;
            System.Action tpsAction = null;
            // The state object receives the brand and model text through its message field and
            // carries it, with the detail, into the toast callback posted to the UI thread.
            MainActivity.BrandModelNoteState state = new MainActivity.BrandModelNoteState();
            state.detail = detail;
            state.mainActivity = this;
            
            strBrand = "";
            state.message = "";
            
            // The GPS takes precedence, so when both instruments exist only the GPS brand is
            // announced. The two callbacks differ in the sound they play.
            if (Gps != null){
                XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(Gps.GPSProfile.IDInstrument, out strBrand, out state.message);
                if (action == null) action = new System.Action(state.PlaySoundAndShowToast);
                RunOnUiThread(action);
            }else if (TpsInstrument != null) {
                XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(TpsInstrument.TPSProfile.IDInstrument, out strBrand, out state.message);
                if (tpsAction == null) tpsAction = new System.Action(state.PlayAltSoundAndShowToast);
                RunOnUiThread(tpsAction);
            }

            // Connection data becomes a survey note only when the document asks for it. A
            // connected GPS adds its note and returns; otherwise a connected total station adds
            // its own after its brand and model are looked up again.
            if (Document.SaveInstrumentConnectionData){
                if (Gps != null){
                    if (Gps.IsConnected){
                        Document.Survey.AddNote(Gps.GPSProfile.ConnectionData(strBrand, state.message, Gps.SerialReceiver));
                        return;
                    }
                }
                if (TpsInstrument != null && TpsInstrument.IsConnected){
                    XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(TpsInstrument.TPSProfile.IDInstrument, out strBrand, out state.message);
                    Document.Survey.AddNote(TpsInstrument.TPSProfile.ConnectionData(strBrand, state.message));
                }
            }
        }

        /// <summary>
        /// Refreshes the view of the connected instrument.
        /// </summary>
        private void OnInstrumentDisconnected()
        {
            System.Action gpsAction = null;
            System.Action tpsAction = null;
            // Only one announcement is posted; the GPS takes precedence, and the return keeps the
            // total station message from following.
            if (Gps != null){
                if (gpsAction == null) gpsAction = new System.Action(AnnounceGpsDisconnected);
                RunOnUiThread(gpsAction);
                return;
            }
            if (TpsInstrument != null){
                if (tpsAction == null) tpsAction = new System.Action(AnnounceTpsDisconnected);
                RunOnUiThread(tpsAction);
            }
        }

        /// <summary>
        /// Refreshes the GPS view.
        /// </summary>
        private void OnGpsReconnecting()
        {
            System.Action action = null;
            if (Gps != null){
                if (action == null) action = new System.Action(AnnounceGpsReconnecting);
                RunOnUiThread(action);
            }
        }

        /// <summary>
        /// Refreshes the GPS view with the specified text.
        /// </summary>
        /// <param name="message">The message.</param>
        private void OnGpsErrorMessage(string message)
        {
            System.Action action = null;
            // The message is copied into a state object so the toast callback can show it later on
            // the UI thread; nothing is shown when Gps is null.
            MainActivity.GpsStatusState state = new MainActivity.GpsStatusState();
            state.message = message;
            if (Gps != null){
                if (action == null) action = new System.Action(state.ShowToastMessage);
                RunOnUiThread(action);
            }
        }
        
        /// <summary>
        /// Prepare to process RTCM 1021 message.
        /// </summary>
        /// <param name="Rtcm1021">The rtcm1021.</param>
        private void ForwardRtcm1021(MIRITIA.Core.RTCM1021 Rtcm1021)
        {
            // Stored in the GPS store without saving to the database, unlike the 1025 message.
            this.Document.GpsStore.SetRtcm1021Parameters(Rtcm1021);
        }
        
        /// <summary>
        /// Prepare to process RTCM 1023 message.
        /// </summary>
        /// <param name="Rtcm1023">The rtcm1023.</param>
        private void ForwardRtcm1023(MIRITIA.Core.RTCM1023 Rtcm1023)
        {
            this.Document.GpsStore.SetRtcm1023(Rtcm1023);
        }

        /// <summary>
        /// Prepare to process RTCM 1025 message.
        /// </summary>
        /// <param name="Rtcm1025">The rtcm1025.</param>
        private void ForwardRtcm1025(MIRITIA.Core.RTCM1025 Rtcm1025)
        {
            // The localization is stored only when its coordinate system accepts the 1025
            // message; rejected messages leave the store unchanged.
            if (Document.GpsStore.SetRtcm1025(Rtcm1025))
            {
                // An accepted localization is persisted to the database right away.
                Document.GpsStore.Save(Document.Database);

                if (Gps != null)
                {
                    // The mode is first reset with resource values and then replaced. Three
                    // profile process modes each map to a fixed mode, any other maps to a default,
                    // and the profile's RTCM31 flag is applied with the result. When Gps is null,
                    // the mode is left as it was.
                    Document.GpsStore.SetRtcm31Mode(Surveying.ResourceIds.GetInt(63544) != 0, (MIRITIA.CoordTransf.RTCM31ProcessMode)Surveying.ResourceIds.GetInt(63548));
                    MIRITIA.CoordTransf.RTCM31ProcessMode mode;
                    if ((int)Gps.GPSProfile.RTKSettings.RTCM31ProcessMode == Surveying.ResourceIds.GetInt(63552)){
                        mode = (MIRITIA.CoordTransf.RTCM31ProcessMode)Surveying.ResourceIds.GetInt(63556);
                    }else if ((int)Gps.GPSProfile.RTKSettings.RTCM31ProcessMode == Surveying.ResourceIds.GetInt(63560)){
                        mode = (MIRITIA.CoordTransf.RTCM31ProcessMode)Surveying.ResourceIds.GetInt(63564);
                    }else if ((int)Gps.GPSProfile.RTKSettings.RTCM31ProcessMode == Surveying.ResourceIds.GetInt(63568)){
                        mode = (MIRITIA.CoordTransf.RTCM31ProcessMode)Surveying.ResourceIds.GetInt(63572);
                    }else {
                        mode = (MIRITIA.CoordTransf.RTCM31ProcessMode)Surveying.ResourceIds.GetInt(63576);
                    }
                    Document.GpsStore.SetRtcm31Mode(Gps.GPSProfile.RTKSettings.RTCM31, mode);
                }


            }
        }
    }
}
