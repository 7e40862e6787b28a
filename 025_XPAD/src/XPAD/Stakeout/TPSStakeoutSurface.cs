/*
 * Runs a total-station stakeout against a surface: instrument angles and slope distance become a
 * ground point, and the surface elevation at that point minus the point's elevation drives an
 * up/down arrow and optional sounds. A 100 ms timer hands refresh work to the UI thread, which
 * recomputes the point while measuring and redraws the CAD or map view. Single readings run in a
 * nested AsyncTask whose result flows back through Medir. Three screen modes set which bottom-bar
 * buttons show. OnCreate must run first, since every other handler uses the views, instrument,
 * timer and players it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.XDoButton;
using Surveying;
using XPAD.Surfaces;
using XPAD.Survey;
using XPAD.TPS;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Activity with no label; it listens to its own bottom bar and to the phone's sensors, and it
    /// is the only owner of the timer, media players and surface index it creates.
    /// </summary>
    [Activity(Label = "")]
    public class TPSStakeoutSurface : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// One arc second in radians (pi / 648000); angle changes at or below this are treated as
        /// no change when deciding whether to redraw or recompute.
        /// </summary>
        const double SecToRad = 4.84813681109536e-06;

        /// <summary>
        /// Boolean intent extra read into _isFirstCall in OnCreate; passing true keeps the first
        /// sensor events from opening bubble calibration.
        /// </summary>
        public const string PARAM_FIRSTCALL = "_ebubble";

        /// <summary>
        /// Face value compared with the instrument's current face; a measurement only starts on
        /// this face.
        /// </summary>
        const int FACE_I = 1;

        /// <summary>
        /// Action codes that a physical button's configured click, double click or hold can carry;
        /// ExecuteAccionBoton maps each code to a handler, and any other code does nothing.
        /// </summary>
        const int ACCION_MEDIR = 0;
        const int ACCION_TPS_SETTINGS = 1;
        const int ACCION_SELECT_TARGET = 2;
        const int ACCION_LOCK_PRISM = 3;
        const int ACCION_SWAP_PRISM = 4;

        /// <summary>
        /// Screen modes stored in _piAccion by _cambiarModo: ready to measure, measuring, and a
        /// measured point held on screen with the Store button shown.
        /// </summary>
        const int TPS_START_MEASURE = 0;
        const int TPS_MEASURING = 1;
        const int TPS_DATA_MEASURE = 2;

        /// <summary>
        /// Prism lock status codes.
        /// </summary>
        const int PRISMLOCKED = 1;
        const int PRISMUNLOCKED = 2;
        const int PRISMUNREACHABLE = 3;
        const int PRISMUNKNOWN = 4;
        const int PRISMSEARCHING = 5;
        const int PRISMLOST = 6;
        const int PRISMTRACKING = 7;
        const int PRISMERROR = 9;

        /// <summary>
        /// Request codes passed to StartActivityForResult and matched in OnActivityResult; each
        /// must be distinct from the three integer fields further down, which serve the same
        /// purpose.
        /// </summary>
        const int CodigoResultadoStore = 1;
        const int CodigoResultadoSettings = 2;
        const int CodigoResultadoEBubble = 3;
        const int CodigoResultadoTSElectronico = 4;
        const int CodigoResultadoActualizarProfile = 5;
        const int CodigoResultadoReadCoord = 6;
        const int CodigoResultadoTargetHeigth = 7;
        const int CodigoResultadoSelectMapProvider = 99;

        /// <summary>
        /// Bit flags tested against ProjectFile.CADOptions in SetCADParameters; each bit switches
        /// one drawing option on its own.
        /// </summary>
        const int CAD_UNIQUE_COLOR = 0x01;
        const int CAD_LINETYPES = 0x02;
        const int CAD_POINTNAMES = 0x04;
        const int CAD_POINTCODES = 0x08;
        const int CAD_POINTHEIGTH = 0x10;
        const int CAD_POINTSYMBOL = 0x20;
        const int CAD_POINTDESC = 0x40;
        const int CAD_HQ = 0x80;
        const int CAD_ANTIALIAS = 0x100;

        private TPSPanelCoords _oTPSPanelCoords;
        private TPSPanel _oTPSPanel;
        private TPSMeasureData _oMeasureData;
        /// <summary>
        /// Drawing view for the surface, survey drawing, station, current position and aiming line;
        /// hidden while MapHost is shown.
        /// </summary>
        private XCAD DrawingView;
        /// <summary>
        /// Map view shown in place of DrawingView after the expand button is pressed; ShowMap and
        /// OnOsmMapViewerReturn switch between the two.
        /// </summary>
        private OsmMapViewer MapHost;
        private ImageButton _btNotification;
        private StakeoutArrow _oStakeoutArrow;
        private ImageButton _btVocalInfo;
        private ProgressBar _progBarPrepareData;
        private TextView _txtSurfaceDescription;
        private Button _btnChangeTarget;
        private Button _btnTargetHeigth;  // Only landscape
        /// <summary>
        /// Keyboard editor for the target height, created on first use and kept so the value can be
        /// read back when the editor activity returns.
        /// </summary>
        private DistanceEdit _dlgTargetHeigthEdit;
        /// <summary>
        /// Keyboard editor whose value becomes _dHAPrismAntenna; despite its name it edits that
        /// vertical offset, not a storage error.
        /// </summary>
        private DistanceEdit _dlgMaxStorageDistErrorEdit;
        private Button _btnMaxErr;
        private TPSInstrument TpsInstrument;
        private CommandLineInvoker AppState;
        /// <summary>
        /// Set in OnDestroy; the timer and the read task check it so no UI work runs once teardown
        /// has begun.
        /// </summary>
        private bool _bActivityPaused;
        /// <summary>
        /// Surface elevation at the current point from the last call to
        /// _calculatorStakeOutCorrectElev; it is stored as the target elevation in the stakeout
        /// report.
        /// </summary>
        private XDouble _oLastCorrectedElev;
        /// <summary>
        /// Signed elevation difference shown on the arrow: surface elevation minus point elevation
        /// minus _dHAPrismAntenna. IsValue is false when either elevation is missing.
        /// </summary>
        private XDouble _oStakeOutElev;
        /// <summary>
        /// Points at RefreshCad or the map's empty handler, depending on which view is showing, so
        /// the timer refresh does not need to check which one is visible.
        /// </summary>
        private DrawCurrentPointHandler _evDrawCurrentPoint;
        private ClearHandler _evClearCAD;
        /// <summary>
        /// Map settings tick count at the last map initialization; a newer tick count makes ShowMap
        /// ask the map to reload.
        /// </summary>
        private long _tmMarkerLastUpdate;
        private Android.Gms.Maps.Model.Marker MapOverlay;
        /// <summary>
        /// While true the timer skips its refresh; a cancelled store sets it back to false.
        /// </summary>
        private bool _bTSChanged;
        /// <summary>
        /// Milliseconds gathered since the last refresh; the timer adds its interval each tick and
        /// the refresh runs once this reaches UpdateFrequency.
        /// </summary>
        private int _iSlowDownRefresh;
        /// <summary>
        /// Last horizontal angle, vertical angle and slope distance used to compute _oCurrentPoint;
        /// filled by the read task, manual entry or the continuous refresh.
        /// </summary>
        private double _dTPSHorizontalAngle;
        private double _dTPSVerticalAngle;
        private XDouble _xdTPSDistance;
        /// <summary>
        /// Horizontal and vertical angles at which the aiming line was last drawn;
        /// CheckRegenPendingSelected compares them with the live angles to decide whether to
        /// redraw.
        /// </summary>
        private XDouble _fCAD_AL;
        private XDouble _fCAD_AV;
        /// <summary>
        /// Horizontal angle at the last point computation; CheckHAChanged uses it to tell when the
        /// instrument has turned away from the computed point.
        /// </summary>
        private double _fAnguloHorizontalActual;
        /// <summary>
        /// True while _oCurrentPoint holds a valid computed position; the arrow, the
        /// current-position marker and the elevation calculation all check it first.
        /// </summary>
        private bool _bGraphicsStakeOutCalculated;
        private XYZPoint _oCurrentPoint;
        /// <summary>
        /// Current screen mode, one of the TPS_* constants.
        /// </summary>
        private int _piAccion;
        /// <summary>
        /// Set in OnResume so the first refresh after resuming redraws the current position once.
        /// </summary>
        private bool _bRealTime;
        /// <summary>
        /// While false, each sensor event with bubble checking on asks for calibration;
        /// ShowBubbleCalibrate sets it to true.
        /// </summary>
        private bool _isFirstCall;
        private SensorManager SensorRegistry;
        private Sensor _mAccelerometer;
        private Sensor _mMagnetic;
        /// <summary>
        /// Records whether sensor listeners were registered in OnResume so OnPause unregisters
        /// them.
        /// </summary>
        private bool _bUseSensor;
        /// <summary>
        /// Set when the instrument has turned or the computed point was dropped; the aiming line is
        /// redrawn only while it is set, and a fresh arrow update clears it.
        /// </summary>
        private bool _bRegenPendingSelected;
        private eBubbleView BubbleView;
        private bool _bPrevCheckEBubble;
        public BubblePosition m_BubblePos;
        /// <summary>
        /// Static, so the show/hide choice for the reference surface carries over to later
        /// instances of this screen; the static constructor starts it as shown.
        /// </summary>
        private static bool _bDisplayPreviousValues;
        /// <summary>
        /// Surface being staked out; its index is created when it is chosen and destroyed when it
        /// is replaced or the activity is destroyed.
        /// </summary>
        private TSurface _oSurfaceToStake;
        /// <summary>
        /// One player per sound: within tolerance, above it and below it. Each plays on a loop only
        /// in continuous EDM mode.
        /// </summary>
        private MediaPlayer _mpNivelPerfecto;
        private MediaPlayer _mpNivelInferior;
        private MediaPlayer _mpNivelSuperior;
        /// <summary>
        /// Vertical offset subtracted from the point elevation in the difference and in stored
        /// points; edited through the _btnMaxErr button.
        /// </summary>
        private double _dHAPrismAntenna;
        /// <summary>
        /// _bAskStorePoint is true until the user has answered the store-point question once;
        /// _bStorePoint keeps that answer for later stores.
        /// </summary>
        private bool _bAskStorePoint;
        private bool _bStorePoint;
        /// <summary>
        /// Fires every 100 ms on a worker thread; its handler only posts work to the UI thread.
        /// </summary>
        private System.Timers.Timer _oTPSUpdateDataTimer;
        private string[] labels;
        /// <summary>
        /// Request codes held in fields rather than constants; OnActivityResult compares them in
        /// the same way as the constants.
        /// </summary>
        private int CodigoResultadoTargetMaterials = 8;
        private int CodigoResultadoSurfaceDescription = 9;
        private int CodigoResultadoSurfaces = 10;

        public TPSStakeoutSurface() : base(AppBarOptions.None)
        {
        }

        static TPSStakeoutSurface()
        {
            _bDisplayPreviousValues = true;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Orientation is locked right away, because the layout choices below depend on
            // landscape or portrait and on tablet or phone.
            base.OnCreate(bundle);
            LockOrientation();

            // Localized labels for this screen; later code reads them by fixed index, so the
            // loaded list must hold at least as many entries as the highest index used.
            labels = LanguageManager.LoadStrings(ResourceIds.GetInt(310513));

            _bActivityPaused = false;

            AppState = MainActivity.AppActivity.Document;
            // The surface to stake is taken from position 0 of the shared catalog, and then the
            // catalog is emptied. Later steps read the surface name directly, so a surface is
            // expected to be there.
            if (AppState.SurfaceCatalog.Count > 0)
            {
                _oSurfaceToStake = AppState.SurfaceCatalog[0];
                _oSurfaceToStake.CreateIndex();
                ClearSurfaceSelection();
            }

            // The elevation difference starts invalid, so the arrow shows nothing until a point
            // has been computed.
            _oStakeOutElev.IsValue = false;
            _oStakeOutElev.Value = 0.0;
            _tmMarkerLastUpdate = 0;
            _bTSChanged = false;
            _dTPSHorizontalAngle = 0.0;
            _dTPSVerticalAngle = 0.0;
            _xdTPSDistance = new XDouble();
            _fCAD_AL = new XDouble();
            _fCAD_AV = new XDouble();
            _fAnguloHorizontalActual = 0.0;
            _oCurrentPoint = new XYZPoint(0.0, 0.0, 0.0, false);
            _bGraphicsStakeOutCalculated = false;
            _bRealTime = false;
            _bRegenPendingSelected = false;
            _dHAPrismAntenna = 0.0;
            _bAskStorePoint = true;
            _bStorePoint = false;

            if (Intent.GetBooleanExtra(PARAM_FIRSTCALL, false))
            {
                _isFirstCall = true;
            }
            else
            {
                _isFirstCall = false;
            }

            // The instrument is shared with the main activity; this screen subscribes to its
            // events in OnResume and unsubscribes in OnPause and OnDestroy.
            TpsInstrument = MainActivity.AppActivity.TpsInstrument;

            SetContentView(Resource.Layout.TPS_Stakeout_Surface);

            // AppBar
            AppBar.Title = labels[55];
            // Status button showing battery level; OnBatteryPolling updates its icon and a tap
            // opens the battery screen.
            _btNotification = AppBar.AddNotifyButton(0, 0, ToolBar.SeparatorType.None, Resource.Color.status_button_hollow);
            _btNotification.Click += new EventHandler(OnTpsStatusClick);

            // BottomBar
            BottomBar.AddButton(BottomBarButton.Back, 145);
            // Bottom-bar positions 0 to 4 are Back, Options, Measure, Stop and Store;
            // OnBarItemClicked and _cambiarModo rely on this order.
            BottomBar.AddButton(BottomBarButton.Option, labels[57], ViewStates.Visible, Resource.Drawable.XPAD_Menu);
            BottomBar.AddButtonWithImage(2, labels[58], ViewStates.Visible, Resource.Drawable.XPAD_Measure);
            BottomBar.AddButtonWithImage(3, labels[59], ViewStates.Gone, Resource.Drawable.XPAD_Stop);
            BottomBar.AddButtonWithImage(4, labels[60], ViewStates.Gone, Resource.Drawable.XPAD_Store);
            ((ToolBar)BottomBar).RegisterBarListener((ToolBar.IOnBarListener)this);

            // The instrument panel raises events for settings, EDM mode and the electronic bubble,
            // which are handled by the methods wired here.
            _oTPSPanel = FindViewById<TPSPanel>(Resource.Id.tpsStakeoutPanel);
            _oTPSPanel.SetTPS(this, TpsInstrument, AppState);
            _oTPSPanel.SetMeasureMode("", Resource.Drawable.menu_stakeout);
            _oTPSPanel.OnTPSSettingsClick += OnTPSAjustesClick;
            _oTPSPanel.OnEDMClick += OnTpsEdmClick;
            _oTPSPanel.OnEBubbleClick += OnTPSEBubbleClick;

            // On landscape phones only, the panel is fixed at 475 dp wide between the app bar and
            // the bottom bar on the left; tablets and portrait keep the layout's own size.
            RelativeLayout.LayoutParams layoutParams;
            if (MIRITIA.Core.Utils.IsLandscape(this))
                if (!MIRITIA.Core.Utils.IsTablet(this))
                {
                    layoutParams = new RelativeLayout.LayoutParams((int)(475.0f * Resources.DisplayMetrics.Density), RelativeLayout.LayoutParams.MatchParent);
                    layoutParams.AddRule(LayoutRules.Below, Resource.Id.appBar);
                    layoutParams.AddRule(LayoutRules.Above, Resource.Id.bottomBar);
                    layoutParams.AddRule(LayoutRules.AlignParentLeft);
                    _oTPSPanel.LayoutParameters = layoutParams;
                }

            SetupTPSPanel();
            CalculateNewDesc();

            _oMeasureData = FindViewById<TPSMeasureData>(Resource.Id.tpsMeasureData);
            _oMeasureData.SetParentData(this, AppState);

            _oTPSPanelCoords = FindViewById<TPSPanelCoords>(Resource.Id.tpsPanelCoords);
            _oTPSPanelCoords.SetTPS(TpsInstrument, AppState);

            DrawingView = FindViewById<XCAD>(Resource.Id.cadViewer);
            // Drawing setup: the view shows an arrow for the current position and takes its
            // orientation and distance units from the document settings before the CAD options are
            // applied.
            DrawingView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            DrawingView.CurrentPositionDisplayMode = CurrentPositionDisplayMode.Arrow;
            DrawingView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            DrawingView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // The external button opens the map view in place of the drawing.
            DrawingView.AddExternalButton(Resource.Drawable.XPAD_OsmMap, new EventHandler(OnExpandeCad));
            DrawingView.OnClose += OnCloseGraphics;
            DrawingView.OnRegenDrawing += OnRegenCAD;
            DrawingView.OnAfterRegenDrawing += OnAfterRegenCAD;
            DrawingView.OnCountTopoPoints += CountTopoPoints;
            DrawingView.OnGetLinetype += GetLinecodeLinetype;
            DrawingView.OnAutoZoomButtonVisible += OnZoomButtonVisible;
            DrawingView.OnAutoZoomButtonInvisible += OnZoomButtonInvisible;
            SetCADParameters();

            // With no saved view (X1 equals X2, so zero width) the drawing zooms to all its
            // content; otherwise it restores the project's last view.
            if (DrawingView.Visibility == ViewStates.Visible)
            {
                if (AppState.ProjectFile.CurrentView.X1 == AppState.ProjectFile.CurrentView.X2)
                {
                    DrawingView.ZoomAll(false);
                }
                else
                {
                    DrawingView.SetCurrentView(AppState.ProjectFile.CurrentView, false, false);
                }
            }

            // The map view calls back to load base maps, WMS layers and the surface overlay; its
            // close button is turned off, and the return event brings the drawing back.
            MapHost = FindViewById<OsmMapViewer>(Resource.Id.osmMapViewer);
            MapHost.OnReturn += OnOsmMapViewerReturn;
            MapHost.OnLoadData += OnOSM_LoadData;
            MapHost.OnLoadWMS += OnWMS_LoadData;
            MapHost.OnChangeMap += OnMapViewerChangeMap;
            MapHost.OnClose += OnCloseGraphics;
            MapHost.OnRegenDrawing += OnOSM_RegenDrawing;
            MapHost.OnZoomButtonVisible += OnZoomButtonVisible;
            MapHost.OnZoomButtonInvisible += OnZoomButtonInvisible;
            MapHost.CloseButton = false;

            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            BubbleView = FindViewById<eBubbleView>(Resource.Id.eBubbleView);
            // Bubble size is a third of the shorter screen side, capped at 200 dp. For example, a
            // 1080 x 2340 px screen at density 3 gives min(600, 360) = 360 px.
            int iBubbleSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            iBubbleSize = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 200), iBubbleSize / 3);
            layoutParams = new RelativeLayout.LayoutParams(iBubbleSize, iBubbleSize);
            // The bubble always sits below the surface notifier; it goes to the right of the panel
            // in landscape and against the right edge in portrait.
            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    layoutParams.AddRule(LayoutRules.RightOf, Resource.Id.tpsStakeoutPanel);
                    layoutParams.AddRule(LayoutRules.Below, Resource.Id.layoutSurface);
                }
                else
                {
                    layoutParams.AddRule(LayoutRules.AlignParentRight);
                    layoutParams.AddRule(LayoutRules.Below, Resource.Id.layoutSurface);
                }
            }
            else
            {
                layoutParams.AddRule(LayoutRules.Below, Resource.Id.layoutSurface);
                if (MIRITIA.Core.Utils.IsLandscape(this))
                {
                    layoutParams.AddRule(LayoutRules.RightOf, Resource.Id.tpsStakeoutPanel);
                }
                else
                {
                    layoutParams.AddRule(LayoutRules.AlignParentRight);
                }
            }
            layoutParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 8);
            BubbleView.LayoutParameters = layoutParams;
            // Bubble tolerance and visibility follow the survey settings; OnActivityResult applies
            // them again after the settings screen returns.
            BubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
            if (AppState.SurveySettings2.CheckEBubble)
            {
                BubbleView.Visibility = ViewStates.Visible;
            }
            else
            {
                BubbleView.Visibility = ViewStates.Invisible;
            }
            BubbleView.Click += new EventHandler(OnEBubbleViewClick);

            SensorRegistry = (SensorManager)GetSystemService(StringTable.GetString2(953));
            // When the device has no magnetic sensor, the bubble position is worked out from the
            // accelerometer alone.
            _mAccelerometer = SensorRegistry.GetDefaultSensor(SensorType.Accelerometer);
            _mMagnetic = SensorRegistry.GetDefaultSensor(SensorType.MagneticField);
            m_BubblePos.UseOnlyAccelerometer = _mMagnetic == null;

            _btnChangeTarget = FindViewById<Button>(Resource.Id.btnChangeTarget);
            _btnChangeTarget.Click += new EventHandler(OnBtnTarget_Clicked);

            // The separate target-height button exists only in landscape; in portrait,
            // UpdateTargetButtons puts the height into the target button text instead.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                _btnTargetHeigth = FindViewById<Button>(Resource.Id.btnTargetHeigth);
                _btnTargetHeigth.Click += new EventHandler(OnBtnHeightTargetClicked);
            }
            ActualizarBotonAlturaDesc();

            _oStakeoutArrow = FindViewById<StakeoutArrow>(Resource.Id.stakeoutArrow);
            // The arrow uses the same elevation tolerance as the sounds and the store check, so it
            // shows within-tolerance at the same point where the level sound plays.
            _oStakeoutArrow.Tolerance = (double)AppState.SurveySettings2.ElevTolerance;
            _oStakeoutArrow.SetMode(StakeoutArrowMode.UpDown);
            _oStakeoutArrow.SetLabelStyle(this, Resource.Style.stakeout_arrow_desc_text);

            // In portrait the arrow's label canvas is fixed at 110 px wide, to the left of the
            // arrow; in landscape the arrow block sits right of the panel at 300 dp on tablets or
            // 200 dp on phones.
            if (!MIRITIA.Core.Utils.IsLandscape(this))
            {
                LinearLayout canvasArrow = FindViewById<LinearLayout>(Resource.Id.canvasArrow);

                if (MIRITIA.Core.Utils.IsTablet(this))
                    layoutParams = new RelativeLayout.LayoutParams(110, MIRITIA.Core.Graphics.DPToPixel(this, 17));
                else
                    layoutParams = new RelativeLayout.LayoutParams(110, MIRITIA.Core.Graphics.DPToPixel(this, 20));

                layoutParams.AddRule(LayoutRules.LeftOf, Resource.Id.stakeoutArrow);
                canvasArrow.LayoutParameters = layoutParams;
            }
            else
            {
                RelativeLayout layoutArrow = FindViewById<RelativeLayout>(Resource.Id.layoutArrow);

                if (MIRITIA.Core.Utils.IsTablet(this))
                    layoutParams = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(this, 300), RelativeLayout.LayoutParams.MatchParent);
                else
                    layoutParams = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(this, 200), RelativeLayout.LayoutParams.MatchParent);

                layoutParams.AddRule(LayoutRules.RightOf, Resource.Id.tpsStakeoutPanel);
                layoutParams.AddRule(LayoutRules.Below, Resource.Id.layoutSurface);
                layoutArrow.LayoutParameters = layoutParams;
            }

            _btVocalInfo = FindViewById<ImageButton>(Resource.Id.btnVocalInfo);
            _btVocalInfo.Click += new EventHandler(OnBtVocalInfo_Clicked);
            ActualizarPulsadoBtVocalInfo();

            RelativeLayout oNotifierSurface = FindViewById<RelativeLayout>(Resource.Id.layoutSurface);

            // The surface name is shown in a text view added to the notifier layout at run time;
            // _cambiarModo hides it while measuring.
            _txtSurfaceDescription = new TextView(this);
            _txtSurfaceDescription.SetTextAppearance(this, Resource.Style.notifier_data);

            RelativeLayout.LayoutParams viewParams = new RelativeLayout.LayoutParams(
                 RelativeLayout.LayoutParams.WrapContent,
                 RelativeLayout.LayoutParams.WrapContent);
            viewParams.AddRule(LayoutRules.AlignParentRight);
            viewParams.AddRule(LayoutRules.AlignParentTop);
            _txtSurfaceDescription.LayoutParameters = viewParams;

            _txtSurfaceDescription.Text = _oSurfaceToStake.SurfaceName;
            _txtSurfaceDescription.Id = Resource.Id.txtSurfaceDescription;
            oNotifierSurface.AddView(_txtSurfaceDescription);

            _progBarPrepareData = FindViewById<ProgressBar>(Resource.Id.progressBar1);
            // The progress bar runs over 0 to 1000; each refresh while measuring adds 10 and
            // wraps, so it cycles every 100 refreshes.
            _progBarPrepareData.Max = 1000;

            _btnMaxErr = FindViewById<Button>(Resource.Id.btnMaxErr);
            _btnMaxErr.Click += new EventHandler(OnBtnMaxErr_Clicked);
            ActualizarBotonDescTargetHeigth();

            // Handlers start in drawing mode; ShowMap and OnOsmMapViewerReturn swap them.
            _evDrawCurrentPoint = new DrawCurrentPointHandler(RefreshCad);
            _evClearCAD = new ClearHandler(HideDirectionLine);

            // Sets the buttons for the ready state; this must come after the notifier text view
            // and progress bar exist, because _cambiarModo changes both.
            _cambiarModo(TPS_START_MEASURE);

            // Starting the counter at UpdateFrequency makes the very first timer tick do a full
            // refresh.
            _iSlowDownRefresh = TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;
            _oTPSUpdateDataTimer = new System.Timers.Timer();
            _oTPSUpdateDataTimer.Interval = 100;
            _oTPSUpdateDataTimer.Elapsed += OnTimerTPSUpdateData;

            // Each player is reset, given its sound file and prepared now, so later Start calls
            // play straight away.
            _mpNivelPerfecto = new MediaPlayer();
            _mpNivelPerfecto.Reset();
            _mpNivelPerfecto.SetDataSource(MainActivity.AppActivity.RootSounds + "NivelPerfecto.mp3");
            _mpNivelPerfecto.Prepare();
            _mpNivelPerfecto.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;

            _mpNivelInferior = new MediaPlayer();
            _mpNivelInferior.Reset();
            _mpNivelInferior.SetDataSource(MainActivity.AppActivity.RootSounds + "NivelInferior.mp3");
            _mpNivelInferior.Prepare();
            _mpNivelInferior.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;

            _mpNivelSuperior = new MediaPlayer();
            _mpNivelSuperior.Reset();
            _mpNivelSuperior.SetDataSource(MainActivity.AppActivity.RootSounds + "NivelSuperior.mp3");
            _mpNivelSuperior.Prepare();
            _mpNivelSuperior.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;

            // The external button manager is given the app's data folder on external storage
            // before OnResume registers its events.
            string strPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath
                            + "/" + CommandLineInvoker.CloudClientId
                            + "/" + CommandLineInvoker.AppFolder
                            + "/" + CommandLineInvoker.DataFolder + "/";
            XDoButtonManager.Init(strPath);
        }

        protected override void OnDestroy()
        {
            // Marked paused first so a timer tick or read task that finishes during teardown does
            // nothing.
            _bActivityPaused = true;

            // Passing true also stops GPS polling, which OnPause leaves running.
            StopThreadTimer(true);

            if (_oTPSUpdateDataTimer != null)
            {
                _oTPSUpdateDataTimer.Elapsed -= OnTimerTPSUpdateData;
                _oTPSUpdateDataTimer.Stop();
                _oTPSUpdateDataTimer.Dispose();
            }

            // Any measurement still running is stopped before the instrument events are detached.
            if (TpsInstrument.IsMeasuring) TpsInstrument.StopMeasure();

            // Manual instruments raise a read-measure event that this screen answers with the
            // manual entry form; it is detached here as well as in OnPause.
            if (((InstrumentProfile)TpsInstrument.TPSProfile).IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)(object)TpsInstrument).OnTPSReadMeasure -= TPSReadMeasure;
            }
            TpsInstrument.OnTPSSearchingPrism -= new OnTPSSearchPrismHandler(OnTpsSearchingPrism);

            if (DrawingView != null)
            {
                DrawingView.Dispose();
            }

            if (MapOverlay != null)
            {
                MapOverlay.Remove();
                MapOverlay.Dispose();
                MapOverlay = null;
            }

            MapHost.Dispose();

            // The instrument profile, formatting and survey settings are saved on the way out, and
            // the surface index created in OnCreate or on a surface change is released.
            TpsInstrument.TPSProfile.UpdateProfile();

            AppState.Formatting.WriteTo(AppState.WorkFolder);
            _oSurfaceToStake.DestroyIndex();
            AppState.SurveySettings2.Save(AppState.WorkFolder);

            // Each player is released before disposal to free its native resources.
            if (_mpNivelPerfecto != null)
            {
                _mpNivelPerfecto.Release();
                _mpNivelPerfecto.Dispose();
            }

            if (_mpNivelSuperior != null)
            {
                _mpNivelSuperior.Release();
                _mpNivelSuperior.Dispose();
            }

            if (_mpNivelInferior != null)
            {
                _mpNivelInferior.Release();
                _mpNivelInferior.Dispose();
            }

            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The button manager's events are attached on every resume and detached in OnPause, so
            // handlers are not attached twice.
            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += OnBtnClick;
            XDoButtonManager.OnDoubleClick += OnBtnDoubleClick;
            XDoButtonManager.OnHoldClick += OnBtnHoldClick;

            if (((InstrumentProfile)TpsInstrument.TPSProfile).IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)(object)TpsInstrument).OnTPSReadMeasure += TPSReadMeasure;
            }
            TpsInstrument.OnTPSSearchingPrism += new OnTPSSearchPrismHandler(OnTpsSearchingPrism);

            // Sensors are used only when bubble checking is on and set to internal sensors; the
            // flag records this for OnPause.
            _bUseSensor = false;
            if (AppState.SurveySettings2.CheckEBubble && AppState.SurveySettings2.SensorsMode == TCheckSensorsMode.cmInternalSensors)
            {
                _bUseSensor = true;

                SensorRegistry.RegisterListener(this, _mAccelerometer, SensorDelay.Ui);
                SensorRegistry.RegisterListener(this, _mMagnetic, SensorDelay.Ui);
            }
            // Timer and polling restart only after listeners are in place, so the first refresh
            // sees current settings.
            _bRealTime = true;

            AwakeOther();
        }

        protected override void OnPause()
        {
            base.OnPause();

            XDoButtonManager.OnClick -= OnBtnClick;
            XDoButtonManager.OnDoubleClick -= OnBtnDoubleClick;
            XDoButtonManager.OnHoldClick -= OnBtnHoldClick;

            XDoButtonManager.UnregisterButtonsEvents();

            if (((InstrumentProfile)TpsInstrument.TPSProfile).IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)(object)TpsInstrument).OnTPSReadMeasure -= TPSReadMeasure;
            }
            TpsInstrument.OnTPSSearchingPrism -= new OnTPSSearchPrismHandler(OnTpsSearchingPrism);

            // Unregisters when listeners were registered or the settings ask for internal sensors.
            if (_bUseSensor || (AppState.SurveySettings2.CheckEBubble && AppState.SurveySettings2.SensorsMode == TCheckSensorsMode.cmInternalSensors))
            {
                SensorRegistry.UnregisterListener(this, _mAccelerometer);
                SensorRegistry.UnregisterListener(this, _mMagnetic);
                _bUseSensor = false;
            }

            // Passing false leaves GPS polling running while paused; OnDestroy stops it.
            StopThreadTimer(false);
        }

        public override void OnBackPressed()
        {
            // While measuring, Back only stops the measurement; a second press leaves the screen.
            if (TpsInstrument.IsMeasuring)
            {
                TpsInstrument.StopMeasure();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Keeps the bubble's screen rotation in step with the device so tilt axes are mapped
            // correctly.
            m_BubblePos.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Returning from the stakeout result screen: OK stores the point; any other result
            // drops the store and clears the refresh-blocking flag.
            if (requestCode == CodigoResultadoStore)
            {
                if (resultCode == Result.Ok)
                {
                    StorePointData();
                    return;
                }
                _bTSChanged = false;
                return;
            }

            // Settings may have changed tolerance, bubble use, sounds or drawing options, so each
            // of these is applied again here.
            if (requestCode == CodigoResultadoSettings)
            {
                BubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;

                if (AppState.SurveySettings2.CheckEBubble)
                {
                    // If bubble checking was off before settings opened and is on now, this sets
                    // _isFirstCall to false, so the next sensor event opens calibration.
                    _isFirstCall = _bPrevCheckEBubble;
                    BubbleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    BubbleView.Visibility = ViewStates.Invisible;
                }

                ActualizarPulsadoBtVocalInfo();

                _oStakeoutArrow.Tolerance = (double)AppState.SurveySettings2.ElevTolerance;

                if (_bGraphicsStakeOutCalculated)
                {
                    UpdateStakeoutArrow(true);
                }

                if (DrawingView != null)
                {
                    if (DrawingView.Visibility == ViewStates.Visible)
                    {
                        DrawingView.Regen();
                    }
                }
                return;
            }

            if (requestCode == CodigoResultadoEBubble)
            {
                return;
            }

            // A new target may change the target description, icon and height shown on the
            // buttons.
            if (requestCode == CodigoResultadoTSElectronico)
            {
                VerBotonesAnticuados();
                return;
            }

            // A profile change can alter the target height and EDM mode, so the button texts and
            // panel mode are refreshed and the arrow is redrawn.
            if (requestCode == CodigoResultadoActualizarProfile)
            {
                ActualizarBotonAlturaDesc();
                CalculateNewDesc();
                if (_bGraphicsStakeOutCalculated)
                {
                    UpdateStakeoutArrow(true);
                }
            }
            else if (requestCode == CodigoResultadoReadCoord)
            {
                // Manual entry returns each value with a flag; only flagged values replace the
                // stored ones, and the point is then computed from the stored values without a new
                // read.
                if (resultCode == Result.Ok)
                {
                    if (data.GetBooleanExtra(StringTable.GetString2(1450), false))
                    {
                        _dTPSHorizontalAngle = data.GetDoubleExtra(StringTable.GetString2(1459), 0.0);
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1466), false))
                    {
                        _dTPSVerticalAngle = data.GetDoubleExtra(StringTable.GetString2(1475), 0.0);
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1482), false))
                    {
                        _xdTPSDistance.Value = data.GetDoubleExtra(StringTable.GetString2(1491), 0.0);
                        _xdTPSDistance.IsValue = true;
                    }
                    Medir(false);
                }
            }
            else if (requestCode == CodigoResultadoSurfaceDescription)
            {
                // The properties dialog saw the surface through the catalog; on OK the surface is
                // saved, and in every case the catalog is emptied again.
                if (resultCode == Result.Ok)
                {
                    _oSurfaceToStake.Save(AppState.WorkFolder);
                    DrawingView.Regen();
                }
                ClearSurfaceSelection();
            }
            else if (requestCode == CodigoResultadoSurfaces && resultCode == Result.Ok)
            {
                if (AppState.SurfaceCatalog.Count > 0)
                {
                    _oSurfaceToStake.DestroyIndex();
                    _oSurfaceToStake = AppState.SurfaceCatalog[0];
                    _oSurfaceToStake.CreateIndex();
                    DrawingView.Regen();
                    _oStakeoutArrow.Reset();
                    ClearSurfaceSelection();
                }
            }
            else if (requestCode == CodigoResultadoTargetHeigth && resultCode == Result.Ok)
            {
                // The edited target height goes into the profile, and the GPS antenna height is
                // updated from it.
                TpsInstrument.TPSProfile.TargetHeight = (float)((DoubleEdit)_dlgTargetHeigthEdit).Value;

                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();

                VerBotonesAnticuados();
            }
            else if (requestCode == CodigoResultadoTargetMaterials && resultCode == Result.Ok)
            {
                _dHAPrismAntenna = ((DoubleEdit)_dlgMaxStorageDistErrorEdit).Value;

                ActualizarBotonDescTargetHeigth();

                _calculatorStakeOutCorrectElev();
                if (_bGraphicsStakeOutCalculated)
                {
                    UpdateStakeoutArrow(true);
                }
            }
            else if (requestCode == CodigoResultadoSelectMapProvider && data != null)
            {
                XPAD.MAP.dlgSelectMap.SetMap(data, MapHost, AppState);
            }
        }

        private void OnTpsStatusClick(object sender, EventArgs e)
        {
            Intent openForm = new Intent(this, typeof(TPSBatteryActivity));

            StartActivity(openForm);
        }

        /// <summary>
        /// The icon is changed only when the instrument reports a battery level.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();

            byte bBattery;
            if (TpsInstrument.GetBatteryLevels(out bBattery))
            {
                BatteryIconHelper.SetBatteryIcon(_btNotification, bBattery);
            }
        }

        /// <summary>
        /// Positions follow the bottom-bar order set in OnCreate. Back leaves the screen only from
        /// the ready mode; from any other mode it returns to ready mode.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
            {
                if (_piAccion == TPS_START_MEASURE)
                {
                    Finish();
                }
                else
                {
                    _cambiarModo(TPS_START_MEASURE);
                }
            }
            else if (position == 1)
            {
                ShowOptionsMenu();
            }
            else if (position == 2)
            {
                OnTpsMedirClick();
            }
            else if (position == 3)
            {
                _TPSDetener();
            }
            else if (position == 4)
            {
                _TPSMedirMarcar();
            }
        }

        /// <summary>
        /// Runs on a timer thread, so UI work is posted to the UI thread; it is skipped while
        /// paused or while a store is pending.
        /// </summary>
        private void OnTimerTPSUpdateData(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_bActivityPaused || _bTSChanged) return;

            RunOnUiThread(ActualizarDatosLogicaTPS);
        }

        /// <summary>
        /// Begins graphics polling
        /// </summary>
        private void AwakeOther()
        {
            // Starts the refresh timer and instrument polling, and GPS polling when GPS hardware
            // is enabled.
            _oTPSUpdateDataTimer.Start();

            TpsInstrument.StartPolling();

            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling(GPSPollingRequest.prStandard);
        }

        /// <summary>
        /// Halts graphics polling
        /// </summary>
        private void StopThreadTimer(bool bAndStopGPS)
        {
            // Stops the timer and instrument polling; GPS polling stops only when bAndStopGPS is
            // true.
            _oTPSUpdateDataTimer.Stop();

            TpsInstrument.StopPolling();

            if (bAndStopGPS)
            {
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
            }
        }

        /// <summary>
        /// Before showing the find-target dialog, the instrument is told whether GPS may help find
        /// the prism.
        /// </summary>
        private void OnTpsSearchingPrism()
        {
            TpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
            TpsInstrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        private void OnTPSEBubbleClick(object sender, EventArgs e)
        {
            Intent openForm = new Intent(this, typeof(TPSEBubble));
            StartActivity(openForm);
        }

        #region Sensor Interface
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized because sensor events can arrive while another call is still running.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // While calibration has not yet been shown and bubble checking is on, each event asks
            // for calibration on the UI thread; the sensor data is passed to the bubble position
            // every time.
            if (!_isFirstCall)
            {
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    RunOnUiThread(ShowBubbleCalibrate);
                }
            }

            m_BubblePos.SetSensorEventData(e);
        }
        #endregion Sensor Interface

        private void OnEBubbleViewClick(object sender, EventArgs e)
        {
            List<QuickAction> items = new List<QuickAction>();
            if (AppState.SurveySettings2.SensorsMode == TCheckSensorsMode.cmInternalSensors)
                items.Add(new QuickAction(labels[71], (long)Resource.Drawable.XPAD_Sensor));
            items.Add(new QuickAction(labels[63], (long)Resource.Drawable.XPAD_EBubble));

            Dialogs.DialogMenuList(
                this,
                labels[61],
                items,
                false,
                false,
                (int)Resources.GetDimension(Resource.Dimension.default_list_item_height),
                new Dialogs.DialogMenuListItemClick(OnEBubbleMenuItemClick));
        }

        /// <summary>
        /// Id 0 clears _isFirstCall, so the next sensor event opens calibration; id 1 turns the
        /// sensor mode off and hides the bubble.
        /// </summary>
        private void OnEBubbleMenuItemClick(int id)
        {
            if (id == 0)
            {
                _isFirstCall = false;
                return;
            }
            if (id == 1)
            {
                AppState.SurveySettings2.SensorsMode = TCheckSensorsMode.None;
                BubbleView.Visibility = ViewStates.Invisible;
            }
        }

        private void DrawCurrentPosition(bool bDraw)
        {
            // Draws the marker only when a point has been computed; bDraw is not used.
            if (_bGraphicsStakeOutCalculated)
            {
                DrawingView.ShowCurrentPosition(_oCurrentPoint.X, _oCurrentPoint.Y, 0.0, true, true);
            }
        }

        private void RefreshCad(bool bDrawCurrentPoint)
        {
            if (DrawingView.Visibility == ViewStates.Visible)
            {
                // While measuring continuously with a computed point, only the marker is redrawn,
                // which keeps each tick light.
                if (TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous && TpsInstrument.IsMeasuring && _bGraphicsStakeOutCalculated)
                {
                    DrawCurrentPosition(true);
                    return;
                }

                // The aiming line is redrawn only when a regen is pending and the angles have
                // moved since it was last drawn.
                if (_bRegenPendingSelected)
                {
                    if (CheckRegenPendingSelected())
                    {
                        bool bTo3d = DrawingView.BeginDrawSelected();
                        _fCAD_AL = TpsInstrument.CurrentHA;
                        _fCAD_AV = TpsInstrument.CurrentVA;
                        // The line starts at the station and runs along the measured horizontal
                        // angle plus the station's correction angle, 200 units long; the angles
                        // drawn are saved for the next comparison.
                        double dHACor = TpsInstrument.CurrentHA.Value + AppState.StationSetup.CorrectionAngle;
                        DrawingView.DrawDirectionLine(AppState.StationSetup.StationPos.X,
                                                      AppState.StationSetup.StationPos.Y, dHACor, 200);
                        if (bTo3d)
                            DrawingView.EndDrawSelected();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when HA and VA have the same validity as at the last draw and each
        /// differs by no more than one arc second; any other case asks for a redraw.
        /// </summary>
        bool CheckRegenPendingSelected()
        {
            if (_fCAD_AL.IsValue == TpsInstrument.CurrentHA.IsValue)
            {
                if (!(Math.Abs(_fCAD_AL.Value - TpsInstrument.CurrentHA.Value) > SecToRad))
                {
                    if (_fCAD_AV.IsValue == TpsInstrument.CurrentVA.IsValue)
                        return (Math.Abs(_fCAD_AV.Value - TpsInstrument.CurrentVA.Value) > SecToRad);
                }
            }
            return true;
        }

        private void HideDirectionLine()
        {
            DrawingView.HideDirectionLine();
        }

        public void SetCADParameters()
        {
            // Each option is read from its own bit of CADOptions. For example, a value of 0x0C
            // turns on point names and codes only, with line width factor 1 and no antialiasing.
            DrawingView.UseUniqueColor = ((int)AppState.ProjectFile.CADOptions & CAD_UNIQUE_COLOR) == CAD_UNIQUE_COLOR;
            if (DrawingView.UseUniqueColor) DrawingView.UniqueColor = AppState.ProjectFile.MonoColor;
            DrawingView.UseLinetypes = ((int)AppState.ProjectFile.CADOptions & CAD_LINETYPES) == CAD_LINETYPES;
            DrawingView.DisplayPointName = ((int)AppState.ProjectFile.CADOptions & CAD_POINTNAMES) == CAD_POINTNAMES;
            DrawingView.DisplayPointCode = ((int)AppState.ProjectFile.CADOptions & CAD_POINTCODES) == CAD_POINTCODES;
            DrawingView.DisplayPointElev = ((int)AppState.ProjectFile.CADOptions & CAD_POINTHEIGTH) == CAD_POINTHEIGTH;
            DrawingView.DisplayPointSymbol = ((int)AppState.ProjectFile.CADOptions & CAD_POINTSYMBOL) == CAD_POINTSYMBOL;
            DrawingView.DisplayPointDescription = ((int)AppState.ProjectFile.CADOptions & CAD_POINTDESC) == CAD_POINTDESC;
            if (((int)AppState.ProjectFile.CADOptions & CAD_HQ) == CAD_HQ)
                DrawingView.LineWidthFactor = 2;
            else
                DrawingView.LineWidthFactor = 1;

            DrawingView.HQDrawing = ((int)AppState.ProjectFile.CADOptions & CAD_ANTIALIAS) == CAD_ANTIALIAS;
            DrawingView.ZoomAllRecalcExtView = false;
        }

        private void OnCloseGraphics(object sender, EventArgs e)
        {
            Finish();
        }

        private void OnRegenCAD(object sender, EventArgs e)
        {
            // The reference surface is drawn only while the show option is on; the survey drawing
            // follows its own setting.
            if (_bDisplayPreviousValues)
                AppState.DrawReferenceSurface(DrawingView, _oSurfaceToStake);

            if (AppState.SurveySettings2.DisplayDrawing)
                AppState.DrawSurveyDrawing(DrawingView);

            if (_bGraphicsStakeOutCalculated)
                DrawCurrentPosition(true);

            // Clearing the saved angles makes their validity differ from a valid live HA, so the
            // next refresh redraws the aiming line on the new drawing.
            _fCAD_AL.IsValue = false;
            _fCAD_AL.Value = 0.0;
            _fCAD_AV.IsValue = false;
            _fCAD_AV.Value = 0.0;
        }

        private void OnAfterRegenCAD(object sender, EventArgs e)
        {
            short SisIndexElev = 0;
            // Draws the station as the current-point symbol only after a station setup exists.
            if (AppState.StationSetup.SetupMode != XPAD.Document.TPSSetupMode.None)
            {
                DrawingView.DrawTopoPoint(AppState.StationSetup.StationPos.X,
                    AppState.StationSetup.StationPos.Y,
                    AppState.StationSetup.StationPos.Z.Value,
                    "", "",
                    AppState.StationSetup.StationPos.Z,
                    1,
                    1,
                    15,
                    15,
                    DrawingMode.cdmNormal, TopoPointType.cptCurrentPoint,
                    true,
                    ref SisIndexElev, null);
            }
        }

        private void OnExpandeCad(object sender, EventArgs e)
        {
            DrawingView.ShowZoomButtons();
            ShowMap();
        }

        /// <summary>
        /// With bCurrentView set, only points inside the visible view are counted.
        /// </summary>
        private void CountTopoPoints(bool bCurrentView, out int iCount)
        {
            if (bCurrentView)
            {
                AppState.CountTopoPointsInView(DrawingView.GetCurrentView(), out iCount);
                return;
            }
            AppState.CountTopoPoints(out iCount);
        }

        /// <summary>
        /// Returns false and leaves pLinetype unchanged when no layer exists at that index.
        /// </summary>
        private bool GetLinecodeLinetype(short iIndex, ref float[] pLinetype)
        {
            LayerInfo pLineType = AppState.LineTypes[iIndex];
            if (pLineType != null)
            {
                pLinetype = pLineType.Metrics;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the bubble 50 dp from the right edge while zoom buttons show, so it stays clear of
        /// them; the handler below sets the margin back to zero.
        /// </summary>
        private void OnZoomButtonVisible()
        {
            RelativeLayout.LayoutParams point_layout = (RelativeLayout.LayoutParams)BubbleView.LayoutParameters;
            point_layout.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 50);
            BubbleView.LayoutParameters = point_layout;
        }

        private void OnZoomButtonInvisible()
        {
            RelativeLayout.LayoutParams point_layout = (RelativeLayout.LayoutParams)BubbleView.LayoutParameters;
            point_layout.RightMargin = 0;
            BubbleView.LayoutParameters = point_layout;
        }

        /// <summary>
        /// Posted to the UI thread so it can be called from any thread.
        /// </summary>
        private void ActualizarBotonAlturaDesc()
        {
            RunOnUiThread(UpdateTargetButtons);
        }

        private void OnBtnTarget_Clicked(object sender, EventArgs e)
        {
            Intent openForm = new Intent(this, typeof(TPSSelectTarget));
            openForm.PutExtra(TPSAltSelectTarget.PARAM_ALTCONFIG, false);
            // Uses the same request code as the target-selection path, so the buttons are
            // refreshed when it returns.
            StartActivityForResult(openForm, CodigoResultadoTSElectronico);
        }

        private void OnBtnHeightTargetClicked(object sender, EventArgs e)
        {
            // The editor is built once with the document's precision and distance unit and a 0.1
            // step, then filled with the current target height each time it opens.
            if (_dlgTargetHeigthEdit == null)
            {
                _dlgTargetHeigthEdit = new DistanceEdit(this);
                ((DoubleEdit)_dlgTargetHeigthEdit).DecDigits = (int)AppState.Formatting.Precision.DecDigits;
                _dlgTargetHeigthEdit.DistanceType = AppState.Formatting.DistanceUnits2.DistanceUnit;
                ((DoubleEdit)_dlgTargetHeigthEdit).StepIncrease = 0.1;
            }

            ((DoubleEdit)_dlgTargetHeigthEdit).Value = (double)TpsInstrument.TPSProfile.TargetHeight;

            BaseDlgKeyboardActivity.SetDlgKeyboard(labels[26], _dlgTargetHeigthEdit);

            Intent openForm = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(openForm, CodigoResultadoTargetHeigth);
        }

        private void VerBotonesAnticuados()
        {
            ActualizarBotonAlturaDesc();
        }

        float GetDescAlturaPrismAntena()
        {
            // Vertical distance used in the point computations; it is the profile's target height.
            return TpsInstrument.TPSProfile.TargetHeight;
        }

        private void ActualizarBotonDescTargetHeigth()
        {
            _btnMaxErr.Text = AppState.Formatting.FormatName(_dHAPrismAntenna);
        }

        private void OnBtnMaxErr_Clicked(object sender, EventArgs e)
        {
            // Built once with a 0.001 step and filled with the current offset each time it opens;
            // the result comes back as CodigoResultadoTargetMaterials.
            if (_dlgMaxStorageDistErrorEdit == null)
            {
                _dlgMaxStorageDistErrorEdit = new DistanceEdit(this);
                ((DoubleEdit)_dlgMaxStorageDistErrorEdit).DecDigits = (int)AppState.Formatting.Precision.DecDigits;
                _dlgMaxStorageDistErrorEdit.DistanceType = AppState.Formatting.DistanceUnits2.DistanceUnit;
                ((DoubleEdit)_dlgMaxStorageDistErrorEdit).StepIncrease = 0.001;
            }
            ((DoubleEdit)_dlgMaxStorageDistErrorEdit).Value = _dHAPrismAntenna;

            BaseDlgKeyboardActivity.SetDlgKeyboard(labels[24], _dlgMaxStorageDistErrorEdit);

            Intent openForm = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(openForm, CodigoResultadoTargetMaterials);
        }

        private void OnTpsEdmClick(object sender, EventArgs e)
        {
            string[] sa = new string[3];
            sa[0] = labels[20];
            sa[1] = labels[21];
            sa[2] = labels[22];

            int iSelected;
            // Maps the current EDM mode to its list position: Standard 0, Fast 1, any other mode
            // 2.
            if (TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Standard) iSelected = 0;
            else if (TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Fast) iSelected = 1;
            else iSelected = 2;

            Messages.MessageSingleChoiceList(this, Messages.DialogButton.Ok | Messages.DialogButton.Cancel, labels[23], sa, iSelected, new Messages.MessagePromptListProc(OnTargetSetProcCallBack));
        }

        private void OnTargetSetProcCallBack(Messages.DialogButton button, int iIdCode)
        {
            // A chosen position sets the matching mode, and the panel is told the new mode; Cancel
            // changes nothing.
            if (button != Messages.DialogButton.Cancel)
            {
                if (iIdCode == 0) TpsInstrument.SetEDMMode(TPSEDMMode.Standard);
                else if (iIdCode == 1) TpsInstrument.SetEDMMode(TPSEDMMode.Fast);
                else if (iIdCode == 2) TpsInstrument.SetEDMMode(TPSEDMMode.Continuous);

                CalculateNewDesc();
            }
        }

        private void CalculateNewDesc()
        {
            _oTPSPanel.SetEDMMode(TpsInstrument.TPSProfile.TPSSettings.EDMMode);
        }

        private void OnTPSAjustesClick(object sender, EventArgs e)
        {
            Intent openForm;
            // Motorized instruments open the robotic setup screen and others the mechanical one;
            // both return through CodigoResultadoActualizarProfile.
            if (TpsInstrument.IsMotorized)
            {
                openForm = new Intent(this, typeof(TPSRoboticSetup));
                StartActivityForResult(openForm, CodigoResultadoActualizarProfile);
                return;
            }
            openForm = new Intent(this, typeof(TPSMechanicalSetup));
            StartActivityForResult(openForm, CodigoResultadoActualizarProfile);
        }

        private void SetupTPSPanel()
        {
            _oTPSPanel.SetTPSSetupInfo(AppState.StationSetup.StationName, AppState.StationSetup.InstrumHeight);
        }

        private void ShowOptionsMenu()
        {
            List<QuickAction> items = new List<QuickAction>();
            items.Add(new QuickAction(labels[74], (long)Resource.Drawable.XPAD_Surface));
            items.Add(new QuickAction(labels[75], (long)Resource.Drawable.XPAD_SurfaceList));
            if (_bDisplayPreviousValues)
                items.Add(new QuickAction(labels[77], (long)Resource.Drawable.XPAD_Hide));
            else
                items.Add(new QuickAction(labels[76], (long)Resource.Drawable.XPAD_Show));
            items.Add(new QuickAction(labels[62], (long)Resource.Drawable.XPAD_Settings));

            Dialogs.DialogMenuList(
                this,
                labels[70],
                items,
                false,
                false,
                (int)Resources.GetDimension(Resource.Dimension.default_list_item_height),
                new Dialogs.DialogMenuListItemClick(OnOptionsMenuItemClick));
        }

        /// <summary>
        /// Ids follow the order in which items were added in ShowOptionsMenu: properties, list,
        /// show/hide, settings. Exceptions are swallowed so a failing option leaves the screen
        /// running.
        /// </summary>
        private void OnOptionsMenuItemClick(int id)
        {
            try
            {
                if (id == 0)
                {
                    OpenSurfaceProperties();
                }
                else if (id == 1)
                {
                    OpenSurfaceList();
                }
                else if (id == 3)
                {
                    // The bubble setting is recorded before settings open so OnActivityResult can
                    // tell whether it was just turned on.
                    _bPrevCheckEBubble = AppState.SurveySettings2.CheckEBubble;
                    Intent openForm = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
                    openForm.PutExtra(StringTable.GetString2(696), 2);
                    StartActivityForResult(openForm, CodigoResultadoSettings);
                }
                else if (id == 2)
                {
                    // Toggles the static show flag and regenerates the drawing so OnRegenCAD draws
                    // or leaves out the surface.
                    _bDisplayPreviousValues = !_bDisplayPreviousValues;
                    if (DrawingView != null)
                    {
                        if (DrawingView.Visibility == ViewStates.Visible)
                        {
                            DrawingView.Regen();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void OpenSurfaceProperties()
        {
            // The properties dialog works on the shared catalog, so it is made to hold only the
            // surface being staked.
            if (AppState.SurfaceCatalog == null)
            {
                AppState.SurfaceCatalog = new List<TSurface>();
            }
            AppState.SurfaceCatalog.Clear();
            AppState.SurfaceCatalog.Add(_oSurfaceToStake);

            Intent openForm = new Intent(this, typeof(dlgSurfaceProp));
            StartActivityForResult(openForm, CodigoResultadoSurfaceDescription);
        }

        private void OpenSurfaceList()
        {
            Intent openForm = new Intent(this, typeof(dlgSurfaces));
            // Opens the surface list; the chosen surface is read back from the catalog in
            // OnActivityResult.
            openForm.PutExtra(StringTable.GetString2(445), (short)1);
            StartActivityForResult(openForm, CodigoResultadoSurfaces);
        }

        private void ClearSurfaceSelection()
        {
            if (AppState.SurfaceCatalog != null)
            {
                AppState.SurfaceCatalog.Clear();
            }
        }

        private void OnBtVocalInfo_Clicked(object sender, EventArgs e)
        {
            // Flips vocal info, updates the icon and stops any sound, so turning it off silences a
            // loop at once.
            AppState.SurveySettings2.VocalInfo = !AppState.SurveySettings2.VocalInfo;

            ActualizarPulsadoBtVocalInfo();
            StopSounds();
        }

        private void ActualizarPulsadoBtVocalInfo()
        {
            if (AppState.SurveySettings2.VocalInfo)
            {
                _btVocalInfo.SetImageResource(Resource.Drawable.XPAD_ALARMORINGS);
                return;
            }
            _btVocalInfo.SetImageResource(Resource.Drawable.XPAD_ALARMOFFS);
        }

        private void ShowMap()
        {
            // The current clear handler runs first so the aiming line is removed before the
            // drawing is hidden.
            _evClearCAD.Invoke();
            try
            {
                // The map reloads when map settings changed since it was last set up; if setup
                // throws, the drawing comes back.
                MapHost.InitializeMap(this, AppState.MapSettings.ChangedTicks > _tmMarkerLastUpdate);
                _tmMarkerLastUpdate = AppState.MapSettings.ChangedTicks;

                DrawingView.Visibility = ViewStates.Invisible;
                MapHost.Visibility = ViewStates.Visible;

                // While the map shows, the timer's draw and clear calls go to empty handlers.
                _evDrawCurrentPoint = new DrawCurrentPointHandler(OnTPSUpdateMap);
                _evClearCAD = new ClearHandler(OnClearMap);
            }
            catch
            {
                OnOsmMapViewerReturn(null, null);
            }
        }

        private void OnOsmMapViewerReturn(object sender, EventArgs e)
        {
            MapHost.Visibility = ViewStates.Invisible;
            DrawingView.Visibility = ViewStates.Visible;

            _evDrawCurrentPoint = new DrawCurrentPointHandler(RefreshCad);
            _evClearCAD = new ClearHandler(HideDirectionLine);
        }

        private void OnOSM_LoadData(OsmMapViewer oOSmMapViewer, bool bForce)
        {
            // Only a forced load picks the online or offline base map; the topo points are put on
            // the map in every case.
            if (bForce)
            {
                if (AppState.ReferenceGrid.OnlineMode)
                {
                    MapHost.CurrentMapOnline = AppState.ReferenceGrid.MapOnline;
                }
                else
                {
                    MapHost.SetOfflineMap(AppState.ReferenceGrid.MapOnffline);
                }
            }

            AppState.LineProcessor.TopoPoints.RegenOsmMap(AppState, oOSmMapViewer);
        }

        private void OnWMS_LoadData(bool bOnlineMode)
        {
            List<TWMSMap_Server> wmsServerList = null;
            // Loads the online or offline WMS list, depending on the mode requested.
            if (bOnlineMode)
            {
                wmsServerList = AppState.ReferenceGrid.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                wmsServerList = AppState.ReferenceGrid.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }

            if (wmsServerList != null)
            {
                MapHost.LoadWMSLayer(wmsServerList, bOnlineMode, false);
            }
        }

        private void OnOSM_RegenDrawing(OsmMapViewer oOSmMapViewer)
        {
            if (_oSurfaceToStake != null)
            {
                _oSurfaceToStake.RegenOsmMap(oOSmMapViewer);
            }
        }

        private void OnMapViewerChangeMap()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, CodigoResultadoSelectMapProvider, MapHost);
        }

        private void OnZoomButtonVisible(object sender, EventArgs e)
        {
            OnZoomButtonVisible();
        }

        private void OnZoomButtonInvisible(object sender, EventArgs e)
        {
            OnZoomButtonInvisible();
        }

        /// <summary>
        /// Empty handlers used while the map shows, so the timer refresh draws nothing.
        /// </summary>
        void OnTPSUpdateMap(bool bDrawCurrentPoint) { }
        void OnClearMap() { }

        private void _calculatorStakeOutCorrectElev()
        {
            if (_bGraphicsStakeOutCalculated)
            {
                // The surface elevation at the point's X/Y is looked up; the difference is valid
                // only when both it and the point's Z exist. For example, surface 102.50, Z 101.80
                // and offset 0.20 give +0.50.
                _oLastCorrectedElev.IsValue = _oSurfaceToStake.CalcSurfaceElevByPosition(_oCurrentPoint, out _oLastCorrectedElev.Value);
                if (_oLastCorrectedElev.IsValue && _oCurrentPoint.Z.IsValue)
                {
                    _oStakeOutElev.IsValue = true;
                    _oStakeOutElev.Value = _oLastCorrectedElev.Value - _oCurrentPoint.Z.Value - _dHAPrismAntenna;
                    return;
                }
                _oStakeOutElev.IsValue = false;
                _oStakeOutElev.Value = 0.0;
            }
        }

        private void CheckHAChanged()
        {
            if (_bGraphicsStakeOutCalculated)
            {
                // When a point is computed and the live HA is within one arc second of the angle
                // it was computed at, nothing changes; otherwise the point is dropped and a regen
                // is flagged.
                if (!(Math.Abs(TpsInstrument.CurrentHA.Value - _fAnguloHorizontalActual) > SecToRad))
                    return;
            }

            if (!_bRegenPendingSelected)
            {
                _bRegenPendingSelected = true;
            }
            _bGraphicsStakeOutCalculated = false;
        }

        private void UpdateStakeoutArrow(bool bPlaySound)
        {
            if (!_bGraphicsStakeOutCalculated) return;

            // A fresh arrow value means the aiming line no longer needs redrawing.
            if (_bRegenPendingSelected)
            {
                _bRegenPendingSelected = false;
            }

            if (_oStakeOutElev.IsValue)
            {
                _oStakeoutArrow.SetValue(_oStakeOutElev.Value, AppState.Formatting.FormatHeight(_oStakeOutElev.Value));
            }
            else
            {
                _oStakeoutArrow.Reset();
                StopSounds();
            }

            // Sounds play only when asked and when vocal info is on; a sound already playing is
            // not restarted.
            if (bPlaySound && AppState.SurveySettings2.VocalInfo)
            {
                // With tolerance 0.03, a difference of +0.50 plays the above sound, -0.50 the
                // below sound and 0.02 the level sound; an invalid difference plays nothing.
                if (_oStakeOutElev.IsValue && Math.Abs(_oStakeOutElev.Value) <= AppState.SurveySettings2.ElevTolerance)
                {
                    if (!_mpNivelPerfecto.IsPlaying)
                    {
                        PlayNivelPerfecto();
                    }
                    return;
                }

                if (_oStakeOutElev.IsValue && _oStakeOutElev.Value > AppState.SurveySettings2.ElevTolerance)
                {
                    if (!_mpNivelSuperior.IsPlaying)
                    {
                        PlayNivelSuperior();
                    }
                }
                else if (_oStakeOutElev.IsValue && _oStakeOutElev.Value < -AppState.SurveySettings2.ElevTolerance)
                {
                    if (!_mpNivelInferior.IsPlaying)
                    {
                        PlayNivelInferior();
                    }
                }
            }
        }

        private void ResetStakeout()
        {
            _bGraphicsStakeOutCalculated = false;
            _oStakeoutArrow.Reset();
            if (DrawingView != null)
            {
                if (DrawingView.Visibility == ViewStates.Visible)
                {
                    DrawingView.HideCurrentPosition(true);
                }
            }
        }

        private void StopSounds()
        {
            // Pausing all three keeps at most one sound audible when the Play methods start the
            // next.
            if (_mpNivelPerfecto.IsPlaying)
            {
                _mpNivelPerfecto.Pause();
            }
            if (_mpNivelInferior.IsPlaying)
            {
                _mpNivelInferior.Pause();
            }
            if (_mpNivelSuperior.IsPlaying)
            {
                _mpNivelSuperior.Pause();
            }
        }

        private void PlayNivelPerfecto()
        {
            StopSounds();
            // Looping is set again on each play because the EDM mode can change after the players
            // were prepared.
            _mpNivelPerfecto.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;
            _mpNivelPerfecto.Start();
        }

        private void PlayNivelSuperior()
        {
            StopSounds();
            _mpNivelSuperior.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;
            _mpNivelSuperior.Start();
        }

        private void PlayNivelInferior()
        {
            StopSounds();
            _mpNivelInferior.Looping = TpsInstrument.GetEDMMode() == TPSEDMMode.Continuous;
            _mpNivelInferior.Start();
        }

        /// <summary>
        /// Answers a manual instrument's read request by opening the entry form with the values to
        /// fill and which ones to ask for; the result returns through CodigoResultadoReadCoord.
        /// </summary>
        private void TPSReadMeasure(bool bAcquireHA, bool bAcquireVA, bool bAcquireSD, double Horizontal_dir, double Vertical_dir, XDouble dist)
        {
            Intent openForm = new Intent(this, typeof(TPSManualMeasure));
            openForm.PutExtra(StringTable.GetString2(1450), bAcquireHA);
            openForm.PutExtra(StringTable.GetString2(1466), bAcquireVA);
            openForm.PutExtra(StringTable.GetString2(1482), bAcquireSD);
            openForm.PutExtra(StringTable.GetString2(1459), Horizontal_dir);
            openForm.PutExtra(StringTable.GetString2(1475), Vertical_dir);
            openForm.PutExtra(StringTable.GetString2(1491), dist.Value);

            StartActivityForResult(openForm, CodigoResultadoReadCoord);
        }

        #region Acciones de los botones del TPS
        private void OnTpsMedirClick()
        {
            // Measure acts as a toggle: while measuring it stops, and in continuous mode it also
            // silences the looping sound; otherwise it starts a read only on face I.
            if (TpsInstrument.IsMeasuring)
            {
                _TPSDetener();

                if (TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous)
                {
                    StopSounds();
                }
            }
            else if (CheckFace(FACE_I))
            {
                Medir(true);
            }
        }

        private bool CheckFace(int iFace)
        {
            if (TpsInstrument.GetCurrentFace() == iFace)
            {
                return true;
            }

            if (iFace == FACE_I)
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[72]);
                return false;
            }

            Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[73]);
            return false;
        }

        private void OnPrismLocked(object sender, EventArgs e)
        {
            // Runs after the prism is locked, so the read starts only once locking has finished.
            TPSDataReadTask task = new TPSDataReadTask(this);
            task.Execute(new Java.Lang.Object[] { "" });
        }

        private void Medir(bool bReadData)
        {
            if (bReadData)
            {
                // A 360 reflector that is locked out with remote control on is locked first, and
                // the read starts from the lock callback; any other case starts the read at once.
                if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Standard360 &&
                    TpsInstrument.CurrentLockStatus == TPSLockStatus.LockedOut)
                {
                    if (TpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                    {
                        LockUnlockPrism cLockUnlockPrism = new LockUnlockPrism(this, new EventHandler(OnPrismLocked), false);
                        cLockUnlockPrism.Execute();
                        return;
                    }
                }

                TPSDataReadTask task = new TPSDataReadTask(this);
                task.Execute(new Java.Lang.Object[] { "" });
                return;
            }

            // With bReadData false, the point is computed from the stored angles and distance; the
            // target height, correction angle, average elevation, scale factor and refraction
            // setting all feed in.
            if (TraverseCalculator.ComputeCurvePoint(
                    AppState.StationSetup.StationPos,
                    AppState.StationSetup.InstrumHeight,
                    GetDescAlturaPrismAntena(),
                    _dTPSHorizontalAngle,
                    AppState.StationSetup.CorrectionAngle,
                    _dTPSVerticalAngle,
                    _xdTPSDistance.Value,
                    true,
                    AppState.SurveySettings2.AverageElevation,
                    AppState.SurveySettings2.ScaleFactor,
                    TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                    out _oCurrentPoint))
            {
                // On success the screen enters data mode, shows the measurement, marks the point
                // valid, saves the HA for change checks, then computes the difference and updates
                // the arrow with sound.
                _cambiarModo(TPS_DATA_MEASURE);

                _oMeasureData.ShowMeasureData(_oCurrentPoint.X, _oCurrentPoint.Y, _oCurrentPoint.Z,
                    _dTPSHorizontalAngle, _dTPSVerticalAngle, _xdTPSDistance.Value,
                    AppState.StationSetup.InstrumHeight, (double)GetDescAlturaPrismAntena());

                _bGraphicsStakeOutCalculated = true;
                _fAnguloHorizontalActual = _dTPSHorizontalAngle;

                _calculatorStakeOutCorrectElev();
                UpdateStakeoutArrow(true);

                if (DrawingView.Visibility == ViewStates.Visible)
                {
                    DrawCurrentPosition(true);
                }
            }
            else
            {
                // A failed computation returns to ready mode and clears the arrow and marker.
                _cambiarModo(TPS_START_MEASURE);
                ResetStakeout();
            }
        }

        private void _TPSDetener()
        {
            TpsInstrument.StopMeasure();

            _cambiarModo(TPS_START_MEASURE);

            // In continuous mode a computed point keeps the screen in data mode so it can still be
            // stored.
            if (TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous)
            {
                if (_bGraphicsStakeOutCalculated)
                {
                    _cambiarModo(TPS_DATA_MEASURE);
                }
            }
        }

        private void _cambiarModo(int iValor)
        {
            _piAccion = iValor;
            // Ready mode shows Back, Options and Measure; measuring shows only Stop with the
            // progress bar reset to 0; data mode adds Store to the ready set.
            if (_piAccion == TPS_START_MEASURE)
            {
                _progBarPrepareData.Visibility = ViewStates.Invisible;
                BottomBar.SetButtonVisibility(0, ViewStates.Visible);
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                BottomBar.SetButtonVisibility(4, ViewStates.Gone);
                _txtSurfaceDescription.Visibility = ViewStates.Visible;
            }
            else if (_piAccion == TPS_MEASURING)
            {
                BottomBar.SetButtonVisibility(0, ViewStates.Gone);
                BottomBar.SetButtonVisibility(1, ViewStates.Gone);
                BottomBar.SetButtonVisibility(2, ViewStates.Gone);
                BottomBar.SetButtonVisibility(3, ViewStates.Visible);
                BottomBar.SetButtonVisibility(4, ViewStates.Gone);
                _txtSurfaceDescription.Visibility = ViewStates.Invisible;
                _progBarPrepareData.Visibility = ViewStates.Visible;
                _progBarPrepareData.Progress = 0;
            }
            else if (_piAccion == TPS_DATA_MEASURE)
            {
                BottomBar.SetButtonVisibility(0, ViewStates.Visible);
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                BottomBar.SetButtonVisibility(4, ViewStates.Visible);
                _txtSurfaceDescription.Visibility = ViewStates.Visible;
                _progBarPrepareData.Visibility = ViewStates.Invisible;
            }

            // The panels accept input only in ready mode; hardware button actions check the same
            // enabled state.
            _oTPSPanel.Enabled = (_piAccion == TPS_START_MEASURE);
            _oTPSPanelCoords.Enabled = (_piAccion == TPS_START_MEASURE);
        }

        private void _TPSMedirMarcar()
        {
            // Storing uses a freshly computed difference; if it is invalid nothing is stored.
            // Outside tolerance the user must confirm first; inside it the store goes ahead
            // directly.
            _calculatorStakeOutCorrectElev();
            if (_oStakeOutElev.IsValue)
            {
                if (Math.Abs(_oStakeOutElev.Value) > AppState.SurveySettings2.ElevTolerance)
                {
                    string sMessage = labels[64]
                        + Common.CRCR
                        + AppState.Formatting.FormatHeight(_oStakeOutElev.Value)
                        + StringTable.GetString2(2669)
                        + AppState.Formatting.FormatHeight((double)AppState.SurveySettings2.ElevTolerance)
                        + StringTable.GetString2(2681)
                        + Common.CRCR
                        + labels[65];
                    Messages.MessageInformationYesNo(this, "", sMessage, new Messages.MessageProc(ForceStore));
                    return;
                }
                ForceStore(Messages.DialogButton.Ok);
            }
        }
        #endregion

        public void ForceStore(Messages.DialogButton button)
        {
            // On OK, either the result screen opens for confirmation or the point is stored and
            // the screen returns to ready mode; any other answer clears the refresh-blocking flag.
            if (button == Messages.DialogButton.Ok)
            {
                if (AppState.SurveySettings2.ConfirmBeforeStore)
                {
                    ShowStakeoutResult();
                    return;
                }
                StorePointData();
                _cambiarModo(TPS_START_MEASURE);
                return;
            }
            _bTSChanged = false;
        }

        private void ShowStakeoutResult()
        {
            Intent openForm = new Intent(this, typeof(StakeoutResult));
            // Passes the surface name, elevation difference and computed point to the result
            // screen; its OK comes back as CodigoResultadoStore.
            openForm.PutExtra(StringTable.GetString2(28944), _oSurfaceToStake.SurfaceName);
            openForm.PutExtra(StringTable.GetString2(28957), 0);
            openForm.PutExtra(StringTable.GetString2(1091), _oStakeOutElev.IsValue);
            openForm.PutExtra(StringTable.GetString2(1108), _oStakeOutElev.Value);
            openForm.PutExtra(StringTable.GetString2(1265), false);
            openForm.PutExtra(StringTable.GetString2(1274), 0);
            openForm.PutExtra(StringTable.GetString2(1285), 0);
            openForm.PutExtra(StringTable.GetString2(1296), false);
            openForm.PutExtra(StringTable.GetString2(1311), _oCurrentPoint.X);
            openForm.PutExtra(StringTable.GetString2(1330), _oCurrentPoint.Y);
            openForm.PutExtra(StringTable.GetString2(1349), _oCurrentPoint.Z.Value);
            openForm.PutExtra(StringTable.GetString2(1368), _oCurrentPoint.Z.IsValue);
            StartActivityForResult(openForm, CodigoResultadoStore);
        }

        #region Exchange data
        /// <summary>
        /// Asks once whether the measured point is stored as well
        /// </summary>
        private void StorePointData()
        {
            // The question is asked once per screen instance; later stores reuse the answer kept
            // in _bStorePoint.
            if (_bAskStorePoint)
            {
                Messages.MessageInformationYesNo(this, labels[67], labels[68] + Common.CRCR + labels[69], new Messages.MessageProc(ShowPointDataCallBack));
                return;
            }
            Store();
        }

        private void ShowPointDataCallBack(Messages.DialogButton button)
        {
            // The answer is kept and the question is not asked again.
            _bAskStorePoint = false;
            _bStorePoint = (button == Messages.DialogButton.Ok);
            Store();
        }

        private void Store()
        {
            string Name, Desc;

            // A topo point is written only when the user agreed; its Z has the offset taken away,
            // as in the elevation difference.
            if (_bStorePoint)
            {
                CalculatePointName(out Name, out Desc);

                TTopoPoint tPuntoAMedir = new TTopoPoint();

                tPuntoAMedir.PointName = Name;
                tPuntoAMedir.PointCode = "";
                tPuntoAMedir.PointDesc = Desc;
                tPuntoAMedir.XYZData = true;
                tPuntoAMedir.PointPosition = _oCurrentPoint;
                if (tPuntoAMedir.PointPosition.Z.IsValue)
                {
                    tPuntoAMedir.PointPosition.Z.Value = tPuntoAMedir.PointPosition.Z.Value - _dHAPrismAntenna;
                }
                tPuntoAMedir.GPSData = false;
                tPuntoAMedir.PointType = TPointType.MeausedPoint;
                tPuntoAMedir.SaveWithSound(AppState.WorkFolder);
                AppState.LineProcessor.TopoPoints.Insert(0, tPuntoAMedir);
            }

            // A stakeout report entry is always written with the surface name, the measured
            // position and the surface elevation as target Z, with X and Y left at zero.
            StakeoutData pStakeoutSurveyData = new StakeoutData();
            pStakeoutSurveyData.ReportDataType = StakeoutDataType.StakoutPointData;
            pStakeoutSurveyData.StakedPoint = _oSurfaceToStake.SurfaceName;
            pStakeoutSurveyData.StakedPosition = _oCurrentPoint;
            pStakeoutSurveyData.TargetPosition = new XYZPoint(0.0, 0.0, _oLastCorrectedElev.Value, _oLastCorrectedElev.IsValue);
            pStakeoutSurveyData.Save(AppState.WorkFolder, 0);
            AppState.LineProcessor.StakeoutReport.Insert(0, pStakeoutSurveyData);
        }

        private void CalculatePointName(out string strName, out string strDesc)
        {
            // A named surface gives names like "S1-1", and the next free name after it when that
            // one exists; a surface with no name takes the next name from the list.
            if (_oSurfaceToStake.SurfaceName.Length > 0)
            {
                strName = _oSurfaceToStake.SurfaceName + "-1";
                strDesc = "";

                TTopoPoint pFoundPoint;
                if (AppState.LineProcessor.FindPointByName(strName, false, true, out pFoundPoint))
                {
                    strName = AppState.NextPointNameAfter(strName);
                }
            }
            else
            {
                strName = AppState.NextPointNameFromList2();
                strDesc = "";
            }
        }
        #endregion

        private void OnBtnClick(MIRITIA.XDoButton.XDoButton pressedButton)
        {
            ExecuteAccionBoton(pressedButton.TPS_StakeoutActions.Click);
        }

        private void OnBtnDoubleClick(MIRITIA.XDoButton.XDoButton pressedButton)
        {
            ExecuteAccionBoton(pressedButton.TPS_StakeoutActions.DoubleClick);
        }

        private void OnBtnHoldClick(MIRITIA.XDoButton.XDoButton pressedButton)
        {
            ExecuteAccionBoton(pressedButton.TPS_StakeoutActions.Hold);
        }

        /// <summary>
        /// Hardware button events may come off the UI thread, so the action runs on the UI thread.
        /// Settings and target actions need the panel enabled, which is true only in ready mode.
        /// </summary>
        private void ExecuteAccionBoton(int iAccion)
        {
            RunOnUiThread(() =>
            {
                if (iAccion == ACCION_MEDIR)
                {
                    OnTpsMedirClick();
                    return;
                }

                if (iAccion == ACCION_TPS_SETTINGS)
                {
                    if (_oTPSPanel.Enabled)
                    {
                        OnTPSAjustesClick(null, null);
                    }
                }
                else if (iAccion == ACCION_SELECT_TARGET)
                {
                    if (_oTPSPanel.Enabled)
                    {
                        OnBtnTarget_Clicked(null, null);
                    }
                }
                else if (iAccion == ACCION_LOCK_PRISM)
                {
                    // Locks the prism only when idle with a locked-out 360 reflector and remote
                    // control on; no follow-up read is started.
                    if (!TpsInstrument.IsMeasuring &&
                        TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Standard360 &&
                        TpsInstrument.CurrentLockStatus == TPSLockStatus.LockedOut &&
                        TpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                    {
                        LockUnlockPrism cLockUnlockPrism = new LockUnlockPrism(this, null, false);
                        cLockUnlockPrism.Execute();
                    }
                }
                else if (iAccion == ACCION_SWAP_PRISM)
                {
                    // When idle, switches reflectorless to prism, and any other reflector type to
                    // reflectorless, then refreshes the target buttons.
                    if (!TpsInstrument.IsMeasuring)
                    {
                        if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
                        {
                            TpsInstrument.SetReflectorType(TPSReflectorType.Prism);
                            VerBotonesAnticuados();
                            return;
                        }
                        TpsInstrument.SetReflectorType(TPSReflectorType.ReflectorLess);
                        VerBotonesAnticuados();
                    }
                }
            });
        }

        private void ActualizarDatosLogicaTPS()
        {
            // The timer adds 100 ms each tick. For example, with UpdateFrequency 500, the refresh
            // runs every fifth tick; when UpdateFrequency is 0 or less, only the bubble is
            // updated.
            _iSlowDownRefresh += (int)_oTPSUpdateDataTimer.Interval;
            if (TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > 0)
            {
                if (_iSlowDownRefresh >= TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency)
                {
                    if (_bRealTime)
                    {
                        _bRealTime = false;
                        if (DrawingView.Visibility == ViewStates.Visible)
                            DrawCurrentPosition(true);
                    }

                    _iSlowDownRefresh = 0;
                    _oTPSPanel.Update(false);

                    if (TpsInstrument.CurrentHA.IsValue)
                    {
                        // In hold-after-distance mode, with a point held in data mode and no
                        // measurement running, the saved HA is used instead of the live one, so
                        // only the live VA and distance refresh the point.
                        bool bCalcHA = (TpsInstrument.TPSProfile.TPSSettings.VerticalAngle == TPSVerticalAngle.HoldAfterDist) &&
                                       _bGraphicsStakeOutCalculated &&
                                       (_piAccion == TPS_DATA_MEASURE) &&
                                       !TpsInstrument.IsMeasuring;

                        if (TpsInstrument.IsMeasuring || bCalcHA)
                        {
                            double dHACalc;
                            if (bCalcHA)
                            {
                                dHACalc = _dTPSHorizontalAngle;
                            }
                            else
                            {
                                dHACalc = TpsInstrument.CurrentHA.Value;
                            }

                            // The point is recomputed only when the last slope distance is valid;
                            // on success the stored angles and distance are updated, and sound
                            // plays only outside hold mode.
                            if (TpsInstrument.LastSD.IsValue)
                            {
                                if (TraverseCalculator.ComputeCurvePoint(
                                        AppState.StationSetup.StationPos,
                                        AppState.StationSetup.InstrumHeight,
                                        GetDescAlturaPrismAntena(),
                                        dHACalc,
                                        AppState.StationSetup.CorrectionAngle,
                                        TpsInstrument.CurrentVA.Value,
                                        TpsInstrument.LastSD.Value,
                                        true,
                                        AppState.SurveySettings2.AverageElevation,
                                        AppState.SurveySettings2.ScaleFactor,
                                        TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                                        out _oCurrentPoint))
                                {
                                    _bGraphicsStakeOutCalculated = true;
                                    _dTPSHorizontalAngle = dHACalc;
                                    _dTPSVerticalAngle = TpsInstrument.CurrentVA.Value;
                                    _xdTPSDistance = TpsInstrument.LastSD;
                                    _fAnguloHorizontalActual = TpsInstrument.CurrentHA.Value;
                                    _calculatorStakeOutCorrectElev();
                                    UpdateStakeoutArrow(!bCalcHA);
                                    _oTPSPanelCoords.Update(_oCurrentPoint);
                                }
                            }
                        }
                        else
                        {
                            // When idle, a turn of the instrument drops the computed point and
                            // flags the aiming line for redraw.
                            CheckHAChanged();
                            _oTPSPanelCoords.Update();
                        }
                        _evDrawCurrentPoint.Invoke(true);
                    }
                    else
                    {
                        // Without a valid HA, the aiming line is cleared and the coordinate panel
                        // shows no point.
                        _evClearCAD.Invoke();
                        _oTPSPanelCoords.Update();
                    }

                    if (_progBarPrepareData.Visibility == ViewStates.Visible)
                    {
                        if (TpsInstrument.IsConnected)
                        {
                            // The bar moves only while the instrument is connected; adding 10
                            // modulo 1000 wraps it back to 0 after 100 refreshes.
                            _progBarPrepareData.Progress = (_progBarPrepareData.Progress + 10) % 1000;
                        }
                    }
                }
            }

            // The bubble updates on every tick, apart from the throttled refresh, whenever bubble
            // checking is on.
            if (BubbleView != null)
            {
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    float fAngX, fAngY;

                    bool bOK = m_BubblePos.GetCurrentBubblePosition(out fAngX, out fAngY);
                    BubbleView.Update(bOK, fAngX, fAngY);
                }
            }
        }

        private void ShowBubbleCalibrate()
        {
            // Set before the calibration screen opens, so sensor events arriving afterwards do not
            // open it again.
            _isFirstCall = true;
            Intent openForm = new Intent(this, typeof(BubbleCalibrate));
            StartActivityForResult(openForm, CodigoResultadoEBubble);
        }

        private void UpdateTargetButtons()
        {
            // Landscape splits target description and height over two buttons; portrait puts both
            // on one button, separated by a line break.
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                _btnChangeTarget.Text = TPSUtilities.GetTargetDesc(TpsInstrument.TPSProfile, false);
                _btnTargetHeigth.Text = StringTable.GetString2(1498) + AppState.Formatting.FormatHeight((double)GetDescAlturaPrismAntena());
            }
            else
            {
                _btnChangeTarget.Text = TPSUtilities.GetTargetDesc(TpsInstrument.TPSProfile, true)
                    + Common.CR
                    + labels[27]
                    + " "
                    + AppState.Formatting.FormatHeight((double)GetDescAlturaPrismAntena());
            }

            int iIcon = 0;
            // The icon follows the reflector type, and for prisms the prism type too; a type not
            // matched here leaves the existing icon.
            if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                if (TpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RoundPrism)
                {
                    iIcon = Resource.Drawable.XPAD_PrismRound;
                }
                else if (TpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
                {
                    iIcon = Resource.Drawable.XPAD_PrismMini;
                }
                else if (TpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Prism360 ||
                         TpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism360)
                {
                    iIcon = Resource.Drawable.XPAD_Prism360;
                }
                else if (TpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Tape)
                {
                    iIcon = Resource.Drawable.XPAD_PrismTape;
                }
                else
                {
                    iIcon = Resource.Drawable.XPAD_PrismUser;
                }
            }
            else if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Standard360)
            {
                iIcon = Resource.Drawable.XPAD_Prism360;
            }
            else if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                iIcon = Resource.Drawable.XPAD_Reflectorless;
            }
            else if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.PRISMA_360_SWAP)
            {
                iIcon = Resource.Drawable.XPAD_Prism360;
            }

            if (iIcon != 0)
            {
                _btnChangeTarget.SetCompoundDrawablesWithIntrinsicBounds(iIcon, 0, 0, 0);
            }
        }

        /// <summary>
        /// Reads one set of angles and distance off the UI thread straight into the owner's fields,
        /// then hands back to the owner on the UI thread.
        /// </summary>
        private class TPSDataReadTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private TPSStakeoutSurface ColumnLabels;

            public TPSDataReadTask(TPSStakeoutSurface owner)
            {
                ColumnLabels = owner;
            }

            protected override void OnPreExecute()
            {
                // Switches to measuring mode before the read, so Stop is the only button shown.
                ColumnLabels._cambiarModo(TPS_MEASURING);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // Any exception from the instrument is treated as a failed read.
                    if (ColumnLabels.TpsInstrument.ReadTPSData(true, false,
                            out ColumnLabels._dTPSHorizontalAngle,
                            out ColumnLabels._dTPSVerticalAngle,
                            out ColumnLabels._xdTPSDistance))
                    {
                        return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }

            protected override void OnPostExecute(bool result)
            {
                if (ColumnLabels != null)
                {
                    // Results are dropped once the activity is finishing or paused. In continuous
                    // mode the screen stays in measuring mode, and the timer refresh computes
                    // points from live values.
                    if (!ColumnLabels.IsFinishing && !ColumnLabels._bActivityPaused)
                    {
                        if (ColumnLabels.TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous)
                        {
                            return;
                        }
                        if (result)
                        {
                            // A good read computes the point from the values just stored; a failed
                            // read returns to ready mode.
                            ColumnLabels.Medir(false);
                            return;
                        }
                        ColumnLabels._cambiarModo(TPS_START_MEASURE);
                    }
                }
            }
        }

        /// <summary>
        /// Signatures for the swappable clear and draw handlers used by the timer refresh.
        /// </summary>
        private delegate void ClearHandler();
        private delegate void DrawCurrentPointHandler(bool bDrawCurrentPoint);
    }
}
