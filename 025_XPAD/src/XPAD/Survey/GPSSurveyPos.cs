/*
 * Runs one GPS point measurement screen. It reads its settings from the intent extras, shows live
 * receiver status, coordinates and an electronic bubble that a timer refreshes, and on a measure
 * request averages a set number of epochs. When the receiver reports completion, it builds a
 * topographic point and, if saving was requested, stores it with a fieldbook record and base data
 * before finishing with a result. The gps and gui objects are taken from MainActivity.AppActivity
 * and shared with the rest of the app. OnResume subscribes to events and starts polling, and
 * OnPause reverses both. The tilted pole calibration disconnects and reconnects the receiver and
 * replaces gps.
 */
using System;
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Hardware;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Android.Graphics.Drawables;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using MIRITIA.XDoButton;

using XPAD.GPS;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    [Activity(Label = "GPSSurveyPos")]
    public class GPSSurveyPos : BaseActivity
        , ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Intent extra keys. OnCreate reads them, and the result intent writes some of them back:
        /// PARAM_CALIBRATE always carries bCompassOn, while PARAM_POINTNAME, PARAM_CODE and
        /// PARAM_HANTENNA are returned only in return-parameters mode.
        /// </summary>
        public const String PARAM_POINTNAME = "_pointname";
        public const String PARAM_CALIBRATE = "_calib";
        public const String PARAM_SAVEPOINT = "_savepoint";
        public const String PARAM_INFOTITLE = "_infoTitle";
        public const String PARAM_SAVEPROFILE = "_saveprofile";
        public const String PARAM_POLETYPE = "_poletype";
        public const String PARAM_HANTENNA = "_hant";
        public const String PARAM_CODE = "_code";
        public const String PARAM_IS_RETURN_PARAMETERS_MODE = "_isreturnparameter";

        /// <summary>
        /// Indexes into the strings array that LanguageManager.LoadStrings returns for this screen;
        /// each constant selects one caption or message text.
        /// </summary>
        private static class StringsId
        {
            public const int SCREEN = 0;
            public const int LEVELING_TITLE = 0;
            public const int SETPOS_CANCEL = 1;
            public const int GPS_BOTTOMBAR_ACTION_ONE = 2;
            public const int POINTNAME_CAPTION = 3;
            public const int PANEL_CODE_CAPTION = 4;
            public const int POLE_HEIGHT_CAPTION = 5;
            public const int TEMPO_CAPTION = 6;
            public const int MEASUREG_ALERT_NOT_PRECISION = 7;
            public const int MEASUREG_ALERT_QUESTION_SAVE = 8;
            public const int ALERT_GEODETICRTCM31_REF = 9;
            public const int ALERT_GEODETICRTCM31_REF2 = 10;
            public const int ALERT_POINTNAMEINVALID = 11;
            public const int COINCIDENTPOINTNAME = 12;
            public const int ALERT_POINTNAMEINUSE = 13;
            public const int ALERT_POINTNAMEINUSE2 = 14;
        }

        /// <summary>
        /// Action ids that DoXDoAction compares with the ids a hardware XDo button assigns to its
        /// click, double click and hold gestures.
        /// </summary>
        private const int XDO_ACTION_MEASURE = 1;
        private const int XDO_ACTION_MEASURE_SAVE = 2;
        private const int XDO_ACTION_GPS_STATUS = 3;

        ImageButton btnElevation;
		GPSPanelCoords gpsPanelCoords;
		GPSPanel gpsPanel;
		eBubbleView ebubbleView;
		PanelTextInput inputPointName;
        PanelCodesInput inputCodePoint;
        PanelHAntennaGpsInput inputPoleHeight;
		ProgressBar controlQualityBar;
		Separator progressSeparator;
		LinearLayout headerInfo;
		PanelLabelInput inputLabelInto;
		PanelUpDownIntegerInput inputSecsOnPoint;

        /// <summary>
        /// Fires at half the receiver's update frequency value; pollingOn flips on each tick, so
        /// the GPS panels refresh only on every second tick.
        /// </summary>
        System.Timers.Timer timerPolling;
        Boolean pollingOn;

        /// <summary>
        /// Sensors for the device-side bubble; bSensorsRegistered records whether OnResume actually
        /// registered listeners, so that OnPause can unregister them.
        /// </summary>
        private SensorManager mSensorManager;
        private Sensor mAccelerometer;
        private Sensor mMagnetometer;
        private Boolean bSensorsRegistered;

        /// <summary>
        /// Request codes passed to StartActivityForResult and matched in OnActivityResult.
        /// </summary>
        private const int ACTIVITY_BUBBLE_CALIBRATE = 2;
        private const int ACTIVITY_CALIBRATE = 3;
        // The tilted pole's calibration screens that EBubbleClick opens.
        private const int REQUEST_BUBBLE_CALIBRATE_TILTED_POLE = 4;
        private const int REQUEST_BUBBLE_CALIBRATE_TILTED_POLE_EXECUTE = 5;

        /// <summary>
        /// True until the end of the first OnResume; pollingStart reads it to choose the app's
        /// first-polling route over a standard polling request.
        /// </summary>
        private Boolean initializeMeasure;
        /// <summary>
        /// From PARAM_SAVEPOINT; it decides whether the name and code inputs are shown, whether
        /// bUsePrecision checks the point name, and whether measureSaveHandle writes to the
        /// database.
        /// </summary>
        private Boolean savePointRead;
        private String pointReadName;
        /// <summary>
        /// Number of epochs a measurement must reach; it is also the progress bar maximum, derived
        /// from seconds on point in OnCreate.
        /// </summary>
        private int maxEpochs;
        private String infoTitle;
        /// <summary>
        /// Starts from PARAM_CALIBRATE and becomes true once a bubble calibration is launched here;
        /// it is returned in the result so the caller can pass it back next time.
        /// </summary>
        private Boolean bCompassOn;
        private Boolean saveProfile;
        private Boolean returnParametersMode;
        private GPSReceiver gps;
        private Surveying.CommandLineInvoker gui;
        /// <summary>
        /// Built by measureSaveHandle and then placed in the survey's temporary point list by
        /// MeasureCompleted.
        /// </summary>
        private TTopoPoint cTopoPointPoint;
        private EBubbleClick clickBubble;
        internal String[] strings;
        /// <summary>
        /// Shared request code for both bubble calibration screens, so OnActivityResult tests it
        /// first and tells the two apart only by measureAfterCalibrate.
        /// </summary>
        private int requestBubbleCalibrate = ACTIVITY_BUBBLE_CALIBRATE;
        /// <summary>
        /// True only when calibration was started by a measure press, so that returning from
        /// calibration repeats that press; the bubble-click path sets it false.
        /// </summary>
        private Boolean measureAfterCalibrate;

        public GPSSurveyPos()
            : base(AppBarOptions.None) { }


        /// <summary>
        /// The order matters: extras are read first, then the bars are built, then the shared gps
        /// and gui are fetched and quality control is set. maxEpochs and the views depend on those
        /// values, and the timer is created here but only started in OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.GPSSurveyPos);

            strings = LanguageManager.LoadStrings(StringsId.SCREEN);

            initializeMeasure = true;
            // Missing string extras are replaced by empty strings, so the later Length checks on
            // pointReadName and infoTitle never see null.
            bCompassOn = Intent.GetBooleanExtra(PARAM_CALIBRATE, false);
            pointReadName = Intent.GetStringExtra(PARAM_POINTNAME);
            if (pointReadName == null)
            {
                pointReadName = "";
            }
            savePointRead = Intent.GetBooleanExtra(PARAM_SAVEPOINT, false);
            infoTitle = Intent.GetStringExtra(PARAM_INFOTITLE);
            if (infoTitle == null)
            {
                infoTitle = "";
            }
            // Defaults to true, so OnDestroy updates the GPS profile unless the caller passes
            // false.
            saveProfile = Intent.GetBooleanExtra(PARAM_SAVEPROFILE, true);

            String code = Intent.GetStringExtra(PARAM_CODE);
            returnParametersMode = Intent.GetBooleanExtra(PARAM_IS_RETURN_PARAMETERS_MODE, false);

            // Toolbar
            AppBar.Title = strings[StringsId.LEVELING_TITLE];

            // Notify button whose image OnBatteryPolling updates from the receiver's battery
            // level; a click opens the battery screen.
            btnElevation = AppBar.AddNotifyButton(Resource.Drawable.BatteryicoIdentifier, Resource.Drawable.BatterybgIdentifier, ToolBar.SeparatorType.Before, 25);
			btnElevation.Click += OnBatteryButtonClick;

			// Two spacers come first, then cancel with id 0 and record with id 1; OnBarItemClicked
			// dispatches on these ids.
			BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButtonWithImage(0, strings[StringsId.SETPOS_CANCEL], ViewStates.Visible, Resource.Drawable.cancel);
            BottomBar.AddButtonWithImage(1, strings[StringsId.GPS_BOTTOMBAR_ACTION_ONE],
								ViewStates.Visible, Resource.Drawable.data_record);

            BottomBar.RegisterBarListener(this);

            gui = MainActivity.AppActivity.Document;
            gps = MainActivity.AppActivity.Gps;

            // Setting the GPS
            gps.GPSData.SetControlQuality(gui.SurveyConfig.CheckRMS, gui.SurveyConfig.HRMSMax, gui.SurveyConfig.VRMSMax,
                                         gui.SurveyConfig.CheckDOP, gui.SurveyConfig.DOPMax,
                                         gui.SurveyConfig.CheckSatellites, gui.SurveyConfig.SatellitesMin,
                                         gui.SurveyConfig.CheckEBubble, gui.SurveyConfig.SensorsMode, 
                                         gui.SurveyConfig.EBubbleMaxErr, gui.SurveyConfig.CheckFixedPosition);

            // The working antenna height starts from the profile's antenna setting and is shown in
            // the pole height input below.
            gps.GPSData.AntennaHeight = (double)gps.GPSProfile.AntennaSettings.Height;
            // The bubble needs the screen rotation to interpret tilt; OnConfigurationChanged
            // refreshes it when the device turns.
            gps.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);

            gps.UseCompass = gui.SurveyConfig.CheckEBubblePlusCompass;

            // Return-parameters mode uses the master point seconds and other calls use the normal
            // seconds, but file logging overrides both with the post-processing seconds.
            int secs;
            if (returnParametersMode) 
                secs = MainActivity.AppActivity.Document.SurveyConfig.SecsOnPointMasterPoint;
            else
                secs = MainActivity.AppActivity.Document.SurveyConfig.SecsOnPoint;
            if (gps.IsFileLogging)
                secs = MainActivity.AppActivity.Document.SurveyConfig.SecsOnPointPP;

            // Converts the chosen seconds into an epoch count for the receiver's update frequency;
            // this count limits StartMeasure and sizes the progress bar.
            maxEpochs = gui.SurveyConfig.SecsToEpochs(gps.GPSProfile.GPSSettings.UpdateFrequency, secs);

		    // Constructing the screen
            gpsPanel = FindViewById<GPSPanel>(Resource.Id.GpsPanel);
            gpsPanel.SetGPSData(gps.GPSData);
			gpsPanel.Click += OnGpsPanelClick;

            gpsPanelCoords = FindViewById<GPSPanelCoords>(Resource.Id.GpsPanelCoords);
            gpsPanelCoords.SetGPSData(gps.GPSData);
            gpsPanelCoords.ShowLatLong = gui.SurveyConfig.ShowGPSLatLong;

            ebubbleView = FindViewById<eBubbleView>(Resource.Id.Ebubble);
            // The bubble is square: its side starts as the shorter screen dimension, then becomes
            // the smaller of 300 dp in pixels and half that dimension. For a 1080 by 1920 screen
            // where 300 dp is 900 pixels, the side becomes min(900, 540) = 540.
            int width = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            width = Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 300), width / 2);
            Android.Widget.RelativeLayout.LayoutParams parameters = new Android.Widget.RelativeLayout.LayoutParams(width, width);
            parameters.AddRule(LayoutRules.CenterHorizontal, 1);
            // Landscape pins the bubble to the left edge; portrait adds a Below rule instead.
            if (MIRITIA.Core.Utils.IsLandscape(this))
                parameters.AddRule(LayoutRules.AlignParentLeft, 1);
            else
                parameters.AddRule(LayoutRules.Below);
            ebubbleView.LayoutParameters = parameters;
            ebubbleView.Tolerance = gui.SurveyConfig.EBubbleMaxErr;
            ebubbleView.DisplayNorth = gui.SurveyConfig.CheckEBubblePlusCompass;
            // Visibility comes from the survey configuration, given whether the receiver has a
            // tilt sensor on board.
            ebubbleView.Visibility = gui.SurveyConfig.GetEBubbleVisibility(gps.TiltOnBoard);
            ebubbleView.Click += OnBubbleClick;

            // Compass Started
            mSensorManager = (SensorManager)GetSystemService(Context.SensorService);
            // The default sensors are only looked up here; listeners are registered in OnResume
            // and only in device-sensor bubble mode.
            mAccelerometer = mSensorManager.GetDefaultSensor(SensorType.Accelerometer);
            mMagnetometer = mSensorManager.GetDefaultSensor(SensorType.MagneticField);

			inputPointName = FindViewById<PanelTextInput>(Resource.Id.inputPointName);
			inputPointName.Caption = strings[StringsId.POINTNAME_CAPTION];
            inputPointName.EditComponent.SetUpperCaseEdit();
            // A name passed by the caller wins; otherwise the smart pole manager's current name is
            // shown. Both inputs are hidden when no point will be saved.
            if (pointReadName.Length > 0)
            {
                inputPointName.EditComponent.Text = pointReadName;
            }
            else
            {
                inputPointName.EditComponent.Text = MainActivity.AppActivity.SmartPoleManager.PointName;
            }
            if (savePointRead == false)
            {
                inputPointName.Visibility = ViewStates.Gone;
            }

            inputCodePoint = FindViewById<PanelCodesInput>(Resource.Id.inputCodePoint);
            inputCodePoint.Caption = strings[StringsId.PANEL_CODE_CAPTION];
            // A code is prefilled only if the caller passed a non-blank one.
            if (!String.IsNullOrWhiteSpace(code))
            {
                inputCodePoint.EditComponent.Text = code;
            }

            if (savePointRead == false)
            {
                inputCodePoint.Visibility = ViewStates.Gone;
            }

            inputPoleHeight = FindViewById<PanelHAntennaGpsInput>(Resource.Id.inputPoleHeight);
			inputPoleHeight.Caption = strings[StringsId.POLE_HEIGHT_CAPTION];
            // The pole height input follows the document's distance unit and decimal digits and
            // steps by 0.01 per increment.
            inputPoleHeight.EditComponent.DistanceType = gui.LineStore.DistanceUnits2.DistanceType;
            inputPoleHeight.EditComponent.DecDigits = (int)gui.LineStore.Precision.DecimalDigits;
            inputPoleHeight.EditComponent.StepIncrease = 0.01;
            inputPoleHeight.EditComponent.Value = gps.GPSData.AntennaHeight;
            if (returnParametersMode == true)
            {
                inputPoleHeight.Separator_Visibility = ViewStates.Gone;
            }

            inputSecsOnPoint = FindViewById<PanelUpDownIntegerInput>(Resource.Id.inputSecsOnPoint);
            // The seconds input appears only in return-parameters mode, with a minimum of 1 and
            // prefilled with secs, which may already be the post-processing value if file logging
            // is on.
            if (returnParametersMode == true)
            {
				inputSecsOnPoint.Caption = strings[StringsId.TEMPO_CAPTION];
                inputSecsOnPoint.EditComponent.MinValue = 1;
                inputSecsOnPoint.EditComponent.CheckMinValue = true;
                inputSecsOnPoint.EditComponent.Value = secs;
				inputSecsOnPoint.Visibility = ViewStates.Visible;
            }
            else
            {
                inputSecsOnPoint.Visibility = ViewStates.Gone;
            }

            progressSeparator = FindViewById<Separator>(Resource.Id.Separator02);
            controlQualityBar = FindViewById<ProgressBar>(Resource.Id.ControlQualityBar);

            headerInfo = FindViewById<LinearLayout>(Resource.Id.LinearInfoStakeout);
			inputLabelInto = FindViewById<PanelLabelInput>(Resource.Id.inputLabelInto);
			inputLabelInto.Caption = infoTitle;
            // The info header is shown, with a framed background and padding, only when the caller
            // passed a title.
            if (infoTitle.Length > 0)
            {
                inputLabelInto.Visibility = ViewStates.Visible;
                headerInfo.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.rounded_corner_panel_transparent));
                headerInfo.SetPadding(5, 12, 5, 5);
            }
            else
            {
                inputLabelInto.Visibility = ViewStates.Gone;
            }

            // Starting false makes the first timer tick skip the panel update; the update then
            // runs on every second tick.
            pollingOn = false;

            timerPolling = new System.Timers.Timer();
            // Timer.Interval is in milliseconds; an update frequency value of 1000 gives 500 ms
            // ticks and a panel refresh every 1000 ms.
            timerPolling.Interval = (double)(gps.GPSProfile.GPSSettings.UpdateFrequency / 2);
            timerPolling.Elapsed += new ElapsedEventHandler(OnTimerElapsed);

            // The asset folder under external storage is built from the app's cloud, app and data
            // folder names and handed to XDoButtonManager.Init before any OnResume registers
            // button events.
            String assetsPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Surveying.CommandLineInvoker.CloudClientId
                                                                              + "/" + Surveying.CommandLineInvoker.AppFolder
                                                                              + "/" + Surveying.CommandLineInvoker.DataFolder
                                                                              + "/";
            XDoButtonManager.Init(assetsPath);
        }
        /// <summary>
        /// The timer handler is detached before the timer is stopped and disposed, covariance
        /// polling is turned off, and the profile and survey configuration are saved.
        /// </summary>
        protected override void OnDestroy()
        {
            if (timerPolling != null)
            {
                timerPolling.Elapsed -= new ElapsedEventHandler(OnTimerElapsed);
                timerPolling.Stop();
                timerPolling.Dispose();
            }
             
            gps.PollingCovarianceFactors(false);
            if (saveProfile == true)
            {
                 gps.GPSProfile.UpdateProfile();
            }
            // The coordinates panel can change its lat/long display, and a changed value is copied
            // back into the configuration so later screens keep it.
            if (gpsPanelCoords.ShowLatLong != gui.SurveyConfig.ShowGPSLatLong)
            {
                gui.SurveyConfig.ShowGPSLatLong = gpsPanelCoords.ShowLatLong;
                gui.SurveyConfig.Save(gui.Database);
            }
            gui.SurveyConfig.Save(gui.Database);
            base.OnDestroy();
        }

        /// <summary>
        /// Hardware button events are subscribed, sensors are registered only when the bubble check
        /// uses device sensors, and epoch events are attached before polling starts so no progress
        /// report is missed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += OnXDoClick;
            XDoButtonManager.OnDoubleClick += OnXDoDoubleClick;
            XDoButtonManager.OnHoldClick += OnXDoHoldClick;

            // Reset on every resume so OnPause only unregisters listeners that this resume
            // registered, or that the configuration implies.
            bSensorsRegistered = false;
            if (gui.SurveyConfig.CheckEBubble)
            {
                if (gui.SurveyConfig.SensorsMode == TCheckSensorsMode.EBubbleGPSReceiver)
                {
                    bSensorsRegistered = true;
                    mSensorManager.RegisterListener(this, mAccelerometer, SensorDelay.Ui);
                    mSensorManager.RegisterListener(this, mMagnetometer, SensorDelay.Ui);
                }
            }

            // MeasurePoll drives the progress bar and PollingComplete finishes the screen; OnPause
            // detaches both.
            gps.GPSData.OnMeasuredEpoch += MeasurePoll;
            gps.GPSData.OnMeasureCompleted += PollingComplete;
            pollingStart();
            initializeMeasure = false;
        }

        /// <summary>
        /// Mirrors OnResume: buttons and sensors are released, then any running measurement is
        /// stopped before its events are detached.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            XDoButtonManager.OnClick -= OnXDoClick;
            XDoButtonManager.OnDoubleClick -= OnXDoDoubleClick;
            XDoButtonManager.OnHoldClick -= OnXDoHoldClick;
            XDoButtonManager.UnregisterButtonsEvents();

            // Unregisters if this resume registered listeners or if the configuration still calls
            // for device sensors.
            if (bSensorsRegistered || (gui.SurveyConfig.CheckEBubble && gui.SurveyConfig.SensorsMode == TCheckSensorsMode.EBubbleGPSReceiver))
            {
                mSensorManager.UnregisterListener(this, mAccelerometer);
                mSensorManager.UnregisterListener(this, mMagnetometer);
                bSensorsRegistered = false;
            }

            // StopHandle aborts an unfinished measurement and its point log, so leaving the screen
            // discards a partial measurement.
            StopHandle();
            gps.GPSData.OnMeasuredEpoch -= MeasurePoll;
            gps.GPSData.OnMeasureCompleted -= PollingComplete;
            pollingStop();
        }

        /// <summary>
        /// Dispatches by request code: bubble calibration may resume a deferred measure, the tilted
        /// pole screen leads to GoTilt, and the execute step reconnects the receiver.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Returning from bubble calibration resumes the measure request that was deferred when
            // calibration was started from the bottom bar.
            if (requestCode == requestBubbleCalibrate)
            {
                if (measureAfterCalibrate)
                {
                    measureAfterCalibrate = false;
                    // Repeats the record button press; bCompassOn is already true, so the
                    // calibration branch is skipped and measuring proceeds.
                    OnBarItemClicked(null, 1);
                }
                return;
            }
            // clickBubble is set by OnBubbleClick, whose handlers are the only code that starts
            // these two requests.
            if (requestCode == REQUEST_BUBBLE_CALIBRATE_TILTED_POLE)
            {
                GoTilt(clickBubble);
                return;
            }
            // Reconnection runs StartCalibration inside a waiting dialog and then
            // StartCalibrationProcComplete rebinds the panels and restarts polling.
            if (requestCode == REQUEST_BUBBLE_CALIBRATE_TILTED_POLE_EXECUTE)
            {
                clickBubble.ConnectDevice(this, new WaitingDialogTaskMainProc(StartCalibration), new ProgressDialogTaskCompleteProc(StartCalibrationProcComplete));
            }
        }

        private void OnBatteryButtonClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(GPSBatteryActivity));
            StartActivity(intent);
        }

        private void OnGpsPanelClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(GPSStatus));
            StartActivity(intent);
        }

        //Register timer to start polling
        private void pollingStart()
        {
            // The timer always starts. On the first resume the app-wide first-polling routine runs
            // on the UI thread; later resumes send a standard polling request. Covariance polling
            // is enabled every time.
            timerPolling.Start();

            if (initializeMeasure)
            {
                RunOnUiThread(backFirstPolling);
            }
            else
            {
                gps.StartPolling(GPSPollingRequest.prStandard);
            }

            gps.PollingCovarianceFactors(true);
        }

        /// <summary>
        /// Stops both the UI refresh and receiver polling; GoTilt relies on this before
        /// disconnecting the device.
        /// </summary>
        private void pollingStop()
        {
            timerPolling.Stop();
            gps.StopPolling();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so all view work is posted to the
        /// UI thread.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            RunOnUiThread(() => {
                    if (pollingOn == true) //Prevent delay Updates
                    {
                        gpsPanel.Update();

                        GPSPosition gpsPosition;
                        Boolean hasXYZ;
                        XYZPoint xyzPosition;
                        // GetPosition returns false when no position is available, and the panel
                        // then clears its coordinates.
                        if (gps.GPSData.GetPosition(out gpsPosition, out hasXYZ, out xyzPosition)) {
                            gpsPanelCoords.Update(gpsPosition, hasXYZ, xyzPosition);
                        }
                        else {
                            gpsPanelCoords.NoCoords();
                        }
                    }

                    // The bubble is refreshed on every tick, not only on the ticks where pollingOn
                    // is true, whenever the bubble check is enabled.
                    if (ebubbleView != null)
                    {
                        if (gui.SurveyConfig.CheckEBubble)
                        {
                            float roll = 0.0f;
                            float pitch = 0.0f;
                            float diag = 0.0f;
                            Boolean tilting;
                            Boolean ok = false;
                            ok = gps.GPSData.BubblePosition.GetCurrentBubblePosition(out roll, out pitch, out diag, out tilting);
                            ebubbleView.Update(ok, roll, pitch, diag, tilting);
                        }
                    }
                    // KeepAlive is sent on every tick regardless of pollingOn.
                    gps.KeepAlive();
                    // Flipping here makes the panel update above run on alternate ticks only.
                    pollingOn = !pollingOn;
                });
        }

        /// <summary>
        /// Runs on the UI thread from pollingStart on the first resume only.
        /// </summary>
        private void backFirstPolling()
        {
            MainActivity.AppActivity.StartFirstGPSPolling(this, null);
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// The Synchronized attribute locks the instance for each call, so sensor events are handed
        /// to the bubble model one at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            gps.GPSData.BubblePosition.SetSensorEventData(e);
        }

        /// <summary>
        /// After the base battery polling, the receiver's levels are read and the notify button
        /// image is set from battery A.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();
            gps.GetBatteryLevels();

            Surveying.SignalIndicator.SetSignalImage(btnElevation, gps.GPSData.BatteryALevel);
        }

        /// <summary>
        /// Rotation is refreshed before the base handles the change, so the bubble uses the new
        /// orientation.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            gps.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);

            base.OnConfigurationChanged(newConfig);
        }

        #region IOnBarListener Members

        /// <summary>
        /// Id 0 cancels. Ids 1 and 2 measure, but they may first detour through bubble calibration,
        /// or, in return-parameters mode, return the inputs without measuring.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            String pointName;
            String pointCode;

            // Cancel stops a running measurement and still returns Result.Ok with bCompassOn, so
            // the caller learns whether calibration happened.
            if (position == 0)
            {
                if (gps.GPSData.Measuring == true)
                {
                    gps.GPSData.StopMeasure();
                }

                Intent intent = new Intent();
                intent.PutExtra(PARAM_CALIBRATE, bCompassOn);
                SetResult(Result.Ok, intent);
                this.Finish();
                return;
            }

            if (position == 1 || position == 2)
            {
                // The first measure press with a device-sensor bubble check and no calibration yet
                // opens calibration and defers the measure. bCompassOn is set first so the
                // repeated press from OnActivityResult goes on to measure.
                if (gui.SurveyConfig.CheckEBubble && (bCompassOn == false))
                {
                    if (gui.SurveyConfig.SensorsMode == TCheckSensorsMode.EBubbleGPSReceiver)
                    {
                        bCompassOn = true;

                        Intent i = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
                        measureAfterCalibrate = true;
                        StartActivityForResult(i, requestBubbleCalibrate);

                        return;
                    }
                }

                // Returns the point name, code and pole height to the caller, and stores the
                // seconds input as the master point seconds in the configuration.
                if (returnParametersMode == true)
                {
                    Intent intent = new Intent();
                    pointName = inputPointName.EditComponent.Text;
                    pointCode = inputCodePoint.EditComponent.Text;

                    Tuple<double> poleParams = new Tuple<double>(inputPoleHeight.EditComponent.Value);
                    
                    intent.PutExtra(PARAM_POINTNAME, pointName);
                    intent.PutExtra(PARAM_CODE, pointCode);
                    intent.PutExtra(PARAM_HANTENNA, poleParams.Item1);
					// The integer input is cast to short to fit the configuration field.
					MainActivity.AppActivity.Document.SurveyConfig.SecsOnPointMasterPoint = (short)inputSecsOnPoint.EditComponent.Value;

					SetResult(Result.Ok, intent);
                    this.Finish();
                    return;
                }

                MeasureGPSGO();
            }
        }
        #endregion

        /// <summary>
        /// Each gesture looks up the action assigned to it on the pressed button and passes that to
        /// DoXDoAction.
        /// </summary>
        private void OnXDoClick(MIRITIA.XDoButton.XDoButton button)
        {
            DoXDoAction(button.GPS_SurveyActions.Click);
        }

        private void OnXDoDoubleClick(MIRITIA.XDoButton.XDoButton button)
        {
            DoXDoAction(button.GPS_SurveyActions.DoubleClick);
        }

        private void OnXDoHoldClick(MIRITIA.XDoButton.XDoButton button)
        {
            DoXDoAction(button.GPS_SurveyActions.Hold);
        }

        /// <summary>
        /// View work is posted to the UI thread. Measure and measure-save both go to MeasureGPSGO,
        /// which starts or stops a measurement depending on its state.
        /// </summary>
        private void DoXDoAction(int actionId)
        {
            RunOnUiThread(() =>
            {
                if (actionId == XDO_ACTION_MEASURE)
                {
                    MeasureGPSGO();
                    return;
                }
                if (actionId == XDO_ACTION_MEASURE_SAVE)
                {
                    MeasureGPSGO();
                    return;
                }
                // GPS status opens only when the panel is enabled; changeLevelComponentByState
                // disables it while a measurement runs.
                if (actionId == XDO_ACTION_GPS_STATUS)
                {
                    if (gpsPanel.Enabled)
                    {
                        OnGpsPanelClick(null, null);
                    }
                }
            });
        }

        /// <summary>
        /// Each click builds a new EBubbleClick and keeps it in clickBubble, because
        /// OnActivityResult later uses it for the tilted pole steps.
        /// </summary>
        private void OnBubbleClick(object sender, EventArgs e)
        {
            clickBubble = new EBubbleClick(this, gui, gps, ebubbleView);
            // Always sets bCompassOn, but opens the calibration dialog only in device-sensor mode;
            // measureAfterCalibrate is false so returning does not start a measurement.
            clickBubble.OnCalibrate += delegate {
                bCompassOn = true;
                if (gui.SurveyConfig.SensorsMode == TCheckSensorsMode.EBubbleGPSReceiver)
                {
                    Intent i = new Intent(this, typeof(DlgGPSBubbleCalibrate));
                    measureAfterCalibrate = false;
                    StartActivityForResult(i, requestBubbleCalibrate);
                }
            };
        

            // The seek bar text size comes from a dimension resource; the tilted pole handlers
            // below are attached after this call.
            clickBubble.DoClick((int)Resources.GetDimension(Resource.Dimension.LevelingScreen_BubbleCalibrate_SeekBar_TextSize));

            // Opens the tilted pole calibration screen, whose result brings OnActivityResult to
            // GoTilt.
            clickBubble.OnCalibrateTiltedPole += delegate (EBubbleClick eClick) {
                eClick.CalibrateTiltedPole(this, REQUEST_BUBBLE_CALIBRATE_TILTED_POLE);
            };

            clickBubble.OnExecuteAPK += delegate (EBubbleClick eClick) {
                GoTilt(eClick);
            };
        }


        /// <summary>
        /// Polling must stop and the device must be disconnected before the calibration app takes
        /// the Bluetooth link; its result returns with the execute request code.
        /// </summary>
        private void GoTilt(EBubbleClick eClick)
        {
            pollingStop();
            MainActivity.AppActivity.DisconnectDevice(true);

            // The Bluetooth address and the distance unit, as an integer, are passed so the
            // calibration app can reach the receiver and show matching units.
            eClick.ExecuteCalibration(this, gps.GPSProfile.ComSettings.BTAddress, Convert.ToInt32(gui.LineStore.DistanceUnits2.DistanceType), REQUEST_BUBBLE_CALIBRATE_TILTED_POLE_EXECUTE);
        }

        /// <summary>
        /// Runs inside the waiting dialog, off the UI thread; it always returns true.
        /// </summary>
        private Boolean StartCalibration(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] takeAwayParams)
        {
            //Delay to disconnect and reconnect Bluetooth Com
            System.Threading.Thread.Sleep(500);
            // Reconnecting creates the receiver that the app exposes, so gps is fetched again; the
            // old reference must not be used afterwards.
            MainActivity.AppActivity.ConnectInstrument(null, true);
            gps = MainActivity.AppActivity.Gps;

            return true;
        }

        /// <summary>
        /// Panels are rebound to the new receiver's data and polling is restarted on the UI thread;
        /// the ok flag is not consulted.
        /// </summary>
        private void StartCalibrationProcComplete(Boolean ok)
        {
            RunOnUiThread(() =>
                {
                    gpsPanel.SetGPSData(gps.GPSData);
                    gpsPanelCoords.SetGPSData(gps.GPSData);

                    pollingStart();
                });
        }

        /// <summary>
        /// Sets the progress bar to the epoch count reported by the receiver data.
        /// </summary>
        private void MeasurePoll(short epochs)
        {
            controlQualityBar.Progress = (int)epochs;
        }

        /// <summary>
        /// Completion is posted to the UI thread because MeasureCompleted touches views and
        /// finishes the activity.
        /// </summary>
        private void PollingComplete()
        {
            RunOnUiThread(() =>
            {
                MeasureCompleted();
            });
        }

        /// <summary>
        /// Quality limits are reapplied from the current configuration, reference base polling
        /// starts, the inputs are locked, and the bar is reset. The point log opens before
        /// StartMeasure so the logged data covers the whole measurement.
        /// </summary>
        private void StartMeasuring()
        {
            gps.GPSData.SetControlQuality(gui.SurveyConfig.CheckRMS, gui.SurveyConfig.HRMSMax, gui.SurveyConfig.VRMSMax,
                                     gui.SurveyConfig.CheckDOP, gui.SurveyConfig.DOPMax,
                                     gui.SurveyConfig.CheckSatellites, gui.SurveyConfig.SatellitesMin,
                                     gui.SurveyConfig.CheckEBubble, gui.SurveyConfig.SensorsMode,
                                     gui.SurveyConfig.EBubbleMaxErr, gui.SurveyConfig.CheckFixedPosition);

            gps.PollingReferenceBase(true);
            changeLevelComponentByState(false);

            controlQualityBar.Max = maxEpochs;
            controlQualityBar.Progress = 0;

            // Opens a point log only when file logging is active, with a value of 1 second.
            provClearFile((short)1);
            gps.GPSData.StartMeasure(maxEpochs);

            float d = gps.GetGDOP();
        }

        /// <summary>
        /// Used on pause, on a second press with quality met, and when the user declines saving. It
        /// stops the measurement, restores the quality settings, ends reference base polling,
        /// aborts the point log and unlocks the inputs.
        /// </summary>
        private void StopHandle()
        {
            gps.GPSData.StopMeasure();
            gps.GPSData.SetControlQuality(gui.SurveyConfig.CheckRMS, gui.SurveyConfig.HRMSMax, gui.SurveyConfig.VRMSMax,
                                        gui.SurveyConfig.CheckDOP, gui.SurveyConfig.DOPMax,
                                        gui.SurveyConfig.CheckSatellites, gui.SurveyConfig.SatellitesMin,
                                        gui.SurveyConfig.CheckEBubble, gui.SurveyConfig.SensorsMode,
                                        gui.SurveyConfig.EBubbleMaxErr, gui.SurveyConfig.CheckFixedPosition);

            gps.PollingReferenceBase(false);
            stopPointLogging(true);
            changeLevelComponentByState(true);
        }

        /// <summary>
        /// Only acts when file logging is on: an open point log is aborted before a new one starts
        /// with the current name, seconds and antenna height. The result is false when not logging.
        /// </summary>
        private Boolean provClearFile(short secondsOnPoint)
        {
            Boolean ok = false;

            if (gps.IsFileLogging == true)
            {
                if (gps.IsPointLogging == true)
                {
                    gps.AbortPointLogging();
                }
                Double d = gps.GPSData.AntennaHeight;
                ok = gps.StartPointLogging(inputPointName.EditComponent.Text, secondsOnPoint, d);
            }

            return ok;

        }

        /// <summary>
        /// Does nothing if no point log is open. abort true discards the log; false closes it with
        /// the current name and antenna height, as MeasureCompleted does.
        /// </summary>
        private void stopPointLogging(Boolean abort)
        {
            if (gps.IsPointLogging == true)
            {
                if (abort == true)
                {
                    gps.AbortPointLogging();
                    return;
                }
                gps.StopPointLogging(inputPointName.EditComponent.Text, gps.GPSData.AntennaHeight);
            }
        }

        /// <summary>
        /// Both states keep buttons 0 and 1 visible, hide button 3 and show the progress bar; only
        /// the inputs, the GPS panel and the name field's focus differ.
        /// </summary>
        private void changeLevelComponentByState(Boolean enabled)
        {
            if (enabled)
            {
                BottomBar.SetButtonVisibility(0, ViewStates.Visible);
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                progressSeparator.Visibility = ViewStates.Visible;
                controlQualityBar.Visibility = ViewStates.Visible;
                inputPointName.Enabled = true;
                inputPointName.EditComponent.RequestFocus();
                inputCodePoint.Enabled = true;
                inputPoleHeight.Enabled = true;
                gpsPanel.Enabled = true;
            }
            else
            {
                BottomBar.SetButtonVisibility(0, ViewStates.Visible);
                BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                BottomBar.SetButtonVisibility(3, ViewStates.Gone);
                inputPointName.Enabled = false;
                inputPointName.EditComponent.ClearFocus();
                inputCodePoint.Enabled = false;
                inputPoleHeight.Enabled = false;
                gpsPanel.Enabled = false;
                progressSeparator.Visibility = ViewStates.Visible;
                controlQualityBar.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Acts as a toggle. When idle, it validates and then starts measuring. While measuring, it
        /// either asks whether to accept below-limit precision, or stops when the quality check
        /// passes.
        /// </summary>
        private void MeasureGPSGO()
        {
            if (!gps.GPSData.Measuring)
            {
                if (bUsePrecision())
                {
                    StartMeasuring();
                }
            }
            else
            {
                // The message shows the current HRMS against its maximum and the current VRMS
                // against its maximum, each pair separated by a slash.
                if (!gps.GPSData.ControlQualityStatus)
                {
                    String message = "";

                    message = strings[StringsId.MEASUREG_ALERT_NOT_PRECISION]
                            + MIRITIA.Core.Common.CRCR
                            + gui.LineStore.FormatName(gps.GPSData.HRMS)
                            + " / "
                            + gui.LineStore.FormatName(gui.SurveyConfig.HRMSMax)
                            + MIRITIA.Core.Common.CR
                            + gui.LineStore.FormatName(gps.GPSData.VRMS)
                            + " / "
                            + gui.LineStore.FormatName(gui.SurveyConfig.VRMSMax)
                            + MIRITIA.Core.Common.CRCR
                            + strings[StringsId.MEASUREG_ALERT_QUESTION_SAVE];

                    MIRITIA.Messages.MessageInformationYesNo(this, "", message, ForceMeasure);
                }
                else
                {
                    StopHandle();
                }
            }
        }
        /// <summary>
        /// Yes resets the quality control and leaves the measurement running; No stops it. Any
        /// other button does nothing.
        /// </summary>
        public void ForceMeasure(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                gps.GPSData.ResetControlQuality();

            }
            else if (button == MIRITIA.Messages.DialogButton.No)
            {
                StopHandle();
            }
        }

        //Checks to see whether to use Geodetic precision or not
        private Boolean bUsePrecision()
        {
            // Returns false after showing a warning if measuring must not start; true otherwise.
            Boolean ok = true;

            // With radio RTK and an RTCM 3.1 profile, a project that lacks RTCM 3.1 data blocks
            // measuring.
            if (gps.RTKDevice == RTKDevice.rtkRadioInternal || gps.RTKDevice == RTKDevice.rtkRadioExternal)
            {
                if (gps.GPSProfile.RTKSettings.RTCM31 == true)
                {
                    if (gui.GpsStore.Project != null)
                    {
                        if (gui.GpsStore.Project.RTCM31Data == false)
                        {
                            MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME,
                                                    strings[StringsId.ALERT_GEODETICRTCM31_REF]
                                                    + MIRITIA.Core.Common.CRCR
                                                    + strings[StringsId.ALERT_GEODETICRTCM31_REF2]);
                            ok = false;
                            return ok;
                        }
                    }
                }
            }

            // The point name is checked only when the point will be saved.
            if (savePointRead == true)
            {
                TTopoPoint pointFound;
                // Trimmed and upper-cased before checking, so " p1 " is checked as "P1"; an empty
                // or invalid name is replaced by the next free name and focused.
                String pName = inputPointName.EditComponent.Text.Trim().ToUpper();
                if ((pName.Length == 0) || (!MIRITIA.Core.Common.ValidNameExt(pName)))
                {
                    inputPointName.EditComponent.Text = gui.NextPointName();
                    inputPointName.EditComponent.RequestFocus();
                    ok = false;
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, strings[StringsId.ALERT_POINTNAMEINVALID]);
                }
                else
                {
                    // An existing point with this name also blocks measuring and refills the input
                    // with the next free name.
                    if (gui.Survey.FindPointByName(pName, false, true, out pointFound))
                    {
                        MIRITIA.Messages.MessageWarningOK(this, strings[StringsId.COINCIDENTPOINTNAME],
                            strings[StringsId.ALERT_POINTNAMEINUSE]
                            + MIRITIA.Core.Common.CRCR
                            + strings[StringsId.ALERT_POINTNAMEINUSE2]);

                        inputPointName.EditComponent.Text = gui.NextPointName();
                        inputPointName.EditComponent.RequestFocus();
                        ok = false;
                    }
                    else
                    {
                        ok = true;
                    }
                }
            }

            return ok;
        }
        /// <summary>
        /// Builds the measured point from the code library and receiver results. Only when
        /// savePointRead is true does it save the point, any missing base point and a fieldbook
        /// record, each inserted at the front of its list.
        /// </summary>
        private void measureSaveHandle()
        {
            String descr = "";
            String codeInput = inputCodePoint.EditComponent.Text.ToUpper();
            // These defaults go in as out arguments, so GetCodeData must assign them; their values
            // are applied to the point only when bcode is true.
            int l = gui.CadConfig.LayerPoints;
            short u2 = (short)MainActivity.AppActivity.TPointSymbol.Default;
            short u1 = Surveying.EntityLayer.DefaultColor;
            Single size = MainActivity.AppActivity.TPointSymbol.Size;

            SurveyCodeType tipo;
            // The code is upper-cased before lookup and is stored on the point whether or not it
            // is found.
            bool bcode = gui.CodeLibrary.GetCodeData(codeInput, out descr, out l, out u2, out u1, out tipo, out size);

            // Getting the GPS data
            Boolean paramsXYZ;
            XYZPoint pPosXYZ;
            GPSPosition gpsPos;
            int epochs;
            GPSFixQuality quality;
            short sats, satsGLONASS, satsBEIDOU, satsGALILEO;
            Single hRMS;
            Single vRMS;
            Single xRMS;
            Single yRMS;
            Double qualityValue1, qualityValue2;
            Single hDOP, pDOP;
            Single vDOP, gDOP;
            double posCovVar_XX;
            double posCovVar_XY;
            double posCovVar_XZ;
            double posCovVar_YY;
            double posCovVar_YZ;
            double posCovVar_ZZ; //variancia e covariancia
            DateTime utcTimeB, utcTimeE;

            // epochs is assigned first by MeasurePosition and then overwritten by MeasureQuality's
            // out value, which is the value saved.
            epochs = gps.GPSData.MeasurePosition(out gpsPos, out paramsXYZ, out pPosXYZ);
            gps.GPSData.MeasureQuality(out epochs, out quality, out sats, out satsGLONASS, out satsBEIDOU, out satsGALILEO, out hRMS, out vRMS,
                                                      out xRMS, out yRMS, out qualityValue1, out qualityValue2,
                                                      out hDOP, out pDOP, out vDOP, out gDOP, out utcTimeB, out utcTimeE);



            //Setting the data
            cTopoPointPoint = new TTopoPoint();
            // PointPosition is set only when the receiver supplied XYZ; XYZData records that.
            cTopoPointPoint.GPSData = true;
            cTopoPointPoint.PointGPSPosition = gpsPos;
            cTopoPointPoint.PointName = inputPointName.EditComponent.Text.ToUpper();
            cTopoPointPoint.XYZData = paramsXYZ;
            if (paramsXYZ)
            {
                cTopoPointPoint.PointPosition = pPosXYZ;
            }
            cTopoPointPoint.PointType = TPointType.Topographic;

            cTopoPointPoint.PointCode = codeInput;
            if (bcode)
            {
                cTopoPointPoint.PointDesc = descr;
                cTopoPointPoint.LayerIndex = l;
                cTopoPointPoint.PointSymbol = u2;
                cTopoPointPoint.SymbolSize = size;
                cTopoPointPoint.ColorIndex = u1;
            }

            cTopoPointPoint.SetRTCM31(gui.GpsStore);

            // Without savePointRead the point is only built, and MeasureCompleted hands it to the
            // temporary list.
            if (savePointRead == true)
            {
                cTopoPointPoint.SaveWithSound(gui.Database);

                // Inserting at index 0 keeps the newest point first in memory.
                gui.Survey.TopoPoints.Insert(0, cTopoPointPoint);

                //MasterBase
                Boolean paramsXYZBase;
                String baseName;
                GPSPosition gpsPosBase;

                // Base name, whether the base has coordinates, and its geographic position come
                // from the receiver.
                gps.GetBaseData(out baseName, out paramsXYZBase, out gpsPosBase);

                FieldbookMeasureGPS cMSObject = new FieldbookMeasureGPS();
                cMSObject.LayerIndex = gui.CadConfig.LayerMeasures;
                cMSObject.BaseAntennaHeight = 0;
                cMSObject.BaseName = baseName;

                // With radio RTK and a valid in-use geodetic position that matches the base in 2D,
                // the base height and base antenna height come from the surface store instead.
                if (paramsXYZBase)
                {
                    if (gps.GPSProfile.RTKSettings.IsRadio())
                    {
                        if (gui.SurfaceStore.GeodInUse.ValidPosition())
                        {
                            if (gui.SurfaceStore.GeodInUse.SamePosition2D(gpsPosBase))
                            {
                                gpsPosBase.Height = gui.SurfaceStore.GeodInUse.Height;
                                cMSObject.BaseAntennaHeight = gui.SurfaceStore.AntennaHeight;
                            }
                        }
                    }

                    cMSObject.BaseGPSPos = gpsPosBase;

                    Boolean okGeo;
                    // Grid coordinates for the base exist only with a horizontal localization;
                    // okGeo decides whether a new base point gets XYZ.
                    if (gui.GpsStore.HasHorizontalLocalization())
                    {
                        okGeo = gui.GpsStore.GeographicToGrid(gpsPosBase.Latitude, gpsPosBase.Longitude, gpsPosBase.Height,
                                                                    out cMSObject.BasePos.X, out cMSObject.BasePos.Y, out cMSObject.BasePos.Z);
                    }
                    else
                    {
                        okGeo = false;
                    }


                    TTopoPoint basePointPoint;
                    // A base point is created and saved only when no point with the base name is
                    // found.
                    if (!gui.Survey.FindPointByName(baseName, true, false,
                    out basePointPoint))
                    {
                        basePointPoint = new TTopoPoint();
                        basePointPoint.GPSData = true;
                        basePointPoint.PointGPSPosition = gpsPosBase;
                        basePointPoint.RTCM31Point = gui.GpsStore.Rtcm31Enabled;
                        basePointPoint.PointName = baseName;
                        basePointPoint.XYZData = okGeo;

                        if (okGeo)
                        {
                            basePointPoint.PointPosition = cMSObject.BasePos;
                        }
                        basePointPoint.PointType = TPointType.Topographic;
                        basePointPoint.SaveWithSound(gui.Database);

                        gui.Survey.TopoPoints.Insert(0, basePointPoint);
                    }

                    // The base and rover points are linked to the record by their DataFlags
                    // values.
                    cMSObject.BaseID = basePointPoint.DataFlags;
                }
                cMSObject.PointName = cTopoPointPoint.PointName;
                cMSObject.PointCode = cTopoPointPoint.PointCode;
                cMSObject.PointDesc = cTopoPointPoint.PointDesc;
                cMSObject.PointGPSPos = cTopoPointPoint.PointGPSPosition;
                cMSObject.PointPos = cTopoPointPoint.PointPosition;
                if (cTopoPointPoint != null)
                {
                    cMSObject.PointID = cTopoPointPoint.DataFlags;
                }

                // The rover antenna height is stored as Single, narrowed from the double held by
                // the GPS data.
                cMSObject.RoverAntennaHeight = (Single)gps.GPSData.AntennaHeight;

                // Covariance factors are available because pollingStart enables covariance
                // polling.
                gps.GPSData.MeasureCovarianceFactors(out posCovVar_XX, out posCovVar_XY, out posCovVar_XZ,
                            out posCovVar_YY, out posCovVar_YZ, out posCovVar_ZZ);

                cMSObject.CovXX = posCovVar_XX;
                cMSObject.CovXY = posCovVar_XY;
                cMSObject.CovXZ = posCovVar_XZ;
                cMSObject.CovYY = posCovVar_YY;
                cMSObject.CovYZ = posCovVar_YZ;
                cMSObject.CovZZ = posCovVar_ZZ;

                cMSObject.HDOP = hDOP;
                cMSObject.VDOP = vDOP;
                cMSObject.PDOP = pDOP;
                cMSObject.GDOP = gDOP;
                cMSObject.XRMS = xRMS;
				cMSObject.YRMS = yRMS;
                cMSObject.HRMS = hRMS;
                cMSObject.VRMS = vRMS;
                cMSObject.Quality = quality;
                cMSObject.SatCountGPS = sats;
                cMSObject.SatCountGLS = satsGLONASS;
                cMSObject.SatCountBDU = satsBEIDOU;
                cMSObject.SatCountGAL = satsGALILEO;
                // State starts as Valid, gains PositionXYZ when the rover had XYZ, and gains
                // Differential when a base name exists and its latitude or longitude is non-zero;
                // a base at 0.0, 0.0 gets no Differential flag.
                cMSObject.State = MeasureGPSState.Valid;
                cMSObject.EpochsCount = epochs;
                cMSObject.SetRTCM31(gui.GpsStore);
                cMSObject.RTKExtraSafe = gps.GPSProfile.RTKSettings.UseRTKExtraSafe;
                cMSObject.AntennaTilt = gps.GPSData.AntennaTilt;

                if (paramsXYZ)
                {
                    cMSObject.State = (MeasureGPSState)((int)cMSObject.State | (int)MeasureGPSState.PositionXYZ);
                }
                if (cMSObject.BaseName.Length > 0)
                {

                    if ((cMSObject.BaseGPSPos.Latitude != 0.0) || (cMSObject.BaseGPSPos.Longitude != 0.0))
                    {
                        cMSObject.State = (MeasureGPSState)((int)cMSObject.State | (int)MeasureGPSState.Differential);
                    }
                }

                cMSObject.UTCDateTimeBegin = utcTimeB;
                cMSObject.UTCDateTimeEnd = utcTimeE;

                // The instrument id is narrowed to short; the antenna model id is fixed at 0.
                cMSObject.GPSModelID = (short)gps.GPSProfile.IDInstrument;
                cMSObject.AntennaModelID = 0;

                cMSObject.Save(gui.Database);

                gui.Survey.Fieldbook.Insert(0, cMSObject);
            }
        }
       
        /// <summary>
        /// Fills the progress bar, closes the point log normally rather than aborting it, and
        /// saves. It then returns with the new point as the only temporary point.
        /// </summary>
        private void MeasureCompleted()
        {
            controlQualityBar.Progress = maxEpochs;
            // abort false keeps the logged file data for this point.
            stopPointLogging(false);

            measureSaveHandle();

            Intent intent = new Intent();
            intent.PutExtra(PARAM_CALIBRATE, bCompassOn);

            // The temporary list is cleared first so the caller finds only this measurement in it.
            gui.Survey.ClearTmpTopoPointList();
            gui.Survey.AddTmpTopoPointObj(cTopoPointPoint);

            SetResult(Result.Ok, intent);
            this.Finish();
        }
    }
}
