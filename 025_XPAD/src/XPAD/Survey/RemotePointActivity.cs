/*
 * Runs the remote point survey screen, which works with either a GPS receiver or a total station
 * (TPS) and a remote camera reached over Wi‑Fi. OnCreate builds the camera device manager, the
 * survey view and the pager. OnResume and OnPause attach and detach the same instrument, polling
 * and live view handlers, so repeated pause and resume cycles do not stack subscriptions.
 * OnDestroy stops any running measurement, updates the instrument profile and disposes the camera,
 * timer and edit objects. OnActivityResult routes each returned screen by request code, either to
 * refresh heights, EDM mode and page state, or to read angles and distances that start a
 * measurement, save a point or check a backsight.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net.Wifi;
using Android.Support.V4.View;

using SolriTra;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using XPAD.GPS;
using XPAD.Instruments;
using XPAD.TPS;

using Surveying;

using System.Threading;
using static MIRITIA.Components.UI.ToolBar;
using Android.Graphics;

namespace XPAD.Survey
{
    [Activity(Label = "RemotePoint")]
    public partial class RemotePointActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {
        #region Constants

        public const String PARAM_TPS_PrismHAntenna = "_PrismHAntenna";
        public const String PARAM_TPS_OtherHAntenna = "_OtherHAntenna";

        /// <summary>
        /// The step values run in order from idle through the three pages, measure, save and finish
        /// (0 to 6), and cancel sits after them at 7.
        /// </summary>
        private const short ModeNone = 0;
        private const short ModeSingle = 1;
        private const int StepIdle = 0;
        private const int StepPage1 = 1;
        private const int StepPage2 = 2;
        private const int StepPage3 = 3;
        private const int StepMeasure = 4;
        private const int StepSave = 5;
        private const int StepFinish = 6;
        private const int TargetNone = 0;
        private const int TargetPrism = 1;
        private const int TargetReflectorless = 2;
        private const int TargetCamera = 3;
        private const int StepCancel = 7;

        #endregion

        # region Atributos

        private string[] antennaParamKeys;
        /// <summary>
        /// These request codes are compared in turn in OnActivityResult, and most matching branches
        /// return, so two equal codes would make the earlier branch take the result.
        /// </summary>
        private short antennaRequestCode;
        private short pointSelectRequestCode;
        internal short gpsSetupRequestCode;
        internal short SetupRequestCode;
        internal short pointRequestCode;
        internal short CameraWizardRequestCode;
        /// <summary>
        /// Supplies the TPS station settings, the line store and the database used when a returned
        /// screen is handled.
        /// </summary>
        internal CommandLineInvoker AppHost;
        // The pieces of this class read the job document as AppState.
        private Surveying.CommandLineInvoker AppState => AppHost;
        internal PageRequest State;
        internal MeasureCallback measureState;
        internal RemotePoint_Page1Fragment FirstPage;
        internal RemotePoint_Page2Fragment PointPage;

        private LinearLayout headerLayout;
        private LinearLayout footerLayout;
        private ProgressBar progressBar;
        private TextView SummaryText;

        /// <summary>
        /// The lifecycle methods test the GPS receiver first and reach the TPS only through an else
        /// branch, so if both were set, only the GPS handlers would be attached or removed.
        /// </summary>
        internal GPSReceiver gpsReceiver;
        internal TPSInstrument tpsInstrument;

        /// <summary>
        /// OnDestroy detaches OnTimerElapsed, then stops and disposes this timer, but only when it
        /// is not null.
        /// </summary>
        private System.Timers.Timer pollTimer;
        internal LinearLayout instrumentPanel;
        internal GPSPanel GpsPanel;
        internal TPSPanel Panel;
        internal bool PrismEnabled;
        private GPSSurveyMode surveyMode;
        private bool isMeasuring;
        private int gpsEpochCount;
        private int savedProgress;
        private Button measureButton;
        private DistanceEdit heightEdit;
        private bool isHeightChanged;
        private int heightPrecision;
        private GPSPosition lastGpsPosition;
        private CoordinateConverter2 measureOptions;
        internal TPSMeasureMode MeasureMode;

        private Separator separator;
        private Button distanceView;

        private bool isAutoReadEnabled;
        /// <summary>
        /// Each Target/Backsight/Measured triple holds horizontal angle, vertical angle and
        /// distance; in the backsight mode the measured and backsight values go in and the target
        /// values come out.
        /// </summary>
        private double TargetHorizontal;
        private double BacksightHorizontal;
        private double MeasuredHorizontal;
        private double TargetVertical;
        private double BacksightVertical;
        private double MeasuredVertical;
        /// <summary>
        /// Each distance keeps a Value together with an IsValue flag, and the result handling
        /// always sets the two together.
        /// </summary>
        private XDouble TargetDistance;
        private XDouble BacksightDistance;
        private XDouble MeasuredDistance;
        private double OffsetHorizontal;
        private double OffsetVertical;
        private double OffsetAlong;
        private double OffsetAcross;
        private double OffsetZ;
        private XYZPoint SurveyPointA;
        private XYZPoint SurveyPointB;
        private XYZPoint SurveyPointC;
        /// <summary>
        /// Set only in OnDestroy, from a resource value.
        /// </summary>
        private bool keepAliveOnDestroy;
        /// <summary>
        /// Reassigned on every resume from a resource value, so it does not carry state across a
        /// pause.
        /// </summary>
        private bool hasInitialized;

        internal string PhotoFolder;
        /// <summary>
        /// Starts as an empty list, so code that reads it never sees null.
        /// </summary>
        internal List<PicPoint> picPoints = new List<PicPoint>();

        private LinearLayout toolbarLayout;
        private Button cameraInfoLabel;

        private Android.Net.Wifi.WifiManager wifiManager;
        /// <summary>
        /// OnDestroy releases this lock only when it is not null.
        /// </summary>
        private Android.Net.Wifi.WifiManager.WifiLock wifiLock;
        private bool isWifiLocked;
        SolriTra.SonyCameraHelper cameraHelper;
        internal SolriTra.CameraDeviceManager cameraManager;
        private bool isCameraConnected;
        private CameraDeviceStatus cameraStatus;
        private AlignmentQuality AlignmentResult;
        private string lastBaseName;
        private GPSPosition initialGpsPosition;
        private uint epochIndex;
        private float cachedBaseHeight;

        internal string[] Labels;
        #endregion

        # region Receivers

        #region OnCreate

        /// <summary>
        /// OnDestroy unsubscribes and disposes cameraManager without a null check, so it relies on
        /// the object created here.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Se establece el contenido
            this.SetContentView(ResourceIds.GetInt(53156));

            base.LockOrientation();

            // Crear el objeto que permite gestionar los dispositivos de cámara remota
            cameraManager = new SolriTra.CameraDeviceManager();
            // The same handler is removed in OnDestroy before the manager is disposed.
            cameraManager.OnConnected += OnCameraReady;

            InitializeSurveyView();
            SetupPager();
        }

        /// <summary>
        /// Evento on destroy de la actividad
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Read after base.OnDestroy, from a resource value.
            keepAliveOnDestroy = ResourceIds.GetInt(53160) != 0;

            // Eliminar objetos de cámara remota
            cameraManager.OnConnected -= OnCameraReady;
            // Disposed only after OnCameraReady is removed, so a late connection event cannot
            // reach the handler during teardown.
            cameraManager.Dispose();
            if (wifiLock != null)
                wifiLock.Release();

            // Destroy the poll timer
            if (pollTimer != null)
            {
                pollTimer.Elapsed -= OnTimerElapsed;
                pollTimer.Stop();
                pollTimer.Dispose();
            }

            // A GPS measurement still running is stopped before its progress and completion
            // handlers are removed, and the profile is updated last.
            if (gpsReceiver != null)
            {
                if (gpsReceiver.GPSData.Measuring)
                    gpsReceiver.GPSData.StopMeasure();

                gpsReceiver.GPSData.OnMeasuredEpoch -= SetMeasureProgress;
                gpsReceiver.GPSData.OnMeasureCompleted -= RefreshOnUiThread;
                gpsReceiver.GPSProfile.UpdateProfile();
            }
            else if (tpsInstrument != null)
            {
                // A TPS measurement is handled the same way: it is stopped first, then its
                // handlers are removed and its profile is updated.
                if (tpsInstrument.IsMeasuring)
                    tpsInstrument.StopMeasure();


                // The cast is guarded by the manual instrument ID, so only an instrument with that
                // ID has OnTPSReadMeasure unhooked.
                if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
                    ((TPS_Manual)tpsInstrument).OnTPSReadMeasure -= StartManualMeasure;

                tpsInstrument.OnTPSSearchingPrism -= ShowFindTargetDialog;
                tpsInstrument.TPSProfile.UpdateProfile();
            }

            if (heightEdit != null) heightEdit.Dispose();
            if (FirstPage != null) FirstPage.Dispose();
            if (PointPage != null) PointPage.Dispose();
        }

        #endregion

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // The Wi‑Fi check runs once the window is attached, and its flag comes from a resource
            // value.
            EnsureWifiConnected(ResourceIds.GetInt(53164) != 0);
        }

        /// <summary>
        /// Each handler added here is removed in OnPause, so the two methods must stay in step when
        /// a handler is added.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Se recuperan los eventos
            if (gpsReceiver != null)
            {
                gpsReceiver.GPSData.OnMeasuredEpoch += SetMeasureProgress;
                gpsReceiver.GPSData.OnMeasureCompleted += RefreshOnUiThread;
            }
            else if (tpsInstrument != null)
            {
                if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
                    ((TPS_Manual)tpsInstrument).OnTPSReadMeasure += StartManualMeasure;

                tpsInstrument.OnTPSSearchingPrism += ShowFindTargetDialog;
                // Passive TPS data is subscribed only here, so it stops arriving after OnPause.
                tpsInstrument.OnTPSPassiveMeasureData += PostResultsToUi;
            }

            // Polling starts after the handlers are attached, so the first results have somewhere
            // to go.
            StartInstrumentPolling();

            // Live view events restart on every resume, since OnPause stops them.
            StartLiveViewEvents();

            hasInitialized = (ResourceIds.GetInt(53168) != 0);
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Se eliminan los eventos
            if (gpsReceiver != null)
            {
                gpsReceiver.GPSData.OnMeasuredEpoch -= SetMeasureProgress;
                gpsReceiver.GPSData.OnMeasureCompleted -= RefreshOnUiThread;
            }
            else if (tpsInstrument != null)
            {
                if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
                    ((TPS_Manual)tpsInstrument).OnTPSReadMeasure -= StartManualMeasure;

                tpsInstrument.OnTPSSearchingPrism -= ShowFindTargetDialog;
                tpsInstrument.OnTPSPassiveMeasureData -= PostResultsToUi;
            }

            // Polling stops after the handlers are removed, with a flag from a resource value.
            StopGpsPolling(ResourceIds.GetInt(53172) != 0);

            StopLiveViewEvents();
        }

        #region OnActivityResult

        /// <summary>
        /// Only the first branch whose request code matches does any work. The antenna branch
        /// returns only on acceptance, so a result that is not accepted falls through to the checks
        /// that follow.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == antennaRequestCode)
            {
                // ... y se ha aceptado
                if ((int)resultCode == ResourceIds.GetInt(53176))
                {
                    // Se aplica sobre el TPS
                    if (tpsInstrument != null)
                    {
                        // The edit's double value is narrowed to float for the TPS target height,
                        // and the SmartPole is then told about it.
                        tpsInstrument.TPSProfile.TargetHeight = (float)((DoubleEdit)heightEdit).Value;

                        //Informar al SmartPole de la TargetHeight del TPS embebido
                        MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
                    }

                    // Runs for both GPS and TPS after the antenna screen is accepted.
                    UpdateAntennaHeight();
                    return;
                }
            }

            if (requestCode == gpsSetupRequestCode)
            {
                // ... y se ha aceptado
                if ((int)resultCode == ResourceIds.GetInt(53180))
                {
                    // The station name and instrument height are shown only when setup is
                    // accepted, but the antenna height and EDM mode below are refreshed for any
                    // result.
                    Panel.SetTPSSetupInfo(AppHost.TpsConfig.StationName, AppHost.TpsConfig.InstrumHeight);
                }

                UpdateAntennaHeight();
                ApplyEdmMode();
                return;
            }

            if (requestCode == pointRequestCode)
            {
                UpdateAntennaHeight();
                return;
            }

            if (requestCode == SetupRequestCode)
            {
                // Height and EDM mode are refreshed whatever result code the setup screen returns.
                RefreshTpsHeight();
                ApplyEdmMode();
                return;
            }

            if (requestCode == pointSelectRequestCode)
            {
                // After point selection, the page state always moves to the same fixed request,
                // whatever the result code.
                ChangeState((PageRequest)ResourceIds.GetInt(53184));
                return;
            }

            if (requestCode == CameraWizardRequestCode)
            {
                // ... y se ha aceptado
                if ((int)resultCode == ResourceIds.GetInt(53188))
                {
                    // If the extra is missing, both values fall back to resource defaults.
                    int stillSize = data.GetIntExtra(StringTable.GetString2(5122), ResourceIds.GetInt(53192));
                    bool WizardWasInUse = data.GetBooleanExtra(StringTable.GetString2(5143),
                                                               ResourceIds.GetInt(53196) != 0);
                    // The wizard flag is set before the settings are written, so the job file
                    // keeps the new value.
                    AppHost.LineStore.PicPoints.CameraWizard = WizardWasInUse;
                    AppHost.LineStore.WriteTo(AppHost.Database);

                    // The new still size is applied to the camera only after the job settings are
                    // written.
                    bool ok = cameraManager.CameraDevice.SetStillSize(stillSize);

                    RefreshUiOnThread();
                    // The first page's layout update is scheduled after the UI refresh.
                    FirstPage.ScheduleLayoutUpdate();
                    return;
                }
            }
            else if (requestCode == ResourceIds.GetInt(53200))
            {
                if ((int)resultCode == ResourceIds.GetInt(53204))
                {
                    if (isAutoReadEnabled)
                    {
                        // Each value is replaced only when its boolean extra is true, so a missing
                        // angle keeps the previous target angle. For example, if only the vertical
                        // flag is set, TargetHorizontal and TargetDistance stay as they were.
                        if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(53208) != 0))
                            TargetHorizontal = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(53212));

                        if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(53220) != 0))
                            TargetVertical = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(53224));

                        if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(53232) != 0))
                        {
                            TargetDistance.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(53236));
                            TargetDistance.IsValue = ResourceIds.GetInt(53244) != 0;
                        }

                        // With auto-read on, measuring starts at once and the mode checks below
                        // are skipped.
                        StartMeasure(ResourceIds.GetInt(53248) != 0);
                        return;
                    }

                    // The mode is compared as an int against resource values. This mode takes only
                    // the horizontal offset and then saves the point.
                    if ((int)MeasureMode == ResourceIds.GetInt(53252))
                    {
                        if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(53256) != 0))
                            OffsetHorizontal = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(53260));

                        SavePoint(ResourceIds.GetInt(53268) != 0);
                        return;
                    }

                    // This mode takes only the vertical offset before saving, so the horizontal
                    // offset keeps its earlier value.
                    if ((int)MeasureMode == ResourceIds.GetInt(53272))
                    {
                        if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(53276) != 0))
                            OffsetVertical = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(53280));

                        SavePoint(ResourceIds.GetInt(53288) != 0);
                        return;
                    }

                    if ((int)MeasureMode == ResourceIds.GetInt(53292))
                    {
                        // Here all three readings are read with no flag check, so a missing extra
                        // gives the resource default rather than the previous value.
                        MeasuredHorizontal = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(53296));
                        MeasuredVertical = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(53304));
                        MeasuredDistance.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(53312));
                        MeasuredDistance.IsValue = ResourceIds.GetInt(53320) != 0;

                        // The out arguments overwrite TargetHorizontal, TargetVertical and
                        // TargetDistance.Value even when the check returns false, so a failed
                        // check still replaces the earlier targets.
                        if (ValidateSurveyErrors(BacksightHorizontal, BacksightVertical, BacksightDistance.Value, MeasuredHorizontal, MeasuredVertical, MeasuredDistance.Value, out TargetHorizontal, out TargetVertical, out TargetDistance.Value))
                        {
                            SavePoint(ResourceIds.GetInt(53324) != 0);
                            return;
                        }

                        // A failed backsight check ends the measurement without saving.
                        EndMeasure();
                        return;
                    }
                }
                else
                {
                    // The callback passed on comes from casting a resource integer.
                    PostToUiThread((MeasureCallback)ResourceIds.GetInt(53328));
                }
            }
        }
        #endregion

        #endregion
    }
}
