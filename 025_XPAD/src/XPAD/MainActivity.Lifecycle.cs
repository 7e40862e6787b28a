/*
 * Runs the main activity's lifecycle. OnCreate reads runtime flags, settings and localized
 * strings, gives each shared library component a callback for its own strings, and starts the
 * update, cloud, map and logging services. It then sizes and fills the tab titles and page ids for
 * the licensed features, and wires the toolbars, document invoker, pager and collaboration
 * manager. OnResume subscribes to collaboration connection events and OnPause unsubscribes, so the
 * two must stay paired. OnDestroy releases documents, monitors and devices, then ends the process.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA.Components.UI;
using Android.Support.V4.View;
using XPAD.Misc;
using Java.Lang;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Support.V4.App;
using System.IO;
using System.Threading;
using MIRITIA.Components;
using XPAD.Document;
using MIRITIA.FileDialogs;
using MIRITIA.Dialogs;
using XPAD.Settings;
using Android.Bluetooth;
using MIRITIA.Collaborative;
using XPAD.Locator;
using MIRITIA.Cloud;
using MIRITIA.Core;
using Java.IO;
using MIRITIA.GMaps;
using MIRITIA.Monitor;
using MIRITIA.Update;
using Android.Hardware;
using Newtonsoft.Json;
using XPAD.SmartPole;
using Surveying;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Runtime flags come from ResourceIds lookups, and a nonzero value means true.
            IsRunning = ResourceIds.GetInt(60132) != 0;
            AppActivity = this;
            LicenseAccepted = ResourceIds.GetInt(60136) != 0;
            pendingCommand = ResourceIds.GetInt(60140);
            isGpsBubbleVisible = ResourceIds.GetInt(60144) != 0;
            isProgressShown = ResourceIds.GetInt(60148) != 0;
            // Installs a VM policy built from a builder on which no options are set, replacing any
            // policy set earlier in the process.
            StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());
            smartPoleManager = new TSmartPoleManager();
            // Settings are constructed only when AppSettings is still null, and only then is the
            // keyboard option copied into TextEdit, so a later change to it is not applied here.
            if (AppSettings == null)
            {
                AppSettings = new ApplicationSettings(this);
                TextEdit.ImmediateKeyboard = AppSettings.ImmediateKeyboard;
            }
            BaseActivity.OnBatteryDeviceInfo = OpenBatteryActivity;
            // Default assets are copied and language folders resolved before
            // LanguageManager.LoadStrings runs further down.
            AssetManager.CopyDefaultAsset();
            ResolveLanguageFolders();
            // Each component receives a callback it can call to fetch its localized strings;
            // GoogleMapViewer and OsmMapViewer share LoadMapViewerStrings.
            MIRITIA.Core.Common.ProcLanguageLoadStrings = LoadCommonStrings;
            MIRITIA.Instruments.GPS.GPSReceiver.ProcLanguageLoadStrings = LoadGpsReceiverStrings;
            MIRITIA.Instruments.TPS.TPSInstrument.ProcLanguageLoadStrings = LoadTpsInstrumentStrings;
            MIRITIA.ImportExport.TImpExpASCII.ProcLanguageLoadStrings = LoadAsciiImportExportStrings;
            MIRITIA.ImportExport.TGoogleEarthKML.ProcLanguageLoadStrings = LoadKmlStrings;
            MIRITIA.Components.Components.ProcLanguageLoadStrings = LoadComponentsStrings;
            MIRITIA.Cloud.CloudService.ProcLanguageLoadStrings = LoadCloudStrings;
            MIRITIA.FileDialogs.FileDialogs.ProcLanguageLoadStrings = LoadFileDialogsStrings;
            MIRITIA.GMaps.GoogleMapViewer.ProcLanguageLoadStrings = LoadMapViewerStrings;
            MIRITIA.GMaps.OsmMapViewer.ProcLanguageLoadStrings = LoadMapViewerStrings;
            MIRITIA.CoordTransf.Localization.ProcLanguageLoadStrings = LoadLocalizationStrings;
            MIRITIA.Cad.XCAD.ProcLanguageLoadStrings = LoadCadStrings;
            MIRITIA.CameraAR.MainActivity.ProcLanguageLoadStrings = LoadCameraArStrings;
            MIRITIA.Instruments.GPS.Satellite.ProcLanguageLoadStrings = LoadSatelliteStrings;
            MIRITIA.Update.AutoUpdate.ProcLanguageLoadStrings = LoadAutoUpdateStrings;
            MIRITIA.Monitor.MonitorGPS.ProcLanguageLoadStrings = LoadMonitorGpsStrings;
            MIRITIA.Monitor.MonitorTPS.ProcLanguageLoadStrings = LoadMonitorTpsStrings;
            // This reads AppSettings.LanguageSuffix, so the settings object created above must
            // already exist, or the call throws a NullReferenceException.
            AutoUpdate.Initialization(this, PackageName, Resources.GetString(ResourceIds.GetInt(60152)), "com.example.xpad", AppSettings.LanguageSuffix, APP_VERSION, AppDataFolder);
            MIRITIA.Cloud.CloudService.InitCloud("CLOUD_APP_KEY_PLACEHOLDER", "CLOUD_SECRET_PLACEHOLDER", "CLOUD_TOKEN_PLACEHOLDER", "com.example.xpad");
            // The OSM viewer gets the app data folder plus a subfolder formed by combining it with
            // CommandLineInvoker.DataFolder.
            MIRITIA.GMaps.OsmMapViewer.Initialization(AppDataFolder, System.IO.Path.Combine(AppDataFolder, CommandLineInvoker.DataFolder));
            languageStrings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(60156));
            // The page count is built in two passes. This first pass adds one increment per
            // enabled feature group to size the arrays, and the second pass fills them. Both
            // passes must test the same conditions in the same order, or an index runs past the
            // array end or leaves a slot unset. For example, with only FeatureFour licensed, the
            // length is the base count plus the FeatureFour increment.
            int l_NumPages = ResourceIds.GetInt(60160);
            if (LicenseManager.IsFeatureOne() || LicenseManager.IsFeatureTwo())
            {
                l_NumPages = l_NumPages + ResourceIds.GetInt(60164);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60168);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60172);
            }
            if (LicenseManager.IsFeatureEight() || LicenseManager.IsFeatureNine())
            {
                l_NumPages = l_NumPages + ResourceIds.GetInt(60176);
            }
            if (LicenseManager.IsFeatureThree())
            {
                // Feature Three pages count only when the language suffix is Italian or German,
                // and the fill pass repeats the same test.
                if ((AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN) || (AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_GERMAN))
                {
                    l_NumPages = l_NumPages + ResourceIds.GetInt(60180);
                }
            }
            if (LicenseManager.IsFeatureFour())
            {
                l_NumPages = l_NumPages + ResourceIds.GetInt(60184);
            }
            if (LicenseManager.IsFeatureSix())
            {
                l_NumPages = l_NumPages + ResourceIds.GetInt(60188);
            }
            // Pages holds tab titles taken from languageStrings, and pageIds holds the matching id
            // at the same index.
            Pages = new string[l_NumPages];
            pageIds = new int[l_NumPages];
            Pages[ResourceIds.GetInt(60192)] = languageStrings[ResourceIds.GetInt(60196)];
            pageIds[ResourceIds.GetInt(60200)] = ResourceIds.GetInt(60204);
            // l_NumPages is reused as the write cursor: it is reset to the first free index and
            // advanced after each title and id pair is stored.
            l_NumPages = ResourceIds.GetInt(60208);
            if (LicenseManager.IsFeatureOne() || LicenseManager.IsFeatureTwo())
            {
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60212)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60216);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60220);
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60224)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60228);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60232);
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60236)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60240);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60244);
            }
            if (LicenseManager.IsFeatureEight() || LicenseManager.IsFeatureNine())
            {
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60248)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60252);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60256);
            }
            if (LicenseManager.IsFeatureThree())
            {
                if ((AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN) || (AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_GERMAN))
                {
                    Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60260)];
                    pageIds[l_NumPages] = ResourceIds.GetInt(60264);
                    l_NumPages = l_NumPages + ResourceIds.GetInt(60268);
                }
            }
            if (LicenseManager.IsFeatureFour())
            {
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60272)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60276);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60280);
            }
            if (LicenseManager.IsFeatureSix())
            {
                Pages[l_NumPages] = languageStrings[ResourceIds.GetInt(60284)];
                pageIds[l_NumPages] = ResourceIds.GetInt(60288);
                l_NumPages = l_NumPages + ResourceIds.GetInt(60292);
            }
            // PagesClosedDoc supplies the titles for DefaultPagerAdapter, the adapter the pager
            // starts with.
            PagesClosedDoc[ResourceIds.GetInt(60296)] = languageStrings[ResourceIds.GetInt(60300)];
            PagesGPSBase = new string[ResourceIds.GetInt(60304)];
            PagesGPSBase[ResourceIds.GetInt(60308)] = languageStrings[ResourceIds.GetInt(60312)];
            PagesGPSBase[ResourceIds.GetInt(60316)] = languageStrings[ResourceIds.GetInt(60320)];
            // A null bundle means a fresh start rather than a restore from saved state, so these
            // two flags are reset only on a fresh start.
            if (bundle == null)
            {
                isSmartPoleActive = ResourceIds.GetInt(60324) != 0;
                BaseActivity.FirstWeatherPolling = ResourceIds.GetInt(60328) != 0;
            }
            this.Window.AddFlags((WindowManagerFlags)ResourceIds.GetInt(60332));
            MIRITIA.LogManager.Initialization(this, AppDataFolder, APP_VERSION);
            OpenWeatherAPI.InitOpenWeatherAPI(this, AppSettings.LanguageSuffix.ToLower());
            MIRITIA.Core.Common.nfs.SetTimeFormat(AppSettings.TimeShortFormat, AppSettings.TimeLongFormat);
            MIRITIA.Core.Common.nfs.SetDateFormat(AppSettings.DateShortFormat, AppSettings.DateLongFormat);
            // The layout must be set before FindViewById looks up the pager and indicator below.
            SetContentView(ResourceIds.GetInt(60336));
            AppBar.Title = "";
            AppBar.RegisterBarListener(this);
            AppBar.JobName = "";

            AppBar.SetDefaultAppIcon(ResourceIds.GetInt(60340), ResourceIds.GetInt(60344) != 0);
            AppBar.SetAppIcon(ResourceIds.GetInt(60348), ResourceIds.GetInt(60352) != 0);
            SetLogoClick(ShowAboutScreen);
            // Four buttons are added, and OnBarItemClicked handles positions 0 to 3 of BottomBar.
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(60356), languageStrings[ResourceIds.GetInt(60360)], (ViewStates)ResourceIds.GetInt(60364), ResourceIds.GetInt(60368));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(60372), languageStrings[ResourceIds.GetInt(60376)], (ViewStates)ResourceIds.GetInt(60380), ResourceIds.GetInt(60384));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(60388), languageStrings[ResourceIds.GetInt(60392)], (ViewStates)ResourceIds.GetInt(60396), ResourceIds.GetInt(60400));
            BottomBar.AddButtonWithImage(ResourceIds.GetInt(60404), languageStrings[ResourceIds.GetInt(60408)], (ViewStates)ResourceIds.GetInt(60412), ResourceIds.GetInt(60416));
            BottomBar.RegisterBarListener(this);
            UpdateBottomBar();
            // The invoker and its open and close handlers are created only when no Document exists
            // yet, so the handlers are not subscribed twice.
            if (Document == null)
            {
                Document = new CommandLineInvoker();
                Document.OnAfterOpenDocument += new XPAD.Document.TExternal_OnAfterOpenDocument(AttachGpsNote);
                Document.OnBeforeCloseDocument += new XPAD.Document.TExternal_OnBeforeCloseDocument(SaveAndResetLocalization);
            }
            InitializeMenus();
            // Two adapters share the fragment manager: GpsPagerAdapter over Pages and
            // DefaultPagerAdapter over PagesClosedDoc. The pager starts on the default one.
            GpsPagerAdapter = new TabPageMainAdapter(this.SupportFragmentManager, this, Pages);
            DefaultPagerAdapter = new TabPageMainAdapter(this.SupportFragmentManager, this, PagesClosedDoc);
            PageControl = FindViewById<ViewPager>(ResourceIds.GetInt(60420));
            PageControl.Adapter = DefaultPagerAdapter;
            Indicator = FindViewById<TabPageIndicator>(ResourceIds.GetInt(60424));
            Indicator.SetViewPager(PageControl);
            gpsProgressProc = null;
            // OnResume, OnPause and OnDestroy use XLiveManager without a null check, so it has to
            // be created here.
            XLiveManager = new MIRITIA.Collaborative.PubNubManager();
            XLiveManager.Settings = AppSettings.XLiveSettings;
            XLiveManager.OnReceiveMessage += new MIRITIA.Collaborative.EventHandler_ReceiveMessage(HandleCollaborativeMessage);
            smartDlgTpsIntent = null;
            gpsSurveyIntent = null;
            gpsHardwareActive = ResourceIds.GetInt(60428) != 0;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The license is checked on every resume, before any other work.
            ValidateLicense();
            // These handlers are added on each resume and removed in OnPause, so they are never
            // subscribed twice.
            XLiveManager.OnConnected += OnXLiveConnected;
            XLiveManager.OnDisconnected += OnXLiveDisconnected;
            if (isSmartPoleActive)
            {
                // The notify button is created only once; later resumes reuse the existing
                // xLiveButton rather than adding another.
                if (xLiveButton == null)
                {
                    xLiveButton = AppBar.AddNotifyButton(ResourceIds.GetInt(60432), ResourceIds.GetInt(60436), (ToolBar.SeparatorType)ResourceIds.GetInt(60440), ResourceIds.GetInt(60444));
                    xLiveButton.Click += OpenXLiveDialog;
                    AppBar.SetNotyfyVisibility(ResourceIds.GetInt(60448), (ViewStates)ResourceIds.GetInt(60452));
                }
                // The flag is reassigned from a resource value before JobManager runs, so that
                // value decides which branch the next resume takes.
                isSmartPoleActive = ResourceIds.GetInt(60456) != 0;
                JobManager(null, null);
            }
            else
            {
                // Without the smart pole flag, a resume runs the version and install checks and
                // then requests a garbage collection.
                RunVersionCheck();
                RunInstallCheck();
               System.GC.Collect();
            }
        }

        protected override void OnPause()
        {
            // Removes exactly the handlers OnResume added.
            XLiveManager.OnConnected -= OnXLiveConnected;
            XLiveManager.OnDisconnected -= OnXLiveDisconnected;
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            // Shutdown order: dispose the managers, close the document, save settings, dispose any
            // monitors that were created, disconnect devices, then call base and kill the process.
            MIRITIA.XDoButton.XDoButtonManager.Dispose();
            XLiveManager.Dispose();
            Document.CloseDocument(ResourceIds.GetInt(60460) != 0);
            AppSettings.SaveSettings();
            // The monitors are disposed only when they were created, since they may still be null
            // here.
            if (gpsMonitor != null)
            {
                gpsMonitor.Dispose(ResourceIds.GetInt(60464) != 0);
            }
            if (monitorTps != null)
            {
                monitorTps.Dispose(ResourceIds.GetInt(60468) != 0);
            }
            DisconnectDevice(null, null);
            DisconnectLaserDisto(); // -- disconnetto il laser distometro interno e/o esterno
            DisconnectESounder(); // -- disconnetto esternal sounder
            DisconnectLocator(ResourceIds.GetInt(60472) != 0);
            base.OnDestroy();
            // Killing its own process after base.OnDestroy discards everything in memory,
            // including static fields such as AppSettings, so the next launch starts in a new
            // process at OnCreate.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

    #region ToolBar.IOnBarListener Implementation

        /// <summary>
        /// Clicks from AppBar are ignored. BottomBar positions 0 to 2 act only when LicenseAccepted
        /// is true, while position 3 always acts as Back.
        /// </summary>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (sender == AppBar)
            {
                return;
            }
            else if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        if (LicenseAccepted)
                        {
                            XCad4D();
                        }
                        break;
                    case 1:
                        if (LicenseAccepted)
                        {
                            // LoadMainProfile fills instrumentProfile, whose instrument type is
                            // compared against a resource value to choose between a TPS and a GPS
                            // command.
                            LoadMainProfile();
                            if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(60476))
                            {
                                RunTPSCommand(ResourceIds.GetInt(60480));
                            }
                            else
                            {
                                RunGPSCommand(ResourceIds.GetInt(60484), ResourceIds.GetInt(60488) != 0);
                            }
                        }
                        break;
                    case 2:
                        if (LicenseAccepted)
                        {
                            Settings(null, null);
                        }
                        break;
                    case 3:
                        OnBackPressed();
                        break;
                    default:
                        break;
                }
            }
        }
		
		/// <summary>
		/// The fragments are refreshed only when the new orientation matches one of two resource
		/// values. Each one is null-checked because it may not have been created yet.
		/// </summary>
		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
			base.OnConfigurationChanged(newConfig);
			if(((int)newConfig.Orientation == ResourceIds.GetInt(60492)) || ((int)newConfig.Orientation == ResourceIds.GetInt(60496)))
			{
				if (JobsFragment != null)
					JobsFragment.Update();
				if (GpsFragment != null)
					GpsFragment.Update();
				if (GpsTpsFragment != null)
					GpsTpsFragment.Update();
				if (ChartFragment != null)
					ChartFragment.Update();
				if (FileFragment != null)
					FileFragment.Update();
				if (GpsSurveyFragment != null)
					GpsSurveyFragment.Update();
				if (LicensedFragment != null)
					LicensedFragment.Update();
				if (AlarmsFragment != null)
					AlarmsFragment.Update();
                if (CoordinatesFragment != null)
                {
                    CoordinatesFragment.Update();
                }
			}
        }
    #endregion
  

    #region Private Function

        /// <summary>
        /// The logo click handler is cleared before About is started, so further logo taps do
        /// nothing until a handler is set again.
        /// </summary>
        private void ShowAboutScreen()
        {
            SetLogoClick(null);
            Intent l_IntentShowFormAbout = new Intent(this, typeof(AboutActivity));
            // The boolean extra is stored under a key taken from StringTable, for AboutActivity to
            // read from the intent.
            l_IntentShowFormAbout.PutExtra(StringTable.GetString2(11378), ResourceIds.GetInt(60500) != 0);
            StartActivityForResult(l_IntentShowFormAbout, ResourceIds.GetInt(60504));
        }
    #endregion
    }
}
