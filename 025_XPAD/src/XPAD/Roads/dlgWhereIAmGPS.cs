/*
 * Follows the live GNSS position against one road axis. It shows station, offset, side, alignment
 * elements and a selectable height, and draws the position in a CAD plan, profile or cross-section
 * view, an OSM/WMS map, or a 3D overlay. OnCreate wires the views from survey settings. OnResume
 * subscribes to measuring events, registers sensors and starts a System.Timers.Timer; each tick is
 * posted to the UI thread as OnUpdateTick, which projects the position on the axis and calls the
 * onGpsPosition/onNoPosition pair installed by whichever view is visible. The bottom bar toggles a
 * multi-epoch measurement, whose result goes through the StorePoint activity to
 * OnDlgGPSInfoFinish, which saves a topo point, possibly a base point, and a fieldbook GPS record.
 * OnPause and OnDestroy undo the subscriptions, stop polling and persist the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Hardware;
using Android.Graphics.Drawables;
using MIRITIA;
using Surveying;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.GMaps.WMS;
using MIRITIA.GMaps;
using MIRITIA.Components;
using Android.Support.V4.App;
using XPAD.GPS;
using XPAD.Survey;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments;
using System.Threading;
using System.Timers;
using XPAD.Stakeout;
using MIRITIA.Dialogs;
using XPAD.Settings;
namespace XPAD.Roads
{
    /// <summary>
    /// Hosted by BaseActivity, which supplies LockOrientation, AppBar, BottomBar and the
    /// OnBatteryPolling hook overridden below; the class also implements the bottom-bar listener
    /// and the Android sensor listener.
    /// </summary>
    [Activity(Label = "dlgWhereIAmGPS")]
    public class dlgWhereIAmGPS : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        private const double ANGLO_UN_MILE = 1.0 / 3600.0;		// 1s = 0.0002777777777777778
        /// <summary>
        /// Intent extra read in OnCreate; its boolean picks which ResourceIds value bubbleChecked
        /// starts with, and so whether the first sensor event can open the bubble calibration.
        /// </summary>
        public const string PARAM_FIRSTCALL = "_ebubble";
        public const string PARAM_AXIS_INDEX = "__axisIndex";
        #region FIELDS
        //RQ_.* = Request codes for returning calls
        private const int RQ_BATTERY = 1;
        private const short VIEW_PLAN = 0;
        private const short VIEW_PROFILE = 1;
        private const short VIEW_XSECTION = 2;
        private const short VIEW_3D = 3;
        private const short VIEW_DEFAULT = 0;
        private const int RQ_STORE_POINT = 9;
        private const int RQ_GPS_INFO = 10;

        /// <summary>
        /// Coordinate panel bound to internalGPS.GPSData; its ShowLatLong choice is written back to
        /// SurveyConfig in OnDestroy.
        /// </summary>
        private XPAD.GPS.GPSPanelCoords GPSpanelCoords;
        /// <summary>
        /// Status panel; its ControlQuality is passed to the CAD, map and 3D views with each
        /// position, and tapping it opens GPSStatus.
        /// </summary>
        private GPSPanel myGPSPanel;
        /// <summary>
        /// One CAD view serves the plan, profile and cross-section displays; operationMode decides
        /// what OnCadRegenDrawing draws into it and how positions are plotted.
        /// </summary>
        private XCAD cad;
        private OsmMapViewer mapViewer;
        /// <summary>
        /// Created lazily by Create3DViewer on the first Show3DView and stays null until then,
        /// which is why most uses test it for null first.
        /// </summary>
        private GL3DViewer Overlay3DViewer;
        private ImageButton buttonBattery;
        private Button buttonAntennaHeight;
        /// <summary>
        /// Filled epoch by epoch while measuring; its Max is set to epochsCount when a measurement
        /// starts.
        /// </summary>
        private ProgressBar progressBarMeasurement;
        /// <summary>
        /// Its image is swapped in buttonAutoZoom_Click to mirror dynamicALViewer.
        /// </summary>
        private ImageView buttonAutoZoom;
        private TextView lbl_caption1;
        private TextView lbl_stationValue;
        private TextView lbl_horizontalElement;
        private TextView lbl_caption2;
        private TextView lbl_offsetValue;
        private TextView lbl_verticalElement;
        private Button buttonInfoMode;
        private TextView lbl_modeValue;
        private TextView lbl_sideValue;
        private Button buttonPlanView;
        private Button buttonProfileView;
        private Button buttonXSectionView;

        /// <summary>
        /// The open document shared with MainActivity; it supplies the axes, the survey, CAD and
        /// GPS settings, the point stores and the database everything is saved to.
        /// </summary>
        private CommandLineInvoker myCad;
        /// <summary>
        /// Set first thing in OnDestroy; the timer callback runs on a thread-pool thread and checks
        /// it so no tick is posted to a destroyed activity.
        /// </summary>
        private bool fIsDestroyed;
        /// <summary>
        /// Point on the axis returned by Position2StationOffset; the plan view draws toward it and
        /// the 3D view uses it as its target.
        /// </summary>
        private XYPoint centerPoint;
        /// <summary>
        /// While set, OnGpsPosition3D tries to move the 3D camera target to centerPoint; it is
        /// reassigned once SetTargetPosition reports success.
        /// </summary>
        private bool fIsCenter;
        /// <summary>
        /// Position handler of the view that is visible now; Show3DView, ShowMapView and their back
        /// handlers replace it together with onNoPosition.
        /// </summary>
        private GpsPositionHandler onGpsPosition;
        private SimpleHandler onNoPosition;
        /// <summary>
        /// Epochs per measurement, derived from SurveyConfig and the receiver update frequency;
        /// after a settings change, file logging switches it to EpochsPPCount.
        /// </summary>
        private int epochsCount;
        //current GPS position in document coordinates
        private XYZPoint currentPosition;
        /// <summary>
        /// gpsPoint, measuredXYZ and currentPointGPS are written by MeasurePosition in EndMeasuring
        /// and read later by OnDlgGPSInfoFinish, so they must survive the round trip through the
        /// StorePoint activity.
        /// </summary>
        private GPSPosition gpsPoint;
        private XYZPoint currentPointGPS;
        private bool measuredXYZ;

        private XPAD.Stakeout.StakeoutVocalNavigator vocalNavigator;
        /// <summary>
        /// Chooses in StartUpdateGPS between the first-polling routine on the UI thread and plain
        /// StartPolling; OnResume reassigns it after each start.
        /// </summary>
        private bool firstPolling;
        /// <summary>
        /// Computed in OnCreate from the survey mode, the project scale factor and the station
        /// coordinate orientation.
        /// </summary>
        private int TestMode;
        /// <summary>
        /// Receiver owned by MainActivity; WaitingTaskMain replaces this reference after a
        /// reconnection, so the panels must then be rebound to its new GPSData.
        /// </summary>
        private MIRITIA.Instruments.GPS.GPSReceiver internalGPS;

        /// <summary>
        /// Cross-section of refAxis; it starts from the axis record id and is re-extracted when the
        /// station moves at least a ResourceIds threshold away from XSection.Station.
        /// </summary>
        private TCrossSection XSection;
        /// <summary>
        /// While it does not hold true, OnSensorChanged starts the bubble calibration when the
        /// e-bubble check is enabled; StartBubbleCalibration and okCalibrateSensor_Click reassign
        /// it.
        /// </summary>
        private bool bubbleChecked;

        private SensorManager SensorManager;
        private Android.Hardware.Sensor GraviSensor;
        private Android.Hardware.Sensor MagnetSensor;
        /// <summary>
        /// Records whether OnResume registered the sensor listeners, so OnPause unregisters them.
        /// </summary>
        private bool DeactivateSensors;

        /// <summary>
        /// Axis elevation at the current station; IsValue carries the success of Station2Elevation,
        /// and UpdateInfoLabel falls back on it.
        /// </summary>
        internal XDouble stationElevation;
        /// <summary>
        /// Name, record id and antenna height of the last base written to the fieldbook; a
        /// following measurement against the same base name reuses them instead of searching or
        /// creating the base point again.
        /// </summary>
        private string lastBasePointName;
        private uint lastBasePointID;
        private float BaseAntennaHeightReset;
        private MIRITIA.Components.UI.eBubbleView eBubbleSys;

        /// <summary>
        /// Position processing in OnUpdateTick runs only while this holds true; it is recomputed
        /// from its previous value at the end of every tick.
        /// </summary>
        private bool gpsUpdateTick;
        /// <summary>
        /// Zone-check counter: the check runs when it is 0, and at or above a ResourceIds start
        /// value it is advanced by the timer interval each tick and reset once it reaches a limit,
        /// which spaces the checks out.
        /// </summary>
        private int StepCriterionGPS;
        /// <summary>
        /// Auto-zoom: when true the profile and cross-section views recentre on the position and
        /// the plan view is told to follow it.
        /// </summary>
        private bool dynamicALViewer;
        /// <summary>
        /// Dirty flags for the CAD view, the 3D overlay and the map; RegenViews clears each one
        /// only after regenerating a visible view, so a hidden view stays pending until shown.
        /// </summary>
        private bool updateXsecViewGPS;
        private bool updateALGPS;
        private bool updateWMSmap;
        /// <summary>
        /// Index into myCad.Axes taken from the intent; refAxis is the axis it selects and every
        /// station and offset is computed against it.
        /// </summary>
        private int axisIndex;
        private TAxis refAxis;
        /// <summary>
        /// Drives OnUpdateTick; created in OnCreate but started only by StartUpdateGPS and stopped
        /// by StopMonitor.
        /// </summary>
        private System.Timers.Timer updateTimer;

        /// <summary>
        /// Station and offset of the position relative to refAxis; IsValue marks whether the last
        /// projection succeeded, and the view code tests Station.IsValue before plotting.
        /// </summary>
        private XDouble Station;
        private XDouble Offset;

        /// <summary>
        /// Horizontal and vertical alignment elements at the current station, used only to pick the
        /// element captions.
        /// </summary>
        private THALElement currHAL;
        private TVALElement currVAL;

        /// <summary>
        /// Which display the CAD view shows; Slot1 is the plan display, whose zoom is kept in
        /// planView.
        /// </summary>
        private ZoomSlot operationMode;
        private InfoDisplayMode infoMode;
        /// <summary>
        /// Zoom rectangles saved per display when leaving it, so switching back restores the former
        /// view instead of zooming to extents.
        /// </summary>
        private RectangleD planView;
        private RectangleD axisView;
        private RectangleD xsecView;
        /// <summary>
        /// Rebuilt each time the menu is opened from the bottom bar.
        /// </summary>
        private List<QuickAction> quickActions;
        /// <summary>
        /// Created on each tap of the e-bubble; OnActivityResult later uses the last one to
        /// continue the calibration and reconnect flow.
        /// </summary>
        private XPAD.Survey.EBubbleClick ebubbleClick;
        /// <summary>
        /// Localised strings loaded in OnCreate and indexed by ResourceIds values throughout.
        /// </summary>
        private string[] strings;

        /// <summary>
        /// Request codes read from ResourceIds at construction; OnActivityResult compares the
        /// returned code against them.
        /// </summary>
        private int RQ_CALIBRATE = ResourceIds.GetInt(30436);
        private int RQ_ANTENNA_HEIGHT = ResourceIds.GetInt(30440);
        private int RQ_SETTINGS = ResourceIds.GetInt(30444);
        private int RQ_AUX = ResourceIds.GetInt(30448);
        private int RQ_POINT_INFO = ResourceIds.GetInt(30452);
        private int RQ_SELECT_MAP = ResourceIds.GetInt(30456);
        #endregion

        /// <summary>
        /// Hands the app-bar options value to BaseActivity.
        /// </summary>
        public dlgWhereIAmGPS() : base((MIRITIA.Components.UI.AppBarOptions)ResourceIds.GetInt(30460))
        {
        }

        /// <summary>
        /// Sets up the screen in a fixed order: the string table before the title, the receiver
        /// before the panels bound to it, the content view before any FindViewById, and the CAD
        /// settings before the first zoom.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The orientation is locked here, so the IsLandscape checks below describe the layout
            // for the whole life of the activity.
            base.LockOrientation();

            this.strings = LanguageManager.LoadStrings(ResourceIds.GetInt(28832));

            this.fIsDestroyed = ResourceIds.GetInt(28836) != 0;
            this.myCad = XPAD.MainActivity.AppActivity.Document;
            this.currentPosition = new XYZPoint();
            this.measuredXYZ = ResourceIds.GetInt(28840) != 0;
            this.currentPointGPS = new XYZPoint();
            this.gpsPoint = new GPSPosition();
            this.vocalNavigator = new XPAD.Stakeout.StakeoutVocalNavigator(this, this.myCad);
            this.dynamicALViewer = ResourceIds.GetInt(28844) != 0;
            this.updateXsecViewGPS = ResourceIds.GetInt(28848) != 0;
            this.updateALGPS = ResourceIds.GetInt(28852) != 0;
            this.updateWMSmap = ResourceIds.GetInt(28856) != 0;
            this.lastBasePointName = "";
            this.lastBasePointID = (uint)ResourceIds.GetInt(28860);
            this.BaseAntennaHeightReset = ResourceIds.GetSingle(28864);
            this.stationElevation = new XDouble();

            // TestMode depends on the survey mode and on a scale factor larger in magnitude than a
            // threshold. With a default station orientation the sign is made absolute; for
            // ScaleFactor -0.5 that gives 1, while any other orientation keeps Math.Sign, i.e. -1.
            if (((int)this.myCad.GpsStore.SurveyMode == ResourceIds.GetInt(28868)) && (Math.Abs(this.myCad.GpsStore.Project.ScaleFactor) > ResourceIds.GetDouble(28872)))
            {
                if (this.myCad.GpsStore.Station.GetCoordsOrientation() == default(CoordinatesOrientation))
                {
                    this.TestMode = Math.Abs(Math.Sign(this.myCad.GpsStore.Project.ScaleFactor));
                }
                else
                {
                    this.TestMode = Math.Sign(this.myCad.GpsStore.Project.ScaleFactor);
                }
            }
            else if (((int)this.myCad.GpsStore.SurveyMode == ResourceIds.GetInt(28880) || (int)this.myCad.GpsStore.SurveyMode == ResourceIds.GetInt(28884)) && ((int)this.myCad.GpsStore.Station.GetCoordsOrientation() == ResourceIds.GetInt(28888)))
            {
                this.TestMode = ResourceIds.GetInt(28892);
            }
            else
            {
                this.TestMode = ResourceIds.GetInt(28896);
            }

            this.fIsCenter = ResourceIds.GetInt(28900) != 0;
            // The extra and its default both decide the starting bubbleChecked, which gates the
            // automatic calibration in OnSensorChanged.
            if (this.Intent.GetBooleanExtra(PARAM_FIRSTCALL, ResourceIds.GetInt(28904) != 0))
            {
                this.bubbleChecked = ResourceIds.GetInt(28908) != 0;
            }
            else
            {
                this.bubbleChecked = ResourceIds.GetInt(28912) != 0;
            }

            this.internalGPS = XPAD.MainActivity.AppActivity.Gps;
            // Applies the RMS, DOP, satellite, e-bubble and fixed-position limits from
            // SurveyConfig to the receiver data; the same call is repeated after the settings
            // screen and at each start and stop of a measurement.
            this.internalGPS.GPSData.SetControlQuality(this.myCad.SurveyConfig.CheckRMS, this.myCad.SurveyConfig.HRMSMax, this.myCad.SurveyConfig.VRMSMax, this.myCad.SurveyConfig.CheckDOP, this.myCad.SurveyConfig.DOPMax, this.myCad.SurveyConfig.CheckSatellites, (int) this.myCad.SurveyConfig.SatellitesMin, this.myCad.SurveyConfig.CheckEBubble, this.myCad.SurveyConfig.SensorsMode, this.myCad.SurveyConfig.EBubbleMaxErr, this.myCad.SurveyConfig.CheckFixedPosition);
            // Bubble readings depend on screen rotation, so the current surface orientation is
            // pushed here and again in OnConfigurationChanged.
            this.internalGPS.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            this.internalGPS.UseCompass = this.myCad.SurveyConfig.CheckEBubblePlusCompass;
            // The receiver data takes the profile's antenna height; SetAntennaHight later shows
            // this GPSData value.
            this.internalGPS.GPSData.AntennaHeight = this.internalGPS.GPSProfile.AntennaSettings.Height;
            this.epochsCount = this.myCad.SurveyConfig.EpochsCount(this.internalGPS.GPSProfile.GPSSettings.UpdateFrequency);
            // Must precede every FindViewById below.
            SetContentView(ResourceIds.GetInt(28916));

            base.AppBar.Title = this.strings[ResourceIds.GetInt(28920)];
            // Battery indicator in the app bar; OnBatteryPolling refreshes its icon and a tap
            // opens GPSBatteryActivity.
            buttonBattery = base.AppBar.AddNotifyButton(ResourceIds.GetInt(28924), ResourceIds.GetInt(28928), (ToolBar.SeparatorType)ResourceIds.GetInt(28932), ResourceIds.GetInt(28936));
            buttonBattery.Click += new EventHandler(this.buttonBattery_Click);

            #region Bottom bar buttons
            // OnBarItemClicked dispatches on the position of these four buttons: 0 closes, 1 opens
            // the menu, 2 and 3 both toggle measuring, and BeginMeasuring swaps their visibility
            // during a measurement.
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(28940), ResourceIds.GetInt(28944));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(28948), this.strings[ResourceIds.GetInt(28952)], (ViewStates)ResourceIds.GetInt(28956), ResourceIds.GetInt(28960));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(28964), this.strings[ResourceIds.GetInt(28968)], (ViewStates)ResourceIds.GetInt(28972), ResourceIds.GetInt(28976));
            this.BottomBar.AddButtonWithImage(ResourceIds.GetInt(28980), this.strings[ResourceIds.GetInt(28984)], (ViewStates)ResourceIds.GetInt(28988), ResourceIds.GetInt(28992));

            this.BottomBar.RegisterBarListener(this);
            #endregion

            myGPSPanel = FindViewById<GPSPanel>(ResourceIds.GetInt(28996));
            // The status panel reads the live receiver data object; after a reconnection
            // ProgressDialogTaskComplete rebinds it.
            myGPSPanel.SetGPSData(this.internalGPS.GPSData);
            myGPSPanel.Click += new EventHandler(StatusClick);

            // Status bar
            RelativeLayout.LayoutParams layoutParam;
            // Only landscape phones get explicit panel layout; the width is a dp value multiplied
            // by the display density to get pixels.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    layoutParam = new RelativeLayout.LayoutParams((int)(ResourceIds.GetSingle(29000) * Resources.DisplayMetrics.Density), ResourceIds.GetInt(29004));
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29008), ResourceIds.GetInt(29012));
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29016), ResourceIds.GetInt(29020));
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29024));
                    myGPSPanel.LayoutParameters = layoutParam;
                }
            }

            // GPS Position Panel
            GPSpanelCoords = FindViewById<GPSPanelCoords>(ResourceIds.GetInt(29028));
            GPSpanelCoords.SetGPSData(this.internalGPS.GPSData);
            GPSpanelCoords.ShowLatLong = this.myCad.SurveyConfig.ShowGPSLatLong;

            //Whereiam CAD
            cad = FindViewById<MIRITIA.Cad.XCAD>(ResourceIds.GetInt(29032));
            // Symbols are read from the data folder under the app data folder.
            cad.SetSymbolsPath(XPAD.MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cad.CurrentPositionDisplayMode = XPAD.MainActivity.AppActivity.AppSettings.GPSSymbol;
            cad.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateOptions.CoordsOrientation;
            cad.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;

            ImageView buttonMap = cad.AddExternalButton(ResourceIds.GetInt(29036), new EventHandler(this.buttonMapView_Click));
            buttonMap.Id = ResourceIds.GetInt(29040);
            // Its click toggles dynamicALViewer and the image set here.
            this.buttonAutoZoom = cad.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, new EventHandler(this.buttonAutoZoom_Click), ResourceIds.GetInt(29044));
            cad.OnClose += new EventHandler(this.OnPanelClose);
            cad.OnRegenDrawing += new EventHandler(this.OnCadRegenDrawing);
            // These CAD callbacks draw from the document: points for counts, linetype metrics and
            // the e-bubble margin when zoom buttons appear or vanish.
            cad.OnCountTopoPoints += new EventOnCountTopoPoints(this.OnGetCountTopoPoints);
            cad.OnGetLinetype += new EventOnGetLinetype(this.OnGetLinetype);
            cad.OnAutoZoomButtonVisible += new EventOnGeneric(this.OnAutoZoomButtonVisible);
            cad.OnAutoZoomButtonInvisible += new EventOnGeneric(this.OnAutoZoomButtonInvisible);
            cad.OnGetLinetype += new EventOnGetLinetype(this.cad_OnGetLinetype);
            // Display options must be in place before the first zoom triggers a regeneration.
            this.SetCADParameters();
            if (cad.Visibility == ViewStates.Visible)
            {
                // A stored view with equal X bounds has no width, so the drawing is zoomed to
                // extents; otherwise the view saved by the close button (position 0) in
                // OnBarItemClicked is restored.
                if (this.myCad.CadConfig.CurrentView.X1 == this.myCad.CadConfig.CurrentView.X2)
                {
                    cad.ZoomAll(ResourceIds.GetInt(29048) != 0);
                }
                else
                {
                    cad.SetCurrentView(this.myCad.CadConfig.CurrentView, ResourceIds.GetInt(29052) != 0, ResourceIds.GetInt(29056) != 0);
                }
            }

            // The map stays hidden until ShowMapView; OnReturn brings the CAD view back and
            // OnChangeMap opens map selection.
            mapViewer = FindViewById<OsmMapViewer>(ResourceIds.GetInt(29060));
            mapViewer.OnReturn += new EventHandler(this.MapViewBack_Click);
            mapViewer.OnLoadData += new EventOnLoadMapData(this.OnMapLoadData);
            mapViewer.OnLoadWMS += new EventOnLoadWMS(this.OnWMSLoadData);
            mapViewer.OnRegenDrawing += new EventOnRegenMap(this.Mapviewer_OnRegenDrawing);
            mapViewer.OnChangeMap += new EventOnChangeMapClick(this.Mapviewer_OnChangeMap);
            mapViewer.OnClose += new EventHandler(this.OnPanelClose);
            mapViewer.OnZoomButtonVisible += new EventHandler(this.Mapviewer_OnZoomButtonVisible);
            mapViewer.OnZoomButtonInvisible += new EventHandler(this.Mapviewer_OnZoomButtonInvisible);
            mapViewer.LocatMeButton = ResourceIds.GetInt(29064) != 0;
            mapViewer.CloseButton = ResourceIds.GetInt(29068) != 0;

            //Ebubble
            eBubbleSys = FindViewById<MIRITIA.Components.UI.eBubbleView>(ResourceIds.GetInt(29072));
            // Side of the square bubble: on a 1080×1920 screen the first step gives 1080, and the
            // result is the smaller of the ResourceIds dp cap in pixels and 1080 divided by the
            // ResourceIds divisor.
            int maxSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            maxSize = Math.Min(Graphics.DPToPixel(this, ResourceIds.GetInt(29076)), maxSize / ResourceIds.GetInt(29080));
            layoutParam = new RelativeLayout.LayoutParams(maxSize, maxSize);
            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29084), ResourceIds.GetInt(29088));
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29092), ResourceIds.GetInt(29096));
                }
                else
                {
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29100));
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29104), ResourceIds.GetInt(29108));
                }
            }
            else
            {
                layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29112), ResourceIds.GetInt(29116));
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29120), ResourceIds.GetInt(29124));
                }
                else
                {
                    layoutParam.AddRule((LayoutRules)ResourceIds.GetInt(29128));
                }
            }
            // OnAutoZoomButtonVisible and OnAutoZoomButtonInvisible later overwrite this same
            // right margin.
            layoutParam.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(29132));
            eBubbleSys.LayoutParameters = layoutParam;
            eBubbleSys.Tolerance = this.myCad.SurveyConfig.EBubbleMaxErr;
            eBubbleSys.DisplayNorth = this.myCad.SurveyConfig.CheckEBubblePlusCompass;
            // Shown or hidden according to the survey settings and whether the receiver reports
            // tilt on board.
            eBubbleSys.Visibility = this.myCad.SurveyConfig.GetEBubbleVisibility(this.internalGPS.TiltOnBoard);
            eBubbleSys.Click += new EventHandler(this.eBubbleSysWhereIAmGPS_Click);

            #region Sensors
            // GetDefaultSensor returns null on a device without that sensor; a missing
            // magnetometer makes the bubble use only the accelerometer.
            this.SensorManager = (SensorManager)GetSystemService(SensorService);
            this.GraviSensor = this.SensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(29136));
            this.MagnetSensor = this.SensorManager.GetDefaultSensor((SensorType)ResourceIds.GetInt(29140));
            this.internalGPS.GPSData.BubblePosition.UseOnlyAccelerometer = this.MagnetSensor == null;

            //Antenna height
            buttonAntennaHeight = base.FindViewById<Button>(ResourceIds.GetInt(29144));
            buttonAntennaHeight.Click += new EventHandler(ButtonAntennaHeightWhereIAmGPS_Click);
            // Shows the antenna height taken from GPSData above.
            this.SetAntennaHight();
            #endregion

            this.operationMode = (ZoomSlot)ResourceIds.GetInt(29148);
            this.infoMode = (InfoDisplayMode)ResourceIds.GetInt(29152);

            progressBarMeasurement = FindViewById<ProgressBar>(ResourceIds.GetInt(29156));

            // The CAD view is visible at start, so its handlers are installed first.
            this.onGpsPosition = new GpsPositionHandler(this.OnGpsPositionCad);
            this.onNoPosition = new SimpleHandler(this.OnNoPositionCad);
            this.firstPolling = ResourceIds.GetInt(29160) != 0;
            this.gpsUpdateTick = ResourceIds.GetInt(29164) != 0;
            // Sets the starting StepCriterionGPS that throttles the localisation-zone check.
            this.StartGPSTestAppsetting();

            this.updateTimer = new System.Timers.Timer();
            // The interval comes from the receiver update frequency divided by a ResourceIds
            // value; the same interval advances StepCriterionGPS in OnUpdateTick.
            this.updateTimer.Interval = (double)(this.internalGPS.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(29168));
            this.updateTimer.Elapsed += new ElapsedEventHandler(this.UpdateTimer_Elapsed);

            // The extra key comes from StringTable and the default from ResourceIds; the index is
            // used unchecked in myCad.Axes.
            this.axisIndex = this.Intent.GetIntExtra(StringTable.GetString2(5711), ResourceIds.GetInt(29172));
            this.refAxis = (TAxis)this.myCad.Axes[this.axisIndex];
            // XSection is built from the axis record id before any station exists, so the views
            // can draw something until ExtractXSection replaces it.
            this.XSection = new TCrossSection(this.refAxis.RecordId);

            #region Info panel
            this.lbl_caption1 = (TextView) this.FindViewById(ResourceIds.GetInt(29176));
            this.lbl_horizontalElement = (TextView) this.FindViewById(ResourceIds.GetInt(29180));
            this.lbl_stationValue = (TextView) this.FindViewById(ResourceIds.GetInt(29184));
            this.lbl_caption2 = (TextView) this.FindViewById(ResourceIds.GetInt(29188));
            this.lbl_verticalElement = (TextView) this.FindViewById(ResourceIds.GetInt(29192));
            this.lbl_offsetValue = (TextView) this.FindViewById(ResourceIds.GetInt(29196));
            this.lbl_sideValue = (TextView) this.FindViewById(ResourceIds.GetInt(29200));
            this.lbl_modeValue = (TextView) this.FindViewById(ResourceIds.GetInt(29204));
            this.buttonPlanView = (Button) this.FindViewById(ResourceIds.GetInt(29208));
            this.buttonProfileView = (Button) this.FindViewById(ResourceIds.GetInt(29212));
            this.buttonXSectionView = (Button) this.FindViewById(ResourceIds.GetInt(29216));
            this.buttonInfoMode = (Button) this.FindViewById(ResourceIds.GetInt(29220));

            this.buttonPlanView.Click += new EventHandler(this.buttonPlanView_Click);
            this.buttonProfileView.Click += new EventHandler(this.buttonProfileView_Click);
            this.buttonXSectionView.Click += new EventHandler(this.buttonXSectionView_Click);

            this.buttonProfileView.SetBackgroundResource(ResourceIds.GetInt(29224));
            this.buttonPlanView.SetBackgroundResource(ResourceIds.GetInt(29228));
            this.buttonXSectionView.SetBackgroundResource(ResourceIds.GetInt(29232));

            this.buttonInfoMode.Click += new EventHandler(this.buttonInfoMode_Click);
            this.ResetValuesLabels();
            // In landscape the mode value is folded into the button text by UpdateInfoLabel; in
            // portrait it sits in its own label.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                this.lbl_modeValue.Visibility = (ViewStates)ResourceIds.GetInt(29236);
                this.buttonInfoMode.Text = StringTable.GetString2(8058);
                return;
            }
            this.lbl_modeValue.Visibility = (ViewStates)ResourceIds.GetInt(29240);
            this.buttonInfoMode.Text = StringTable.GetString2(8063) + this.lbl_modeValue.Text;
            #endregion
        }

        /// <summary>
        /// Looks up the line type by id in the document; when found, its Metrics become the line
        /// definition buffer and a ResourceIds boolean is returned, otherwise another ResourceIds
        /// boolean and the buffer is left as it was.
        /// </summary>
        private bool cad_OnGetLinetype(short IDLineType, ref float[] linedefBuffer)
        {
            LayerInfo aspect = this.myCad.Linetypes[(int) IDLineType];
            if (aspect != null)
            {
                linedefBuffer = aspect.Metrics;
                return ResourceIds.GetInt(29244) != 0;
            }
            return ResourceIds.GetInt(29248) != 0;
        }

        #region OnDestroy
        /// <summary>
        /// Teardown order: the destroyed flag first so pending ticks stop, then the timer, any
        /// running measurement, the event subscriptions and the views, and finally the receiver
        /// profile, line store and survey settings are written to the database.
        /// </summary>
        protected override void OnDestroy()
        {
            // Set before the timer is disposed, because an Elapsed callback may already be queued
            // on a pool thread.
            this.fIsDestroyed = ResourceIds.GetInt(29252) != 0;
            if (this.updateTimer != null)
            {
                this.updateTimer.Elapsed -= new ElapsedEventHandler(this.UpdateTimer_Elapsed);
                this.updateTimer.Stop();
                this.updateTimer.Dispose();
            }
            // A measurement left running would keep raising epoch events for a closed screen.
            if (this.internalGPS.GPSData.Measuring)
            {
                this.internalGPS.GPSData.StopMeasure();
            }
            this.internalGPS.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(this.OnMeasuringNewEpoch);
            this.internalGPS.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(this.OnMeasuringCompleted);
            if (this.cad != null)
            {
                this.cad.Dispose();
            }
            if (this.Overlay3DViewer != null)
            {
                this.Overlay3DViewer.Dispose();
                this.Overlay3DViewer = null;
            }
            this.mapViewer.Dispose();
            this.internalGPS.GPSProfile.UpdateProfile();
            this.myCad.LineStore.WriteTo(this.myCad.Database);
            // The panel's latitude/longitude choice is copied back before SurveyConfig.Save so it
            // persists.
            this.myCad.SurveyConfig.ShowGPSLatLong = this.GPSpanelCoords.ShowLatLong;
            this.myCad.SurveyConfig.Save(this.myCad.Database);
            base.OnDestroy();
        }
        #endregion

        /// <summary>
        /// The measuring events are attached here and detached in OnPause, so only a resumed
        /// activity receives them.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // The GL view follows the activity life cycle only while it is the visible overlay.
            if (this.Overlay3DViewer != null && this.Overlay3DViewer.Visibility == ViewStates.Visible)
            {
                this.Overlay3DViewer.OnResume();
            }

            this.internalGPS.GPSData.OnMeasuredEpoch += new OnGPSNewEpochEventHandler(this.OnMeasuringNewEpoch);
            this.internalGPS.GPSData.OnMeasureCompleted += new OnGPSMeasureCompletedEventHandler(this.OnMeasuringCompleted);

            // Reset on each resume and set only when the listeners are registered, so OnPause can
            // tell whether to unregister.
            this.DeactivateSensors = ResourceIds.GetInt(29256) != 0;
            if (this.myCad.SurveyConfig.CheckEBubble)
            {
                // Sensors are registered only when the e-bubble check is on and the sensors mode
                // equals the ResourceIds value.
                if ((int)this.myCad.SurveyConfig.SensorsMode == ResourceIds.GetInt(29260))
                {
                    this.DeactivateSensors = ResourceIds.GetInt(29264) != 0;
                    this.SensorManager.RegisterListener(this, this.GraviSensor, (SensorDelay)ResourceIds.GetInt(29268));
                    this.SensorManager.RegisterListener(this, this.MagnetSensor, (SensorDelay)ResourceIds.GetInt(29272));
                }
            }

            // Starts the timer, polling and direction sensor; firstPolling is reassigned only
            // afterwards, so the choice made inside uses the previous value.
            this.StartUpdateGPS();
            this.firstPolling = ResourceIds.GetInt(29276) != 0;
        }

        /// <summary>
        /// Mirrors OnResume: pauses the GL view, detaches measuring events, unregisters sensors
        /// when they were registered and stops the timer and polling.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            if (this.Overlay3DViewer != null)
            {
                if (this.Overlay3DViewer.Visibility == ViewStates.Visible)
                {
                    this.Overlay3DViewer.OnPause();
                }
            }

            this.internalGPS.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(this.OnMeasuringNewEpoch);
            this.internalGPS.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(this.OnMeasuringCompleted);

            // The second test repeats the registration condition from OnResume, covering listeners
            // registered while DeactivateSensors was reset.
            if (this.DeactivateSensors || (this.myCad.SurveyConfig.CheckEBubble && (int)this.myCad.SurveyConfig.SensorsMode == ResourceIds.GetInt(29280)))
            {
                this.SensorManager.UnregisterListener(this, this.GraviSensor);
                this.SensorManager.UnregisterListener(this, this.MagnetSensor);
                DeactivateSensors = ResourceIds.GetInt(29284) != 0;
            }
            this.StopMonitor();
        }

        /// <summary>
        /// Cycles infoMode through its three states, each step choosing the next value from
        /// ResourceIds, then redraws the mode label.
        /// </summary>
        private void buttonInfoMode_Click(object sender, EventArgs e)
        {
            if (this.infoMode == InfoDisplayMode.Position)
            {
                this.infoMode = (InfoDisplayMode)ResourceIds.GetInt(29288);
            }
            else if ((int)this.infoMode == ResourceIds.GetInt(29292))
            {
                this.infoMode = (InfoDisplayMode)ResourceIds.GetInt(29296);
            }
            else if ((int)this.infoMode == ResourceIds.GetInt(29300))
            {
                this.infoMode = (InfoDisplayMode)ResourceIds.GetInt(29304);
            }
            this.UpdateInfoLabel();
        }

        /// <summary>
        /// Keeps the bubble axes aligned with the new screen rotation.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            this.internalGPS.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        #region FromResult
        /// <summary>
        /// Dispatches on the request code; each handled branch returns, so one result triggers at
        /// most one action.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == this.RQ_ANTENNA_HEIGHT)
            {
                if ((int)resultCode == ResourceIds.GetInt(29308))
                {
                    this.SetAntennaHight();
                    return;
                }
            }
            // Reads back the values StorePoint returns; the point is stored only on the accepted
            // result code, but the CAD view is regenerated either way.
            if (requestCode == this.RQ_POINT_INFO)
            {
                if ((int)resultCode == ResourceIds.GetInt(29312))
                {
                    string pointName = data.GetStringExtra("fname");
                    string pointCode = data.GetStringExtra("fcode");
                    string pointDescription = data.GetStringExtra("fdescription");
                    bool fIsPoint = data.GetBooleanExtra("fIsPoint", ResourceIds.GetInt(29316) != 0);
                    int layerIndex = data.GetIntExtra("idRecord", ResourceIds.GetInt(29320));
                    short pointSymbol = data.GetShortExtra("shortpointCode", (short)ResourceIds.GetInt(29324));
                    short colorIndex = data.GetShortExtra("shortpointSymbols", (short)ResourceIds.GetInt(29328));
                    float symbolSize = data.GetFloatExtra("pointSymbolSize", ResourceIds.GetSingle(29332));
                    this.OnDlgGPSInfoFinish(pointName, pointCode, pointDescription, fIsPoint, layerIndex, pointSymbol, colorIndex, symbolSize);
                }
                this.cad.Regen();
                return;
            }
            // Settings may have changed the quality limits, logging, bubble and GPS symbol, so all
            // are reapplied whatever the result code.
            if (requestCode == this.RQ_SETTINGS)
            {
                this.internalGPS.GPSData.SetControlQuality(this.myCad.SurveyConfig.CheckRMS, this.myCad.SurveyConfig.HRMSMax, this.myCad.SurveyConfig.VRMSMax, this.myCad.SurveyConfig.CheckDOP, this.myCad.SurveyConfig.DOPMax, this.myCad.SurveyConfig.CheckSatellites, (int) this.myCad.SurveyConfig.SatellitesMin, this.myCad.SurveyConfig.CheckEBubble, this.myCad.SurveyConfig.SensorsMode, this.myCad.SurveyConfig.EBubbleMaxErr, this.myCad.SurveyConfig.CheckFixedPosition);
                this.internalGPS.UseCompass = this.myCad.SurveyConfig.CheckEBubblePlusCompass;
                // File logging uses the EpochsPPCount rule instead of EpochsCount for the epochs
                // per measurement.
                if (this.internalGPS.IsFileLogging)
                {
                    this.epochsCount = this.myCad.SurveyConfig.EpochsPPCount(this.internalGPS.GPSProfile.GPSSettings.UpdateFrequency);
                }
                else
                {
                    this.epochsCount = this.myCad.SurveyConfig.EpochsCount(this.internalGPS.GPSProfile.GPSSettings.UpdateFrequency);
                }
                this.eBubbleSys.Tolerance = this.myCad.SurveyConfig.EBubbleMaxErr;
                this.eBubbleSys.DisplayNorth = this.myCad.SurveyConfig.CheckEBubblePlusCompass;
                this.eBubbleSys.Visibility = this.myCad.SurveyConfig.GetEBubbleVisibility(this.internalGPS.TiltOnBoard);
                this.StartGPSTestAppsetting();
                this.cad.CurrentPositionDisplayMode = XPAD.MainActivity.AppActivity.AppSettings.GPSSymbol;
                return;
            }
            // Needs the returned Intent, since dlgSelectMap.SetMap reads the chosen map from it.
            if (requestCode == this.RQ_SELECT_MAP && data != null)
            {
                XPAD.MAP.dlgSelectMap.SetMap(data, this.mapViewer, this.myCad);
                return;
            }
            // Continues the calibration with the EBubbleClick from the last e-bubble tap.
            if (requestCode == ResourceIds.GetInt(29336))
            {
                this.ebubbleClick_OnExecuteAPK(this.ebubbleClick);
                return;
            }
            // Reconnects the device in a waiting dialog: WaitingTaskMain does the work and
            // ProgressDialogTaskComplete restarts updates.
            if (requestCode == ResourceIds.GetInt(29340))
            {
                this.ebubbleClick.ConnectDevice(this, new WaitingDialogTaskMainProc(this.WaitingTaskMain), new ProgressDialogTaskCompleteProc(this.ProgressDialogTaskComplete));
            }
        }
        #endregion

        private void buttonBattery_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.GPS.GPSBatteryActivity));
            this.StartActivity(intent);
        }

        /// <summary>
        /// Reads the receiver battery levels on each base-class poll and updates the app-bar icon
        /// from BatteryALevel.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();
            this.internalGPS.GetBatteryLevels();
            SignalIndicator.SetSignalImage(this.buttonBattery, this.internalGPS.GPSData.BatteryALevel);
        }

        /// <summary>
        /// Handles only the bottom bar; clicks from other toolbars are ignored.
        /// </summary>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if ((object)sender == (object)base.BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // Before finishing, the current CAD view is stored in CadConfig so
                        // OnCreate can restore it next time.
                        base.SetResult((Result)ResourceIds.GetInt(29344));
                        this.myCad.CadConfig.CurrentView = this.cad.GetCurrentView();
                        this.Finish();
                        return;
                    case 1:
                        // The menu holds a single entry; OnMenuItemClick reacts only to its id.
                        this.quickActions = new List<QuickAction>();
                        this.quickActions.Add(new QuickAction(this.strings[ResourceIds.GetInt(29348)], (long)ResourceIds.GetInt(29352)));
                        MIRITIA.Components.UI.Dialogs.DialogMenuList(this, this.strings[ResourceIds.GetInt(29356)], this.quickActions, ResourceIds.GetInt(29360) != 0, ResourceIds.GetInt(29364) != 0, this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(29368)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.OnMenuItemClick));
                        return;
                    case 2:
                    case 3:
                        this.ToggleMeasuring();
                        break;
                }
            }
        }

        /// <summary>
        /// Any id other than the settings entry is ignored; the settings screen returns under
        /// RQ_SETTINGS, where the configuration is reapplied.
        /// </summary>
        private void OnMenuItemClick(int itemId)
        {
            if (itemId != ResourceIds.GetInt(29372))
            {
                return;
            }
            Intent intent = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
            intent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(29376));
            this.StartActivityForResult(intent, this.RQ_SETTINGS);
        }

        /// <summary>
        /// Marks all three views dirty and regenerates the visible ones at once.
        /// </summary>
        private void RequestRegen()
        {
            this.updateXsecViewGPS = ResourceIds.GetInt(29380) != 0;
            this.updateALGPS = ResourceIds.GetInt(29384) != 0;
            this.updateWMSmap = ResourceIds.GetInt(29388) != 0;
            this.RegenViews();
        }

        /// <summary>
        /// Regenerates each dirty view only when it exists and is visible and clears its flag only
        /// then, so a hidden view is redrawn when next shown.
        /// </summary>
        private void RegenViews()
        {
            if (this.updateXsecViewGPS)
            {
                if (this.cad != null)
                {
                    if (this.cad.Visibility == ViewStates.Visible)
                    {
                        this.cad.Regen();
                        this.updateXsecViewGPS = ResourceIds.GetInt(29392) != 0;
                    }
                }
            }
            if (this.updateALGPS && this.Overlay3DViewer != null)
            {
                if (this.Overlay3DViewer.Visibility == ViewStates.Visible)
                {
                    this.Overlay3DViewer.GLView.Regen();
                    this.updateALGPS = ResourceIds.GetInt(29396) != 0;
                }
            }
            if (this.updateWMSmap && this.mapViewer != null && this.mapViewer.Visibility == ViewStates.Visible)
            {
                this.mapViewer.Regen();
                this.updateWMSmap = ResourceIds.GetInt(29400) != 0;
            }
        }

        /// <summary>
        /// Builds the caption and value for infoMode: the Position mode shows the axis elevation at
        /// the station, the final mode the raw Z, and the middle mode a height difference.
        /// </summary>
        private void UpdateInfoLabel()
        {
            string value;
            string label;
            if (this.infoMode == InfoDisplayMode.Position)
            {
                label = StringTable.GetString2(8070);
                value = this.myCad.LineStore.FormatHeight(this.stationElevation.Value);
            }
            else if ((int)this.infoMode == ResourceIds.GetInt(29404))
            {
                label = StringTable.GetString2(8079);
                double vertOffset;
                // Height difference against the cross-section at the current offset when
                // CalculateVertOffset succeeds, otherwise against the axis elevation; e.g. Z
                // 102.35 and axis elevation 100.00 give 2.35, and without either the placeholder
                // string is shown.
                if (this.XSection != null && this.XSection.CalculateVertOffset(this.Offset.Value, null, out vertOffset))
                {
                    value = this.myCad.LineStore.FormatHeight(this.currentPosition.Z.Value - vertOffset);
                }
                else if (this.stationElevation.IsValue)
                {
                    value = this.myCad.LineStore.FormatHeight(this.currentPosition.Z.Value - this.stationElevation.Value);
                }
                else
                {
                    value = StringTable.GetString2(6750);
                }
            }
            else
            {
                label = StringTable.GetString2(8088);
                value = this.myCad.LineStore.FormatHeight(this.currentPosition.Z.Value);
            }
            // Portrait splits caption and value over two views; landscape joins them on the button
            // with a separator string.
            if (!MIRITIA.Core.Utils.IsLandscape(this))
            {
                this.lbl_modeValue.Text = value;
                this.buttonInfoMode.Text = label;
                return;
            }
            this.buttonInfoMode.Text = label + StringTable.GetString2(435) + value;
        }

        /// <summary>
        /// Puts the placeholder string in every value label; used at start and whenever the
        /// position cannot be projected on the axis.
        /// </summary>
        private void ResetValuesLabels()
        {
            this.lbl_caption1.Text = StringTable.GetString2(8095);
            this.lbl_horizontalElement.Text = StringTable.GetString2(6750);
            this.lbl_stationValue.Text = StringTable.GetString2(6750);
            this.lbl_caption2.Text = StringTable.GetString2(8106);
            this.lbl_verticalElement.Text = StringTable.GetString2(6750);
            this.lbl_offsetValue.Text = StringTable.GetString2(6750);
            this.lbl_sideValue.Text = StringTable.GetString2(6750);
            this.lbl_modeValue.Text = StringTable.GetString2(6750);
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                this.lbl_modeValue.Visibility = (ViewStates)ResourceIds.GetInt(29408);
                this.buttonInfoMode.Text = StringTable.GetString2(8058);
                return;
            }
            this.lbl_modeValue.Visibility = (ViewStates)ResourceIds.GetInt(29412);
            this.buttonInfoMode.Text = StringTable.GetString2(8063) + this.lbl_modeValue.Text;
        }

        /// <summary>
        /// Saves the view of the display being left into its slot, switches to the plan display,
        /// restores the CAD settings for plan drawing, restores the saved plan zoom when usable and
        /// marks the active button.
        /// </summary>
        private void buttonPlanView_Click(object sender, EventArgs e)
        {
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.planView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29416))
            {
                this.axisView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29420))
            {
                this.xsecView = this.cad.GetCurrentView();
            }
            this.operationMode = (ZoomSlot)ResourceIds.GetInt(29424);
            this.cad.RatioXY = ResourceIds.GetInt(29428);
            // The position symbol is set only when a receiver is present.
            if (this.internalGPS != null)
            {
                this.cad.CurrentPositionDisplayMode = (MIRITIA.Cad.CurrentPositionDisplayMode)ResourceIds.GetInt(29432);
            }
            this.cad.MapOrientation = this.myCad.LineStore.CoordinateOptions.CoordsOrientation;
            this.cad.ZoomAllRecalcExtView = ResourceIds.GetInt(29436) != 0;
            // A saved view is reused only when both X bounds differ from the ResourceIds reference
            // value and X2 is greater than X1; otherwise the drawing is zoomed to its extents.
            if (this.planView.X1 != ResourceIds.GetDouble(29440) && this.planView.X2 != ResourceIds.GetDouble(29448))
            {
                if (this.planView.X2 > this.planView.X1)
                {
                    this.cad.SetCurrentView(this.planView, ResourceIds.GetInt(29456) != 0, ResourceIds.GetInt(29460) != 0);
                }
                else
                {
                    this.cad.ZoomAll(ResourceIds.GetInt(29464) != 0);
                }
            }
            else
            {
                this.cad.ZoomAll(ResourceIds.GetInt(29468) != 0);
            }
            this.buttonProfileView.SetBackgroundResource(ResourceIds.GetInt(29472));
            this.buttonPlanView.SetBackgroundResource(ResourceIds.GetInt(29476));
            this.buttonXSectionView.SetBackgroundResource(ResourceIds.GetInt(29480));
        }

        /// <summary>
        /// Same slot handling as the plan button; the profile display uses a fixed map orientation
        /// and position symbol instead of the document's settings.
        /// </summary>
        private void buttonProfileView_Click(object sender, EventArgs e)
        {
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.planView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29484))
            {
                this.axisView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29488))
            {
                this.xsecView = this.cad.GetCurrentView();
            }
            this.operationMode = (ZoomSlot)ResourceIds.GetInt(29492);
            this.cad.RatioXY = ResourceIds.GetInt(29496);
            this.cad.MapOrientation = (CoordinatesOrientation)ResourceIds.GetInt(29500);
            this.cad.CurrentPositionDisplayMode = (MIRITIA.Cad.CurrentPositionDisplayMode)ResourceIds.GetInt(29504);
            this.cad.ZoomAllRecalcExtView = ResourceIds.GetInt(29508) != 0;
            // Same saved-view test as the plan button, applied to axisView.
            if (this.axisView.X1 != ResourceIds.GetDouble(29512) && this.axisView.X2 != ResourceIds.GetDouble(29520))
            {
                if (this.axisView.X2 > this.axisView.X1)
                {
                    this.cad.SetCurrentView(this.axisView, ResourceIds.GetInt(29528) != 0, ResourceIds.GetInt(29532) != 0);
                }
                else
                {
                    this.cad.ZoomAll(ResourceIds.GetInt(29536) != 0);
                }
            }
            else
            {
                this.cad.ZoomAll(ResourceIds.GetInt(29540) != 0);
            }
            this.buttonProfileView.SetBackgroundResource(ResourceIds.GetInt(29544));
            this.buttonPlanView.SetBackgroundResource(ResourceIds.GetInt(29548));
            this.buttonXSectionView.SetBackgroundResource(ResourceIds.GetInt(29552));
        }

        /// <summary>
        /// Same slot handling; before restoring the zoom the cross-section is refreshed for the
        /// current station.
        /// </summary>
        private void buttonXSectionView_Click(object sender, EventArgs e)
        {
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.planView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29556))
            {
                this.axisView = this.cad.GetCurrentView();
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29560))
            {
                this.xsecView = this.cad.GetCurrentView();
            }
            this.operationMode = (ZoomSlot)ResourceIds.GetInt(29564);
            this.cad.RatioXY = ResourceIds.GetInt(29568);
            this.cad.MapOrientation = (CoordinatesOrientation)ResourceIds.GetInt(29572);
            this.cad.CurrentPositionDisplayMode = (MIRITIA.Cad.CurrentPositionDisplayMode)ResourceIds.GetInt(29576);
            this.cad.ZoomAllRecalcExtView = ResourceIds.GetInt(29580) != 0;
            if (this.Station.IsValue)
            {
                // Re-extracted only when the station moved at least the threshold; with
                // XSection.Station 120.00 and Station 120.40 the gap 0.40 is compared with it.
                if (this.XSection == null || (Math.Abs(this.XSection.Station - this.Station.Value)) >= ResourceIds.GetDouble(29584))
                {
                    this.XSection = this.refAxis.ExtractXSection(this.Station.Value, this.stationElevation);
                }
            }
            if (this.xsecView.X1 != ResourceIds.GetDouble(29592) && this.xsecView.X2 != ResourceIds.GetDouble(29600))
            {
                if (this.xsecView.X2 > this.xsecView.X1)
                {
                    this.cad.SetCurrentView(this.xsecView, ResourceIds.GetInt(29608) != 0, ResourceIds.GetInt(29612) != 0);
                }
                else
                {
                    this.cad.ZoomAll(ResourceIds.GetInt(29616) != 0);
                }
            }
            else
            {
                this.cad.ZoomAll(ResourceIds.GetInt(29620) != 0);
            }
            this.buttonProfileView.SetBackgroundResource(ResourceIds.GetInt(29624));
            this.buttonPlanView.SetBackgroundResource(ResourceIds.GetInt(29628));
            this.buttonXSectionView.SetBackgroundResource(ResourceIds.GetInt(29632));
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the work is posted to the UI thread where the
        /// views may be touched.
        /// </summary>
        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.fIsDestroyed)
            {
                return;
            }
            this.RunOnUiThread(new Action(this.OnUpdateTick));
        }

        /// <summary>
        /// With the 3D overlay visible the heading is the device azimuth plus the GpsStore
        /// declination; otherwise it is the receiver's direction.
        /// </summary>
        private double GetDirection()
        {
            if (this.Overlay3DViewer != null)
            {
                if (this.Overlay3DViewer.Visibility == ViewStates.Visible)
                {
                    return MainActivity.AppActivity.GetAzimuth() + this.myCad.GpsStore.Declination;
                }
            }
            return this.internalGPS.GPSData.Direction;
        }

        /// <summary>
        /// Paired with StopMonitor: timer, receiver polling and the direction sensor are started
        /// and stopped together.
        /// </summary>
        private void StartUpdateGPS()
        {
            this.updateTimer.Start();
            if (this.firstPolling)
            {
                this.RunOnUiThread(new Action(this.StartFirstPolling));
            }
            else
            {
                this.internalGPS.StartPolling((GPSPollingRequest)ResourceIds.GetInt(29636));
            }
            MainActivity.AppActivity.ActivateDirectionSensor();
        }

        private void StopMonitor()
        {
            this.updateTimer.Stop();
            this.internalGPS.StopPolling();
            MainActivity.AppActivity.DeactivateDirectionSensor();
        }

        /// <summary>
        /// Required by ISensorEventListener; accuracy changes are not used.
        /// </summary>
        public void OnAccuracyChanged(Android.Hardware.Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized locks the instance for each call, so sensor events are handed to
        /// BubblePosition one at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // Calibration is started on the UI thread because it opens an activity;
            // StartBubbleCalibration reassigns bubbleChecked when it runs.
            if (!this.bubbleChecked)
            {
                if (this.myCad.SurveyConfig.CheckEBubble)
                {
                    this.RunOnUiThread(new Action(this.StartBubbleCalibration));
                }
            }
            this.internalGPS.GPSData.BubblePosition.SetSensorEventData(e);
        }

        #region eBubbleview
        /// <summary>
        /// Builds a new EBubbleClick on each tap and attaches handlers for sensor calibration,
        /// tilted-pole calibration and the external calibration app; DoClick is called between the
        /// first handler and the last two.
        /// </summary>
        private void eBubbleSysWhereIAmGPS_Click(object sender, EventArgs e)
        {
            this.ebubbleClick = new XPAD.Survey.EBubbleClick(this, this.myCad, this.internalGPS, this.eBubbleSys);
            this.ebubbleClick.OnCalibrate += new EventHandler(this.okCalibrateSensor_Click);
            this.ebubbleClick.DoClick((int) this.Resources.GetDimension(ResourceIds.GetInt(29640)));
            this.ebubbleClick.OnCalibrateTiltedPole += new EventHandler_TiltedPole(ebubbleClick_OnCalibrateTiltedPole);
            this.ebubbleClick.OnExecuteAPK += new EventHandler_TiltedPole(ebubbleClick_OnExecuteAPK);
        }

        /// <summary>
        /// Reassigns bubbleChecked, and opens DlgGPSBubbleCalibrate only when the sensors mode
        /// equals the ResourceIds value.
        /// </summary>
        private void okCalibrateSensor_Click(object sender, EventArgs e)
        {
            this.bubbleChecked = ResourceIds.GetInt(29644) != 0;
            if ((int)this.myCad.SurveyConfig.SensorsMode == ResourceIds.GetInt(29648))
            {
                Intent intent = new Intent(this, typeof(XPAD.Survey.DlgGPSBubbleCalibrate));
                this.StartActivityForResult(intent, this.RQ_CALIBRATE);
            }
        }

        void ebubbleClick_OnCalibrateTiltedPole(XPAD.Survey.EBubbleClick sender)
        {
            sender.CalibrateTiltedPole(this, ResourceIds.GetInt(29652));
        }

        /// <summary>
        /// Stops the timer and polling and disconnects the receiver before handing its Bluetooth
        /// address and the distance unit to the external calibration.
        /// </summary>
        void ebubbleClick_OnExecuteAPK(XPAD.Survey.EBubbleClick sender)
        {
            this.StopMonitor();

            MainActivity.AppActivity.DisconnectDevice(ResourceIds.GetInt(29656) != 0);
            sender.ExecuteCalibration(this, this.internalGPS.GPSProfile.ComSettings.BTAddress, Convert.ToInt32(this.myCad.LineStore.UnitSettings.DistanceUnit), ResourceIds.GetInt(29660));
        }
        #endregion

        /// <summary>
        /// Waits a ResourceIds delay, reconnects the instrument and takes the receiver from
        /// MainActivity again, since the connection may hold a new object.
        /// </summary>
        private bool WaitingTaskMain(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] parameters)
        {
            Thread.Sleep(ResourceIds.GetInt(29664));
            MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(29668) != 0);
            this.internalGPS = MainActivity.AppActivity.Gps;
            return ResourceIds.GetInt(29672) != 0;
        }

        /// <summary>
        /// Runs on the UI thread: both panels are rebound to the possibly new GPSData before
        /// updates restart; the result flag is not consulted.
        /// </summary>
        private void ProgressDialogTaskComplete(bool result)
        {
            this.RunOnUiThread(new Action(delegate()
            {
                this.GPSpanelCoords.SetGPSData(this.internalGPS.GPSData);
                this.myGPSPanel.SetGPSData(this.internalGPS.GPSData);
                this.StartUpdateGPS();
            }));
        }

        /// <summary>
        /// Does nothing while the CAD view is hidden. The plan display draws the position, toward
        /// centerPoint within a scaled distance tolerance once a station is known, and hides it
        /// when there are no coordinates; the other two displays plot in station or offset
        /// coordinates.
        /// </summary>
        private void OnGpsPositionCad(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            if (this.cad.Visibility == ViewStates.Visible)
            {
                this.cad.GPSQuality = this.myGPSPanel.ControlQuality;
                if (this.operationMode == ZoomSlot.Slot1)
                {
                    if (bCoords)
                    {
                        if (this.Station.IsValue)
                        {
                            this.cad.ShowCurrentPositionToTarget(pos.X, pos.Y, dDir, this.centerPoint.X, this.centerPoint.Y, (double)(this.myCad.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(29676)), this.dynamicALViewer);
                            return;
                        }
                        this.cad.ShowCurrentPosition(pos.X, pos.Y, dDir, this.dynamicALViewer, ResourceIds.GetInt(29680) != 0);
                        return;
                    }
                    this.cad.HideCurrentPosition(ResourceIds.GetInt(29684) != 0);
                    return;
                }
                if ((int)this.operationMode == ResourceIds.GetInt(29688))
                {
                    if (this.Station.IsValue)
                    {
                        if (this.dynamicALViewer)
                        {
                            RectangleD dynalRectangle = this.cad.GetCurrentView();
                            // With auto-zoom, fRecenter is derived by comparing PointInRectangle
                            // for (station, Z) in the current view with a ResourceIds value.
                            bool fRecenter = (MIRITIA.Core.Maths.PointInRectangle(new XYZPoint(this.Station.Value, pos.Z.Value, ResourceIds.GetDouble(29692), ResourceIds.GetInt(29700) != 0), dynalRectangle) ? 1 : 0) == ResourceIds.GetInt(29704);
                            if (fRecenter)
                            {
                                // Recentres only horizontally: for a view spanning 200 and the
                                // ResourceIds divisor d, X becomes Station ± 200/d while Y is
                                // kept.
                                double width = (dynalRectangle.X2 - dynalRectangle.X1) / ResourceIds.GetDouble(29708);
                                dynalRectangle.X1 = this.Station.Value - width;
                                dynalRectangle.X2 = this.Station.Value + width;
                                this.cad.SetCurrentView(dynalRectangle, ResourceIds.GetInt(29716) != 0, ResourceIds.GetInt(29720) != 0);
                            }
                        }
                        this.cad.ShowCurrentPosition(this.Station.Value, ResourceIds.GetDouble(29724), ResourceIds.GetDouble(29732), ResourceIds.GetInt(29740) != 0, ResourceIds.GetInt(29744) != 0);
                        return;
                    }
                }
                else if ((int)this.operationMode == ResourceIds.GetInt(29748) && this.Station.IsValue)
                {
                    // Same re-extraction rule as the cross-section button, with its own
                    // ResourceIds threshold.
                    if (this.XSection == null || (Math.Abs(this.XSection.Station - this.Station.Value)) >= ResourceIds.GetDouble(29752))
                    {
                        this.XSection = this.refAxis.ExtractXSection(this.Station.Value, this.stationElevation);
                    }
                    if (this.dynamicALViewer)
                    {
                        RectangleD xsecRectangle = this.cad.GetCurrentView();
                        // Here the tested point is (offset, Z), and recentring moves both axes.
                        bool fRecenter = (MIRITIA.Core.Maths.PointInRectangle(new XYZPoint(this.Offset.Value, pos.Z.Value, ResourceIds.GetDouble(29760), ResourceIds.GetInt(29768) != 0), xsecRectangle) ? 1 : 0) == ResourceIds.GetInt(29772);
                        if (fRecenter)
                        {
                            // For a view 40 wide and 10 high with divisors dx and dy, the new view
                            // is Offset ± 40/dx by Z ± 10/dy.
                            double width = (xsecRectangle.X2 - xsecRectangle.X1) / ResourceIds.GetDouble(29776);
                            double height = (xsecRectangle.Y2 - xsecRectangle.Y1) / ResourceIds.GetDouble(29784);
                            xsecRectangle.X1 = this.Offset.Value - width;
                            xsecRectangle.Y1 = pos.Z.Value - height;
                            xsecRectangle.X2 = this.Offset.Value + width;
                            xsecRectangle.Y2 = pos.Z.Value + height;
                            this.cad.SetCurrentView(xsecRectangle, ResourceIds.GetInt(29792) != 0, ResourceIds.GetInt(29796) != 0);
                        }
                    }
                    this.cad.ShowCurrentPosition(this.Offset.Value, pos.Z.Value, ResourceIds.GetDouble(29800), ResourceIds.GetInt(29808) != 0, ResourceIds.GetInt(29812) != 0);
                }
            }
        }

        /// <summary>
        /// Hides the marker only when the CAD view is the visible one.
        /// </summary>
        private void OnNoPositionCad()
        {
            if (this.cad.Visibility == ViewStates.Visible)
            {
                this.cad.HideCurrentPosition(ResourceIds.GetInt(29816) != 0);
            }
        }

        /// <summary>
        /// Each display flag is one test of the CADOptions bit field: (options &amp; mask) ==
        /// value; with options 0b0101 and mask 0b0100 the masked value is 0b0100. Also read by
        /// Create3DViewer for grid and point style.
        /// </summary>
        public void SetCADParameters()
        {
            this.cad.UseUniqueColor = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29820)) == ResourceIds.GetInt(29824);
            if (this.cad.UseUniqueColor)
            {
                this.cad.UniqueColor = this.myCad.CadConfig.MonoColor;
            }
            this.cad.UseLinetypes = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29828)) == ResourceIds.GetInt(29832);
            this.cad.DisplayPointName = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29836)) == ResourceIds.GetInt(29840);
            this.cad.DisplayPointCode = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29844)) == ResourceIds.GetInt(29848);
            this.cad.DisplayPointElev = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29852)) == ResourceIds.GetInt(29856);
            this.cad.DisplayPointSymbol = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29860)) == ResourceIds.GetInt(29864);
            this.cad.DisplayPointDescription = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29868)) == ResourceIds.GetInt(29872);
            if (((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29876)) == ResourceIds.GetInt(29880))
            {
                this.cad.LineWidthFactor = ResourceIds.GetInt(29884);
            }
            else
            {
                this.cad.LineWidthFactor = ResourceIds.GetInt(29888);
            }
            this.cad.HQDrawing = ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29892)) == ResourceIds.GetInt(29896);
            this.cad.ZoomAllRecalcExtView = ResourceIds.GetInt(29900) != 0;
        }

        private void OnPanelClose(object o, EventArgs e)
        {
            this.Finish();
        }

        #region cad events
        /// <summary>
        /// The survey drawing is always drawn first; the plan display draws it again after setting
        /// RatioXY, the second display regenerates the axis vertical alignment, and the third draws
        /// the cross-section, after which the CAD dirty flag is reassigned.
        /// </summary>
        private void OnCadRegenDrawing(object sender, EventArgs e)
        {
            this.myCad.DrawSurveyDrawing(this.cad);
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.cad.RatioXY = ResourceIds.GetInt(29904);
                this.myCad.DrawSurveyDrawing(this.cad);
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29908))
            {
                double min, max;
                List<CadEntity> lstOperations = new List<CadEntity>();
                if (this.refAxis != null)
                {
                    // The min and max elevations and the list are not used further.
                    this.refAxis.RegenVAL(this.cad, lstOperations, out min, out max);
                }
            }
            else if ((int)this.operationMode == ResourceIds.GetInt(29912))
            {
                this.cad.RatioXY = ResourceIds.GetInt(29916);
                if (this.XSection != null)
                {
                    this.XSection.DrawXSecView(this.cad, null, ResourceIds.GetInt(29920) != 0);
                }
            }
            this.updateXsecViewGPS = ResourceIds.GetInt(29924) != 0;
        }
        #endregion

        private void buttonMapView_Click(object sender, EventArgs e)
        {
            // The zoom buttons are shown before the view switch.
            this.cad.ShowZoomButtons();
            this.ShowMapView();
        }

        private void button3DView_Click(object sender, EventArgs e)
        {
            this.cad.ShowZoomButtons();
            this.Show3DView();
        }

        /// <summary>
        /// Supplies the CAD view with the number of topo points either inside its current view or
        /// in the whole survey.
        /// </summary>
        private void OnGetCountTopoPoints(bool bCurrentView, out int resPointsCount)
        {
            if (bCurrentView)
            {
                this.myCad.GetCurrentViewTopoPointsCount(this.cad.GetCurrentView(), out resPointsCount);
                return;
            }
            this.myCad.GetTopoPointsCount(out resPointsCount);
        }

        /// <summary>
        /// Same lookup as cad_OnGetLinetype: the metrics of the document line type fill the buffer
        /// when it exists.
        /// </summary>
        private bool OnGetLinetype(short IDLineType, ref float[] linedefBuffer)
        {
            LayerInfo aspect = this.myCad.Linetypes[(int)IDLineType];
            if (aspect != null)
            {
                linedefBuffer = aspect.Metrics;
                return ResourceIds.GetInt(29928) != 0;
            }
            return ResourceIds.GetInt(29932) != 0;
        }

        /// <summary>
        /// Moves the bubble's right margin by a ResourceIds dp value while zoom buttons are shown;
        /// the map viewer routes its zoom-button events here too.
        /// </summary>
        private void OnAutoZoomButtonVisible()
        {
            RelativeLayout.LayoutParams layoutParam = (RelativeLayout.LayoutParams) this.eBubbleSys.LayoutParameters;
            layoutParam.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(29936));
            this.eBubbleSys.LayoutParameters = layoutParam;
        }

        /// <summary>
        /// Puts the right margin back to the ResourceIds value when zoom buttons vanish.
        /// </summary>
        private void OnAutoZoomButtonInvisible()
        {
            RelativeLayout.LayoutParams layoutParam = (RelativeLayout.LayoutParams)this.eBubbleSys.LayoutParameters;
            layoutParam.RightMargin = ResourceIds.GetInt(29940);
            this.eBubbleSys.LayoutParameters = layoutParam;
        }

        #region Antenna height
        /// <summary>
        /// The raw height goes in the button Tag and the formatted text on its face.
        /// </summary>
        private void SetAntennaHight()
        {
            double antennaHeight = this.internalGPS.GPSData.AntennaHeight;
            buttonAntennaHeight.Tag = antennaHeight;
            buttonAntennaHeight.Text = this.myCad.LineStore.FormatName(antennaHeight);
        }

        /// <summary>
        /// The result arrives under RQ_ANTENNA_HEIGHT, where the button text is refreshed.
        /// </summary>
        private void ButtonAntennaHeightWhereIAmGPS_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.Survey.dlgAntennaHeight));
            this.StartActivityForResult(intent, RQ_ANTENNA_HEIGHT);
        }
        #endregion

        #region Main window 3D overlay
        /// <summary>
        /// Builds the 3D overlay only once, inserted into the CAD view's parent with the CAD layout
        /// parameters so it covers the same area; grid and point style come from CADOptions bits.
        /// </summary>
        private void Create3DViewer()
        {
            if (this.Overlay3DViewer == null)
            {
                RelativeLayout parentLayout = (RelativeLayout)this.cad.Parent;
                this.Overlay3DViewer = new GL3DViewer(this);
                this.Overlay3DViewer.OnClose += new EventHandler(this.OnPanelClose);
                this.Overlay3DViewer.AddExternalButton(ResourceIds.GetInt(29944), new EventHandler(this.Pos3dViewBack_Click));
                this.Overlay3DViewer.GLView.OnGetSceneParameters += new OnGetSceneParametersEventHandler(Overlay3DViewer_OnGetSceneParameters);
                this.Overlay3DViewer.GLView.OnLoadEntities += new OnLoadEntitiesEventHandler(Overlay3DViewer_OnLoadEntities);
                parentLayout.AddView(this.Overlay3DViewer, ResourceIds.GetInt(29948), this.cad.LayoutParameters);
                this.Overlay3DViewer.Visibility = (ViewStates)ResourceIds.GetInt(29952);
                this.Overlay3DViewer.GLView.SetDisplayGrid(
                    ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29956)) == ResourceIds.GetInt(29960),
                    ResourceIds.GetInt(29964) != 0);
                this.Overlay3DViewer.GLView.SetPointsStyle(
                    ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29968)) == ResourceIds.GetInt(29972),
                    ((int)this.myCad.CadConfig.CADOptions & ResourceIds.GetInt(29976)) == ResourceIds.GetInt(29980),
                    ResourceIds.GetInt(29984) != 0);
            }
        }

        private void Pos3dViewBack_Click(object sender, EventArgs e)
        {
            this.Hide3DView();
        }

        /// <summary>
        /// Hides the marker through the current handler first, then swaps views and handlers; if
        /// anything throws, Hide3DView restores the CAD view.
        /// </summary>
        private void Show3DView()
        {
            this.onNoPosition.Invoke();
            try
            {
                // Decided before Create3DViewer, since after it the overlay is never null.
                bool fFirstTime = (this.Overlay3DViewer == null ? 1 : 0) == ResourceIds.GetInt(29988);
                this.Create3DViewer();
                this.cad.SetTemporaryLayer(ResourceIds.GetInt(29992) != 0);
                this.cad.Visibility = (ViewStates)ResourceIds.GetInt(29996);
                this.Overlay3DViewer.Visibility = (ViewStates)ResourceIds.GetInt(30000);
                if (fFirstTime)
                {
                    this.RegenViews();
                }
                this.onGpsPosition = new GpsPositionHandler(this.OnGpsPosition3D);
                this.onNoPosition = new SimpleHandler(this.OnNoPosition3D);
            }
            catch
            {
                this.Hide3DView();
            }
        }

        /// <summary>
        /// Restores the CAD view and its handlers; assumes the overlay has been created.
        /// </summary>
        private void Hide3DView()
        {
            this.Overlay3DViewer.Visibility = (ViewStates)ResourceIds.GetInt(30004);
            this.cad.SetTemporaryLayer(ResourceIds.GetInt(30008) != 0);
            this.cad.Visibility = (ViewStates)ResourceIds.GetInt(30012);
            this.cad.ShowZoomButtons();
            this.onGpsPosition = new GpsPositionHandler(this.OnGpsPositionCad);
            this.onNoPosition = new SimpleHandler(this.OnNoPositionCad);
        }

        /// <summary>
        /// Replaces the incoming direction with the device azimuth plus declination, and feeds Z as
        /// well as X and Y to the 3D view.
        /// </summary>
        private void OnGpsPosition3D(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            if (bCoords)
            {
                if (this.fIsCenter)
                {
                    if (this.Overlay3DViewer.SetTargetPosition(this.centerPoint.X, this.centerPoint.Y, new XDouble(ResourceIds.GetDouble(30016), ResourceIds.GetInt(30024) != 0)))
                    {
                        this.fIsCenter = ResourceIds.GetInt(30028) != 0;
                    }
                }
                dDir = MainActivity.AppActivity.GetAzimuth() + this.myCad.GpsStore.Declination;
                this.Overlay3DViewer.ShowCurrentPosition(pos.X, pos.Y, pos.Z, dDir, this.myGPSPanel.ControlQuality, ResourceIds.GetInt(30032) != 0);
                return;
            }
            this.Overlay3DViewer.HideCurrentPosition();
        }

        private void OnNoPosition3D()
        {
            this.Overlay3DViewer.HideCurrentPosition();
        }

        /// <summary>
        /// Scene bounds for the 3D view are the CAD drawing extension.
        /// </summary>
        private void Overlay3DViewer_OnGetSceneParameters(out MIRITIA.Core.Rectangle3D resSceneExtensions)
        {
            resSceneExtensions = this.cad.GetDrawingExtension(ResourceIds.GetInt(30036) != 0);
        }

        /// <summary>
        /// Loads the document entities into the renderer and reassigns the 3D dirty flag.
        /// </summary>
        private void Overlay3DViewer_OnLoadEntities(GL3DRenderer owner, List<GLBasicEntity> glEntities)
        {
            this.myCad.LoadGLEntities(owner, glEntities);
            this.updateALGPS = ResourceIds.GetInt(30040) != 0;
        }
        #endregion

        #region Map
        /// <summary>
        /// Hides the marker in the current view, initialises the map (with updateWMSmap) and
        /// switches handlers; a failure falls back to MapViewBack_Click.
        /// </summary>
        private void ShowMapView()
        {
            this.onNoPosition.Invoke();
            try
            {
                this.mapViewer.InitializeMap(this, this.updateWMSmap);
                this.cad.Visibility = (ViewStates)ResourceIds.GetInt(30044);
                this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(30048);
                this.onGpsPosition = new GpsPositionHandler(this.OnGpsPositionMap);
                this.onNoPosition = new SimpleHandler(this.OnNoPositionMap);
            }
            catch
            {
                this.MapViewBack_Click(null, null);
            }
        }

        /// <summary>
        /// Also called directly with null arguments as the fallback from ShowMapView.
        /// </summary>
        private void MapViewBack_Click(object sender, EventArgs e)
        {
            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(30052);
            this.cad.Visibility = (ViewStates)ResourceIds.GetInt(30056);
            this.onGpsPosition = new GpsPositionHandler(this.OnGpsPositionCad);
            this.onNoPosition = new SimpleHandler(this.OnNoPositionCad);
        }

        /// <summary>
        /// When bWait is set the map source is chosen from MapSettings, online or offline; topo
        /// points are overlaid only in the plan display.
        /// </summary>
        private void OnMapLoadData(OsmMapViewer sender, bool bWait)
        {
            if (bWait)
            {
                if (this.myCad.MapSettings.OnlineMode)
                {
                    this.mapViewer.CurrentMapOnline = this.myCad.MapSettings.MapOnline;
                }
                else
                {
                    this.mapViewer.SetOfflineMap(this.myCad.MapSettings.MapOnffline);
                }
            }
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.myCad.Survey.TopoPoints.RegenOsmMap(this.myCad, sender);
            }
        }

        /// <summary>
        /// bWait picks the online WMS server list, otherwise the offline one; ToList copies the
        /// settings collection before it is handed to the viewer.
        /// </summary>
        private void OnWMSLoadData(bool bWait)
        {
            List<TWMSMap_Server> list = null;
            if (bWait)
            {
                list = this.myCad.MapSettings.WMSOnlineList.ToList<TWMSMap_Server>();
            }
            else
            {
                list = this.myCad.MapSettings.WMSOfflineList.ToList<TWMSMap_Server>();
            }
            if (list != null)
            {
                this.mapViewer.LoadWMSLayer(list, bWait, ResourceIds.GetInt(30060) != 0);
            }
        }

        /// <summary>
        /// Points are redrawn on the map only in the plan display.
        /// </summary>
        private void Mapviewer_OnRegenDrawing(OsmMapViewer sender)
        {
            if (this.operationMode == ZoomSlot.Slot1)
            {
                this.myCad.Survey.TopoPoints.RegenOsmMap(this.myCad, sender);
            }
        }

        /// <summary>
        /// The chosen map comes back under RQ_SELECT_MAP and is applied in OnActivityResult.
        /// </summary>
        private void Mapviewer_OnChangeMap()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, this.RQ_SELECT_MAP, this.mapViewer);
        }

        private void Mapviewer_OnZoomButtonVisible(object sender, EventArgs e)
        {
            this.OnAutoZoomButtonVisible();
        }

        private void Mapviewer_OnZoomButtonInvisible(object sender, EventArgs e)
        {
            this.OnAutoZoomButtonInvisible();
        }

        /// <summary>
        /// The map works on the geographic GPSPosition, not the document coordinates.
        /// </summary>
        private void OnGpsPositionMap(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            this.mapViewer.UpdateGPSPosition(ResourceIds.GetInt(30064) != 0, gpsPos, dDir, this.myGPSPanel.ControlQuality);
        }

        private void OnNoPositionMap()
        {
            this.mapViewer.HideGPSPosition();
        }
        #endregion

        #region Measuring
        /// <summary>
        /// One button starts or stops the measurement depending on GPSData.Measuring.
        /// </summary>
        private void ToggleMeasuring()
        {
            if (!this.internalGPS.GPSData.Measuring)
            {
                this.StartMeasuring();
                return;
            }
            this.StopMeasuring();
        }

        /// <summary>
        /// Reapplies the quality limits, switches the bottom bar to its measuring state, resets the
        /// progress bar to epochsCount and starts the receiver measurement; OnMeasuringCompleted
        /// finishes it.
        /// </summary>
        private void StartMeasuring()
        {
            this.internalGPS.GPSData.SetControlQuality(this.myCad.SurveyConfig.CheckRMS, this.myCad.SurveyConfig.HRMSMax, this.myCad.SurveyConfig.VRMSMax, this.myCad.SurveyConfig.CheckDOP, this.myCad.SurveyConfig.DOPMax, this.myCad.SurveyConfig.CheckSatellites, (int)this.myCad.SurveyConfig.SatellitesMin, this.myCad.SurveyConfig.CheckEBubble, this.myCad.SurveyConfig.SensorsMode, this.myCad.SurveyConfig.EBubbleMaxErr, this.myCad.SurveyConfig.CheckFixedPosition);
            this.internalGPS.PollingReferenceBase(ResourceIds.GetInt(30068) != 0);
            this.BeginMeasuring(ResourceIds.GetInt(30072) != 0);
            this.progressBarMeasurement.Max = this.epochsCount;
            this.progressBarMeasurement.Progress = ResourceIds.GetInt(30076);
            this.internalGPS.GPSData.StartMeasure(this.epochsCount);
            this.internalGPS.GetGDOP();
        }

        /// <summary>
        /// Reapplies the quality limits and restores the normal bottom bar; EndMeasuring also calls
        /// it on completion.
        /// </summary>
        private void StopMeasuring()
        {
            this.internalGPS.GPSData.StopMeasure();
            this.internalGPS.GPSData.SetControlQuality(this.myCad.SurveyConfig.CheckRMS, this.myCad.SurveyConfig.HRMSMax, this.myCad.SurveyConfig.VRMSMax, this.myCad.SurveyConfig.CheckDOP, this.myCad.SurveyConfig.DOPMax, this.myCad.SurveyConfig.CheckSatellites, (int)this.myCad.SurveyConfig.SatellitesMin, this.myCad.SurveyConfig.CheckEBubble, this.myCad.SurveyConfig.SensorsMode, this.myCad.SurveyConfig.EBubbleMaxErr, this.myCad.SurveyConfig.CheckFixedPosition);
            this.internalGPS.PollingReferenceBase(ResourceIds.GetInt(30080) != 0);
            this.BeginMeasuring(ResourceIds.GetInt(30084) != 0);
        }

        /// <summary>
        /// Receives the epoch count so far from the receiver and shows it on the progress bar.
        /// </summary>
        private void OnMeasuringNewEpoch(short newEpochs)
        {
            this.progressBarMeasurement.Progress = newEpochs;
        }

        /// <summary>
        /// Completion is posted to the UI thread, since EndMeasuring updates views and starts an
        /// activity.
        /// </summary>
        private void OnMeasuringCompleted()
        {
            this.RunOnUiThread(new Action(delegate()
            {
                this.EndMeasuring();
            }));
        }

        /// <summary>
        /// fBegin selects which bottom-bar buttons and the progress bar are shown, and the antenna
        /// button and both GPS panels are enabled or disabled to match it.
        /// </summary>
        private void BeginMeasuring(bool fBegin)
        {
            if (fBegin)
            {
                progressBarMeasurement.Visibility = (ViewStates)ResourceIds.GetInt(30088);
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30092), (ViewStates)ResourceIds.GetInt(30096));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30100), (ViewStates)ResourceIds.GetInt(30104));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30108), (ViewStates)ResourceIds.GetInt(30112));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30116), (ViewStates)ResourceIds.GetInt(30120));
            }
            else
            {
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30124), (ViewStates)ResourceIds.GetInt(30128));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30132), (ViewStates)ResourceIds.GetInt(30136));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30140), (ViewStates)ResourceIds.GetInt(30144));
                ((MIRITIA.Components.UI.ToolBar)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(30148), (ViewStates)ResourceIds.GetInt(30152));
                progressBarMeasurement.Visibility = (ViewStates)ResourceIds.GetInt(30156);
            }
            this.buttonAntennaHeight.Enabled = fBegin;
            this.myGPSPanel.Enabled = fBegin;
            GPSpanelCoords.Enabled = fBegin;
        }

        /// <summary>
        /// Fills the progress bar, stops, and stores the measured position into the shared fields;
        /// StorePoint opens only when MeasurePosition returns more than the ResourceIds value.
        /// </summary>
        private void EndMeasuring()
        {
            this.progressBarMeasurement.Progress = this.epochsCount;
            this.StopMeasuring();
            if (this.internalGPS.GPSData.MeasurePosition(out this.gpsPoint, out this.measuredXYZ, out this.currentPointGPS) > ResourceIds.GetInt(30432))
            {
                this.OpenStorePoint();
            }
        }
        #endregion

        #region Save Points GPS
        /// <summary>
        /// Offers the next free point name with an empty code; the returned values come back under
        /// RQ_POINT_INFO.
        /// </summary>
        private void OpenStorePoint()
        {
            string fName;
            string fDescript;
            this.NextPointName(out fName, out fDescript);
            Intent intent = new Intent(this, typeof(XPAD.Survey.StorePoint));
            intent.PutExtra("FIsPoint", ResourceIds.GetInt(30160) != 0);
            intent.PutExtra("__usesXYZ", ResourceIds.GetInt(30164) != 0);
            intent.PutExtra("fname", fName);
            intent.PutExtra("fcode", "");
            intent.PutExtra("fdescription", fDescript);
            intent.PutExtra("fBoolTemp", ResourceIds.GetInt(30168) != 0);
            this.StartActivityForResult(intent, this.RQ_POINT_INFO);
        }

        /// <summary>
        /// Saves the measured point and a fieldbook record. An empty name is replaced by the next
        /// name from the list, which also clears the description. Document coordinates are stored
        /// only when measuredXYZ is set, and layer, colour, symbol and size only when fIsPoint.
        /// </summary>
        private void OnDlgGPSInfoFinish(string pointName, string pointCode, string pointDescript, bool fIsPoint, int layerIndex, short pointSymbol, short colorIndex, float pointSymbolSize)
        {
            if (pointName.Length == 0)
            {
                NextPointName(out pointName, out pointDescript);
            }
            XPAD.Survey.TTopoPoint point = new XPAD.Survey.TTopoPoint();
            point.PointName = pointName;
            point.PointCode = pointCode;
            point.PointDesc = pointDescript;
            point.XYZData = this.measuredXYZ;
            if (this.measuredXYZ)
            {
                point.PointPosition = this.currentPointGPS;
            }
            point.GPSData = ResourceIds.GetInt(30172) != 0;
            point.PointGPSPosition = this.gpsPoint;
            point.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(30176);
            if (fIsPoint)
            {
                point.LayerIndex = layerIndex;
                point.ColorIndex = colorIndex;
                point.PointSymbol = pointSymbol;
                point.SymbolSize = pointSymbolSize;
            }
            point.SetRTCM31(this.myCad.GpsStore);
            point.SaveWithSound(this.myCad.Database);
            this.myCad.Survey.TopoPoints.Insert(ResourceIds.GetInt(30184), point);

            // The fieldbook record carries the measurement quality figures and the base data from
            // the receiver.
            if (this.internalGPS != null)
            {
                GPSFixQuality quality;
                short satGPS;
                short satGLS;
                short satBDU;
                short satGAL;
                int epochs;
                float pAHRMS;
                float pAVRMS;
                float pAXRMS;
                float pAYRMS;
                float pAHDOP;
                float pAPDOP;
                float pAVDOP;
                float pAGDOP;
                double s_UTC_Lat;
                double s_UTC_Long;
                DateTime s_Date;
                DateTime s_Time;
                this.internalGPS.GPSData.MeasureQuality(out epochs, out quality, out satGPS, out satGLS, out satBDU, out satGAL, out pAHRMS, out pAVRMS, out pAXRMS, out pAYRMS, out s_UTC_Lat, out s_UTC_Long, out pAHDOP, out pAPDOP, out pAVDOP, out pAGDOP, out s_Date, out s_Time);
                bool fIso;
                string pbName;
                GPSPosition pBGPS;
                this.internalGPS.GetBaseData(out pbName, out fIso, out pBGPS);
                FieldbookMeasureGPS gpss = new FieldbookMeasureGPS();
                gpss.LayerIndex = this.myCad.CadConfig.LayerMeasures;
                gpss.BaseAntennaHeight = ResourceIds.GetSingle(30188);
                gpss.BaseName = pbName;

                if (fIso)
                {
                    // With radio RTK and a valid stored base at the same 2D position, the stored
                    // height and base antenna height replace the received ones and that antenna
                    // height is cached.
                    if (this.internalGPS.GPSProfile.RTKSettings.IsRadio() && this.myCad.SurfaceStore.BasePosition.ValidPosition())
                    {
                        if (this.myCad.SurfaceStore.BasePosition.SamePosition2D(pBGPS))
                        {
                            pBGPS.Height = this.myCad.SurfaceStore.BasePosition.Height;
                            gpss.BaseAntennaHeight = this.myCad.SurfaceStore.BaseAntennaHeight;
                            this.BaseAntennaHeightReset = this.myCad.SurfaceStore.BaseAntennaHeight;
                        }
                    }
                    gpss.BaseGPSPos = pBGPS;

                    bool test;
                    // Base document coordinates are computed only with a valid localisation; test
                    // records whether they exist.
                    if (this.myCad.GpsStore.HasValidLocalization())
                    {
                        test = this.myCad.GpsStore.Forward(pBGPS.Latitude, pBGPS.Longitude, pBGPS.Height, out gpss.BasePos.X, out gpss.BasePos.Y, out gpss.BasePos.Z);
                    }
                    else
                    {
                        test = ResourceIds.GetInt(30192) != 0;
                    }

                    // Same base name as last time: the cached id and antenna height are reused.
                    // For a first base named B1 the point is found by name or created, and the
                    // next measurement against B1 skips that lookup.
                    if (this.lastBasePointName == pbName)
                    {
                        gpss.BaseID = this.lastBasePointID;
                        gpss.BaseAntennaHeight = this.BaseAntennaHeightReset;
                    }
                    else
                    {
                        this.lastBasePointName = pbName;
                        XPAD.Survey.TTopoPoint point2;
                        if (!this.myCad.Survey.FindPointByName(this.lastBasePointName, ResourceIds.GetInt(30196) != 0, ResourceIds.GetInt(30200) != 0, out point2))
                        {
                            point2 = new XPAD.Survey.TTopoPoint();
                            point2.GPSData = ResourceIds.GetInt(30204) != 0;
                            point2.PointGPSPosition = pBGPS;
                            point2.PointName = this.lastBasePointName;
                            point2.XYZData = test;
                            if (test)
                            {
                                point2.PointPosition = gpss.BasePos;
                            }
                            point2.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(30208);
                            point2.SaveWithSound(this.myCad.Database);
                            this.myCad.Survey.TopoPoints.Insert(ResourceIds.GetInt(30212), point2);
                        }
                        // The base point's DataFlags value is stored as the base id and cached for
                        // later measurements.
                        gpss.BaseID = point2.DataFlags;
                        this.lastBasePointID = point2.DataFlags;
                    }
                }
                gpss.PointName = point.PointName;
                gpss.PointCode = point.PointCode;
                gpss.PointDesc = point.PointDesc;
                gpss.PointGPSPos = point.PointGPSPosition;
                gpss.PointPos = point.PointPosition;
                if (point != null)
                {
                    gpss.PointID = point.DataFlags;
                }
                gpss.RoverAntennaHeight = (float)this.internalGPS.GPSData.AntennaHeight;
                // Covariances are not measured here and take ResourceIds values.
                gpss.CovXX = ResourceIds.GetDouble(30216);
                gpss.CovXY = ResourceIds.GetDouble(30224);
                gpss.CovXZ = ResourceIds.GetDouble(30232);
                gpss.CovYY = ResourceIds.GetDouble(30240);
                gpss.CovYZ = ResourceIds.GetDouble(30248);
                gpss.CovZZ = ResourceIds.GetDouble(30256);
                gpss.HDOP = pAHDOP;
                gpss.VDOP = pAVDOP;
                gpss.PDOP = pAPDOP;
                gpss.GDOP = pAGDOP;
                gpss.HRMS = pAHRMS;
                gpss.VRMS = pAVRMS;
                gpss.XRMS = pAXRMS;
                gpss.YRMS = pAYRMS;
                gpss.Quality = quality;
                gpss.SatCountGPS = satGPS;
                gpss.SatCountGLS = satGLS;
                gpss.SatCountBDU = satBDU;
                gpss.SatCountGAL = satGAL;
                gpss.State = (MeasureGPSState)ResourceIds.GetInt(30264);
                gpss.SetRTCM31(this.myCad.GpsStore);
                gpss.RTKExtraSafe = this.internalGPS.GPSProfile.RTKSettings.UseRTKExtraSafe;
                gpss.AntennaTilt = this.internalGPS.GPSData.AntennaTilt;
                // State bits are OR'ed on: one when document coordinates were measured, another
                // when the base name is long enough and its latitude or longitude differs from the
                // ResourceIds reference.
                if (this.measuredXYZ)
                {
                    gpss.State = (MeasureGPSState)((int)gpss.State | ResourceIds.GetInt(30268));
                }
                if (gpss.BaseName.Length > ResourceIds.GetInt(30272))
                {
                    if ((gpss.BaseGPSPos.Latitude != ResourceIds.GetDouble(30276)) || (gpss.BaseGPSPos.Longitude != ResourceIds.GetDouble(30284)))
                    {
                        gpss.State = (MeasureGPSState)((int)gpss.State | ResourceIds.GetInt(30292));
                    }
                }
                gpss.EpochsCount = epochs;
                gpss.UTCDateTimeBegin = s_Date;
                gpss.UTCDateTimeEnd = s_Time;
                gpss.GPSModelID = (short)this.internalGPS.GPSProfile.IDInstrument;
                gpss.AntennaModelID = (short)ResourceIds.GetInt(30296);

                gpss.Save(this.myCad.Database);
                this.myCad.Survey.Fieldbook.Insert(ResourceIds.GetInt(30300), gpss);

                // Remembers the name for the stakeout tools.
                this.myCad.LineStore.Stakeout.LastPointName = point.PointName;
            }
        }

        /// <summary>
        /// The name comes from the document's point-name list; the description is always empty.
        /// </summary>
        private void NextPointName(out string pointName, out string pointDescription)
        {
            pointName = this.myCad.NextPointNameFromList2();
            pointDescription = "";
        }
        #endregion

        private void StatusClick(object sender, EventArgs e)
        {
            Intent dlg = new Intent(this, typeof(XPAD.GPS.GPSStatus));
            this.StartActivity(dlg);
        }

        /// <summary>
        /// StepCriterionGPS takes one ResourceIds value when the localisation-area check is
        /// enabled, the localisation is valid and the survey mode matches, and another in every
        /// other case.
        /// </summary>
        private void StartGPSTestAppsetting()
        {
            if (this.myCad.SurveyConfig.CheckLocalizationArea)
            {
                if (this.myCad.GpsStore.HasValidLocalization() && ((int)this.myCad.GpsStore.SurveyMode == ResourceIds.GetInt(30304)))
                {
                    this.StepCriterionGPS = ResourceIds.GetInt(30308);
                    return;
                }
            }
            this.StepCriterionGPS = ResourceIds.GetInt(30312);
        }

        /// <summary>
        /// Recomputes dynamicALViewer from its previous value and sets the auto-zoom image to match
        /// it.
        /// </summary>
        private void buttonAutoZoom_Click(object sender, EventArgs e)
        {
            this.dynamicALViewer = (this.dynamicALViewer ? 1 : 0) == ResourceIds.GetInt(30316);
            if (this.dynamicALViewer)
            {
                this.buttonAutoZoom.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
                return;
            }
            this.buttonAutoZoom.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
        }

        /// <summary>
        /// One UI-thread tick: reads the position, projects it on the axis, refreshes labels and
        /// the visible view, runs the throttled zone check, updates the bubble and keeps the
        /// receiver alive.
        /// </summary>
        private void OnUpdateTick()
        {
            if (this.gpsUpdateTick)
            {
                this.myGPSPanel.Update();
                bool fCoords;
                GPSPosition gpsPos;
                // fCoords is reassigned from ResourceIds values depending on both GetPosition's
                // result and its own coordinate flag.
                if (this.internalGPS.GPSData.GetPosition(out gpsPos, out fCoords, out this.currentPosition) && fCoords)
                {
                    fCoords = ResourceIds.GetInt(30320) != 0;
                }
                else
                {
                    fCoords = ResourceIds.GetInt(30324) != 0;
                }
                if (fCoords)
                {
                    double direction = this.GetDirection();
                    // Projects the position on the axis to station, offset, centre point and
                    // horizontal element; the elevation and vertical element follow from the
                    // station.
                    if (this.refAxis.Position2StationOffset(new XYPoint(this.currentPosition.X, this.currentPosition.Y), out this.Station.Value, out this.Offset.Value, out this.centerPoint, out this.currHAL))
                    {
                        this.stationElevation.IsValue = this.refAxis.Station2Elevation(this.Station.Value, out this.stationElevation.Value, out this.currVAL);
                        this.Station.IsValue = ResourceIds.GetInt(30328) != 0;
                        this.Offset.IsValue = ResourceIds.GetInt(30332) != 0;
                        this.lbl_stationValue.Text = this.myCad.LineStore.FormatStation(this.Station.Value);
                        this.lbl_offsetValue.Text = this.myCad.LineStore.FormatName(this.Offset.Value);
                        if (this.currHAL != null)
                        {
                            // Caption chosen by the element type; types other than the three
                            // listed show the placeholder.
                            if (this.currHAL.EntityType() == ResourceIds.GetInt(30336))
                            {
                                this.lbl_horizontalElement.Text = this.strings[ResourceIds.GetInt(30340)];
                            }
                            else if (this.currHAL.EntityType() == ResourceIds.GetInt(30344))
                            {
                                this.lbl_horizontalElement.Text = this.strings[ResourceIds.GetInt(30348)];
                            }
                            else if (this.currHAL.EntityType() == ResourceIds.GetInt(30352))
                            {
                                this.lbl_horizontalElement.Text = this.strings[ResourceIds.GetInt(30356)];
                            }
                            else
                            {
                                this.lbl_horizontalElement.Text = StringTable.GetString2(6750);
                            }
                        }
                        else
                        {
                            this.lbl_horizontalElement.Text = StringTable.GetString2(6750);
                        }
                        if (this.currVAL != null)
                        {
                            if (this.currVAL.EntityType() == ResourceIds.GetInt(30360))
                            {
                                this.lbl_verticalElement.Text = this.strings[ResourceIds.GetInt(30364)];
                            }
                            else if (this.currVAL.EntityType() == ResourceIds.GetInt(30368))
                            {
                                this.lbl_verticalElement.Text = this.strings[ResourceIds.GetInt(30372)];
                            }
                            else if (this.currVAL.EntityType() == ResourceIds.GetInt(30376))
                            {
                                this.lbl_verticalElement.Text = this.strings[ResourceIds.GetInt(30380)];
                            }
                            else
                            {
                                this.lbl_verticalElement.Text = StringTable.GetString2(6750);
                            }
                        }
                        else
                        {
                            this.lbl_verticalElement.Text = StringTable.GetString2(6750);
                        }
                        // Side of the axis with a dead band: with tolerance 0.05, offset -0.20
                        // takes the first string, 0.20 the second, and 0.03 the third.
                        if (this.Offset.Value < -this.myCad.SurveyConfig.DistanceTolerance)
                        {
                            this.lbl_sideValue.Text = this.strings[ResourceIds.GetInt(30384)];
                        }
                        else if (this.Offset.Value > this.myCad.SurveyConfig.DistanceTolerance)
                        {
                            this.lbl_sideValue.Text = this.strings[ResourceIds.GetInt(30388)];
                        }
                        else
                        {
                            this.lbl_sideValue.Text = this.strings[ResourceIds.GetInt(30392)];
                        }
                        this.UpdateInfoLabel();
                    }
                    else
                    {
                        this.ResetValuesLabels();
                    }
                    // The handler runs even when projection failed, so the marker still follows
                    // the position.
                    this.onGpsPosition.Invoke(gpsPos, fCoords, this.currentPosition, direction);
                    if (this.StepCriterionGPS == 0)
                    {
                        // Zone check only when the counter is 0; CoordinatesWarning is derived
                        // from IsInZone compared with a ResourceIds value.
                        this.GPSpanelCoords.CoordinatesWarning = (this.myCad.IsInZone(this.currentPosition) ? 1 : 0) == ResourceIds.GetInt(30396);
                    }
                    if (this.StepCriterionGPS >= ResourceIds.GetInt(30400))
                    {
                        // Advancing by the timer interval makes the counter measure elapsed
                        // milliseconds until the limit resets it.
                        this.StepCriterionGPS += (int)this.updateTimer.Interval;
                        if (this.StepCriterionGPS >= ResourceIds.GetInt(30404))
                        {
                            this.StepCriterionGPS = ResourceIds.GetInt(30408);
                        }
                    }
                    this.GPSpanelCoords.Update(gpsPos, fCoords, this.currentPosition);
                }
                else
                {
                    // No coordinates: hides the marker in the visible view and blanks the
                    // coordinate panel.
                    this.onNoPosition.Invoke();
                    this.GPSpanelCoords.NoCoords();
                }
            }
            // The bubble is refreshed on every tick, whatever gpsUpdateTick holds.
            if (this.eBubbleSys != null)
            {
                if (this.myCad.SurveyConfig.CheckEBubble)
                {
                    float bubbleX;
                    float bubbleY;
                    float bubbleAngle;
                    bool fLevel;
                    bool fValid = this.internalGPS.GPSData.BubblePosition.GetCurrentBubblePosition(out bubbleX, out bubbleY, out bubbleAngle, out fLevel);
                    this.eBubbleSys.Update(fValid, bubbleX, bubbleY, bubbleAngle, fLevel);
                }
            }
            // Called on every tick, whatever gpsUpdateTick holds.
            this.internalGPS.KeepAlive();
            this.gpsUpdateTick = (this.gpsUpdateTick ? 1 : 0) == ResourceIds.GetInt(30424);
        }

        /// <summary>
        /// MainActivity runs the first GPS polling with this activity; StartUpdateGPS posts it to
        /// the UI thread.
        /// </summary>
        private void StartFirstPolling()
        {
            MainActivity.AppActivity.StartFirstGPSPolling(this, null);
        }

        /// <summary>
        /// Reassigns bubbleChecked and opens BubbleCalibrate under RQ_CALIBRATE.
        /// </summary>
        private void StartBubbleCalibration()
        {
            this.bubbleChecked = ResourceIds.GetInt(30428) != 0;
            Intent intent = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
            this.StartActivityForResult(intent, this.RQ_CALIBRATE);
        }

        /// <summary>
        /// The three CAD displays; Slot1 is the plan display, and the other two are matched through
        /// ResourceIds values.
        /// </summary>
        private enum ZoomSlot : int
        {
            Slot1 = 0,
            Slot2 = 1,
            Slot3 = 2,
        }

        /// <summary>
        /// States cycled by buttonInfoMode_Click; Position shows the axis elevation at the station.
        /// </summary>
        private enum InfoDisplayMode : int
        {
            Position = 0,
            Station = 1,
            Elevation = 2,
        }

        /// <summary>
        /// Signature of onNoPosition, swapped with the visible view.
        /// </summary>
        private delegate void SimpleHandler();

        /// <summary>
        /// Signature of onGpsPosition: geographic position, coordinate flag, document position and
        /// direction.
        /// </summary>
        private delegate void GpsPositionHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
    }
}
