/*
 * Prepares the survey screen of RemotePointActivity. It acquires a Wi-Fi lock, resets the
 * measurement state to defaults read from ResourceIds, finds the views and fills the bottom
 * toolbar. It then sets up either the GPS panel or the TPS panel, depending on which instrument
 * the main activity holds; a GPS receiver takes precedence. On landscape phones the panels and
 * toolbar get explicit relative layout parameters, and a poll timer is created with an interval
 * chosen per instrument. OnDialogButtonClicked closes the activity with a result when one
 * particular dialog button is pressed.
 */
using System.Collections.Generic;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using XPAD.GPS;
using XPAD.TPS;
using MIRITIA;
using SolriTra;
using System.IO;
using Surveying;

namespace XPAD.Survey
{
    public partial class RemotePointActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Must run after the content view is set, because the views found below are used at once
        /// (measureButton and cameraInfoLabel get click handlers immediately). AppHost must also
        /// have a non-null FilePath, since Path.Combine throws on a null directory.
        /// </summary>
        void InitializeSurveyView()
        {
            wifiManager = (WifiManager)GetSystemService(Context.WifiService);
            // The lock is taken as soon as it is created, so Wi-Fi stays held while this screen is
            // set up and in use; the null check only skips the acquire.
            wifiLock = wifiManager.CreateWifiLock((WifiMode)ResourceIds.GetInt(53424), "AppWifiLock");
            if (wifiLock != null)
                wifiLock.Acquire();

            // All state flags, modes and angles start from values read from ResourceIds rather
            // than literals, so they reset each time this method runs.
            isWifiLocked = ResourceIds.GetInt(53428) != 0;
            keepAliveOnDestroy = ResourceIds.GetInt(53432) != 0;
            hasInitialized = ResourceIds.GetInt(53436) != 0;
            isMeasuring = ResourceIds.GetInt(53440) != 0;
            surveyMode = (GPSSurveyMode)ResourceIds.GetInt(53444);
            savedProgress = ResourceIds.GetInt(53448);
            isCameraConnected = ResourceIds.GetInt(53452) != 0;
            // measureOptions and the three distance fields (TargetDistance, BacksightDistance,
            // MeasuredDistance) are cleared to null or default(XDouble) instead of being read from
            // ResourceIds.
            measureOptions = null;
            isAutoReadEnabled = ResourceIds.GetInt(53456) != 0;
            cameraStatus = (CameraDeviceStatus)ResourceIds.GetInt(53460);
            isHeightChanged = ResourceIds.GetInt(53464) != 0;
            MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(53468);
            TargetHorizontal = ResourceIds.GetDouble(53472);
            TargetVertical = ResourceIds.GetDouble(53480);
            TargetDistance = default(XDouble);
            BacksightHorizontal = ResourceIds.GetDouble(53488);
            BacksightVertical = ResourceIds.GetDouble(53496);
            BacksightDistance = default(XDouble);
            MeasuredHorizontal = ResourceIds.GetDouble(53504);
            MeasuredVertical = ResourceIds.GetDouble(53512);
            MeasuredDistance = default(XDouble);
            OffsetHorizontal = ResourceIds.GetDouble(53520);
            OffsetVertical = ResourceIds.GetDouble(53528);
            OffsetAlong = ResourceIds.GetDouble(53536);
            OffsetAcross = ResourceIds.GetDouble(53544);
            OffsetZ = ResourceIds.GetDouble(53552);
            State = (PageRequest)ResourceIds.GetInt(53560);
            measureState = (MeasureCallback)ResourceIds.GetInt(53564);
            // AppHost is the main activity's open document; PhotoFolder, the survey config below
            // and the TPS panel all depend on it.
            AppHost = MainActivity.AppActivity.Document;
            // Photos sit in a folder beside the open document, named after it. For example, a
            // document "Job1.ext" in "/data" gives "/data/Job1" plus the photos folder suffix.
            PhotoFolder = Path.Combine(Path.GetDirectoryName(AppHost.FilePath), Path.GetFileNameWithoutExtension(AppHost.FilePath) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
            // The photo point list starts empty on every initialization.
            picPoints = new List<PicPoint>();
            // Only one instrument is taken here: the GPS receiver if present, otherwise the TPS
            // instrument. If neither exists, both panel branches below are skipped.
            if (MainActivity.AppActivity.Gps != null)
            {
                gpsReceiver = MainActivity.AppActivity.Gps;
            }
            else if (MainActivity.AppActivity.TpsInstrument != null)
            {
                tpsInstrument = MainActivity.AppActivity.TpsInstrument;
            }

            // Labels is loaded once here, and every Labels[...] lookup that follows indexes into
            // this table.
            Labels = LanguageManager.LoadStrings(ResourceIds.GetInt(53568));
            //Customize the toolbar
            this.AppBar.Title = Labels[ResourceIds.GetInt(53572)];
            //add extra buttons to the toolbar
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(53576));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(53580));
            // Buttons appear in the order they are added. Two of the labels get the same
            // string-table suffix appended, and one button is added with an empty label.
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53584),
                                                Labels[ResourceIds.GetInt(53588)] + StringTable.GetString2(10412),
                                                (ViewStates)ResourceIds.GetInt(53592),
                                                ResourceIds.GetInt(53596));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53600), Labels[ResourceIds.GetInt(53604)], (ViewStates)ResourceIds.GetInt(53608), ResourceIds.GetInt(53612));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53616), Labels[ResourceIds.GetInt(53620)] + StringTable.GetString2(10412), (ViewStates)ResourceIds.GetInt(53624), ResourceIds.GetInt(53628));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53632), "", (ViewStates)ResourceIds.GetInt(53636), ResourceIds.GetInt(53640));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53644), Labels[ResourceIds.GetInt(53648)], (ViewStates)ResourceIds.GetInt(53652), ResourceIds.GetInt(53656));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(53660), Labels[ResourceIds.GetInt(53664)], (ViewStates)ResourceIds.GetInt(53668), ResourceIds.GetInt(53672));
            //call the Form method to be notified about the button selected on the customized toolbar
            ((ToolBar)this.BottomBar).RegisterBarListener(this);

            // The lookups that follow assume these ids exist in the current layout; FindViewById
            // returns null otherwise.
            headerLayout = FindViewById<LinearLayout>(ResourceIds.GetInt(53676));
            footerLayout = FindViewById<LinearLayout>(ResourceIds.GetInt(53680));
            progressBar = FindViewById<ProgressBar>(ResourceIds.GetInt(53684));
            SummaryText = FindViewById<TextView>(ResourceIds.GetInt(53688));
            instrumentPanel = FindViewById<LinearLayout>(ResourceIds.GetInt(53692));
            GpsPanel = FindViewById<GPSPanel>(ResourceIds.GetInt(53696));
            Panel = FindViewById<TPSPanel>(ResourceIds.GetInt(53700));
            toolbarLayout = FindViewById<LinearLayout>(ResourceIds.GetInt(53704));

            measureButton = this.FindViewById<Button>(ResourceIds.GetInt(53708));
            // Taps on measureButton go to OnAntennaHeightClick.
            measureButton.Click += OnAntennaHeightClick;
            heightEdit = null;
            cameraInfoLabel = this.FindViewById<Button>(ResourceIds.GetInt(53712));
            cameraInfoLabel.Click += OnCameraSetupRequested;

            // The UI refresh happens before the instrument-specific panels below are configured.
            RefreshUiOnThread();
            gpsEpochCount = ResourceIds.GetInt(53716);
            // The timer is created and its Elapsed handler attached, but it is not started in this
            // method. System.Timers.Timer raises Elapsed on a thread-pool thread, so
            // OnTimerElapsed runs off the UI thread.
            pollTimer = new System.Timers.Timer();
            pollTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerElapsed);
            // PrismEnabled reflects landscape orientation, so the layout overrides below apply
            // only to landscape devices that are not tablets.
            PrismEnabled = MIRITIA.Core.Utils.IsLandscape(this);

            if (gpsReceiver != null)
            {
                // The panel is bound to the receiver's GPSData, and its click opens the GPS status
                // handler.
                GpsPanel.SetGPSData(gpsReceiver.GPSData);
                GpsPanel.Click += OnGpsStatusClick;
                GpsPanel.Visibility = (ViewStates)ResourceIds.GetInt(53720);
                Panel.Visibility = (ViewStates)ResourceIds.GetInt(53724);

                if (PrismEnabled)
                {
                    if (!MIRITIA.Core.Utils.IsTablet(this))
                    {
                        // Width is a ResourceIds value scaled by display density to convert dp to
                        // pixels. For example, 200 on a density of 2.0 gives 400 pixels.
                        RelativeLayout.LayoutParams _gpsPanelRelParams = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(53728) * this.Resources.DisplayMetrics.Density), ResourceIds.GetInt(53732));
                        _gpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53736), ResourceIds.GetInt(53740));
                        _gpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53744), ResourceIds.GetInt(53748));
                        _gpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53752));
                        GpsPanel.LayoutParameters = _gpsPanelRelParams;
                    }
                }

                if (PrismEnabled)
                {
                    if (!MIRITIA.Core.Utils.IsTablet(this))
                    {
                        RelativeLayout.LayoutParams _toolbarLayoutRelParams = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(53756) * this.Resources.DisplayMetrics.Density), ResourceIds.GetInt(53760));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53764), ResourceIds.GetInt(53768));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53772), ResourceIds.GetInt(53776));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53780));
                        toolbarLayout.LayoutParameters = _toolbarLayoutRelParams;
                    }
                }

                // For GPS, savedProgress is replaced by the epoch count that the survey config
                // derives from the receiver's update frequency, overriding the value read earlier.
                savedProgress = AppHost.SurveyConfig.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);
                // Hands the survey config's RMS, DOP, satellite, e-bubble and fixed-position
                // thresholds to the GPS data so its quality checks use them.
                gpsReceiver.GPSData.SetControlQuality(AppHost.SurveyConfig.CheckRMS, AppHost.SurveyConfig.HRMSMax, AppHost.SurveyConfig.VRMSMax, AppHost.SurveyConfig.CheckDOP, AppHost.SurveyConfig.DOPMax, AppHost.SurveyConfig.CheckSatellites, (int)AppHost.SurveyConfig.SatellitesMin, AppHost.SurveyConfig.CheckEBubble, AppHost.SurveyConfig.SensorsMode, AppHost.SurveyConfig.EBubbleMaxErr, AppHost.SurveyConfig.CheckFixedPosition);
                // The profile's antenna height is copied into GPSData before UpdateAntennaHeight
                // runs.
                gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;
                UpdateAntennaHeight();
                // The poll interval is the receiver's update frequency divided by a ResourceIds
                // value.
                pollTimer.Interval = gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(53784);
            }
            else if (tpsInstrument != null)
            {
                // For TPS the visibilities are swapped relative to the GPS branch, so only one
                // instrument panel is configured for display.
                Panel.Visibility = (ViewStates)ResourceIds.GetInt(53788);
                GpsPanel.Visibility = (ViewStates)ResourceIds.GetInt(53792);
                // The panel receives this activity, the instrument and the document. The four
                // subscriptions that follow route the panel's setup, settings, EDM and e-bubble
                // taps back to this activity.
                Panel.SetTPS(this, tpsInstrument, AppHost);
                Panel.OnTPSSetupClick += OnTpsSetupClick;
                Panel.OnTPSSettingsClick += StartSetupActivity;
                Panel.OnEDMClick += ShowEdmModeDialog;
                Panel.OnEBubbleClick += OpenEBubble;
                if (PrismEnabled)
                {
                    if (!MIRITIA.Core.Utils.IsTablet(this))
                    {
                        RelativeLayout.LayoutParams _tpsPanelRelParams = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(53796) * this.Resources.DisplayMetrics.Density), ResourceIds.GetInt(53800));
                        _tpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53804), ResourceIds.GetInt(53808));
                        _tpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53812), ResourceIds.GetInt(53816));
                        _tpsPanelRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53820));
                        Panel.LayoutParameters = _tpsPanelRelParams;
                    }
                }
                // Setup info is sent to the instrument before the measure mode is applied, and the
                // flag for ApplyMeasureMode comes from ResourceIds.
                SendTpsSetupInfo();
                ApplyMeasureMode(ResourceIds.GetInt(53824) != 0);
                if (PrismEnabled)
                {
                    if (!MIRITIA.Core.Utils.IsTablet(this))
                    {
                        RelativeLayout.LayoutParams _toolbarLayoutRelParams = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(53828) * this.Resources.DisplayMetrics.Density), ResourceIds.GetInt(53832));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53836), ResourceIds.GetInt(53840));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53844), ResourceIds.GetInt(53848));
                        _toolbarLayoutRelParams.AddRule((LayoutRules)ResourceIds.GetInt(53852));
                        toolbarLayout.LayoutParameters = _toolbarLayoutRelParams;
                    }
                }
                // heightPrecision takes the TPS profile's update frequency.
                heightPrecision = tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;
                // For TPS the poll interval is a fixed value from ResourceIds instead of being
                // derived from the instrument.
                pollTimer.Interval = ResourceIds.GetDouble(53856);
                if (PrismEnabled)
                {
                    // The separator and distance button are looked up and wired only in landscape;
                    // otherwise this method does not assign them.
                    separator = this.FindViewById<MIRITIA.Components.UI.Separator>(ResourceIds.GetInt(53864));
                    separator.Visibility = (ViewStates)ResourceIds.GetInt(53868);
                    distanceView = this.FindViewById<Button>(ResourceIds.GetInt(53872));
                    distanceView.Visibility = (ViewStates)ResourceIds.GetInt(53876);
                    distanceView.Click += OnEditTargetHeightClick;
                }
                // The TPS height display is refreshed last, after the panel and measure mode are
                // set.
                RefreshTpsHeight();
            }
            // The summary line joins two labels using string-table separators and is set for both
            // instrument types.
            SummaryText.Text = Labels[ResourceIds.GetInt(53880)] + StringTable.GetString2(435) + Labels[ResourceIds.GetInt(53884)] + StringTable.GetString2(10412);

            // Per-session tracking is reset: an empty last base name, a starting epoch index, a
            // cached base height and a default initial GPS position.
            lastBaseName = "";
            epochIndex = (uint)ResourceIds.GetInt(53888);
            cachedBaseHeight = ResourceIds.GetSingle(53892);
            initialGpsPosition = default(GPSPosition);
        }

        /// <summary>
        /// Only the one button value matched below has any effect; all other buttons are ignored.
        /// </summary>
        void OnDialogButtonClicked(MIRITIA.Messages.DialogButton e)
        {
            if ((int)e == ResourceIds.GetInt(53896))
            {
                // The result is set before Finish so that it is delivered with the closing
                // activity.
                this.SetResult((Result)ResourceIds.GetInt(53900));
                this.Finish();
            }
        }
    }
}
