/*
 * Runs a TPS monitoring screen: an instrument panel, a CAD map with the station and a direction
 * line, an electronic bubble fed by the device's sensors, and a bottom bar to start, continue and
 * stop measuring sessions. StartMeasureSession and ContinueMeasureSession each create a
 * MonitorTPSPointTask, which reports back through PerformTimerBasedEvent, UpdateProgressBar and
 * MonitorCompleted. MonitorCompleted copies the task's per-point state into fields, so a paused
 * session can be resumed by a new task. A 100 ms System.Timers.Timer is started and stopped
 * together with instrument polling, and it refreshes the panel, map and bubble on the UI thread.
 * m_ActiveType (NONE, START, PAUSE) decides what the bottom bar buttons do, and the two target
 * heights are written back to the active profile in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using Android.Views;
using Android.Hardware;
using Android.Runtime;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using XPAD.TPS;
using XPAD.Survey;
using XPAD.Instruments;
using MIRITIA.Cad;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Monitor
{
    [Activity(Label="MonitorTPSManual")]
    public class MonitorTPSManual : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// One arcsecond in radians (π/648000). HasAnglesChanged treats angle differences up to
        /// this size as no change, so the direction line is not redrawn for tiny jitter.
        /// </summary>
        private const double SEC2RAD = 4.84813681109536e-06;
        // Parametros que se pasan a la aplicacion:
        public const string PARAM_FIRSTCALL = "_ebubble";
        /// <summary>
        /// OnEDMClick passes one of these values as the preselected entry of its EDM mode dialog.
        /// </summary>
        private const int EDMMode_NONE = 0;
        private const int EDMMode_STANDARD = 1;
        private const int EDMMode_FAST = 2;
        private const int EDMMode_TRACKING = 3;
        private const short DEFAULT_POINTTYPE = 1;
        private const int MotorizedFace_F1 = 1;
        private const int MotorizedFace_F2 = 2;
        private const int MotorizedFace_F1andF2 = 3;
        private const int MotorizedFace_F2andF1 = 4;
        private const int MotorizedFace_AlwaysF1 = 5;
        private const int MotorizedFace_AlwaysF2 = 6;

        private TPSPanelCoords m_TPSPanelCoords = null;
        private TPSPanel m_TPSPanel = null;
        private TPSMeasureData m_TPSMeasureData = null;
        //Mapa o CAD
        private XCAD m_XCAD = null;
        private eBubbleView m_eBubbleView = null;
        private TextView tv_rw_point;
        private TextView tv_elev;
        private TextView tv_code;
        private ProgressBar rw_progress;
        private LinearLayout toolbar_panel;
        private LinearLayout toolbar_aux;
        private LinearLayout rw_progress_background;
        private ImageView rw_accuracy;
        private TextView rw_status;
        private Button positiontoMeasure;
        private ImageButton m_MenuItemSensor;
        private TextView rw_Session;
        private Button measureDlg;
        private DistanceEdit m_DistanceEdit = null;
        /// <summary>
        /// Target height used for prism-type targets. It is loaded from the profile in
        /// InitializeControls, edited through TPSSelectTarget or the height keyboard, and saved
        /// back to the profile in OnDestroy.
        /// </summary>
        private float m_fCurrentHeightIR;
        /// <summary>
        /// Target height used for the other reflector types, kept separately from the prism height
        /// and handled the same way.
        /// </summary>
        private float m_fCurrentHeightRL;
        /// <summary>
        /// Whichever of the two heights applies to the current reflector type. RefreshCurrentHeight
        /// sets it, and it is handed to every new monitor task.
        /// </summary>
        private float m_fCurrentHeight;
        /// <summary>
        /// Angles last used to draw the direction line, compared on each tick by HasAnglesChanged.
        /// OnRegenDrawing clears them so the line is drawn again after the map is regenerated.
        /// </summary>
        private XDouble m_dwCurrentHA;
        private XDouble m_dwCurrentVA;
        private bool m_bFirstBubble;
        /// <summary>
        /// Shared bubble state taken from MainActivity. OnSensorChanged feeds it sensor data on the
        /// sensor thread, and the timer reads roll and pitch from it on the UI thread.
        /// </summary>
        public BubblePosition m_BubblePos;
        /// <summary>
        /// While false and bubble checking is enabled, the next sensor event launches
        /// BubbleCalibrate and sets this flag. popupPosition_OnMenuItemClick clears it to request
        /// another calibration.
        /// </summary>
        private bool m_bInCalibration;
        private bool m_bShowDirection;
        /// <summary>
        /// Set first thing in OnDestroy. Timer callbacks and UpdateMeasuredPointData check it so
        /// they do nothing once teardown has begun.
        /// </summary>
        private bool m_bOnClose;
        /// <summary>
        /// Milliseconds accumulated since the last panel and map refresh, compared against the
        /// profile's UpdateFrequency in OnTimedEvent.
        /// </summary>
        private int m_nPollingFrequency;
        /// <summary>
        /// Makes the first refresh after OnResume redraw the current position on the map.
        /// </summary>
        private bool m_bFirstShowMap;
        private bool m_bBlink;
        private double m_dwStationBubbleDir;
        /// <summary>
        /// Copied from the task's IsCurrPos. When set, the map shows the current position relative
        /// to the task's target instead of only the direction line.
        /// </summary>
        private bool m_bAssistedMode;
        private XYZPoint m_currPos;
        private SensorManager m_SensorManager;
        private Sensor m_Orientation;
        private Sensor m_Accelerometer;
        /// <summary>
        /// Records whether OnResume registered the sensor listeners, so that OnPause unregisters
        /// them.
        /// </summary>
        private bool m_bSensorsRegistered;
        private System.Timers.Timer m_timer;
        private DrawCurrentPointHandler m_Update;
        private NoValueHandler m_UpdateDrawing;
        /// <summary>
        /// Current monitor task. It is replaced on every start or continue, and the finished task's
        /// fields are read in MonitorCompleted.
        /// </summary>
        private MonitorTPSPointTask m_MonitorTask;
        private MIRITIA.Instruments.TPS.TPSInstrument m_TPSInstrument;
        private CommandLineInvoker m_Document;
        private string[] sTexts;
        /// <summary>
        /// Session state. Apart from initialization, only SetUIStateOfMeasuring writes it, and
        /// OnBarItemClicked and StartMeasureSession branch on it.
        /// </summary>
        private MonitorMode m_ActiveType;
        /// <summary>
        /// True for every reflector type except Tracking. The first Start press then asks the
        /// manual-aim question instead of starting directly. The flag is cleared on that press and
        /// by StopMeasureSession.
        /// </summary>
        private bool m_CalibrateRequest;
        /// <summary>
        /// Answer to the manual-aim question, given to every task as ManualAim.
        /// </summary>
        private bool m_bPanelScreen;
        /// <summary>
        /// These fields hold the state of a paused task (point and measurement counters, face,
        /// per-face angles and distances, measured list), which ContinueMeasureSession hands to the
        /// next task.
        /// </summary>
        private int m_CurrPoint;
        private int m_CurrMis;
        private bool m_FaceF1;
        private List<FieldbookMeasureTPS> m_MeasuredPoint;
        /// <summary>
        /// Task type that ContinueMeasureSession will use. StartMeasureSession and the
        /// aborted-restart path set it to MeasuringPoints, and StopMeasureSession sets it to
        /// MeasurePoints.
        /// </summary>
        private MonitorTPSPointTask.MonitorTPSType m_MonitorType;
        private double m_MeasuredHA;
        private double m_MeasuredVA;
        private double m_MeasuredHA2;
        private double m_MeasuredVA2;
        private XDouble m_MeasuredSD;
        private XDouble m_MeasuredSD2;

        public MonitorTPSManual() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // sTexts is loaded before InitializeControls, because that method indexes it for
            // titles and button labels.
            sTexts = LanguageManager.LoadStrings(Resource.Array.tpsmonitor);
            // InitializeControls picks the layout parameters and creates measureDlg once, based on
            // Utils.IsLandscape, so the orientation is kept fixed for those choices to stay valid.
            LockOrientation(); //Si se quiere cambiar durante la ejecucion se llamaria a UnLockOrientation.

            // A missing extra reads as true and leaves calibration pending. Passing false marks
            // calibration as already done.
            if (Intent.GetBooleanExtra(PARAM_FIRSTCALL, true) == true)
            {
                m_bInCalibration = false;
            }
            else
            {
                m_bInCalibration = true;
            }
            // The layout must be set before InitializeControls, which finds every view by id.
            SetContentView(Resource.Layout.rw360);
            InitializeControls();
        }       

        /// <summary>
        /// Positions match the buttons added in InitializeControls: 0 Back, 1 Option, 2
        /// Start/Continue, 3 Stop.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
            {
                // Read before StopMeasureSession resets m_ActiveType to NONE. Back closes the
                // screen only when no session was running or paused; otherwise the first press
                // just stops the session.
                bool bExitApp = m_ActiveType == MonitorMode.NONE;

                StopPolling();
                StopMeasureSession();

                if (bExitApp)
                {
                    Finish();
                    return;
                }
            }
            else if (position == 1)
            {
                OnClickToolButton();
                return;
            }
            else if (position == 2)
            {
                // On the first Start press for a reflector type other than Tracking, the user is
                // asked about manual aim, and the dialog handler starts the session. Later presses
                // start directly.
                if (m_CalibrateRequest == true)
                {
                    m_CalibrateRequest = false;
                    AskManualAim();
                    return;
                }
                // If the state is PAUSE, StartMeasureSession continues the saved session instead
                // of starting a new one.
                StartMeasureSession();
                return;
            }
            else if (position == 3)
            {
                StopMeasureSession();
            }
        }

        protected override void OnDestroy()
        {
            // Set before the timer is torn down, so a tick already queued on the UI thread returns
            // early.
            m_bOnClose = true;

            if (m_timer != null)
            {
                // The handler is detached before Stop and Dispose, so no further elapsed callbacks
                // reach this activity.
                m_timer.Elapsed -= this.OnTimedEvent;
                m_timer.Stop();
                m_timer.Dispose();
            }

            if (m_TPSInstrument.IsMeasuring)
            {
                m_TPSInstrument.StopMeasure();
            }

            m_TPSInstrument.OnTPSSearchingPrism -= this.OnTPSSearchingPrism;

            // Clearing the handlers makes UpdateMeasuredPointData skip the map update if the task
            // calls back late.
            m_Update = null;
            m_UpdateDrawing = null;

            if (m_XCAD != null)
            {
                m_XCAD.Dispose();
            }

            //Al Salir guardamoss la altura actual del instrumento en el profile
            m_TPSInstrument.TPSProfile.TargetIR.Height = m_fCurrentHeightIR;
            m_TPSInstrument.TPSProfile.TargetRL.Height = m_fCurrentHeightRL;
            // Persists the heights just copied into the profile as the active instrument profile.
            InstrumentsProfiles profiles = new InstrumentsProfiles();
            profiles.UpdateActiveProfile(m_TPSInstrument.TPSProfile);
            
            // Writes the document's line store to its database before the base teardown.
            m_Document.LineStore.WriteTo(m_Document.Database);
            base.OnDestroy();
        }

        /// <summary>
        /// Each Back press does one thing: it stops an active session, or stops a running
        /// measurement, or leaves the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            if (MainActivity.AppActivity.MonitorTPS.Active == true)
            {
                StopMeasureSession();
                return;
            }

            if (m_TPSInstrument.IsMeasuring)
            {
                m_TPSInstrument.StopMeasure();
                return;
            }

            base.OnBackPressed();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The prism-search event is subscribed only while the screen is in the foreground;
            // OnPause removes it.
            m_TPSInstrument.OnTPSSearchingPrism += this.OnTPSSearchingPrism;

            m_bSensorsRegistered = false;
            // Sensor listeners are registered only when bubble checking is enabled and the config
            // selects internal sensors.
            if (m_Document.SurveyConfig.CheckEBubble)
            {
                if (m_Document.SurveyConfig.SensorsMode == TCheckSensorsMode.cmInternalSensors)
                {
                    m_bSensorsRegistered = true;
                    bool a = m_SensorManager.RegisterListener(this, m_Orientation, SensorDelay.Normal);
                    bool b = m_SensorManager.RegisterListener(this, m_Accelerometer, SensorDelay.Normal);
                }
            }

            // Makes the first timer refresh after resuming redraw the current position.
            m_bFirstShowMap = true;
            StartPolling();
        }

        protected override void OnPause()
        {
            base.OnPause();
            m_TPSInstrument.OnTPSSearchingPrism -= this.OnTPSSearchingPrism;
            
            // Also unregisters if the config now selects internal sensors, because
            // popupPosition_OnMenuItemClick can switch SensorsMode while the screen is open.
            if (m_bSensorsRegistered || (m_Document.SurveyConfig.CheckEBubble && m_Document.SurveyConfig.SensorsMode == TCheckSensorsMode.cmInternalSensors))
            {
                m_SensorManager.UnregisterListener(this, m_Orientation);
                m_SensorManager.UnregisterListener(this, m_Accelerometer);
                m_bSensorsRegistered = false;
            }

            StopPolling();
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Result of TPSSelectTarget, opened by OnClickButtonPosition. Both heights come back,
            // and a missing extra yields 0.0f.
            if (requestCode == MainActivity.ACT_EDITDIST)
            {
                if (data != null)
                {
                    m_fCurrentHeightIR = data.GetFloatExtra(TPSSelectTarget.PARAM_PRISMHEIGHT, 0.0f);
                    m_fCurrentHeightRL = data.GetFloatExtra(TPSSelectTarget.PARAM_OTHERHEIGHT, 0.0f);
                    // RefreshCurrentHeight must run before RefreshTargetButton, because the button
                    // text shows m_fCurrentHeight.
                    RefreshCurrentHeight();
                    RefreshTargetButton();
                }
            }
            else if (requestCode == TPSReflectorHeight.REQ_TARGET)
            {
                // The setup screens return with this request code too, and the editor exists only
                // once the landscape height button has opened it.
                if (resultCode == Result.Ok && m_DistanceEdit != null)
                {
                    // The keyboard value goes to the prism height for Prism, and to the other
                    // height for any other reflector type.
                    if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
                    {
                        m_fCurrentHeightIR = (float)m_DistanceEdit.Value;
                    }
                    else
                    {
                        m_fCurrentHeightRL = (float)m_DistanceEdit.Value;
                    }
                    RefreshCurrentHeight();
                    RefreshTargetButton();
                }
            }
        }

        private void InitializeControls()
        {
            // The instrument and document come from MainActivity and must be set first, because
            // everything after this reads them.
            m_TPSInstrument = MainActivity.AppActivity.TpsInstrument;
            m_Document = MainActivity.AppActivity.Document;

            m_fCurrentHeightIR = (float)m_TPSInstrument.TPSProfile.TargetIR.Height;
            m_fCurrentHeightRL = (float)m_TPSInstrument.TPSProfile.TargetRL.Height;

            RefreshCurrentHeight();
            
            // Entering the screen forces Fast EDM and turns remote control off. The automatic
            // target state is on only for the Tracking reflector.
            m_TPSInstrument.SetEDMMode(TPSEDMMode.Fast);
            m_TPSInstrument.TPSProfile.TPSSettings.RemoteControl = false;
            m_TPSInstrument.SetATRState(m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tracking);
            m_CalibrateRequest = (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tracking) == false; 
            
            m_dwCurrentHA = new XDouble();
            m_dwCurrentVA = new XDouble();

            m_bShowDirection = true;
            m_bOnClose = false;
            m_bFirstShowMap = true;
            m_dwStationBubbleDir = 0.0d;
            m_bAssistedMode = false;

            // The current position starts at the origin and is replaced by the task's CurrPos in
            // MonitorCompleted.
            m_currPos = new XYZPoint(0.0, 0.0, 0.0, false);

            m_TPSPanel = FindViewById<TPSPanel>(Resource.Id.rw360_panel);
            // Panel clicks for setup, EDM and bubble are handled below, and each handler acts only
            // while the panel is enabled.
            m_TPSPanel.SetTPS(this, m_TPSInstrument, m_Document);
            m_TPSPanel.SetMeasureMode("", 0);
            m_TPSPanel.OnTPSSettingsClick += this.OnTPSSetupClick;
            m_TPSPanel.OnEDMClick += this.OnEDMClick;
            m_TPSPanel.OnEBubbleClick += this.OnClickEBubble;
            // On landscape phones the panel gets a fixed 170 dp width along the right and bottom
            // edges, converted with the screen density; at density 2.0 it is 340 px wide.
            if ((Utils.IsLandscape(this)) && (!Utils.IsTablet(this)))
            {
                RelativeLayout.LayoutParams relative = new RelativeLayout.LayoutParams((int)(170 * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.MatchParent);
                relative.AddRule(LayoutRules.AlignParentRight, (int)LayoutRules.True);
                relative.AddRule(LayoutRules.AlignParentBottom, (int)LayoutRules.True);
                relative.AddRule(LayoutRules.CenterVertical);
                m_TPSPanel.LayoutParameters = relative;
            }
            // Shows the station name and instrument height, then the current EDM mode.
            TPSPanelSetup();
            TPSPanelUpdate();

            m_TPSMeasureData = FindViewById<TPSMeasureData>(Resource.Id.rw360_cadmeasure);
            m_TPSMeasureData.SetParentData(this, m_Document);

            m_TPSPanelCoords = FindViewById<TPSPanelCoords>(Resource.Id.rw360_panel_coords);
            m_TPSPanelCoords.SetTPS(m_TPSInstrument, m_Document);

            m_XCAD = FindViewById<XCAD>(Resource.Id.rwLongitudinalCad);            
            m_XCAD.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            m_XCAD.CurrentPositionDisplayMode = CurrentPositionDisplayMode.TPS;
            m_XCAD.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            m_XCAD.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;

            // This extra map button only brings up the zoom buttons.
            ImageView ZoomButton = m_XCAD.AddExternalButton(Resource.Drawable.panelscreen, new EventHandler(OnClickPanelButton));

            m_XCAD.OnClose += this.OnCadClose;
            m_XCAD.OnRegenDrawing += this.OnRegenDrawing;
            m_XCAD.OnAfterRegenDrawing += this.OnAfterRegenDrawing;
            m_XCAD.OnCountTopoPoints += this.OnCountTopoPoints;
            m_XCAD.OnGetLinetype += this.OnXCADGetLinetype;
            m_XCAD.OnAutoZoomButtonVisible += this.OnAutoZoomVisible;
            m_XCAD.OnAutoZoomButtonInvisible += this.OnAutoZoomInvisible;
            // Map display flags are read from the CAD options bit mask before the first view is
            // set.
            SetCADParameters();

            if (m_XCAD.Visibility == ViewStates.Visible)
            {
                // A saved view with equal X1 and X2 has zero width, so the map zooms to all
                // content; otherwise the saved view is restored.
                if (m_Document.CadConfig.CurrentView.X1 == m_Document.CadConfig.CurrentView.X2)
                {
                    m_XCAD.ZoomAll(false);
                }
                else
                {
                    m_XCAD.SetCurrentView(m_Document.CadConfig.CurrentView, false, false);
                }
            }

            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            m_eBubbleView = FindViewById<eBubbleView>(Resource.Id.rwBubbleView);
            // The bubble is square. Its side is the smaller screen dimension, capped at 190 dp and
            // at half that dimension. For example, on a 1080x1920 screen at density 3, 190 dp is
            // 570 px and half of 1080 is 540, so the side is 540 px.
            int segSize = Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels);
            segSize = Math.Min(Graphics.DPToPixel(this, 190), segSize/2); //Hasta 190 o media pantalla
            RelativeLayout.LayoutParams relativeBubble = new RelativeLayout.LayoutParams(segSize, segSize);
            // Tablets: landscape puts the bubble above the toolbar and left of the panel, portrait
            // puts it at the bottom right of the panel. Phones: it always sits above the toolbar,
            // left of the panel in landscape and at the right edge in portrait.
            if (Utils.IsTablet(this))
            {
                if (Utils.IsLandscape(this))
                {
                    relativeBubble.AddRule(LayoutRules.Above, Resource.Id.toolbar);
                    relativeBubble.AddRule(LayoutRules.LeftOf, m_TPSPanel.Id);
                }
                else
                {
                    relativeBubble.AddRule(LayoutRules.AlignParentBottom);
                    relativeBubble.AddRule(LayoutRules.RightOf, m_TPSPanel.Id);
                }
            }
            else
            {
                relativeBubble.AddRule(LayoutRules.Above, Resource.Id.toolbar);
                if (Utils.IsLandscape(this))
                {
                    relativeBubble.AddRule(LayoutRules.LeftOf, m_TPSPanel.Id);
                }
                else
                {
                    relativeBubble.AddRule(LayoutRules.AlignParentRight);
                }
            }
            relativeBubble.RightMargin = Graphics.DPToPixel(this, 5);
            m_eBubbleView.LayoutParameters = relativeBubble;
            // The bubble is shown only when bubble checking is configured; its tolerance comes
            // from the survey config.
            m_eBubbleView.Tolerance = m_Document.SurveyConfig.EBubbleMaxErr;
            if (m_Document.SurveyConfig.CheckEBubble)
            {
                m_eBubbleView.Visibility = ViewStates.Visible;
            }
            else
            {
                m_eBubbleView.Visibility = ViewStates.Gone;
            }
            m_eBubbleView.Click += new EventHandler(OnClickEBubbleView);
            
            // This text view shows the session label written by UpdateProgressBar and is cleared
            // when the state returns to NONE.
            rw_Session = FindViewById<TextView>(Resource.Id.rw360_prism_height);
            positiontoMeasure = FindViewById<Button>(Resource.Id.position360);

            positiontoMeasure.Click += new EventHandler(OnClickButtonPosition);
            // The separate height button exists only in landscape, and UpdateTargetButton writes
            // to it only in landscape.
            if (Utils.IsLandscape(this))
            {
                measureDlg = FindViewById<Button>(Resource.Id.rw360_clock);
                measureDlg.Click += new EventHandler(OnClickMeasureDlg);
            }
            RefreshTargetButton();
          
            //Panel inferior de los datos medidos
            toolbar_panel = FindViewById<LinearLayout>(Resource.Id.panelToolbar);
            tv_rw_point = FindViewById<TextView>(Resource.Id.rw360_point);
            tv_elev = FindViewById<TextView>(Resource.Id.rw360_elev);
            tv_code = FindViewById<TextView>(Resource.Id.rw360_code);
            toolbar_aux = FindViewById<LinearLayout>(Resource.Id.panelPointMeas);
            rw_progress = FindViewById<ProgressBar>(Resource.Id.rw360_progress);
            // Max 4 matches the values UpdateProgressBar can produce (0 to 4) and the timer's
            // modulo-5 cycle during START.
            rw_progress.Max = 4;
            //ocultar la barra del panelToolbar
            toolbar_panel.Visibility = ViewStates.Gone;
            
            //Panel derecho con la indicacion del estado de la medida
            rw_progress_background = FindViewById<LinearLayout>(Resource.Id.rw360_progress_background);
            rw_accuracy = FindViewById<ImageView>(Resource.Id.rw360_accuracy);
            rw_status = FindViewById<TextView>(Resource.Id.rw360_status);

            //Sensores
            m_SensorManager = (SensorManager)GetSystemService(SensorService);
            // GetDefaultSensor can return null; the bubble's UseOnlyAccelerometer flag is set from
            // whether the accelerometer lookup returned null.
            m_Orientation = m_SensorManager.GetDefaultSensor(Android.Hardware.SensorType.Orientation);
            m_Accelerometer = m_SensorManager.GetDefaultSensor(Android.Hardware.SensorType.Accelerometer);
            m_BubblePos.UseOnlyAccelerometer = (m_Accelerometer == null);

            AppBar.Title = sTexts[Resource.String.tps_TitleActivity];
            m_MenuItemSensor = AppBar.AddNotifyButton(Resource.Drawable.menu, Resource.Drawable.menu1, ToolBar.SeparatorType.After, Resource.String.menu_measure);
            m_MenuItemSensor.Click += new EventHandler(OnMenuButton);

            // These ids are the positions OnBarItemClicked dispatches on. Stop starts hidden and
            // is shown by SetUIStateOfMeasuring.
            BottomBar.AddButton(BottomBarButton.Back, 0);
            BottomBar.AddButton(BottomBarButton.Option, sTexts[Resource.String.tps_config], ViewStates.Visible, 1);
            BottomBar.AddButtonWithImage(2, sTexts[Resource.String.tpsmonitor_Start], ViewStates.Visible, Resource.Drawable.play);
            BottomBar.AddButtonWithImage(3, sTexts[Resource.String.tpsmonitor_Stop], ViewStates.Gone, Resource.Drawable.stop);
            BottomBar.RegisterBarListener(this);

            // The counter starts at UpdateFrequency, so the very first tick already reaches the
            // threshold. With 500 ms, the first tick brings it to 600, which is at least 500, so a
            // refresh happens at once.
            m_nPollingFrequency = m_TPSInstrument.TPSProfile.TPSSettings.UpdateFrequency;
            m_timer = new System.Timers.Timer();
            // Refreshes happen on the first 100 ms tick that reaches UpdateFrequency, so the real
            // interval is rounded up to a multiple of 100. With 250 the counter goes 100, 200,
            // 300, so the refresh comes every 300 ms.
            m_timer.Interval = 100;
            m_timer.Elapsed += this.OnTimedEvent;

            // The timer calls the map through these delegates: UpdateMonitorData when the
            // instrument reports an HA, HideDirectionLine when it does not.
            m_Update = new DrawCurrentPointHandler(UpdateMonitorData);
            m_UpdateDrawing = new NoValueHandler(HideDirectionLine);
            m_ActiveType = MonitorMode.NONE;
            m_bPanelScreen = false;
        }

        private void OnMenuButton(object sender, EventArgs e)
        {
            Intent intentBattery = new Intent(this, typeof(TPSBatteryActivity));
            StartActivity(intentBattery);
        }
        
        private void OnClickToolButton()
        {
            // The menu has one entry, and pos 0 in popupToolbar_OnMenuItemClick opens the monitor
            // settings.
            List<QuickAction> items = new List<QuickAction>();           
            items.Add(new QuickAction(sTexts[Resource.String.tpsmonitor_DefaultAngles], 0));
            Dialogs.DialogMenuList(this, sTexts[Resource.String.tps_config], items, true, true, (int)Resources.GetDimension(Resource.Dimension.DialogListWidth),
                new Dialogs.DialogMenuListItemClick(popupToolbar_OnMenuItemClick));
        }

        void popupToolbar_OnMenuItemClick(int pos)
        {
            try
            {
                if (pos == 0)
                {
                    Intent intentSettings = new Intent(this, typeof(MonitorTPSSettingsActivity));
                    // Request code 0 matches none of the branches in OnActivityResult, so nothing
                    // is read back from the settings screen here.
                    StartActivityForResult(intentSettings, 0);
                }
            }
            catch { }
        }
        
        #region Metodos Privados de Ajustes
        private void TPSPanelSetup()
        {
            m_TPSPanel.SetTPSSetupInfo(m_Document.TpsConfig.StationName, m_Document.TpsConfig.InstrumHeight);
        }
        
        /// <summary>
        /// Enabled only in NONE state. Motorized instruments open TPSRoboticSetup with the current
        /// height, others open TPSMechanicalSetup, both under REQ_TARGET.
        /// </summary>
        private void OnTPSSetupClick(object sender, EventArgs e)
        {
            if (m_TPSPanel.Enabled)
            {
                if (m_TPSInstrument.IsMotorized)
                {
                    Intent RW360Calibrate = new Intent(this, typeof(TPSRoboticSetup));
                    Intent ReflectorHeight = RW360Calibrate.PutExtra(TPSReflectorHeight.PARAM_HEIGHT, m_fCurrentHeight);
                    StartActivityForResult(RW360Calibrate, TPSReflectorHeight.REQ_TARGET);
                }
                else
                {
                    Intent EnailianSetup = new Intent(this, typeof(TPSMechanicalSetup));
                    StartActivityForResult(EnailianSetup, TPSReflectorHeight.REQ_TARGET);
                }
            }
        }

        private void OnEDMClick(object sender, EventArgs e)
        {
            if (m_TPSPanel.Enabled)
            {
                String[] items = new String[3];
                items[0] = sTexts[Resource.String.tps_edm_invalidate];
                items[1] = sTexts[Resource.String.tps_edm_fast];
                items[2] = sTexts[Resource.String.tps_edm_tracking];
                int current;
                // The preselected value is 1 for Standard, 2 for Fast and 3 for any other mode.
                if (m_TPSInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Standard)
                {
                    current = EDMMode_STANDARD;
                }
                else if (m_TPSInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Fast)
                {
                    current = EDMMode_FAST;
                }
                else
                {
                    current = EDMMode_TRACKING;
                }
                                
                Messages.MessageSingleChoiceList(this, Messages.DialogButton.Cancel, sTexts[Resource.String.tps_edm_menu], items,
                    current, new Messages.MessagePromptListProc(popupEDMClick));
            }
        }

        /// <summary>
        /// Item 0 sets the do-nothing EDM mode, 1 Fast and 2 Continuous, and the panel is then
        /// refreshed to show the mode. Cancel leaves the mode unchanged.
        /// </summary>
        private void popupEDMClick(Messages.DialogButton button, int nItem)
        {
            if (button != Messages.DialogButton.Cancel)
            {
                if (nItem == 0) //invalidate
                {
                    m_TPSInstrument.SetEDMMode(TPSEDMMode.TPSEDMModeDoNothing);
                }
                else if (nItem == 1) //fast
                {
                    m_TPSInstrument.SetEDMMode(TPSEDMMode.Fast);
                }
                else if (nItem == 2) //tracking
                {
                    m_TPSInstrument.SetEDMMode(TPSEDMMode.Continuous);
                }
                TPSPanelUpdate();
            }
        }

        private void TPSPanelUpdate()
        {
            m_TPSPanel.SetEDMMode(m_TPSInstrument.TPSProfile.TPSSettings.EDMMode);
        }

        private void OnClickEBubble(object sender, EventArgs e)
        {
            if (m_TPSPanel.Enabled)
            {
                Intent EBubbleActivity = new Intent(this, typeof(TPSEBubble));
                this.StartActivity(EBubbleActivity);
            }
        }
        #endregion

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy) { }

        /// <summary>
        /// Called on the sensor delivery path; lock(this) serializes access to m_BubblePos and the
        /// calibration flag.
        /// </summary>
        public virtual void OnSensorChanged(SensorEvent e)
        {
            lock (this)
            {
                if (m_bInCalibration == false)
                {
                    // The calibration flag is set inside the UI-thread lambda, together with the
                    // launch of BubbleCalibrate.
                    if (m_Document.SurveyConfig.CheckEBubble)
                    {
                        RunOnUiThread(() => {
                            m_bInCalibration = true;
                            Intent intCalibrate = new Intent(this, typeof(BubbleCalibrate));
                            StartActivityForResult(intCalibrate, 3);
                        });
                    }
                }
                // Every event is passed to the bubble state, whether or not a calibration was just
                // requested.
                m_BubblePos.SetSensorEventData(e);
            }
        }
        
        private void OnClickEBubbleView(object sender, EventArgs e)
        {
            // The "not set" entry is offered only when internal sensors are selected; the entry
            // that switches to internal sensors is always offered.
            List<QuickAction> items = new List<QuickAction>();
            if (m_Document.SurveyConfig.SensorsMode == TCheckSensorsMode.cmInternalSensors)
            {
                items.Add(new QuickAction(sTexts[Resource.String.tps_showsensornotset], 0));
            }
            items.Add(new QuickAction(sTexts[Resource.String.tps_showsensorset], 1));
            Dialogs.DialogMenuList(this, sTexts[Resource.String.tps_config], items, true, true, (int)Resources.GetDimension(Resource.Dimension.DialogListWidth),
                new Dialogs.DialogMenuListItemClick(popupPosition_OnMenuItemClick));
        }

        /// <summary>
        /// Item 0 clears the calibration flag, so the next sensor event opens BubbleCalibrate
        /// again. Item 1 selects internal sensors and shows the bubble view.
        /// </summary>
        void popupPosition_OnMenuItemClick(int pos)
        {
            if (pos == 0)
            {
                m_bInCalibration = false;
                return;
            }
            if (pos == 1)
            {
                m_Document.SurveyConfig.SensorsMode = TCheckSensorsMode.cmInternalSensors;
                m_eBubbleView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Callers include OnActivityResult and InitializeControls, and the button is always
        /// updated on the UI thread.
        /// </summary>
        private void RefreshTargetButton()
        {
            RunOnUiThread(UpdateTargetButton);
        }

        private void OnClickButtonPosition(object sender, EventArgs e)
        {
            Intent intentTarget = new Intent(this, typeof(TPSSelectTarget));
            // Both heights are sent so the target screen can edit either; they come back under
            // ACT_EDITDIST.
            intentTarget.PutExtra(TPSAltSelectTarget.PARAM_ALTCONFIG, true);
            intentTarget.PutExtra(TPSSelectTarget.PARAM_PRISMHEIGHT, m_fCurrentHeightIR);
            intentTarget.PutExtra(TPSSelectTarget.PARAM_OTHERHEIGHT, m_fCurrentHeightRL);
            StartActivityForResult(intentTarget, MainActivity.ACT_EDITDIST);
        }

        private void OnClickMeasureDlg(object sender, EventArgs e)
        {
            // The editor is created on first use and then reused. Its existence is what lets
            // OnActivityResult accept REQ_TARGET results.
            if (m_DistanceEdit == null)
            {
                m_DistanceEdit = new DistanceEdit(this);
                m_DistanceEdit.DecDigits = (int)m_Document.LineStore.Precision.DistanceDecimals;
                m_DistanceEdit.DistanceType = m_Document.LineStore.UnitSettings.DistanceUnit;
                m_DistanceEdit.StepIncrease = 0.01d;
            }
            // The editor starts from the height of the current reflector type, matching where
            // OnActivityResult stores the result.
            if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                m_DistanceEdit.Value = m_fCurrentHeightIR;
            }
            else
            {
                m_DistanceEdit.Value = m_fCurrentHeightRL;
            }
            // The editor is handed to the keyboard activity through a static setter before that
            // activity is started.
            BaseDlgKeyboardActivity.SetDlgKeyboard(sTexts[Resource.String.const_Height], m_DistanceEdit);
            Intent intentKeyboard = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(intentKeyboard, TPSReflectorHeight.REQ_TARGET);
        }

        protected void RefreshCurrentHeight()
        {
            // Prism and ReflectorLongRange use the prism height; every other reflector type uses
            // the other height.
            if ((m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) || (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange))
            {
                m_fCurrentHeight = m_fCurrentHeightIR;
            }
            else
            {
                m_fCurrentHeight = m_fCurrentHeightRL;
            }

            // A running task is told about the new height immediately; later tasks receive it when
            // they are created.
            if (m_MonitorTask != null)
            {
                m_MonitorTask.SetCurrentTargetHeight(m_fCurrentHeight);
            }
        }

        private void RefreshPosition(bool bDrawCurrentPoint)
        {
            // Drawing runs on the UI thread and only in assisted mode with a task. The height
            // argument is 0, and twice the distance tolerance is passed, so a tolerance of 0.05
            // gives 0.1.
            RunOnUiThread(() => {
                if ((m_MonitorTask != null) && (m_bAssistedMode == true))
                {
                    m_XCAD.ShowCurrentPositionToTarget(m_currPos.X, m_currPos.Y, 0.0d, m_MonitorTask.TargetPos.X, m_MonitorTask.TargetPos.Y,
                        (double)(m_Document.SurveyConfig.DistanceTolerance * 2.0f), bDrawCurrentPoint);
                }
            });
        }

        /// <summary>
        /// The timer calls this with false and UpdateMeasuredPointData with true. Nothing is drawn
        /// while the map is hidden.
        /// </summary>
        private void UpdateMonitorData(bool bDrawCurrentPoint)
        {
            if (m_XCAD.Visibility == ViewStates.Visible)
            {
                // In continuous EDM, while measuring in assisted mode, the position display
                // replaces the direction line for this update.
                if ((m_TPSInstrument.GetEDMMode() == TPSEDMMode.Continuous) && m_TPSInstrument.IsMeasuring && m_bAssistedMode)
                {
                    RefreshPosition(true);
                    return;
                }
                if (m_bShowDirection)
                {
                    if (HasAnglesChanged())
                    {
                        RunOnUiThread(DrawDirectionTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when both angles keep the same validity as the last drawn values and
        /// each differs by at most one arcsecond. For example, an HA change of 3e-6 rad is within
        /// 4.85e-6 rad, so VA decides. Any change of validity or a larger difference returns true.
        /// </summary>
        private bool HasAnglesChanged()
        {
            if (m_dwCurrentHA.IsValue == m_TPSInstrument.CurrentHA.IsValue)
            {
                if (Math.Abs(m_dwCurrentHA.Value - m_TPSInstrument.CurrentHA.Value) <= SEC2RAD)
                {
                    if (m_dwCurrentVA.IsValue == m_TPSInstrument.CurrentVA.IsValue)
                    {
                        return Math.Abs(m_dwCurrentVA.Value - m_TPSInstrument.CurrentVA.Value) > SEC2RAD;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reached through m_UpdateDrawing when the instrument has no valid HA.
        /// </summary>
        private void HideDirectionLine()
        {
            m_XCAD.HideDirectionLine();
        }

        /// <summary>
        /// CADOptions is a bit mask: 0x01 single color, 0x02 linetypes, 0x04 names, 0x08 codes,
        /// 0x10 elevations, 0x20 symbols, 0x40 descriptions, 0x80 double line width, 0x100
        /// high-quality drawing. For example, 0x0C shows names and codes with line width 1.
        /// </summary>
        public void SetCADParameters()
        {
            m_XCAD.UseUniqueColor = ((int)m_Document.CadConfig.CADOptions & 0x01) == 0x01;
            if (m_XCAD.UseUniqueColor)
            {
                m_XCAD.UniqueColor = m_Document.CadConfig.MonoColor;
            }
            m_XCAD.UseLinetypes = ((int)m_Document.CadConfig.CADOptions & 0x02) == 0x02;
            m_XCAD.DisplayPointName = ((int)m_Document.CadConfig.CADOptions & 0x04) == 0x04;
            m_XCAD.DisplayPointCode = ((int)m_Document.CadConfig.CADOptions & 0x08) == 0x08;
            m_XCAD.DisplayPointElev = ((int)m_Document.CadConfig.CADOptions & 0x10) == 0x10;
            m_XCAD.DisplayPointSymbol = ((int)m_Document.CadConfig.CADOptions & 0x20) == 0x20;
            m_XCAD.DisplayPointDescription = ((int)m_Document.CadConfig.CADOptions & 0x40) == 0x40;
            if (((int)m_Document.CadConfig.CADOptions & 0x80) == 0x80)
            {
                m_XCAD.LineWidthFactor = 2;
            }
            else
            {
                m_XCAD.LineWidthFactor = 1;
            }
            m_XCAD.HQDrawing = ((int)m_Document.CadConfig.CADOptions & 0x100) == 0x100;
            m_XCAD.ZoomAllRecalcExtView = false;
        }

        private void OnCadClose(object sender, EventArgs e)
        {
            // Closing the map ends the screen only when no monitor session is active.
            if (MainActivity.AppActivity.MonitorTPS.Active == false)
            {
                Finish();
            }
        }

        /// <summary>
        /// After regeneration, the survey drawing is drawn if enabled, then the task's target
        /// point, then the assisted position.
        /// </summary>
        private void OnRegenDrawing(object sender, EventArgs e)
        {
            if (m_Document.SurveyConfig.DisplayDrawing == true)
            {
                m_Document.DrawSurveyDrawing(m_XCAD);
            }

            if (m_MonitorTask != null)
            {
                if (m_MonitorTask.TargetPoint != null)
                {
                    bool bDrawn = m_MonitorTask.TargetPoint.DrawWithLayer(m_Document, m_XCAD, DrawingMode.cdmNormal);
                }
            }

            if (m_bAssistedMode)
            {
                RefreshPosition(false);
            }

            // Clearing the stored angles makes HasAnglesChanged report a change on the next tick,
            // so the direction line is drawn again on the regenerated map.
            m_dwCurrentHA.IsValue = false;
            m_dwCurrentHA.Value = 0.0d;
            m_dwCurrentVA.IsValue = false;
            m_dwCurrentVA.Value = 0.0d;
        }

        private void OnAfterRegenDrawing(object sender, EventArgs e)
        {
            // nPointType is passed by reference to DrawTopoPoint, which may update it.
            short nPointType = (short)TopoPointType.cptSquare;

            // The station marker is drawn only after a TPS setup has been made.
            if (m_Document.TpsConfig.SetupMode != XPAD.Document.TPSSetupMode.None)
            {
                m_XCAD.DrawTopoPoint(m_Document.TpsConfig.StationPos.X, m_Document.TpsConfig.StationPos.Y, m_Document.TpsConfig.StationPos.Z.Value, "", "",
                    m_Document.TpsConfig.StationPos.Z, -1, -1, -1, -1, DrawingMode.cdmNormal, TopoPointType.cptTPSStation, false, ref nPointType, null);
            }
        }

        private void OnClickPanelButton(object sender, EventArgs e)
        {
            m_XCAD.ShowZoomButtons();
        }

        private void OnCountTopoPoints(bool bSelectedSet, out int nNumPoints)
        {
            // For the selected set, only the points in the current view are counted.
            if (bSelectedSet == true)
            {
                m_Document.CountTopoPointsInView(m_XCAD.GetCurrentView(), out nNumPoints);
            }
            else
            {
                m_Document.CountTopoPoints(out nNumPoints);
            }
        }

        private bool OnXCADGetLinetype(short nIndex, ref float[] pForm)
        {
            // Supplies the dash metrics of the line type at nIndex; returns false when that entry
            // is null.
            LayerInfo pLine = m_Document.LineTypes[(int)nIndex];
            if (pLine != null)
            {
                pForm = pLine.Metrics;
                return true;
            }
            return false; 
        }

        //Estos dos metodos son para que el eBubble aparezca a la derecha si/no aparece el boton de Autorescalado
        private void OnAutoZoomVisible()
        {
            // Widens the bubble's right margin to 25 dp while the auto-zoom button is visible.
            RelativeLayout.LayoutParams relative = (RelativeLayout.LayoutParams)m_eBubbleView.LayoutParameters;
            relative.RightMargin = Graphics.DPToPixel(this, 25);
            m_eBubbleView.LayoutParameters = relative;
        }

        private void OnAutoZoomInvisible()
        {
            RelativeLayout.LayoutParams relative = (RelativeLayout.LayoutParams)m_eBubbleView.LayoutParameters;
            // Restores a margin of 5 when the auto-zoom button is hidden.
            relative.RightMargin = 5;
            m_eBubbleView.LayoutParameters = relative;
        }

        private void AskManualAim()
        {
            // Either answer starts the session through OnAcceptReplaceMeasure; Yes turns manual
            // aim on.
            Messages.MessageInformationYesNo(this, AppBar.Title, sTexts[Resource.String.tps_monitor_closecam], sTexts[Resource.String.yes], sTexts[Resource.String.no],
                new Messages.MessageProc(OnAcceptReplaceMeasure), true);
        }

        private void OnAcceptReplaceMeasure(Messages.DialogButton button)
        {
            m_bPanelScreen = button == Messages.DialogButton.Yes;
            StartMeasureSession();
        }

        private void StartMeasureSession()
        {
            // The monitor is first pointed at this activity. If a session is paused, it is
            // continued rather than restarted.
            MainActivity.AppActivity.MonitorTPS.UpdateContext(this);

            if (m_ActiveType == MonitorMode.PAUSE)
            {
                ContinueMeasureSession();
                return;
            }

            // Marks the session active, opens the report log and switches the UI to START. Timer
            // and instrument polling stop while the task runs, and MonitorCompleted restarts them.
            MainActivity.AppActivity.MonitorTPS.Active = true;
            MainActivity.AppActivity.MonitorTPS.Report.OpenReportLogFile();
            SetUIStateOfMeasuring(MonitorMode.START, "", "");
            StopPolling();

            m_MonitorType = MonitorTPSPointTask.MonitorTPSType.MeasuringPoints;
            m_MonitorTask = new MonitorTPSPointTask(false, MonitorTPSPointTask.MonitorTPSType.MeasuringPoints, m_TPSInstrument, m_Document,
                            sTexts[Resource.String.tps_measuring],
                            new XPAD.Monitor.MonitorTPSPointTask.Update(PerformTimerBasedEvent),
                            new XPAD.Monitor.MonitorTPSPointTask.UpdateProgress(UpdateProgressBar),
                            new XPAD.Monitor.MonitorTPSPointTask.CompleteProc(MonitorCompleted));
            m_MonitorTask.ManualAim = m_bPanelScreen; 

            m_MonitorTask.SetCurrentTargetHeight(m_fCurrentHeight);
            // A new session begins at the first point.
            m_MonitorTask.CurrPoint = 0;
            m_MonitorTask.Execute("");
        }

        private void StopMeasureSession()
        {
            // The task is only flagged to abort; its completion still arrives through
            // MonitorCompleted. The UI returns to NONE at once, without waiting for the task.
            m_CalibrateRequest = false;
            m_MonitorType = MonitorTPSPointTask.MonitorTPSType.MeasurePoints;
            if (m_MonitorTask != null)
            {
                m_MonitorTask.Abort = true;
            }
            SetUIStateOfMeasuring(MonitorMode.NONE, "", "");
            MainActivity.AppActivity.MonitorTPS.Active = false;
        }

        /// <summary>
        /// The task type picks the branch. An aborted MeasurePoints task is replaced by a fresh
        /// MeasuringPoints task from point 0. Otherwise, a task that stopped waiting for aim
        /// without being aborted leaves the session paused with its state saved; any other ending
        /// closes the session.
        /// </summary>
        private void MonitorCompleted(MonitorTPSPointTask.MonitorTPSType monitorType, bool bAborted)
        {
            if (monitorType == MonitorTPSPointTask.MonitorTPSType.MeasurePoints)
            {
                if (bAborted == true)
                {
                    m_MonitorType = MonitorTPSPointTask.MonitorTPSType.MeasuringPoints;
                    m_CurrPoint = 0;
                    m_CurrMis = 0;
                    m_MonitorTask = new MonitorTPSPointTask(false, MonitorTPSPointTask.MonitorTPSType.MeasuringPoints, m_TPSInstrument, m_Document,
                                    sTexts[Resource.String.tps_measuring],
                                    new XPAD.Monitor.MonitorTPSPointTask.Update(PerformTimerBasedEvent),
                                    new XPAD.Monitor.MonitorTPSPointTask.UpdateProgress(UpdateProgressBar),
                                    new XPAD.Monitor.MonitorTPSPointTask.CompleteProc(MonitorCompleted));
                    m_MonitorTask.ManualAim = m_bPanelScreen;
                    m_MonitorTask.SetCurrentTargetHeight(m_fCurrentHeight);
                    m_MonitorTask.Execute("");
                }
                else
                {
                    if (m_MonitorTask.WaitAim && !m_MonitorTask.Abort)
                    {
                        m_CurrPoint = m_MonitorTask.CurrPoint;
                        m_CurrMis = m_MonitorTask.CurrMis;
                        m_FaceF1 = m_MonitorTask.FaceF1;
                        m_MeasuredPoint = m_MonitorTask.MeasuredPoint;
                        m_MeasuredHA = m_MonitorTask.MeasuredHA;
                        m_MeasuredVA = m_MonitorTask.MeasuredVA;
                        m_MeasuredSD = m_MonitorTask.MeasuredSD;
                        m_MeasuredHA2 = m_MonitorTask.MeasuredHA2;
                        m_MeasuredVA2 = m_MonitorTask.MeasuredVA2;
                        m_MeasuredSD2 = m_MonitorTask.MeasuredSD2;

                        // The status shows FF_FACE1, or FF_CANCELMEAS when the saved face flag is
                        // false.
                        string strResult = MainActivity.ResultsFormFile.FF_FACE1;

                        if (m_FaceF1 == false)
                        {
                            strResult = MainActivity.ResultsFormFile.FF_CANCELMEAS;
                        }

                        // The pause text joins the session label, point name and measurement
                        // number with the FF separator strings.
                        string strAppend = sTexts[Resource.String.tps_selectIDMeasure] +
                                           MainActivity.ResultsFormFile.FF_PARAM + m_MonitorTask.CurrentPointName +
                                           MainActivity.ResultsFormFile.FF_POINTID + m_MonitorTask.CurrMis.ToString() +
                                           MainActivity.ResultsFormFile.FF_PARAM + strResult;

                        SetUIStateOfMeasuring(MonitorMode.PAUSE, strAppend, sTexts[Resource.String.survey_BaseInstrument_Auto]);
                    }
                    else
                    {
                        MainActivity.AppActivity.MonitorTPS.Active = false;
                        SetUIStateOfMeasuring(MonitorMode.NONE, "", "");
                    }
                    // Polling resumes after both pause and end.
                    StartPolling();
                }
            }
            else
            {
                if (m_MonitorTask.WaitAim && !m_MonitorTask.Abort)
                {
                    m_CurrPoint = m_MonitorTask.CurrPoint;
                    m_CurrMis = m_MonitorTask.CurrMis;
                    m_FaceF1 = m_MonitorTask.FaceF1;
                    m_MeasuredPoint = m_MonitorTask.MeasuredPoint;
                    m_MeasuredHA = m_MonitorTask.MeasuredHA;
                    m_MeasuredVA = m_MonitorTask.MeasuredVA;
                    m_MeasuredSD = m_MonitorTask.MeasuredSD;
                    m_MeasuredHA2 = m_MonitorTask.MeasuredHA2;
                    m_MeasuredVA2 = m_MonitorTask.MeasuredVA2;
                    m_MeasuredSD2 = m_MonitorTask.MeasuredSD2;

                    string strResult = MainActivity.ResultsFormFile.FF_FACE1;

                    if (m_FaceF1 == false)
                    {
                        strResult = MainActivity.ResultsFormFile.FF_CANCELMEAS;
                    }

                    string strAppend = sTexts[Resource.String.tps_selectIDMeasure] +
                                        MainActivity.ResultsFormFile.FF_PARAM + m_MonitorTask.CurrentPointName +
                                        MainActivity.ResultsFormFile.FF_POINTID + m_MonitorTask.CurrMis.ToString() +
                                        MainActivity.ResultsFormFile.FF_PARAM + strResult;

                    SetUIStateOfMeasuring(MonitorMode.PAUSE, strAppend, sTexts[Resource.String.survey_BaseInstrument_Auto]);
                }
                else
                {
                    MainActivity.AppActivity.MonitorTPS.Active = false;
                    SetUIStateOfMeasuring(MonitorMode.NONE, "", "");
                    m_CalibrateRequest = false;
                }
                StartPolling();
            }

            // Assisted mode and the current position are taken from the finished task on every
            // path.
            m_bAssistedMode = m_MonitorTask.IsCurrPos; 
            m_currPos = m_MonitorTask.CurrPos;
        }

        private void ContinueMeasureSession()
        { 
            SetUIStateOfMeasuring(MonitorMode.START, "", "");
            StopPolling();

            // The new task uses the saved type; only the progress message differs between
            // MeasurePoints and other types.
            if (m_MonitorType == MonitorTPSPointTask.MonitorTPSType.MeasurePoints)
            {
                m_MonitorTask = new MonitorTPSPointTask(false, m_MonitorType, m_TPSInstrument, m_Document,
                                        sTexts[Resource.String.tps_measuring],
                                        new XPAD.Monitor.MonitorTPSPointTask.Update(PerformTimerBasedEvent),
                                        new XPAD.Monitor.MonitorTPSPointTask.UpdateProgress(UpdateProgressBar),
                                        new XPAD.Monitor.MonitorTPSPointTask.CompleteProc(MonitorCompleted));
            }
            else
            {
                m_MonitorTask = new MonitorTPSPointTask(false, m_MonitorType, m_TPSInstrument, m_Document,
                                        sTexts[Resource.String.tpsmonitor_Continue],
                                        new XPAD.Monitor.MonitorTPSPointTask.Update(PerformTimerBasedEvent),
                                        new XPAD.Monitor.MonitorTPSPointTask.UpdateProgress(UpdateProgressBar),
                                        new XPAD.Monitor.MonitorTPSPointTask.CompleteProc(MonitorCompleted));
            }
            m_MonitorTask.ManualAim = m_bPanelScreen;

            m_MonitorTask.SetCurrentTargetHeight(m_fCurrentHeight);
            // The task is marked as a continuation and given back every value saved in
            // MonitorCompleted, so it resumes at the same point, measurement and face.
            m_MonitorTask.ContinueSession = true;
            m_MonitorTask.CurrPoint = m_CurrPoint;
            m_MonitorTask.CurrMis = m_CurrMis;
            m_MonitorTask.FaceF1 = m_FaceF1;
            m_MonitorTask.MeasuredHA = m_MeasuredHA;
            m_MonitorTask.MeasuredVA = m_MeasuredVA;
            m_MonitorTask.MeasuredSD = m_MeasuredSD;
            m_MonitorTask.MeasuredHA2 = m_MeasuredHA2;
            m_MonitorTask.MeasuredVA2 = m_MeasuredVA2;
            m_MonitorTask.MeasuredSD2 = m_MeasuredSD2;
            m_MonitorTask.MeasuredPoint = m_MeasuredPoint;
            m_MonitorTask.Execute("");
        }

        private void SetUIStateOfMeasuring(MonitorMode mode, string sText, string sTitle)
        {
            // NONE shows Option and Start and hides Stop. START shows only Stop. PAUSE relabels
            // Start as Continue and shows it with Stop.
            m_ActiveType = mode;
            if (mode == MonitorMode.NONE)
            {
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                BottomBar.SetButtonText(2, sTexts[Resource.String.tpsmonitor_Start]);
                rw_Session.Text = "";
                tv_rw_point.Visibility = ViewStates.Gone;
                tv_elev.Visibility = ViewStates.Gone;
                tv_code.Visibility = ViewStates.Gone;
                toolbar_aux.Visibility = ViewStates.Gone;
                rw_progress.Visibility = ViewStates.Gone;
                toolbar_panel.Visibility = ViewStates.Gone;
                ShowMeasureResult(false, sText, sTitle);
            }
            else if (mode == MonitorMode.START)
            {
                BottomBar.SetButtonVisibility(1, ViewStates.Gone);
                BottomBar.SetButtonVisibility(2, ViewStates.Gone);
                BottomBar.SetButtonVisibility(3, ViewStates.Visible);
                ShowMeasureResult(true, sText, sTitle);
                toolbar_panel.Visibility = ViewStates.Visible;
                tv_rw_point.Visibility = ViewStates.Visible;
                tv_elev.Visibility = ViewStates.Visible;
                tv_code.Visibility = ViewStates.Visible;
                toolbar_aux.Visibility = ViewStates.Visible;
                rw_progress.Visibility = ViewStates.Visible;
            }
            else if (mode == MonitorMode.PAUSE)
            {
                BottomBar.SetButtonVisibility(1, ViewStates.Gone);
                BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Visible);
                BottomBar.SetButtonText(2, sTexts[Resource.String.tpsmonitor_Continue]);
                tv_rw_point.Visibility = ViewStates.Visible;
                tv_elev.Visibility = ViewStates.Visible;
                tv_code.Visibility = ViewStates.Visible;
                toolbar_aux.Visibility = ViewStates.Visible;
                rw_progress.Visibility = ViewStates.Gone;
                ShowMeasureResult(true, sText, sTitle);
            }
            // The panels and target button are enabled only in NONE, and their click handlers
            // check this.
            m_TPSPanel.Enabled = mode == MonitorMode.NONE;
            m_TPSPanelCoords.Enabled = mode == MonitorMode.NONE;
            positiontoMeasure.Enabled = mode == MonitorMode.NONE;
        }

        private void ShowMeasureResult(bool bShow, string sText, string sTitle)
        {
            if (bShow)
            {
                // When shown, the first line of the result area and the status title are replaced
                // by the given texts.
                rw_progress_background.Visibility = ViewStates.Visible;
                toolbar_panel.Visibility = ViewStates.Visible;
                tv_rw_point.Text = sText;
                rw_status.Text = sTitle;
            }
            else
            {
                rw_progress_background.Visibility = ViewStates.Gone;
            }
        }

        private void PerformTimerBasedEvent()
        {
            // The task may call back off the UI thread, so the refresh is moved to the UI thread.
            RunOnUiThread(UpdateMeasuredPointData);
        }

        private void UpdateProgressBar(string sCurrentStation, string sTargetHeight, string sMeasuredPoint, int nCount, int nProgress)
        {
            RunOnUiThread(() => {
                    rw_Session.Text = sTexts[Resource.String.tps_selectIDMeasure] + MainActivity.AppActivity.MonitorTPS.IDSession.ToString(); 
                    tv_rw_point.Text = sCurrentStation;
                    // An empty measured-point text keeps the previous code text.
                    if (sMeasuredPoint != String.Empty)
                    {
                        tv_code.Text = sMeasuredPoint;
                    }
                    tv_elev.Text = sTargetHeight;
                    // The product is computed in double before truncation: 3 of 6 gives 2, and 1
                    // of 3 gives 1.33, which becomes 1.
                    rw_progress.Progress = (int)(4.0d * nCount / nProgress);
            });
        }

        private void StartPolling()
        {
            // The timer and instrument polling are always started and stopped together.
            m_timer.Start();
            m_TPSInstrument.StartPolling();
        }

        private void StopPolling()
        {
            m_timer.Stop();
            m_TPSInstrument.StopPolling();
        }

        private void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The flag is checked both on the timer thread and again on the UI thread, because
            // OnDestroy can run between the two.
            if (m_bOnClose)
            {
                return;
            }
            RunOnUiThread(() => {
                if (m_bOnClose)
                {
                    return;
                }
                m_nPollingFrequency += (int)m_timer.Interval;
                // An UpdateFrequency of 0 or less turns off the panel and map refresh, but the
                // bubble below still updates on every tick.
                if (m_TPSInstrument.TPSProfile.TPSSettings.UpdateFrequency > 0)
                {
                    if (m_nPollingFrequency >= m_TPSInstrument.TPSProfile.TPSSettings.UpdateFrequency)
                    {
                        if (m_bFirstShowMap)
                        {
                            m_bFirstShowMap = false;
                            if (m_XCAD.Visibility == ViewStates.Visible)
                            {
                                RefreshPosition(true);
                            }
                        }
                        m_nPollingFrequency = 0;
                        m_TPSPanel.Update(false);
                        // With a valid HA, the coordinates are refreshed unless the instrument is
                        // measuring, and the map is updated; without one, the direction line is
                        // hidden.
                        if (m_TPSInstrument.CurrentHA.IsValue)
                        {
                            if (!m_TPSInstrument.IsMeasuring)
                            {
                                m_TPSPanelCoords.Update();
                            }
                            m_Update(false);
                        }
                        else
                        {
                            m_UpdateDrawing();
                        }
                        // While a session runs, the bar cycles 0 to 4 as an activity indicator.
                        if ((rw_progress.Visibility == ViewStates.Visible) && (m_ActiveType == MonitorMode.START))
                        {
                            rw_progress.Progress = (rw_progress.Progress + 1) % 5;
                        }
                    }
                }
                if (m_eBubbleView != null)
                {
                    if (m_Document.SurveyConfig.CheckEBubble)
                    {
                        float fRoll, fPitch;
                        bool bResult = m_BubblePos.GetCurrentBubblePosition(out fRoll, out fPitch);
                        m_eBubbleView.Update(bResult, fRoll, fPitch);
                    }
                }
                m_bBlink = m_bBlink == false;
            });
        }

        private void OnTPSSearchingPrism()
        {
            // GPS assistance is turned off before the find-target dialog is shown.
            m_TPSInstrument.UseGPSforFindPrism = false;
            m_TPSInstrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        private void UpdateTargetButton()
        {
            // In landscape, the height goes on the separate height button; in portrait, it is
            // appended to the target text on a new line.
            if (Utils.IsLandscape(this))
            {
                positiontoMeasure.Text = TPSUtilities.GetTargetDesc(m_TPSInstrument.TPSProfile, true);
                measureDlg.Text = Resources.GetString(Resource.String.const_Height) + "\n" + m_Document.LineStore.FormatHeight((double)m_fCurrentHeight);
            }
            else
            {
                positiontoMeasure.Text = TPSUtilities.GetTargetDesc(m_TPSInstrument.TPSProfile, true) + Common.CR + sTexts[Resource.String.const_Height] + " " + m_Document.LineStore.FormatHeight((double)m_fCurrentHeight);
            }

            // tps360gpr means no icon was chosen: it is the default and also the Prism with no
            // prism type case. In that case the button keeps its current drawables.
            int u = Resource.Drawable.tps360gpr;
            if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                if (m_TPSInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.None)
                {
                    u = Resource.Drawable.tps360gpr;
                }
                else if (m_TPSInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RoundPrism)
                {
                    u = Resource.Drawable.tps360s;
                }
                else if ((m_TPSInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniwithCap) ||
                    (m_TPSInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniwithoutCap))
                {
                    u = Resource.Drawable.tps360m;
                }
                else if (m_TPSInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniZero)
                {
                    u = Resource.Drawable.tps360mz;
                }
                else
                {
                    u = Resource.Drawable.tpsrprism;
                }
            }
            else if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tape)
            {
                u = Resource.Drawable.tpsbtarget;
            }
            else if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tracking)
            {
                u = Resource.Drawable.tpsbprism;
            }
            else if (m_TPSInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                u = Resource.Drawable.tpsbsight;
            }
            if (u != Resource.Drawable.tps360gpr)
            {
                if (Utils.IsLandscape(this))
                {
                    positiontoMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.left, u, Resource.Drawable.right, Resource.Drawable.right);
                }
                else
                {
                    positiontoMeasure.SetCompoundDrawablesWithIntrinsicBounds(u, Resource.Drawable.down, Resource.Drawable.up, Resource.Drawable.up);
                }
            }
        }

        private void DrawDirectionTarget()
        {
            // The direction line is drawn between BeginDrawSelected and EndDrawSelected, and
            // EndDrawSelected runs only if BeginDrawSelected returned true.
            bool bRefresh = m_XCAD.BeginDrawSelected();
            m_dwCurrentHA = m_TPSInstrument.CurrentHA;
            m_dwCurrentVA = m_TPSInstrument.CurrentVA;
            // The station's correction angle is added to the instrument HA before the line is
            // drawn from the station position.
            double dwCurrentHA = m_TPSInstrument.CurrentHA.Value + m_Document.TpsConfig.CorrectionAngle;
            bool bResult = m_XCAD.DrawDirectionLine(m_Document.TpsConfig.StationPos.X, m_Document.TpsConfig.StationPos.Y, dwCurrentHA, 1.0d);
            if (bRefresh)
            {
                m_XCAD.EndDrawSelected();
            }
        }

        private void UpdateMeasuredPointData()
        {
            // Skipped once OnDestroy has begun; m_Update is null-checked because OnDestroy clears
            // it.
            if (m_bOnClose == false)
            {
                if (m_MonitorTask != null)
                {
                    m_bAssistedMode = m_MonitorTask.IsCurrPos;
                }
                m_TPSPanelCoords.Update();
                if (m_Update != null)
                {
                    m_Update(true);
                }
            }
        }

        private delegate void NoValueHandler();
        private delegate void DrawCurrentPointHandler(bool bDrawCurrentPoint);
    }
}
