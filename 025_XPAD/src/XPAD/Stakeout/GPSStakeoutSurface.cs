/*
 * Runs the GPS stakeout screen that guides the user to a target surface elevation. OnCreate builds
 * the views and loads the first catalog surface, OnResume wires measurement, sensor and
 * hardware-button events and starts polling, and OnPause and OnDestroy undo this in reverse. A
 * timer posts UpdateDisplay to the UI thread, and UpdateDisplay sends each fix through a swappable
 * delegate pair to either the CAD view or the map. It also compares the fix with the surface
 * elevation to drive the arrow and the looping sounds. A completed epoch measurement pauses the
 * display, is converted to local coordinates, is optionally confirmed and is then saved as a
 * stakeout report and, if the user agreed, as a topo point.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Gms.Maps.Model;
using Android.Hardware;
using Android.Media;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;

using MIRITIA.XDoButton;

using Surveying;

using EBubbleClick = XPAD.Survey.EBubbleClick;
using XPAD.GPS;
using XPAD.Surfaces;

namespace XPAD.Stakeout
{
    [Activity(Label = "")]
    public partial class GPSStakeoutSurface : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        public const string PARAM_FIRSTCALL = "_ebubble";

        /// <summary>
        /// Bottom bar button identifiers. The same values come back as the position in
        /// OnBarItemClicked and are passed to SetButtonVisibility in MeasureProcess, so each must
        /// stay distinct from the others.
        /// </summary>
        const short XDO_STAKEOUT_CONFIRM = 0;
        const short XDO_STAKEOUT_INFO = 1;
        const short XDO_STAKEOUT_NEXT = 2;
        const short XDO_STAKEOUT_PREVIUS = 3;

        /// <summary>
        /// Request codes matched in OnActivityResult. That method stops at the first equal code, so
        /// these must differ from each other and from REQ_CALIBRATE and
        /// GPS4CALIBRATION_REQUEST_CODE.
        /// </summary>
        private const int REQUEST_SETTINGS = 14;
        private const int REQUEST_SELECT_MAP = 15;

        GPSPanelCoords gpsPanel2;
        GPSPanel gpsPanel;
        XCAD xCAD;
        OsmMapViewer osmMapViewer;
        ImageButton buttonBatteryGPSData;
        StakeoutArrow stakeoutArrow;
        ImageButton btnVocalInfo;
        Button btnAntennaH;
        Button btnPoint;
        DistanceEdit txtPoint;
        ProgressBar progress;
        TextView textCoords;
        ImageView btnAutoZoom;
        GPSReceiver gpsReceiver;
        CommandLineInvoker appDocument;

        /// <summary>
        /// Set first in OnDestroy; the timer callback checks it so no more UpdateDisplay calls are
        /// posted once teardown has started.
        /// </summary>
        bool destroyed;
        /// <summary>
        /// Target for each new fix and for clearing the fix. Both point at the CAD handlers by
        /// default; OpenMap switches them to the map handlers and OnMapReturn switches them back.
        /// </summary>
        PositionUpdateHandler positionUpdater;
        ClearPositionHandler positionClearer;

        /// <summary>
        /// ChangedTicks of the map settings at the last OpenMap. A larger current value makes
        /// InitializeMap reload the map.
        /// </summary>
        long lastMapChanged;
        /// <summary>
        /// Released in OnDestroy when set.
        /// </summary>
        Marker linePoint;
        /// <summary>
        /// Surface elevation under the current position. IsValue is false when the surface gives no
        /// elevation there.
        /// </summary>
        XDouble targetElev;
        /// <summary>
        /// Surface elevation minus position height minus targetHeight. A positive value selects the
        /// fast-down sound, a negative one past the tolerance selects fast-up.
        /// </summary>
        XDouble elevDiff;

        /// <summary>
        /// Result of the last completed measurement, written by ManualMeasuring and read by
        /// ConfirmPoint and SaveStakeoutData.
        /// </summary>
        GPSPosition posWGS;
        XYZPoint posLocal;
        /// <summary>
        /// True only when the measured WGS position was converted to local coordinates; it decides
        /// whether a saved point carries XYZ data.
        /// </summary>
        bool measureIsDone;
        /// <summary>
        /// Once true, OnSensorChanged stops opening the bubble calibration screen. After settings
        /// return, it takes the value saved in checkEBubble.
        /// </summary>
        bool bubbleCalibrated;
        SensorManager mSensorManager;
        Sensor mAccelerometer;
        Sensor mMagnetometer;
        /// <summary>
        /// Records that OnResume registered the sensor listeners, so OnPause knows to unregister
        /// them.
        /// </summary>
        bool calibrateBubble;
        MIRITIA.Components.UI.eBubbleView eBubbleView;
        /// <summary>
        /// CheckEBubble as it was just before the settings screen opened; copied into
        /// bubbleCalibrated when that screen returns.
        /// </summary>
        bool checkEBubble;
        /// <summary>
        /// Flipped on every UpdateDisplay, so the position part runs on every second timer tick.
        /// The bubble part runs on every tick.
        /// </summary>
        bool updatePosition;
        /// <summary>
        /// While true the timer skips UpdateDisplay. It is set when a measurement completes and
        /// cleared once the result is confirmed, saved or rejected.
        /// </summary>
        bool displayPaused;
        /// <summary>
        /// Number of epochs one measurement collects; also the maximum of the progress bar.
        /// </summary>
        int numEpochsMeasure;
        /// <summary>
        /// Added to the receiver direction before it reaches the CAD view or the map.
        /// </summary>
        double compassDeclination;
        TSurface tSurface;
        /// <summary>
        /// True only until the first OnResume finishes, so only the first StartPolling goes through
        /// MainActivity.StartFirstGPSPolling.
        /// </summary>
        bool firstPolling;
        /// <summary>
        /// Passed to ShowCurrentPosition on each fix and toggled by the auto-zoom button.
        /// </summary>
        bool autoZoom;
        /// <summary>
        /// The first save asks whether to store a topo point as well. The answer is kept in
        /// savePoint and reused for the rest of this activity's life.
        /// </summary>
        bool askSavePoint;
        bool savePoint;
        /// <summary>
        /// Height offset entered by the user. It is subtracted in the elevation difference and from
        /// the Z of a saved point.
        /// </summary>
        double targetHeight;
        /// <summary>
        /// A System.Timers timer raises Elapsed off the UI thread, which is why the handler posts
        /// UpdateDisplay with RunOnUiThread.
        /// </summary>
        System.Timers.Timer timerPolling;
        EBubbleClick eBubbleClick;
        string[] labels;

        // Vocal info
        MediaPlayer slowServo;
        /// <summary>
        /// Each sound loops. Every Set*Sound method pauses all three before starting one, so at
        /// most one is heard at a time.
        /// </summary>
        MediaPlayer fastUpServo;
        MediaPlayer fastDownServo;

        /// <summary>
        /// Static, so the choice survives across instances of this activity in the same process.
        /// When true, the CAD drawing includes the reference surface, and the quick menu shows the
        /// label for turning it off.
        /// </summary>
        private static bool fromMenu = false;

        private int requestSettings = REQUEST_SETTINGS;
        private int requestCalibrate = 16;
        private int requestAntennaHeight = 17;
        private int requestStakeoutConfirm = 18;
        private int requestSurfaceProp = 19;
        private int requestSelectSurface = 20;
        private int requestEditBox = 21;
        private int requestSelectMap = REQUEST_SELECT_MAP;

        /// <summary>
        /// The app bar is created with AppBarOptions.None; OnCreate fills it with the GPS battery
        /// button.
        /// </summary>
        public GPSStakeoutSurface() :
            base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// Builds the screen in a fixed order. It loads the surface, applies quality control to the
        /// receiver, creates the bars and panels, configures the CAD view, map and bubble, sizes
        /// the panels for orientation and device, prepares the sounds and the timer, and
        /// initialises the hardware buttons. Polling does not start here but in OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.LockOrientation();

            this.labels = MIRITIA.LanguageManager.LoadStrings(Resource.Array.strtblGPSStakeoutSurface);

            destroyed = false;
            appDocument = MainActivity.AppActivity.Document;
            // Only the first catalog surface is used. Its spatial index is built here and
            // destroyed in OnDestroy or when another surface is selected. The Surfaces list is
            // emptied and refilled only by ShowSurfaceProperties.
            if (appDocument.Surfaces.Count > 0)
            {
                tSurface = appDocument.SurfaceCatalog[0];
                tSurface.CreateIndex();
                ClearSurfaceList();
            }

            lastMapChanged = 0;
            firstPolling = true;
            askSavePoint = true;
            savePoint = false;
            targetHeight = 0;
            bubbleCalibrated = false;
            compassDeclination = appDocument.GpsStore.MagneticDeclination;

            gpsReceiver = MainActivity.AppActivity.Gps;
            // Pushes the survey quality limits (RMS, DOP, satellites, e-bubble, fixed position)
            // into the receiver. The same call is repeated after settings return and around each
            // measurement, so changed limits always take effect.
            gpsReceiver.GPSData.SetControlQuality(appDocument.SurveyConfig.CheckRMS, appDocument.SurveyConfig.HRMSMax, appDocument.SurveyConfig.VRMSMax,
                                                  appDocument.SurveyConfig.CheckDOP, appDocument.SurveyConfig.DOPMax,
                                                  appDocument.SurveyConfig.CheckSatellites, appDocument.SurveyConfig.SatellitesMin,
                                                  appDocument.SurveyConfig.CheckEBubble, appDocument.SurveyConfig.SensorsMode, appDocument.SurveyConfig.EBubbleMaxErr,
                                                  appDocument.SurveyConfig.CheckFixedPosition);
            // Bubble readings are rotated to the current screen orientation;
            // OnConfigurationChanged refreshes this on rotation.
            gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            gpsReceiver.UseCompass = appDocument.SurveyConfig.CheckEBubblePlusCompass;
            gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;
            // The epoch count depends on the receiver update frequency, so it is fixed here for
            // the whole session.
            numEpochsMeasure = appDocument.SurveyConfig.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);
            measureIsDone = false;

            posLocal = new XYZPoint();
            posWGS = new GPSPosition();

            this.SetContentView(Resource.Layout.layGPSStakeoutSurface);
            this.AppBar.Title = this.labels[0];

            // App bar
            buttonBatteryGPSData = this.AppBar.AddNotifyButton(0, Resource.Drawable.bat_gps28, ToolBar.SeparatorType.None, 0);
            buttonBatteryGPSData.Click += this.OnClickGPSData;

            // Bottom bar
            this.BottomBar.AddButton((BottomBarButton)XDO_STAKEOUT_CONFIRM, Resource.Drawable.ic_back);
            this.BottomBar.AddButton((BottomBarButton)XDO_STAKEOUT_INFO, this.labels[11], ViewStates.Visible, Resource.Drawable.ic_menu);
            this.BottomBar.AddButton((BottomBarButton)XDO_STAKEOUT_NEXT, Resource.Drawable.ic_separator);
            this.BottomBar.AddButtonWithImage(XDO_STAKEOUT_NEXT, this.labels[12], ViewStates.Visible, Resource.Drawable.arrow_right48);
            this.BottomBar.AddButtonWithImage(XDO_STAKEOUT_PREVIUS, this.labels[13], ViewStates.Gone, Resource.Drawable.ic_stop);
            this.BottomBar.RegisterBarListener(this);

            // GPS data panel
            gpsPanel = this.FindViewById<GPSPanel>(Resource.Id.gpsPanel);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.Click += this.OnGPSPanelClick;

            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    // On a landscape phone the GPS panel gets a fixed width of 220 dp and full
                    // height (-1 is MatchParent). With a density of 2.0 that is 440 px.
                    var layParams = new RelativeLayout.LayoutParams((int)(220 * Resources.DisplayMetrics.Density), -1);
                    layParams.AddRule(LayoutRules.AlignParentLeft, RelativeLayout.True);
                    layParams.AddRule(LayoutRules.AlignParentBottom, RelativeLayout.True);
                    layParams.AddRule(LayoutRules.Above);
                    gpsPanel.LayoutParameters = layParams;
                }
            }

            // GPS data panel 2
            gpsPanel2 = this.FindViewById<GPSPanelCoords>(Resource.Id.gpsPanel2);
            gpsPanel2.SetGPSData(gpsReceiver.GPSData);

            gpsPanel2.ShowLatLong = appDocument.SurveyConfig.ShowGPSLatLong;

            // CAD
            xCAD = this.FindViewById<XCAD>(Resource.Id.xcad);
            xCAD.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            xCAD.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            xCAD.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            xCAD.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            xCAD.AddExternalButton(Resource.Drawable.ic_openmap, this.OnButtonOpenMapClick);
            btnAutoZoom = xCAD.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, this.OnButtonAutoZoomClick, 0);
            xCAD.OnClose += this.OnCloseButtonClick;
            xCAD.OnRegenDrawing += this.OnRegenCADDrawing;
            xCAD.OnCountTopoPoints += this.OnCADCountTopoPoints;
            xCAD.OnGetLinetype += this.OnCADGetLinetype;
            xCAD.OnAutoZoomButtonVisible += this.OnAutoZoomButtonVisible;
            xCAD.OnAutoZoomButtonInvisible += this.OnAutoZoomButtonInvisible;

            this.SetCADParameters();

            if (xCAD.Visibility == ViewStates.Visible)
            {
                // A saved view whose X1 equals X2 has no width, so it is treated as missing and
                // the drawing is zoomed to its extents instead.
                if (appDocument.CadConfig.CurrentView.X1 == appDocument.CadConfig.CurrentView.X2)
                {
                    xCAD.ZoomAll(true);
                }
                else
                {
                    xCAD.SetCurrentView(appDocument.CadConfig.CurrentView, false, false);
                }
            }

            // Map
            osmMapViewer = this.FindViewById<OsmMapViewer>(Resource.Id.mapViewer);
            osmMapViewer.OnReturn += this.OnMapReturn;
            osmMapViewer.OnLoadData += OsmMapViewer_OnLoadData;
            osmMapViewer.OnLoadWMS += this.OnLoadWMSEvent;
            osmMapViewer.OnChangeMap += this.OnChangeMapClick;
            osmMapViewer.OnRegenDrawing += this.OnRegenMapDrawing;
            osmMapViewer.OnClose += this.OnCloseButtonClick;
            osmMapViewer.OnZoomButtonVisible += this.OnMapZoomButtonVisible;
            osmMapViewer.OnZoomButtonInvisible += this.OnMapZoomButtonInvisible;
            osmMapViewer.LocatMeButton = false;
            osmMapViewer.CloseButton = true;

            // Bubble
            eBubbleView = this.FindViewById<MIRITIA.Components.UI.eBubbleView>(Resource.Id.viewEBubble);
            // The bubble is square: the smaller of 150 dp and a third of the short screen side. On
            // a 1080×1920 screen at density 3, 150 dp is 450 px and 1080/3 is 360, so the side is
            // 360 px.
            int minSize = Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels);
            minSize = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 150), minSize / 3);
            RelativeLayout.LayoutParams eBubbleParams = new RelativeLayout.LayoutParams(minSize, minSize);
            eBubbleParams.AddRule(LayoutRules.AlignParentTop, RelativeLayout.True);
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                eBubbleParams.AddRule(LayoutRules.AlignParentRight, RelativeLayout.True);
            }
            else
            {
                eBubbleParams.AddRule(LayoutRules.CenterHorizontal);
            }
            eBubbleParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 2);
            eBubbleView.LayoutParameters = eBubbleParams;
            eBubbleView.Tolerance = appDocument.SurveyConfig.EBubbleMaxErr;
            eBubbleView.DisplayNorth = appDocument.SurveyConfig.CheckEBubblePlusCompass;
            eBubbleView.Visibility = appDocument.SurveyConfig.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
            eBubbleView.Click += OnEBubbleClick;

            mSensorManager = (SensorManager)GetSystemService(SensorService);
            mAccelerometer = mSensorManager.GetDefaultSensor(SensorType.Accelerometer);
            mMagnetometer = mSensorManager.GetDefaultSensor(SensorType.MagneticField);

            // Without a magnetometer, the bubble is computed from the accelerometer alone.
            gpsReceiver.GPSData.BubblePosition.UseOnlyAccelerometer = mMagnetometer == null;

            stakeoutArrow = this.FindViewById<StakeoutArrow>(Resource.Id.stakeoutArrow);
            stakeoutArrow.Tolerance = appDocument.SurveyConfig.ElevTolerance;
            // The arrow works in up/down mode and marks a value within ElevTolerance as on target.
            stakeoutArrow.SetMode(StakeoutArrowMode.UpDown);
            stakeoutArrow.SetLabelStyle(this, 0);

            // Bottom data
            if (!MIRITIA.Core.Utils.IsLandscape(this))
            {
                LinearLayout linearLayoutBottom = this.FindViewById<LinearLayout>(Resource.Id.linearLayoutBottom);
                RelativeLayout.LayoutParams layParams;
                if (MIRITIA.Core.Utils.IsTablet(this))
                {
                    layParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, MIRITIA.Core.Graphics.DPToPixel(this, 80));
                }
                else
                {
                    layParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, MIRITIA.Core.Graphics.DPToPixel(this, 76));
                }
                layParams.AddRule(LayoutRules.AlignParentBottom, RelativeLayout.True);
                linearLayoutBottom.LayoutParameters = layParams;
            }
            else
            {
                RelativeLayout pointAntennaPanel = this.FindViewById<RelativeLayout>(Resource.Id.pointAntennaPanel);
                RelativeLayout.LayoutParams layParams;
                if (MIRITIA.Core.Utils.IsTablet(this))
                {
                    layParams = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(this, 130), ViewGroup.LayoutParams.MatchParent);
                }
                else
                {
                    layParams = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(this, 116), ViewGroup.LayoutParams.MatchParent);
                }
                layParams.AddRule(LayoutRules.AlignParentBottom, RelativeLayout.True);
                layParams.AddRule(LayoutRules.AlignParentRight, RelativeLayout.True);
                pointAntennaPanel.LayoutParameters = layParams;
            }

            // Vocal info
            btnVocalInfo = this.FindViewById<ImageButton>(Resource.Id.buttonVocalInfo);
            btnVocalInfo.Click += OnVocalInfoClick;
            ShowVocalInfo();

            RelativeLayout pointNamePanel = this.FindViewById<RelativeLayout>(Resource.Id.pointNamePanel);
            this.textCoords = new TextView(this);
            this.textCoords.SetTextAppearance(this, Resource.Style.Text_XPADInfoMessageCoord);
            RelativeLayout.LayoutParams layParamsCoords = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layParamsCoords.AddRule(LayoutRules.CenterVertical);
            layParamsCoords.AddRule(LayoutRules.AlignParentRight);
            textCoords.LayoutParameters = layParamsCoords;
            // The surface name is shown where a point name would be; MeasureProcess hides it while
            // measuring.
            textCoords.Text = tSurface.SurfaceName;
            textCoords.Id = 130;
            pointNamePanel.AddView(textCoords);

            btnPoint = this.FindViewById<Button>(Resource.Id.buttonPoint);
            btnPoint.Click += OnPointClick;
            UpdatePoint();

            btnAntennaH = this.FindViewById<Button>(Resource.Id.buttonAntennaH);
            btnAntennaH.Click += OnAntennaHClick;
            UpdateAntennaHeight();

            // The height editor is created only on the first OnPointClick.
            txtPoint = null;

            // Measure progress
            progress = this.FindViewById<ProgressBar>(Resource.Id.progressBar);

            positionUpdater = new PositionUpdateHandler(UpdateCADPosition);
            positionClearer = new ClearPositionHandler(HideCADPosition);
            // Elevation target and difference start with no value, so the arrow shows nothing
            // until a fix falls on the surface.
            this.targetElev = new XDouble(0, false);
            this.elevDiff.IsValue = false;
            this.elevDiff.Value = 0;
            this.displayPaused = false;
            this.updatePosition = true;

            this.timerPolling = new System.Timers.Timer();
            // The timer runs at half the update period, and UpdateDisplay refreshes the position
            // every second tick. For example, a 1000 ms update frequency gives a 500 ms timer, a
            // position update every 1000 ms and a bubble update every 500 ms.
            this.timerPolling.Interval = gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / 2;
            this.timerPolling.Elapsed += this.timerPolling_Elapsed;

            // Load the sounds
            this.slowServo = new MediaPlayer();
            this.slowServo.Reset();
            this.slowServo.SetDataSource(MainActivity.AppActivity.RootSounds + "slow_servo.wav");
            this.slowServo.Prepare();
            this.slowServo.Looping = true;
            this.fastUpServo = new MediaPlayer();
            this.fastUpServo.Reset();
            this.fastUpServo.SetDataSource(MainActivity.AppActivity.RootSounds + "fast_up_servo.wav");
            this.fastUpServo.Prepare();
            this.fastUpServo.Looping = true;
            this.fastDownServo = new MediaPlayer();
            this.fastDownServo.Reset();
            this.fastDownServo.SetDataSource(MainActivity.AppActivity.RootSounds + "fast_down_servo.wav");
            this.fastDownServo.Prepare();
            this.fastDownServo.Looping = true;

            this.autoZoom = true;

            // The hardware-button manager reads its data from a folder on external storage built
            // from the app's client, app and data folder names.
            string xdoPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder + "/" + CommandLineInvoker.DataFolder + "/";
            MIRITIA.XDoButton.XDoButtonManager.Init(xdoPath);
        }

        /// <summary>
        /// Releases everything OnCreate acquired. It stops and unhooks the timer, ends any running
        /// measurement, disposes the CAD view, map and editor, writes the line store, drops the
        /// surface index, persists a changed lat/long display choice and releases the three media
        /// players.
        /// </summary>
        protected override void OnDestroy()
        {
            this.destroyed = true;
            if (timerPolling != null)
            {
                this.timerPolling.Elapsed -= this.timerPolling_Elapsed;
                this.timerPolling.Stop();
                this.timerPolling.Dispose();
            }

            // Stop measuring, if exists
            if (gpsReceiver.GPSData.Measuring)
            {
                gpsReceiver.GPSData.StopMeasure();
            }
            gpsReceiver.GPSData.OnMeasuredEpoch -= this.OnMeasuredGPSEpoch;
            gpsReceiver.GPSData.OnMeasureCompleted -= this.OnMeasureGPSCompleted;

            // Destroy map's objects
            if (xCAD != null)
            {
                xCAD.Dispose();
            }
            if (linePoint != null)
            {
                linePoint.Remove();
                linePoint.Dispose();
                linePoint = null;
            }
            osmMapViewer.Dispose();

            gpsReceiver.GPSProfile.UpdateProfile();

            if (txtPoint != null)
            {
                txtPoint.Dispose();
            }
            // Saved on the way out so the line store state is written to the current service.
            appDocument.LineStore.WriteTo(appDocument.CurrentService);
            tSurface.DestroyIndex();

            // The coordinates panel may have been switched between lat/long and grid; the setting
            // is saved only when it differs from the stored one.
            if (gpsPanel2.ShowLatLong != appDocument.SurveyConfig.ShowGPSLatLong)
            {
                appDocument.SurveyConfig.ShowGPSLatLong = gpsPanel2.ShowLatLong;
                appDocument.SurveyConfig.Save(appDocument.CurrentService);
            }

            if (slowServo != null)
            {
                slowServo.Release();
                slowServo.Dispose();
            }
            if (fastDownServo != null)
            {
                fastDownServo.Release();
                fastDownServo.Dispose();
            }
            if (fastUpServo != null)
            {
                fastUpServo.Release();
                fastUpServo.Dispose();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Subscribes to the hardware buttons and measurement events and starts polling. OnPause
        /// removes each of these, so they are active only while the screen is in front.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // XDo
            MIRITIA.XDoButton.XDoButtonManager.RegisterButtonsEvents();
            MIRITIA.XDoButton.XDoButtonManager.OnClick += this.OnXDoButtonsClick;
            MIRITIA.XDoButton.XDoButtonManager.OnDoubleClick += this.OnXDoBtnDoubleClick;
            MIRITIA.XDoButton.XDoButtonManager.OnHoldClick += this.OnXDoButtonsHold;

            gpsReceiver.GPSData.OnMeasuredEpoch += this.OnMeasuredGPSEpoch;
            gpsReceiver.GPSData.OnMeasureCompleted += this.OnMeasureGPSCompleted;

            calibrateBubble = false;
            // Phone sensors feed the bubble only when the e-bubble check is on and internal
            // sensors are selected; calibrateBubble records that they were registered.
            if (appDocument.SurveyConfig.CheckEBubble)
            {
                if (appDocument.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.cmInternalSensors)
                {
                    calibrateBubble = true;
                    bool bAccelerometerOk = mSensorManager.RegisterListener(this, mAccelerometer, SensorDelay.Ui);
                    bool bMagnetometerOk = mSensorManager.RegisterListener(this, mMagnetometer, SensorDelay.Ui);
                }
            }

            StartPolling();

            // Cleared after the first StartPolling, so later resumes use standard receiver
            // polling.
            firstPolling = false;
        }

        protected override void OnPause()
        {
            base.OnPause();

            //XDo
            MIRITIA.XDoButton.XDoButtonManager.OnClick -= this.OnXDoButtonsClick;
            MIRITIA.XDoButton.XDoButtonManager.OnDoubleClick -= this.OnXDoBtnDoubleClick;
            MIRITIA.XDoButton.XDoButtonManager.OnHoldClick -= this.OnXDoButtonsHold;

            MIRITIA.XDoButton.XDoButtonManager.UnregisterButtonsEvents();

            // Remove events
            gpsReceiver.GPSData.OnMeasuredEpoch -= this.OnMeasuredGPSEpoch;
            gpsReceiver.GPSData.OnMeasureCompleted -= this.OnMeasureGPSCompleted;
            // Unregisters when this resume registered the sensors, or when the current settings
            // call for internal sensors, so a settings change made while away still leads to
            // unregistering.
            if (calibrateBubble || (appDocument.SurveyConfig.CheckEBubble && appDocument.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.cmInternalSensors))
            {
                mSensorManager.UnregisterListener(this, mAccelerometer);
                mSensorManager.UnregisterListener(this, mMagnetometer);
                calibrateBubble = false;
            }

            StopPolling();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // Keeps bubble readings aligned with the screen after a rotation handled without
            // recreating the activity.
            gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Dispatches each child screen's result by request code. The dialogs here report
        /// acceptance with Result.FirstUser; any other code is treated as cancel.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == requestStakeoutConfirm)
            {
                // An accepted stakeout result is saved; a cancelled one just lets the timer update
                // the display again.
                if (resultCode == Result.FirstUser)
                {
                    this.SavePointReport();
                }
                else
                {
                    displayPaused = false;
                }
            }
            else if (requestCode == requestSettings)
            {
                // Set measuring quality control
                gpsReceiver.GPSData.SetControlQuality(appDocument.SurveyConfig.CheckRMS, appDocument.SurveyConfig.HRMSMax, appDocument.SurveyConfig.VRMSMax,
                                                      appDocument.SurveyConfig.CheckDOP, appDocument.SurveyConfig.DOPMax,
                                                      appDocument.SurveyConfig.CheckSatellites, appDocument.SurveyConfig.SatellitesMin,
                                                      appDocument.SurveyConfig.CheckEBubble, appDocument.SurveyConfig.SensorsMode, appDocument.SurveyConfig.EBubbleMaxErr,
                                                      appDocument.SurveyConfig.CheckFixedPosition);
                gpsReceiver.UseCompass = appDocument.SurveyConfig.CheckEBubblePlusCompass;
                eBubbleView.Tolerance = appDocument.SurveyConfig.EBubbleMaxErr;
                eBubbleView.DisplayNorth = appDocument.SurveyConfig.CheckEBubblePlusCompass;
                // If the e-bubble check was on before settings opened, calibration counts as done.
                // If it was off, the next sensor event may open the calibration screen.
                bubbleCalibrated = checkEBubble;
                eBubbleView.Visibility = appDocument.SurveyConfig.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);

                this.ShowVocalInfo();
                this.stakeoutArrow.Tolerance = appDocument.SurveyConfig.ElevTolerance;

                if (xCAD != null)
                {
                    if (xCAD.Visibility == ViewStates.Visible)
                    {
                        xCAD.Regen();
                    }
                }
            }
            else if (requestCode == requestCalibrate)
            {
            }
            else if (requestCode == requestAntennaHeight)
            {
                if (resultCode == Result.FirstUser)
                {
                    this.UpdateAntennaHeight();
                }
            }
            else if (requestCode == requestSurfaceProp)
            {
                if (resultCode == Result.FirstUser)
                {
                    tSurface.Save(appDocument.CurrentService);
                    xCAD.Regen();
                }
                // The Surfaces list was filled only for the properties dialog, so it is emptied
                // whether or not the edit was accepted.
                ClearSurfaceList();
            }
            else if (requestCode == requestSelectSurface)
            {
                if (resultCode == Result.FirstUser)
                {
                    // The old surface's index is destroyed before the new first catalog surface is
                    // indexed. The drawing and the elevation readout are then refreshed for it.
                    if (appDocument.Surfaces.Count > 0)
                    {
                        tSurface.DestroyIndex();
                        tSurface = appDocument.SurfaceCatalog[0];
                        tSurface.CreateIndex();
                        xCAD.Regen();
                        UpdateElevation();
                        ClearSurfaceList();
                    }
                }
            }
            else if (requestCode == requestEditBox)
            {
                if (resultCode == Result.FirstUser)
                {
                    // The editor holds the value typed in the keyboard dialog; it becomes the new
                    // height offset and the button text is refreshed.
                    targetHeight = txtPoint.Value;
                    this.UpdatePoint();
                }
            }
            else if (requestCode == requestSelectMap)
            {
                // No map is applied when the selection screen returns without data.
                if (data != null)
                {
                    XPAD.MAP.dlgSelectMap.SetMap(data, this.osmMapViewer, appDocument);
                }
            }
            else if (requestCode == REQ_CALIBRATE)
            {
                // After the tilted pole calibration returns, the flow continues to the external
                // calibration step with the same EBubbleClick helper.
                eBubbleClick_OnExecuteAPK(eBubbleClick);
            }
            else if (requestCode == GPS4CALIBRATION_REQUEST_CODE)
            {
                // Comes here from External Application
                this.eBubbleClick.ConnectDevice(this, this.ConnectDevice4Calibrate, this.ConnectDevice4Calibrate_Completed);
            }
        }

        #region XDo Process
        private void OnXDoButtonsClick(XDoButton sender)
        {
            this.HandleXDoButtons(sender.GPS_StakeoutActions.Click);
        }

        private void OnXDoBtnDoubleClick(XDoButton sender)
        {
            this.HandleXDoButtons(sender.GPS_StakeoutActions.DoubleClick);
        }

        private void OnXDoButtonsHold(XDoButton sender)
        {
            this.HandleXDoButtons(sender.GPS_StakeoutActions.Hold);
        }

        /// <summary>
        /// Maps a configured hardware-button action: 1 toggles measuring, 2 opens GPS status. The
        /// work is posted to the UI thread because it touches views. The status screen opens only
        /// while the GPS panel is enabled, which MeasureProcess turns off during a measurement.
        /// </summary>
        private void HandleXDoButtons(int action)
        {
            this.RunOnUiThread(() =>
            {
                if (action == 1)
                {
                    this.ToggleGPSMeasure();
                }
                else if (action == 2)
                {
                    if (this.gpsPanel.Enabled)
                    {
                        this.OnGPSPanelClick(null, null);
                    }
                }
            });
        }
        #endregion

        private void OnClickGPSData(object sender, EventArgs e)
        {
            // Open Battery GPS data
            Intent intent = new Intent(this, typeof(XPAD.GPS.GPSBatteryActivity));
            this.StartActivity(intent);
        }

        private void OnGPSPanelClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.GPS.GPSStatus));
            this.StartActivity(intent);
        }

        /// <summary>
        /// On each battery poll, the receiver battery level is read and shown as the icon of the
        /// app bar button.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();
            gpsReceiver.GetBatteryLevels();
            SignalIndicator.SetSignalImage(this.buttonBatteryGPSData, gpsReceiver.GPSData.BatteryALevel);
        }

        /// <summary>
        /// Position 0 closes the screen. NEXT and PREVIUS both toggle measuring: MeasureProcess
        /// shows NEXT when idle and PREVIUS while measuring, so the same action starts or stops.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
            {
                this.Finish();
            }
            else if (position == XDO_STAKEOUT_INFO)
            {
                this.OnInfoQuickAction();
            }
            else if (position == XDO_STAKEOUT_NEXT || position == XDO_STAKEOUT_PREVIUS)
            {
                this.ToggleGPSMeasure();
            }
        }

        #region Polling
        /// <summary>
        /// Runs on a timer thread. Nothing is posted after destroy or while a measured result is
        /// pending, so the live display cannot overwrite the measured values.
        /// </summary>
        private void timerPolling_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (destroyed || displayPaused)
            {
                return;
            }
            this.RunOnUiThread(UpdateDisplay);
        }

        /// <summary>
        /// The first start after creation goes through MainActivity.StartFirstGPSPolling on the UI
        /// thread. Later starts ask the receiver for standard polling directly.
        /// </summary>
        void StartPolling()
        {
            timerPolling.Start(); // start the timer for polling
            if (firstPolling)
            {
                System.Action updater = delegate
                {
                    MainActivity.AppActivity.StartFirstGPSPolling(this, null);
                };
                this.RunOnUiThread(updater);
            }
            else
            {
                gpsReceiver.StartPolling(GPSPollingRequest.prStandard);
            }
        }

        /// <summary>
        /// Stops both the display timer and receiver polling; used on pause and before handing the
        /// device to the external calibration.
        /// </summary>
        void StopPolling()
        {
            timerPolling.Stop();
            gpsReceiver.StopPolling();
        }
        #endregion

        #region Bubble
        public void OnAccuracyChanged(Android.Hardware.Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized locks on the instance, so sensor events are handled one at a time. While
        /// calibration is not done and the e-bubble check is on, the calibration screen is opened
        /// from the UI thread. Every event is forwarded to the bubble position computation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            if (!bubbleCalibrated)
            {
                if (appDocument.SurveyConfig.CheckEBubble)
                {
                    this.RunOnUiThread(delegate
                    {
                        bubbleCalibrated = true;
                        Intent intent = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
                        this.StartActivityForResult(intent, requestCalibrate);
                    });
                }
            }
            gpsReceiver.GPSData.BubblePosition.SetSensorEventData(e);
        }
        #endregion

        /// <summary>
        /// Creates a fresh helper on each bubble tap and keeps it in eBubbleClick, because
        /// OnActivityResult continues the calibration flow through that same object.
        /// </summary>
        private void OnEBubbleClick(object sender, EventArgs e)
        {
            eBubbleClick = new EBubbleClick(this, appDocument, gpsReceiver, eBubbleView);
            eBubbleClick.OnCalibrate += this.eBubbleClick_OnCalibrate;
            eBubbleClick.DoClick((int)this.Resources.GetDimension(Resource.Dimension.EBubbleMargin));
            eBubbleClick.OnCalibrateTiltedPole += this.eBubbleClick_OnCalibrateTiltedPole;
            eBubbleClick.OnExecuteAPK += this.eBubbleClick_OnExecuteAPK;
        }

        /// <summary>
        /// Marks calibration as done so OnSensorChanged stops prompting. The phone calibration
        /// screen is opened only when internal sensors are in use.
        /// </summary>
        private void eBubbleClick_OnCalibrate(object sender, EventArgs e)
        {
            bubbleCalibrated = true;
            if (appDocument.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.cmInternalSensors)
            {
                Intent intent = new Intent(this, typeof(XPAD.Survey.DlgGPSBubbleCalibrate));
                this.StartActivityForResult(intent, requestCalibrate);
            }
        }

        private void eBubbleClick_OnCalibrateTiltedPole(EBubbleClick sender)
        {
            sender.CalibrateTiltedPole(this, REQ_CALIBRATE);
        }

        private void eBubbleClick_OnExecuteAPK(EBubbleClick sender)
        {
            // The order of the execution of the following lines is important

            // 1 Cancel polling mode
            this.StopPolling();
            // 2 Disconect from instrument
            MainActivity.AppActivity.DisconnectDevice(false);

            // 3 Start eBubble calibration
            sender.ExecuteCalibration(this, gpsReceiver.GPSProfile.ComSettings.BTAddress, Convert.ToInt32(appDocument.LineStore.UnitSettings.DistanceUnit), GPS4CALIBRATION_REQUEST_CODE);
        }

        #region Procs of connect from device
        /// <summary>
        /// Runs as a waiting-dialog task: it waits for the device to become free, reconnects the
        /// instrument and then takes the GPS object MainActivity now holds, because later calls use
        /// gpsReceiver.
        /// </summary>
        private bool ConnectDevice4Calibrate(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessageProc, params Java.Lang.String[] args)
        {
            Thread.Sleep(XPAD.Survey.EBubbleClick.TIME_SLEEP_TO_RECONNECTION);
            // Connect to device
            MainActivity.AppActivity.ConnectInstrument(null, false);
            gpsReceiver = MainActivity.AppActivity.Gps;
            return true;
        }

        /// <summary>
        /// Runs after reconnection. On the UI thread it binds both panels to the receiver data and
        /// restarts polling.
        /// </summary>
        private void ConnectDevice4Calibrate_Completed(bool bExit)
        {
            this.RunOnUiThread(delegate
                {
                    gpsPanel2.SetGPSData(gpsReceiver.GPSData);
                    gpsPanel.SetGPSData(gpsReceiver.GPSData);
                    this.StartPolling();
                });
        }
        #endregion

        #region Handling GPS results
        /// <summary>
        /// Updates only while the CAD view is shown. With coordinates, the position is drawn with
        /// the given direction and may auto-zoom; without them the marker is hidden.
        /// </summary>
        private void UpdateCADPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            if (xCAD.Visibility == ViewStates.Visible)
            {
                xCAD.GPSQuality = gpsPanel.ControlQuality;
                if (bCoords)
                {
                    xCAD.ShowCurrentPosition(pos.X, pos.Y, dDir, autoZoom, false);
                    return;
                }
                xCAD.HideCurrentPosition(false);
            }
        }

        private void HideCADPosition()
        {
            if (xCAD.Visibility == ViewStates.Visible)
            {
                xCAD.HideCurrentPosition(false);
            }
        }

        /// <summary>
        /// Reads CADOptions as bit flags: 0x01 single colour, 0x02 linetypes, 0x04 name, 0x08 code,
        /// 0x10 elevation, 0x20 symbol, 0x40 description, 0x80 double line width, 0x100
        /// high-quality drawing. For example, 0x85 turns on single colour, point names and line
        /// width 2.
        /// </summary>
        public void SetCADParameters()
        {
            xCAD.UseUniqueColor = ((int)appDocument.CadConfig.CADOptions & 0x0001) == 0x0001;
            if (xCAD.UseUniqueColor)
            {
                xCAD.UniqueColor = appDocument.CadConfig.MonoColor;
            }
            xCAD.UseLinetypes = ((int)appDocument.CadConfig.CADOptions & 0x0002) == 0x0002;
            xCAD.DisplayPointName = ((int)appDocument.CadConfig.CADOptions & 0x0004) == 0x0004;
            xCAD.DisplayPointCode = ((int)appDocument.CadConfig.CADOptions & 0x0008) == 0x0008;
            xCAD.DisplayPointElev = ((int)appDocument.CadConfig.CADOptions & 0x0010) == 0x0010;
            xCAD.DisplayPointSymbol = ((int)appDocument.CadConfig.CADOptions & 0x0020) == 0x0020;
            xCAD.DisplayPointDescription = ((int)appDocument.CadConfig.CADOptions & 0x0040) == 0x0040;
            if (((int)appDocument.CadConfig.CADOptions & 0x0080) == 0x0080)
            {
                xCAD.LineWidthFactor = 2;
            }
            else
            {
                xCAD.LineWidthFactor = 1;
            }
            xCAD.HQDrawing = ((int)appDocument.CadConfig.CADOptions & 0x0100) == 0x0100;
            xCAD.ZoomAllRecalcExtView = true;
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// Called when the CAD view redraws. The reference surface is drawn only when toggled on in
        /// the quick menu; the survey drawing follows the DisplayDrawing setting.
        /// </summary>
        private void OnRegenCADDrawing(object sender, EventArgs e)
        {
            if (fromMenu)
            {
                appDocument.DrawReferenceSurface(xCAD, tSurface);
            }
            if (appDocument.SurveyConfig.DisplayDrawing)
            {
                appDocument.DrawSurveyDrawing(xCAD);
            }
        }

        private void OnButtonOpenMapClick(object sender, EventArgs e)
        {
            xCAD.ShowZoomButtons();
            this.OpenMap();
        }

        /// <summary>
        /// Counts only the points inside the current view when bCurrentView is set, otherwise all topo
        /// points.
        /// </summary>
        private void OnCADCountTopoPoints(bool bCurrentView, out int numPoints)
        {
            if (bCurrentView)
            {
                appDocument.CountTopoPointsInView(xCAD.GetCurrentView(), out numPoints);
                return;
            }
            appDocument.CountTopoPoints(out numPoints);
        }

        /// <summary>
        /// Supplies a linetype's dash metrics to the CAD view. If the lookup gives null, it returns
        /// false and the array is left unchanged.
        /// </summary>
        private bool OnCADGetLinetype(short linetypeId, ref float[] linetypeArray)
        {
            LayerInfo linetype = appDocument.Linetypes[linetypeId];

            if (linetype != null)
            {
                linetypeArray = linetype.Metrics;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the bubble's right margin to 50 dp while the zoom buttons are visible, and to 0
        /// when they hide. The map's zoom buttons use the same two methods.
        /// </summary>
        private void OnAutoZoomButtonVisible()
        {
            RelativeLayout.LayoutParams layParams = (RelativeLayout.LayoutParams)eBubbleView.LayoutParameters;
            layParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 50);
            eBubbleView.LayoutParameters = layParams;
        }

        private void OnAutoZoomButtonInvisible()
        {
            RelativeLayout.LayoutParams layParams = (RelativeLayout.LayoutParams)eBubbleView.LayoutParameters;
            layParams.RightMargin = 0;
            eBubbleView.LayoutParameters = layParams;
        }

        /// <summary>
        /// The button image mirrors the flag; the new value is used from the next fix on.
        /// </summary>
        private void OnButtonAutoZoomClick(object sender, EventArgs e)
        {
            autoZoom = !autoZoom;
            if (autoZoom)
            {
                btnAutoZoom.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
                return;
            }
            btnAutoZoom.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
        }

        /// <summary>
        /// Hides the position marker through the current CAD delegate first, so no stale marker is
        /// left in the CAD view. It then shows the map and routes later fixes to it. The map is
        /// reloaded only if the map settings changed since the last open. On any failure during
        /// setup, the CAD view is restored.
        /// </summary>
        private void OpenMap()
        {
            positionClearer.Invoke();
            try
            {
                osmMapViewer.InitializeMap(this, appDocument.MapSettings.ChangedTicks > lastMapChanged);
                lastMapChanged = appDocument.MapSettings.ChangedTicks;
                xCAD.Visibility = ViewStates.Gone;
                osmMapViewer.Visibility = ViewStates.Visible;
                positionUpdater = new PositionUpdateHandler(UpdateMapPosition);
                positionClearer = new ClearPositionHandler(HideMapPosition);
            }
            catch
            {
                this.OnMapReturn(null, null);
            }
        }

        private void OnMapReturn(object sender, EventArgs e)
        {
            osmMapViewer.Visibility = ViewStates.Gone;
            xCAD.Visibility = ViewStates.Visible;
            positionUpdater = new PositionUpdateHandler(UpdateCADPosition);
            positionClearer = new ClearPositionHandler(HideCADPosition);
        }

        /// <summary>
        /// When bChange is set, the online or offline map chosen in the view settings is reapplied.
        /// Topo points are redrawn on the map in either case.
        /// </summary>
        private void OsmMapViewer_OnLoadData(OsmMapViewer sender, bool bChange)
        {
            if (bChange)
            {
                if (appDocument.ViewSettings.OnlineMode)
                {
                    osmMapViewer.CurrentMapOnline = appDocument.ViewSettings.MapOnline;
                }
                else
                {
                    osmMapViewer.SetOfflineMap(appDocument.ViewSettings.MapOnffline);
                }
            }
            appDocument.Survey.TopoPoints.RegenOsmMap(appDocument, sender);
        }

        /// <summary>
        /// Loads the online or offline WMS server list into the map, depending on the mode
        /// requested.
        /// </summary>
        private void OnLoadWMSEvent(bool online)
        {
            List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSServers = null;
            if (online)
            {
                WMSServers = appDocument.ViewSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                WMSServers = appDocument.ViewSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }

            if (WMSServers != null)
            {
                osmMapViewer.LoadWMSLayer(WMSServers, online, false);
            }
        }

        void OnRegenMapDrawing(OsmMapViewer mapViewer)
        {
            if (tSurface != null)
            {
                tSurface.RegenOsmMap(mapViewer);
            }
        }

        private void OnChangeMapClick()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, requestSelectMap, this.osmMapViewer);
        }

        private void OnMapZoomButtonVisible(object sender, EventArgs e)
        {
            this.OnAutoZoomButtonVisible();
        }

        private void OnMapZoomButtonInvisible(object sender, EventArgs e)
        {
            this.OnAutoZoomButtonInvisible();
        }

        /// <summary>
        /// On the map only the WGS position, direction and fix quality are used; the local
        /// coordinates are ignored.
        /// </summary>
        private void UpdateMapPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            osmMapViewer.UpdateGPSPosition(true, gpsPos, dDir, this.gpsPanel.ControlQuality);
        }

        private void HideMapPosition()
        {
            osmMapViewer.HideGPSPosition();
        }
        #endregion

        #region Elevation
        /// <summary>
        /// Used when there is no usable fix: the arrow and the target elevation go back to no
        /// value.
        /// </summary>
        private void ResetElevation()
        {
            this.stakeoutArrow.Reset();
            this.targetElev.Reset();
        }

        private void UpdateElevationData(XYZPoint pos)
        {
            this.CalcElevation(pos);
            this.UpdateElevation();
        }

        /// <summary>
        /// The surface is queried at the position. The difference is valid only when both the
        /// surface elevation and the position height exist. For example, surface 105.20, height
        /// 104.80 and targetHeight 0.10 give 105.20 − 104.80 − 0.10 = 0.30.
        /// </summary>
        private void CalcElevation(XYZPoint pos)
        {
            targetElev.IsValue = tSurface.CalcSurfaceElevByPosition(pos, out targetElev.Value);
            if (targetElev.IsValue)
            {
                if (pos.Z.IsValue)
                {
                    elevDiff.IsValue = true;
                    elevDiff.Value = targetElev.Value - pos.Z.Value - targetHeight;
                    return;
                }
            }
            elevDiff.IsValue = false;
            elevDiff.Value = 0;
        }

        private void UpdateElevation()
        {
            // With a valid difference the arrow shows it. When vocal info is on and no measurement
            // runs, a sound is chosen against ElevTolerance. With tolerance 0.02, a difference of
            // 0.30 plays fast-down, −0.30 plays fast-up and −0.01 plays the slow sound. A sound is
            // started only when it is not already playing, so the loop is not restarted on every
            // tick.
            if (this.elevDiff.IsValue)
            {
                this.stakeoutArrow.SetValue(elevDiff.Value, appDocument.LineStore.FormatHeight(elevDiff.Value));
                if (appDocument.SurveyConfig.VocalInfo)
                {
                    if (!gpsReceiver.GPSData.Measuring)
                    {
                        if (this.elevDiff.IsValue && System.Math.Abs(this.elevDiff.Value) <= appDocument.SurveyConfig.ElevTolerance)
                        {
                            if (!slowServo.IsPlaying)
                            {
                                SetSoundSlow();
                            }
                        }
                        else if (this.elevDiff.IsValue && this.elevDiff.Value > appDocument.SurveyConfig.ElevTolerance)
                        {
                            if (!fastDownServo.IsPlaying)
                            {
                                SetServoSoundFastDown();
                            }
                        }
                        else if (this.elevDiff.IsValue && this.elevDiff.Value < -appDocument.SurveyConfig.ElevTolerance)
                        {
                            if (!fastUpServo.IsPlaying)
                            {
                                SetServoSoundFastUp();
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a valid difference the arrow clears and any sound stops.
                this.stakeoutArrow.Reset();
                this.StopServoSound();
            }
        }

        /// <summary>
        /// Pause rather than Stop keeps each MediaPlayer prepared, so Start can resume it later
        /// without another Prepare.
        /// </summary>
        private void StopServoSound()
        {
            if (slowServo.IsPlaying)
            {
                slowServo.Pause();
            }
            if (fastUpServo.IsPlaying)
            {
                fastUpServo.Pause();
            }
            if (fastDownServo.IsPlaying)
            {
                fastDownServo.Pause();
            }
        }

        private void SetSoundSlow()
        {
            StopServoSound();
            this.slowServo.Start();
        }

        private void SetServoSoundFastDown()
        {
            StopServoSound();
            fastDownServo.Start();
        }

        private void SetServoSoundFastUp()
        {
            StopServoSound();
            fastUpServo.Start();
        }
        #endregion

        #region Points
        private void OnAntennaHClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.Survey.dlgAntennaHeight));
            this.StartActivityForResult(intent, requestAntennaHeight);
        }

        /// <summary>
        /// The height is kept in the button's Tag and also shown formatted as its text.
        /// </summary>
        private void UpdateAntennaHeight()
        {
            double d = gpsReceiver.GPSData.AntennaHeight;
            btnAntennaH.Tag = (Java.Lang.Object)d;
            btnAntennaH.Text = appDocument.LineStore.FormatName(d);
        }

        private void OnPointClick(object sender, EventArgs e)
        {
            // The editor is built once with the document's decimals and distance unit, with a 0.1
            // step. Each open seeds it with the current targetHeight; the accepted value is read
            // back in OnActivityResult.
            if (txtPoint == null)
            {
                txtPoint = new DistanceEdit(this);
                txtPoint.DecDigits = (int)appDocument.LineStore.DecimalSettings.DecimalDigits;
                txtPoint.DistanceType = appDocument.LineStore.UnitSettings.DistanceUnit;
                txtPoint.StepIncrease = 0.1;
            }
            txtPoint.Value = targetHeight;
            BaseDlgKeyboardActivity.SetDlgKeyboard(this.labels[14], txtPoint);
            Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
            this.StartActivityForResult(intent, requestEditBox);
        }

        private void UpdatePoint()
        {
            btnPoint.Text = appDocument.LineStore.FormatName(targetHeight);
        }
        #endregion

        /// <summary>
        /// Shows the on or off icon to match the VocalInfo setting.
        /// </summary>
        protected void ShowVocalInfo()
        {
            if (appDocument.SurveyConfig.VocalInfo)
            {
                btnVocalInfo.SetImageResource(Resource.Drawable.vocinfo);
                return;
            }
            btnVocalInfo.SetImageResource(Resource.Drawable.vocnfo_off);
        }

        private void OnVocalInfoClick(object sender, EventArgs e)
        {
            // Turning vocal info on or off also silences any sound already playing. Sounds restart
            // from UpdateElevation when enabled.
            appDocument.SurveyConfig.VocalInfo = !appDocument.SurveyConfig.VocalInfo;
            ShowVocalInfo();
            this.StopServoSound();
        }

        /// <summary>
        /// Builds the info menu. Item ids are 0 for surface properties, 1 for selecting a surface,
        /// 3 for toggling the reference surface and 2 for settings. Item 3's label depends on
        /// fromMenu. Before opening settings, CheckEBubble is saved in checkEBubble for
        /// OnActivityResult.
        /// </summary>
        private void OnInfoQuickAction()
        {
            List<QuickAction> mi = new List<QuickAction>();

            mi.Add(new QuickAction(this.labels[1], 0));
            mi.Add(new QuickAction(this.labels[2], 1));
            if (fromMenu)
            {
                mi.Add(new QuickAction(this.labels[3], 3));
            }
            else
            {
                mi.Add(new QuickAction(this.labels[4], 3));
            }
            mi.Add(new QuickAction(this.labels[5], 2));

            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[16], mi, false, false, (int)this.Resources.GetDimension(Resource.Dimension.width_dialog_info_report),
                new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(
                   (itemID) =>
                   {
                       try
                       {
                           if (itemID == 0)
                           {
                               this.ShowSurfaceProperties();
                           }
                           else if (itemID == 1)
                           {
                               this.SelectSurface();
                           }
                           else if (itemID == 2)
                           {
                               checkEBubble = appDocument.SurveyConfig.CheckEBubble;
                               Intent intent = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
                               intent.PutExtra(StringTable.GetString2(696), 0);
                               this.StartActivityForResult(intent, requestSettings);
                           }
                           else if (itemID == 3)
                           {
                               // Toggling the reference surface redraws the CAD view right away
                               // when it is shown, so OnRegenCADDrawing applies the new choice.
                               fromMenu = !fromMenu;
                               if (xCAD != null)
                               {
                                   if (xCAD.Visibility == ViewStates.Visible)
                                   {
                                       xCAD.Regen();
                                   }
                               }
                           }
                       }
                       catch { }
                   }));
        }

        /// <summary>
        /// The properties dialog works on the Surfaces list, so the current surface is put there as
        /// its only entry. OnActivityResult empties the list again afterwards.
        /// </summary>
        private void ShowSurfaceProperties()
        {
            if (appDocument.Surfaces == null)
            {
                appDocument.SurfaceCatalog = new List<TSurface>();
            }
            appDocument.Surfaces.Clear();
            appDocument.Surfaces.Add(tSurface);
            Intent intent = new Intent(this, typeof(XPAD.Surfaces.dlgSurfaceProp));
            this.StartActivityForResult(intent, requestSurfaceProp);
        }

        private void SelectSurface()
        {
            Intent intent = new Intent(this, typeof(XPAD.Surfaces.dlgSurfaces));
            intent.PutExtra(XPAD.Surfaces.dlgSurfaces.PARAM_MODE_TYPE, (short)2);
            this.StartActivityForResult(intent, requestSelectSurface);
        }

        private void ClearSurfaceList()
        {
            if (appDocument.Surfaces != null)
            {
                appDocument.Surfaces.Clear();
            }
        }

        #region Measuring
        /// <summary>
        /// A single entry point for both the bottom bar and the hardware buttons; the receiver's
        /// Measuring flag decides whether to start or stop.
        /// </summary>
        private void ToggleGPSMeasure()
        {
            if (!gpsReceiver.GPSData.Measuring)
            {
                StartGPSMeasure();
                return;
            }
            StopGPSMeasure();
        }

        /// <summary>
        /// Reapplies the quality limits, changes the reference base polling, switches the UI into
        /// measuring mode and resets the bar to 0..numEpochsMeasure before starting. For example, 5
        /// epochs make the bar step 0, 1, …, 5 through OnMeasuredGPSEpoch.
        /// </summary>
        private void StartGPSMeasure()
        {
            gpsReceiver.GPSData.SetControlQuality(appDocument.SurveyConfig.CheckRMS, appDocument.SurveyConfig.HRMSMax, appDocument.SurveyConfig.VRMSMax,
                                                  appDocument.SurveyConfig.CheckDOP, appDocument.SurveyConfig.DOPMax,
                                                  appDocument.SurveyConfig.CheckSatellites, appDocument.SurveyConfig.SatellitesMin,
                                                  appDocument.SurveyConfig.CheckEBubble, appDocument.SurveyConfig.SensorsMode, appDocument.SurveyConfig.EBubbleMaxErr,
                                                  appDocument.SurveyConfig.CheckFixedPosition);

            gpsReceiver.PollingReferenceBase(false);

            MeasureProcess(false);
            progress.Max = numEpochsMeasure;
            progress.Progress = 0;
            gpsReceiver.GPSData.StartMeasure(numEpochsMeasure);
        }

        /// <summary>
        /// Reverses StartGPSMeasure: it stops measuring, reapplies the quality limits, turns
        /// reference base polling back on and restores the idle bottom bar and panels.
        /// </summary>
        private void StopGPSMeasure()
        {
            gpsReceiver.GPSData.StopMeasure();
            gpsReceiver.GPSData.SetControlQuality(appDocument.SurveyConfig.CheckRMS, appDocument.SurveyConfig.HRMSMax, appDocument.SurveyConfig.VRMSMax,
                                                  appDocument.SurveyConfig.CheckDOP, appDocument.SurveyConfig.DOPMax,
                                                  appDocument.SurveyConfig.CheckSatellites, appDocument.SurveyConfig.SatellitesMin,
                                                  appDocument.SurveyConfig.CheckEBubble, appDocument.SurveyConfig.SensorsMode, appDocument.SurveyConfig.EBubbleMaxErr,
                                                  appDocument.SurveyConfig.CheckFixedPosition);

            gpsReceiver.PollingReferenceBase(true);

            // Hide procedure panel
            MeasureProcess(true);
        }

        private void OnMeasuredGPSEpoch(short measured)
        {
            this.progress.Progress = (int)measured;
        }

        /// <summary>
        /// Raised by the receiver. On the UI thread it fills the bar, returns to idle mode, pauses
        /// the live display and processes the measured position.
        /// </summary>
        private void OnMeasureGPSCompleted()
        {
            System.Action updater = delegate
            {
                this.progress.Progress = numEpochsMeasure;
                this.StopGPSMeasure();
                this.displayPaused = true;
                ManualMeasuring();
            };

            this.RunOnUiThread(updater);
        }

        /// <summary>
        /// true gives the idle layout: the back, info and start buttons, the surface name and
        /// enabled panels. false gives the measuring layout: only the stop button, the progress bar
        /// and disabled panels.
        /// </summary>
        private void MeasureProcess(bool enabled)
        {
            if (enabled) // Enable buttons && hide measure process panel
            {
                this.progress.Visibility = ViewStates.Invisible;
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_CONFIRM, ViewStates.Visible);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_INFO, ViewStates.Visible);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_PREVIUS, ViewStates.Gone);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_NEXT, ViewStates.Visible);

                this.textCoords.Visibility = ViewStates.Visible;
            }
            else // Disable buttons && show measuring progress panel
            {
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_CONFIRM, ViewStates.Gone);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_INFO, ViewStates.Gone);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_PREVIUS, ViewStates.Visible);
                this.BottomBar.SetButtonVisibility((short)XDO_STAKEOUT_NEXT, ViewStates.Gone);

                this.textCoords.Visibility = ViewStates.Gone;
                this.progress.Visibility = ViewStates.Visible;
            }
            btnAntennaH.Enabled = enabled;
            gpsPanel.Enabled = enabled;
            gpsPanel2.Enabled = enabled;
        }

        private void ManualMeasuring()
        {
            // A result of 0 means no position was measured. A warning is shown and the live
            // display resumes.
            int nResult = gpsReceiver.GPSData.MeasurePosition(out posWGS, out measureIsDone, out posLocal);
            if (nResult == 0)
            {
                measureIsDone = false;
                displayPaused = false;
                MIRITIA.Messages.MessageWarningOK(this, "", this.labels[18]);
                return;
            }

            // Calculate local position in app Document coordinates
            measureIsDone = this.appDocument.GpsStore.Forward(posWGS.Latitude, posWGS.Longitude, posWGS.Height, out posLocal.X, out posLocal.Y, out posLocal.Z);
            if (measureIsDone)
            {
                this.CalcElevation(posLocal);

                if (appDocument.SurveyConfig.ConfirmBeforeStore)
                {
                    ConfirmPoint();
                    return;
                }
                SavePointReport();
                return;
            }
            displayPaused = false;
            MIRITIA.Messages.MessageWarningOK(this, "", this.labels[19]);
        }

        /// <summary>
        /// Collects the measurement quality and opens the result screen with the surface name, the
        /// elevation difference, HRMS, VRMS and the measured coordinates. The accept or cancel
        /// result comes back through OnActivityResult under requestStakeoutConfirm.
        /// </summary>
        private void ConfirmPoint()
        {
            MIRITIA.Instruments.GPS.GPSFixQuality fixType;
            short satUsed;
            short satTracked;
            short satVisible;
            short satUsedInPVT;
            int measuredEpochs;
            float HRMS;
            float VRMS;
            float PDOP;
            float VDOP;
            double diffAge;
            double partialCarrPhase;
            float HRMSVar;
            float VRMSVar;
            float HVar;
            float VVar;
            DateTime measureBeginTime;
            DateTime measureEndTime;

            gpsReceiver.GPSData.MeasureQuality(out measuredEpochs, out fixType, out satUsed, out satTracked, out satVisible, out satUsedInPVT, out HRMS, out VRMS, out PDOP, out VDOP, out diffAge, out partialCarrPhase, out HRMSVar, out VRMSVar, out HVar, out VVar, out measureBeginTime, out measureEndTime);

            Intent intent = new Intent(this, typeof(StakeoutResult));
            intent.PutExtra(StakeoutResult.STAKED_POINT, tSurface.SurfaceName);
            intent.PutExtra(StakeoutResult.SAVE_DATA, 0);
            intent.PutExtra(StakeoutResult.ELEV_DIFF, elevDiff.IsValue);
            intent.PutExtra(StakeoutResult.ELEV_DIFF_VALUE, elevDiff.Value);
            intent.PutExtra(StakeoutResult.USED_GPS_TILTING, false);
            intent.PutExtra(StakeoutResult.GPS_REF_RMS, (double)HRMS);
            intent.PutExtra(StakeoutResult.GPS_REF_ELEV, (double)VRMS);
            intent.PutExtra(StakeoutResult.USED_EBUBBLE, false);
            intent.PutExtra(StakeoutResult.EBUBBLE_TOLERANCE, false);
            intent.PutExtra(StakeoutResult.MEASURED_X, posLocal.X);
            intent.PutExtra(StakeoutResult.MEASURED_Y, posLocal.Y);
            intent.PutExtra(StakeoutResult.MEASURED_Z, posLocal.Z.Value);
            intent.PutExtra(StakeoutResult.M_Z_ISVALUE, posLocal.Z.IsValue);
            this.StartActivityForResult(intent, requestStakeoutConfirm);
        }
        #endregion

        #region Point Saving
        /// <summary>
        /// Only the first save shows the yes/no question; OnSavePointAnswer records the answer and
        /// clears askSavePoint.
        /// </summary>
        protected void SavePointReport()
        {
            if (askSavePoint)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, this.labels[20], this.labels[21] + MIRITIA.Core.Common.CRCR + this.labels[22], new MIRITIA.Messages.MessageProc(OnSavePointAnswer));
                return;
            }
            SaveStakeoutData();
        }

        private void OnSavePointAnswer(MIRITIA.Messages.DialogButton button)
        {
            askSavePoint = false;
            savePoint = button == MIRITIA.Messages.DialogButton.Yes;
            SaveStakeoutData();
        }

        /// <summary>
        /// When saving points was accepted, it stores a topo point with the measured position, its
        /// Z lowered by targetHeight, and inserts it at the front of the survey points. A stakeout
        /// report is always saved under the surface's record id. The report's target carries only
        /// the surface elevation, with X and Y at 0. Clearing displayPaused resumes live updates.
        /// </summary>
        private void SaveStakeoutData()
        {
            if (savePoint)
            {
                string pointName;
                string pointDesc;

                this.GPSCoordinatesName(out pointName, out pointDesc);

                XPAD.Survey.TTopoPoint tPoints = new XPAD.Survey.TTopoPoint();
                tPoints.PointName = pointName;
                tPoints.PointCode = "";
                tPoints.PointDesc = pointDesc;
                tPoints.XYZData = measureIsDone;
                if (measureIsDone)
                {
                    tPoints.PointPosition = posLocal;
                    if (tPoints.PointPosition.Z.IsValue)
                    {
                        tPoints.PointPosition.Z.Value -= this.targetHeight;
                    }
                }
                tPoints.GPSData = true;
                tPoints.PointGPSPosition = posWGS;
                tPoints.PointType = XPAD.Survey.TPointType.TYPE_NORMAL;
                tPoints.SetRTCM31(appDocument.GpsStore);
                tPoints.SaveWithSound(appDocument.CurrentService);

                appDocument.Survey.TopoPoints.Insert(0, tPoints);
            }

            XPAD.Survey.StakeoutData report = new XPAD.Survey.StakeoutData();
            report.ReportDataType = XPAD.Survey.StakeoutDataType.DATA_STAKEOUT;
            report.StakedPoint = this.tSurface.SurfaceName;
            report.StakedPosition = posLocal;
            report.TargetPosition = new XYZPoint(0, 0, targetElev.Value, targetElev.IsValue);
            report.Save(appDocument.CurrentService, this.tSurface.RecordId);
            appDocument.Survey.StakeoutReport.Insert(0, report);
            displayPaused = false;
        }

        /// <summary>
        /// A named surface gives the name plus POINT_SUFFIX. If a point with that name exists, the
        /// next name after it is used. A surface without a name takes the next name from the
        /// document's list. The description is always empty.
        /// </summary>
        private void GPSCoordinatesName(out string pointName, out string pointDesc)
        {
            if (tSurface.SurfaceName.Length > 0)
            {
                pointName = tSurface.SurfaceName + POINT_SUFFIX;
                pointDesc = "";
                XPAD.Survey.TTopoPoint point;
                if (appDocument.Survey.FindPointByName(pointName, false, false, out point))
                {
                    pointName = appDocument.NextPointNameAfter(pointName);
                }
            }
            else
            {
                pointName = appDocument.NextPointNameFromList2();
                pointDesc = "";
            }
        }
        #endregion

        #region Updating point data
        /// <summary>
        /// The position part runs only when a fix with coordinates exists: it updates CAD or map,
        /// the coordinates panel and the elevation feedback. Otherwise it clears all three. The
        /// bubble is refreshed on every call while the e-bubble check is on, and KeepAlive is sent
        /// on every call.
        /// </summary>
        private void UpdateDisplay()
        {
            if (updatePosition)
            {
                gpsPanel.Update();

                GPSPosition pos;
                bool coordinates;
                XYZPoint p;
                if (gpsReceiver.GPSData.GetPosition(out pos, out coordinates, out p) &&
                    coordinates == true)
                {
                    coordinates = true;
                }
                else
                {
                    coordinates = false;
                }

                if (coordinates)
                {
                    positionUpdater.Invoke(pos, coordinates, p, gpsReceiver.GPSData.Direction + compassDeclination);
                    gpsPanel2.Update(pos, coordinates, p);
                    this.UpdateElevationData(p);
                }
                else
                {
                    positionClearer.Invoke();
                    gpsPanel2.NoCoords();
                    this.ResetElevation();
                }
            }

            if (eBubbleView != null && appDocument.SurveyConfig.CheckEBubble)
            {
                float roll = float.NaN;
                float pitch = float.NaN;
                float yaw = float.NaN;
                bool bTilted;
                bool bError = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out roll, out pitch, out yaw, out bTilted);
                eBubbleView.Update(bError, roll, pitch, yaw, bTilted);
            }
            gpsReceiver.KeepAlive();
            updatePosition = !updatePosition;
        }
        #endregion

        /// <summary>
        /// Signatures that CAD and map handlers share, so UpdateDisplay can call either view
        /// through positionUpdater and positionClearer.
        /// </summary>
        private delegate void ClearPositionHandler();

        private delegate void PositionUpdateHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
    }
}
