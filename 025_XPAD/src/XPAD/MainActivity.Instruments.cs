/*
 * Connects the activity to its survey instruments: a GPS receiver, a total station, a laser
 * distance meter, an echo sounder and a locator. It passes their callbacks on to the screen
 * through RunOnUiThread, and some GPS callbacks also add notes to the survey. The laser, sounder
 * and locator follow one pattern. A cached profile is loaded lazily from the saved profile list,
 * and a device object is built once from that profile's ID with its event handlers attached. A
 * Disconnect method disposes the device and clears both it and the profile, so the next Connect
 * starts fresh. The code also exposes folder paths and lazily created monitors gated by license
 * checks, and opens the axis selection dialog in three modes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Toast = MIRITIA.Core.Toast;
using Android.OS;
using Android.Graphics;

using Java.IO;
using Java.Net;
using Java.Security;

using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.Settings;
using XPAD.Instruments;
using XPAD.Roads;
using XPAD.SmartPole;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Runs when configuring the GPS receiver fails; it does nothing at all unless a Gps object
        /// exists.
        /// </summary>
        private void OnGpsConfigurationError()
        {
            if (Gps != null)
            {
                RunOnUiThread(AnnounceGpsConfigurationError);

                // The note is only written when the receiver is configured to always report, and
                // the GSV status value is used as an index into languageStrings, so that array
                // must have an entry at that position.
                if (AppActivity.AppSettings.ConfigureReceiverAlways)
                    Document.Survey.AddNote(languageStrings[(int)MIRITIA.Instruments.GPS.GPSSatellitesGSV.SatellitesGSVStatus.gsvsDateRecInGPSINFOList]);
            }
        }

        /// <summary>
        /// The success counterpart of OnGpsConfigurationError, with the same Gps guard.
        /// </summary>
        private void OnGpsConfigurationCompleted()
        {
            if (Gps != null)
            {
                RunOnUiThread(AnnounceGpsConfigured);

                // Same rule as OnGpsConfigurationError: the status enum value picks the note text out of
                // languageStrings.
                if (AppActivity.AppSettings.ConfigureReceiverAlways)
                    Document.Survey.AddNote(languageStrings[(int)MIRITIA.Instruments.GPS.GPSSatellitesGSV.SatellitesGSVStatus.gsvsIconRecInGPSINFOList]);
            }
        }

        /// <summary>
        /// GPS takes precedence here. When a Gps object exists, only its announcement is queued and
        /// the method returns, so the total station message appears only when there is no Gps but a
        /// TpsInstrument exists. With neither present, nothing happens.
        /// </summary>
        private void OnInstrumentNotFound()
        {
            if (Gps != null)
            {
                RunOnUiThread(AnnounceGpsNotFound);
                return;
            }

            if (TpsInstrument != null)
                RunOnUiThread(AnnounceTpsNotFound);
        }

        /// <summary>
        /// Refreshes the fix display from the current Gps object on the UI thread, and does nothing
        /// when no receiver is attached.
        /// </summary>
        private void UpdateFixQuality(MIRITIA.Instruments.GPS.GPSFixQuality fixQuality)
        {
            if (Gps != null)
                RunOnUiThread(() => { UpdateGPSFixInfo(Gps); });
        }

        /// <summary>
        /// Turns the fix flag into one of two announcements, so each call queues exactly one
        /// message while a receiver exists.
        /// </summary>
        private void OnGpsCheckQualityChanged(bool fix)
        {
            if (Gps != null)
            {
                if (fix)
                    RunOnUiThread(AnnounceGpsFix);
                else
                    RunOnUiThread(AnnounceGpsNoFix);
            }
        }

        /// <summary>
        /// Stores the callback that ReportProgress invokes; passing null turns progress reporting
        /// off.
        /// </summary>
        public void SetGPSProgressProc(ProgressDialogTaskUpdateProgressProc proc)
        {
            gpsProgressProc = proc;
        }

        /// <summary>
        /// Forwards the page number to the registered callback, and does nothing when none has been
        /// set.
        /// </summary>
        private void ReportProgress(int page)
        {
            if (gpsProgressProc != null)
                gpsProgressProc(page);
        }

        /// <summary>
        /// Projects a geodetic position to local grid coordinates through the document's GPS store.
        /// Latitude, longitude and height go in, and the outputs are written straight into
        /// posXYZ.X, Y and Z in that order. The Boolean returned by Forward is passed back
        /// unchanged.
        /// </summary>
        public bool gpsOnCalculateNEZ(GPSPosition posGPS, out XYZPoint posXYZ)
        {
            return Document.GpsStore.Forward(posGPS.Latitude, posGPS.Longitude, posGPS.Height, out posXYZ.X, out posXYZ.Y, out posXYZ.Z);
        }

        /// <summary>
        /// A lost connection only starts the waiting task on the UI thread; this handler makes no
        /// reconnect attempt itself.
        /// </summary>
        void OnGpsConnectionLost(object sender, EventArgs e)
        {
            RunOnUiThread(StartGpsWaitingTask);
        }

        /// <summary>
        /// Picks the receiver to reconnect. This is the activity's Gps by default, or the smart
        /// pole's receiver in use when a SmartPoleManager exists and is enabled. Returns false when
        /// no receiver is found, and also when any exception is thrown, since the catch swallows
        /// it.
        /// </summary>
        private bool ReconnectGps(WaitingDialogTaskUpdateMessage proc, params Java.Lang.String[] message)
        {
            bool ret = false;
            try
            {
                MIRITIA.Instruments.GPS.GPSReceiver g = Gps;

                if (SmartPoleManager != null)
                {
                    if (SmartPoleManager.Enabled)
                        g = SmartPoleManager.GPSReceiverInUse;
                }

                // With no receiver, ret keeps its initial false.
                if (g != null)
                    ret = g.Reconnect();
            }
            catch { };
            return ret;
        }

        private void OnGpsReconnectCompleted(bool clickOK)
        {
        }

        /// <summary>
        /// Uses the same receiver choice as ReconnectGps, so an abort reaches the receiver that is
        /// reconnecting; keep the two selections in step.
        /// </summary>
        private void AbortGpsReconnect()
        {
            MIRITIA.Instruments.GPS.GPSReceiver g = Gps;

            if (SmartPoleManager != null)
            {
                if (SmartPoleManager.Enabled)
                    g = SmartPoleManager.GPSReceiverInUse;
            }

            if (g != null)
                g.AbortReconnect();
        }

        /// <summary>
        /// This method and the two below it only queue the matching view refresh on the UI thread.
        /// </summary>
        private void RefreshGpsView()
        {
            RunOnUiThread(AnnounceGpsViewRefresh);
        }

        private void RefreshTpsView()
        {
            RunOnUiThread(AnnounceTpsViewRefresh);
        }

        private void RefreshLocatorView()
        {
            RunOnUiThread(AnnounceLocatorViewRefresh);
        }

        /// <summary>
        /// Shows a short toast on the UI thread using the application context, so callers on any
        /// thread can use it.
        /// </summary>
        private void ShowMessageOnUi(string message)
        {
            RunOnUiThread(() => { Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show(); });
        }

        /// <summary>
        /// A thin pass-through to the smart pole manager. Unlike ReconnectGps it does not check for
        /// null, so SmartPoleManager must be set before this is called.
        /// </summary>
        private bool QuerySmartPole(out double lat, out double lon, out XYZPoint posXYZ, out MIRITIA.Instruments.GPS.GPSFixQuality fix, out bool base_reached, out bool actpos_reached, out bool averageduino_reached, out double altura_antena, out double height_altere)
        {
            return SmartPoleManager.DoOnSmartPole(out lat, out lon, out posXYZ, out fix, out base_reached, out actpos_reached, out averageduino_reached, out altura_antena, out height_altere);
        }

        /// <summary>
        /// The point is stored only when the manager's add flag is on; SmartPoleManager must also
        /// be non-null.
        /// </summary>
        private void AddSmartLocalizationPoint(double X, double Y, double Z)
        {
            if (SmartPoleManager.ChkAddSmartLocalizationPoint)
            {
                SmartPoleManager.AddLocalizationPoint(X, Y, Z);
            }
        }

        /// <summary>
        /// Both the setup and the session setup must be done before targets are counted. Otherwise
        /// the result is false, even if fixed targets are stored.
        /// </summary>
        private bool HasFixedTargets()
        {
            if (Document.TpsConfig.SetupDone)
            {
                if (Document.TpsConfig.SessionSetupDone)
                    return (Document.TpsConfig.FixedTargetsCount() > 0);
            }

            return false;
        }

        /// <summary>
        /// Uses the same two setup gates as HasFixedTargets before asking the configuration to
        /// check the target id.
        /// </summary>
        private bool IsFixedTargetValid(double id)
        {
            if (Document.TpsConfig.SetupDone)
            {
                if (Document.TpsConfig.SessionSetupDone)
                    return Document.TpsConfig.CheckFixedTarget(id);
            }

            return false;
        }

        /// <summary>
        /// Loads the profile only while none is cached. LoadLaserDistoProfilesList fills the list
        /// and returns a position in it. A negative position leaves laserDistoProfile null, which
        /// makes ConnectLaserDisto do nothing when it is called with null.
        /// </summary>
        private void LoadLaserProfile()
        {
            if (laserDistoProfile == null)
            {
                XPAD.Instruments.InstrumentsProfiles iprofile = new XPAD.Instruments.InstrumentsProfiles();
                List<MIRITIA.Instruments.InstrumentProfile> iplist = new List<MIRITIA.Instruments.InstrumentProfile>();
                int ipprofposition = iprofile.LoadLaserDistoProfilesList(iplist);
                if (ipprofposition >= 0)
                    laserDistoProfile = iplist[ipprofposition];
            }
        }

        /// <summary>
        /// A null argument means the saved profile is used; for example, a returned position of 0
        /// selects iplist[0]. A profile of any other instrument type is ignored without a message.
        /// An existing LaserDisto is reused even when a different profile is passed, and it is only
        /// reconnected if it is not connected.
        /// </summary>
        public void ConnectLaserDisto(MIRITIA.Instruments.InstrumentProfile profile)
        {
            if (profile == null)
            {
                LoadLaserProfile();
                profile = laserDistoProfile;
            }

            if (profile != null)
            {
                // The type check comes before the cast, so the cast below cannot fail for a
                // profile of another instrument type.
                if (profile.IntrumentType == MIRITIA.Instruments.InstrumentType.itLaserDisto)
                {
                    MIRITIA.Instruments.Laser.InstrumentProfileLaserDisto p = (MIRITIA.Instruments.Laser.InstrumentProfileLaserDisto)profile;
                    if (LaserDisto == null)
                    {
                        // An ID that matches none of the three constants leaves LaserDisto null,
                        // which leads to the no-laser announcement further down.
                        if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_LASERDISTO_ALRINOR_DISTO)
                            LaserDisto = new MIRITIA.Instruments.Laser.AlrinorDisto(this, p);
                        else if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_LASERDISTO_ALRINOR_DISTO_BLE)
                            LaserDisto = new MIRITIA.Instruments.Laser.AlrinorDistoBLE(this, p);
                        else if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_LASERDISTO_BOSCH_DISTO)
                            LaserDisto = new MIRITIA.Instruments.Laser.BoschDisto(this, p);

                        if (LaserDisto != null)
                        {
                            // Handlers are attached only when the object is created, so repeated
                            // calls do not attach them twice. They are attached before
                            // ConnectDevice, so a connection reported during that call still
                            // reaches them.
                            LaserDisto.OnConnected += OnLaserConnected;
                            LaserDisto.OnDisconnected += OnLaserDisconnected;
                            LaserDisto.ConnectDevice();
                        }
                    }
                    else
                    {
                        if (LaserDisto != null)
                        {
                            if (!LaserDisto.IsConnected)
                                LaserDisto.ConnectDevice();
                        }
                    }

                    if (LaserDisto == null)
                    {
                        RunOnUiThread(AnnounceNoLaserDisto);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing laserDistoProfile as well as the device makes the next ConnectLaserDisto(null)
        /// reload the saved profile list.
        /// </summary>
        public void DisconnectLaserDisto()
        {
            if (LaserDisto != null)
            {
                LaserDisto.DisconnectDevice();
                LaserDisto.DisposeDevice(false);
                LaserDisto = null;
            }

            laserDistoProfile = null;
        }

        /// <summary>
        /// The description shows brand, model and the instrument type text separated by spaces,
        /// looked up from the connected device's profile ID.
        /// </summary>
        private void OnLaserConnected(string manufacturename)
        {
            string brand = "";
            string model = "";
            if (LaserDisto != null)
            {
                XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(LaserDisto.LaserDistoProfile.IDInstrument, out brand, out model);
                RunOnUiThread(() => edDescription.Text = brand + " " + model + " " + XPAD.Instruments.InstrumentsProfiles.GetInstrumentIntTypeText(MIRITIA.Instruments.InstrumentType.itLaserDisto));
            }
        }

        /// <summary>
        /// The guard means no announcement is made once DisconnectLaserDisto has cleared the
        /// device.
        /// </summary>
        private void OnLaserDisconnected()
        {
            if (LaserDisto != null)
                RunOnUiThread(AnnounceLaserDisconnected);
        }

        /// <summary>
        /// Same lazy loading as LoadLaserProfile, but reading the echo sounder profile list.
        /// </summary>
        private void LoadESounderProfile()
        {
            if (eSounderProfile == null)
            {
                XPAD.Instruments.InstrumentsProfiles iprofile = new XPAD.Instruments.InstrumentsProfiles();
                List<MIRITIA.Instruments.InstrumentProfile> iplist = new List<MIRITIA.Instruments.InstrumentProfile>();
                int ipprofposition = iprofile.LoadESounderProfilesList(iplist);
                if (ipprofposition >= 0)
                    eSounderProfile = iplist[ipprofposition];
            }
        }

        /// <summary>
        /// Mirrors ConnectLaserDisto. The simulation ID builds the same driver class as the real
        /// sounder, but first sets the profile's simulator file. When profile was null, that object
        /// is the cached eSounderProfile, so the setting stays on the cached profile.
        /// </summary>
        public void ConnectESounder(MIRITIA.Instruments.InstrumentProfile profile)
        {
            if (profile == null)
            {
                LoadESounderProfile();
                profile = eSounderProfile;
            }

            if (profile != null)
            {
                if (profile.IntrumentType == MIRITIA.Instruments.InstrumentType.itESounder)
                {
                    MIRITIA.Instruments.ESounder.InstrumentProfileESounder p = (MIRITIA.Instruments.ESounder.InstrumentProfileESounder)profile;
                    if (ESounder == null)
                    {
                        if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_ESOUNDER_OHMEX_SONARMITE)
                            ESounder = new MIRITIA.Instruments.ESounder.SonarMite(this, p);
                        else if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_ESOUNDER_SIMULATION)
                        {
                            profile.ComSettings.FileSimulator = XPAD.XPADConstants.EsounderSimulationFile;
                            ESounder = new MIRITIA.Instruments.ESounder.SonarMite(this, p);
                        }

                        if (ESounder != null)
                        {
                            ESounder.OnConnected += OnESounderConnected;
                            ESounder.OnDisconnected += OnESounderDisconnected;
                            // Unlike the laser, the sounder has a third event for a device that
                            // cannot be found.
                            ESounder.OnESounderNotFound += OnESounderNotFound;
                            ESounder.ConnectDevice();
                        }
                    }
                    else
                    {
                        if (ESounder != null)
                        {
                            if (!ESounder.IsConnected)
                                ESounder.ConnectDevice();
                        }
                    }

                    if (ESounder == null)
                    {
                        RunOnUiThread(AnnounceNoESounder);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the device and clears both the device and the cached profile, as
        /// DisconnectLaserDisto does.
        /// </summary>
        public void DisconnectESounder()
        {
            if (ESounder != null)
            {
                ESounder.DisconnectDevice();
                ESounder.DisposeDevice(false);
                ESounder = null;
            }

            eSounderProfile = null;
        }

        /// <summary>
        /// Builds the same brand, model and type description as OnLaserConnected, from the
        /// sounder's profile.
        /// </summary>
        private void OnESounderConnected(string manufacturename)
        {
            string brand = "";
            string model = "";
            if (ESounder != null)
            {
                XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(ESounder.ESounderProfile.IDInstrument, out brand, out model);
                RunOnUiThread(() => edDescription.Text = brand + " " + model + " " + XPAD.Instruments.InstrumentsProfiles.GetInstrumentIntTypeText(MIRITIA.Instruments.InstrumentType.itESounder));
            }
        }

        private void OnESounderDisconnected()
        {
            if (ESounder != null)
                RunOnUiThread(AnnounceESounderDisconnected);
        }

        /// <summary>
        /// The not-found message appears only while the sounder object still exists.
        /// </summary>
        private void OnESounderNotFound()
        {
            if (ESounder != null)
            {
                RunOnUiThread(AnnounceESounderNotFound);
            }
        }

        /// <summary>
        /// Reads the saved locator profile list on every call without caching it, and returns true
        /// when the loader returns a position of zero or more. locatorProfile is left unchanged.
        /// </summary>
        public bool IsLocatorProfileActive()
        {
            XPAD.Instruments.InstrumentsProfiles iprofile = new XPAD.Instruments.InstrumentsProfiles();
            List<MIRITIA.Instruments.InstrumentProfile> iplist = new List<MIRITIA.Instruments.InstrumentProfile>();
            int ipprofposition = iprofile.LoadLocatorProfilesList(iplist);
            return (ipprofposition >= 0);
        }

        /// <summary>
        /// Same lazy loading pattern, but for the locator profile.
        /// </summary>
        private void LoadLocatorProfile()
        {
            if (locatorProfile == null)
            {
                XPAD.Instruments.InstrumentsProfiles iprofile = new XPAD.Instruments.InstrumentsProfiles();
                List<MIRITIA.Instruments.InstrumentProfile> iplist = new List<MIRITIA.Instruments.InstrumentProfile>();
                int ipprofposition = iprofile.LoadLocatorProfilesList(iplist);
                if (ipprofposition >= 0)
                    locatorProfile = iplist[ipprofposition];
            }
        }

        /// <summary>
        /// Follows the laser pattern with a single supported locator ID. Any other ID leaves
        /// Locator null and produces the no-locator announcement.
        /// </summary>
        public void ConnectLocator(MIRITIA.Instruments.InstrumentProfile profile)
        {
            if (profile == null)
            {
                LoadLocatorProfile();
                profile = locatorProfile;
            }

            if (profile != null)
            {
                if (profile.IntrumentType == MIRITIA.Instruments.InstrumentType.itLocator)
                {
                    MIRITIA.Instruments.Locator.InstrumentProfileLocator p = (MIRITIA.Instruments.Locator.InstrumentProfileLocator)profile;
                    if (Locator == null)
                    {
                        if (profile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_LOCATOR_EZICAT)
                            Locator = new MIRITIA.Instruments.Locator.EziCat(this, p);

                        if (Locator != null)
                        {
                            Locator.OnConnected += OnLocatorConnected;
                            Locator.OnDisconnected += OnLocatorDisconnected;
                            Locator.ConnectDevice();
                        }
                    }
                    else
                    {
                        if (Locator != null)
                        {
                            if (!Locator.IsConnected)
                                Locator.ConnectDevice();
                        }
                    }

                    if (Locator == null)
                    {
                        RunOnUiThread(AnnounceNoLocator);
                    }
                }
            }
        }

        /// <summary>
        /// With bFinalDestroy false the device is only disconnected, and the object, its handlers
        /// and the cached profile are kept. ConnectLocator then takes its reuse branch and
        /// reconnects that same object. With true, the device is disposed and both references are
        /// cleared.
        /// </summary>
        public void DisconnectLocator(bool bFinalDestroy)
        {
            if (Locator != null)
            {
                Locator.DisconnectDevice();
                if (bFinalDestroy)
                {
                    Locator.DisposeDevice(false);
                    Locator = null;
                }
            }

            if (bFinalDestroy)
                locatorProfile = null;
        }

        /// <summary>
        /// Sets the same brand, model and type description as the laser and sounder handlers, from
        /// the locator's profile.
        /// </summary>
        private void OnLocatorConnected(string manufacturename)
        {
            string brand = "";
            string model = "";
            if (Locator != null)
            {
                XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(Locator.LocatorProfile.IDInstrument, out brand, out model);
                RunOnUiThread(() => edDescription.Text = brand + " " + model + " " + XPAD.Instruments.InstrumentsProfiles.GetInstrumentIntTypeText(MIRITIA.Instruments.InstrumentType.itLocator));
            }
        }

        /// <summary>
        /// No announcement is made once DisconnectLocator(true) has cleared the object.
        /// </summary>
        private void OnLocatorDisconnected()
        {
            if (Locator != null)
                RunOnUiThread(AnnounceLocatorDisconnected);
        }

        /// <summary>
        /// Queues a state refresh only while a locator object exists.
        /// </summary>
        private void RefreshLocatorState()
        {
            if (Locator != null)
            {
                RunOnUiThread(AnnounceLocatorStateRefresh);
            }
        }

        /// <summary>
        /// Joins the sites folder and the current site with a slash; for example, "sites" and "A"
        /// give "sites/A".
        /// </summary>
        public string DocumentPath
        {
            get { return AppSettings.SitesPath + '/' + AppSettings.CurrentSite; }
        }

        /// <summary>
        /// The sound folders are the language folders: this property returns the base one, and
        /// PathSounds the current one.
        /// </summary>
        public string RootSounds
        {
            get { return LanguageBaseFolder; }
        }

        public string PathSounds
        {
            get { return LanguageFolder; }
        }

        /// <summary>
        /// Creates the position object on first access and then returns the same instance, so this
        /// property never returns null.
        /// </summary>
        public MIRITIA.Instruments.GPS.BubblePosition BubbleCurrentPosition
        {
            get
            {
                if (bubblePosition == null)
                {
                    bubblePosition = new MIRITIA.Instruments.GPS.BubblePosition();
                }
                return bubblePosition;
            }
        }

        /// <summary>
        /// Returns null whenever the license check fails, so callers must handle null. The monitor
        /// is created once, with AppDataFolder and a data subfolder path that ends in '/'.
        /// </summary>
        public MIRITIA.Monitor.MonitorGPS MonitorGPS
        {
            get
            {
                if (Surveying.LicenseManager.IsFeatureEight())
                {
                    if (gpsMonitor == null)
                    {
                        gpsMonitor = new MIRITIA.Monitor.MonitorGPS(this, AppDataFolder, AppDataFolder + Surveying.CommandLineInvoker.DataFolder + '/');
                    }
                    return gpsMonitor;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Same pattern as MonitorGPS, under a different license check and with its own cached
        /// instance.
        /// </summary>
        public MIRITIA.Monitor.MonitorTPS MonitorTPS
        {
            get
            {
                if (Surveying.LicenseManager.IsFeatureNine())
                {
                    if (monitorTps == null)
                    {
                        monitorTps = new MIRITIA.Monitor.MonitorTPS(this, AppDataFolder, AppDataFolder + Surveying.CommandLineInvoker.DataFolder + '/');
                    }
                    return monitorTps;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Both this method and OpenRoadManager start their activity with no extras and no result
        /// expected.
        /// </summary>
        private void OpenSectionTemplates()
        {
            Intent activity = new Intent(this, typeof(SectionTemplatesActivity));
            StartActivity(activity);
        }

        private void OpenRoadManager()
        {
            Intent activity = new Intent(this, typeof(RoadManager));
            StartActivity(activity);
        }

        /// <summary>
        /// The main instrument is connected before anything else, even when no instrument qualifies
        /// and no dialog opens. A total station only qualifies after CheckTPSSetup passes.
        /// </summary>
        private void LaunchAxisSelection()
        {
            AppActivity.ConnectInstrument(null, true);

            // Gps is checked first. Because of short-circuiting, CheckTPSSetup runs only when
            // there is no Gps but a TpsInstrument exists. The dialog opens in load mode.
            if ((AppActivity.Gps != null) || ((AppActivity.TpsInstrument != null) && (CheckTPSSetup())))
            {
                Intent qmenu = new Intent(this, typeof(dlgSelectAxis)).
                                PutExtra("dlgselectaxismode", dlgSelectAxis.slmLoad);
                StartActivity(qmenu);
            }
        }

        /// <summary>
        /// Uses the same gating as LaunchAxisSelection, written as nested ifs, but opens the dialog
        /// in create mode.
        /// </summary>
        private void LaunchAxisSelectionByInstrument()
        {
            AppActivity.ConnectInstrument(null, true);

            if (AppActivity.Gps != null)
            {
                Intent qmenu = new Intent(this, typeof(dlgSelectAxis)).
                                PutExtra("dlgselectaxismode", dlgSelectAxis.slmCreate);
                StartActivity(qmenu);
            }
            else
            {
                if (AppActivity.TpsInstrument != null)
                {
                    if (CheckTPSSetup())
                    {
                        Intent qmenu = new Intent(this, typeof(dlgSelectAxis)).
                                        PutExtra("dlgselectaxismode", dlgSelectAxis.slmCreate);
                        StartActivity(qmenu);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same gating again, with GPS checked first, and opens the dialog in import mode.
        /// </summary>
        private void LaunchAxisSelectionPreferGps()
        {
            AppActivity.ConnectInstrument(null, true);

            if (AppActivity.Gps != null)
            {
                Intent qmenu = new Intent(this, typeof(dlgSelectAxis)).
                                PutExtra("dlgselectaxismode", dlgSelectAxis.slmImport);
                StartActivity(qmenu);
            }
            else
            {
                if (AppActivity.TpsInstrument != null)
                {
                    if (CheckTPSSetup())
                    {
                        Intent qmenu = new Intent(this, typeof(dlgSelectAxis)).
                                        PutExtra("dlgselectaxismode", dlgSelectAxis.slmImport);
                        StartActivity(qmenu);
                    }
                }
            }
        }
    }
}
