/*
 * Runs the GPS survey screen's lifecycle around a document and a receiver held by
 * MainActivity.AppActivity. OnCreate wires the layout, bars, receiver quality limits, drawing,
 * map, bubble, text inputs, linework and timers. OnResume subscribes the measurement events,
 * device button events and bubble sensors and starts polling, and OnPause removes the same
 * subscriptions and stops polling. Because OnResume and OnPause run on every pause and resume,
 * their additions and removals have to stay paired. OnDestroy saves the drawing view, line store
 * and changed settings, disposes the views and timers, and disconnects the laser and locator.
 */
using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Views.InputMethods;


using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using MIRITIA.XDoButton;

using XPAD.GPS;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    [Activity(Label = "GPSSurvey")]
    public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
    {

        #region Epochs

        /// <summary>
        /// Sets EpochCount from the survey configuration, passing it the receiver's update
        /// frequency. The EpochsPPCount variant is used while the receiver logs to file, and
        /// EpochsCount otherwise. IsFileLogging is read only when this runs, so the count does not
        /// follow a later logging or frequency change until the method is called again.
        /// </summary>
        private void UpdateEpochCount()
        {
            if (gpsReceiver.IsFileLogging)
                EpochCount = surveyContext.SurveyConfig.EpochsPPCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);
            else
                EpochCount = surveyContext.SurveyConfig.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);
        }

        #endregion

        #region Text inputs events

        /// <summary>
        /// Copies the whole box text to the smart pole manager after every edit. OnCreate and
        /// OnNewIntent read the name back from there when they set up the next point.
        /// </summary>
        private void OnPointNameChanged(object sender, AfterTextChangedEventArgs e)
        {
            MainActivity.AppActivity.SmartPoleManager.PointName = pointNameInput.EditComponent.Text;
        }

        /// <summary>
        /// Picks the drawing's current-position symbol from the typed name. When scan areas are
        /// drawn and the name passes IsScanCenterName, the scan-zone symbol with the configured
        /// radius is shown and the method returns early. Otherwise the symbol from the app settings
        /// is put back.
        /// </summary>
        private void OnCadTextChanged(object sender, TextChangedEventArgs e)
        {
            if (surveyContext.SurveyConfig.ScanningSettings.DrawScanArea)
            {
                if (IsScanCenterName(e.Text.ToString()))
                {
                    // The radius is set together with the mode on each matching edit, so a changed
                    // ScanRadius shows the next time the name is edited.
                    cadView.CurrentPositionDisplayMode = CurrentPositionDisplayMode.GPSScanZone;
                    cadView.ScanZoneRadius = surveyContext.SurveyConfig.ScanningSettings.ScanRadius;
                    return;
                }
            }

            // The marker is hidden and reset only when the mode differs, for example after a
            // scan-centre name has been edited away. Ordinary keystrokes therefore leave the
            // marker alone.
            if (cadView.CurrentPositionDisplayMode != MainActivity.AppActivity.AppSettings.GPSSymbol)
            {
                cadView.HideCurrentPosition(true);
                cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            }
        }

        #endregion

        #region OnCreate

        /// <summary>The places of the texts OnCreate reads in the screen's form, in the order it reads them.</summary>
        enum BarTexts { Title, Close, Menu, Measure, MeasureHold, Stop }

        /// <summary>
        /// Builds the survey screen as GPSSurveyPos and the other survey screens do: the layout and
        /// the bars, the job document and the receiver, the views and their handlers, the point
        /// being measured, the timers, and the drawing's handlers that the pieces switch between
        /// the drawing, the map and the 3D view.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.GPSSurvey);

            // labels is indexed by BarTexts. The string list loaded for "GPSSurvey" must therefore
            // keep the title, close, menu, measure, hold and stop texts at indexes 0 to 5, in that
            // order.
            labels = MIRITIA.LanguageManager.LoadStrings("GPSSurvey");
            AppBar.Title = labels[(int)BarTexts.Title];

            // The mode the survey is started in (MainActivity.GPSSurvey), which the bar's measure
            // goes back to after the other mode.
            surveyMode = (GPSSurveyMode)Intent.GetIntExtra(StringTable.GetString2(696), (int)GPSSurveyMode.Manual);
            previousMode = surveyMode;
            askLocalSystem = true;

            // Top bar: the receiver's battery (OnBatteryPolling shows its level).
            pointButton = AppBar.AddNotifyButton(Resource.Drawable.ic_battery_100, 0, SeparatorType.After, 0);
            pointButton.Click += OnBatteryInfoClicked;

            // Bottom bar, in the order OnBarItemClicked tells them apart: close (0), the survey's
            // menu, the measure, the measure that holds the fix and the stop (their places are
            // hidden values). They have captions, as SetRecordButtonEnabled needs.
            BottomBar.AddButton(BottomBarButton.OK, labels[(int)BarTexts.Close]);
            BottomBar.AddButton(BottomBarButton.Option, labels[(int)BarTexts.Menu]);
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_measure, labels[(int)BarTexts.Measure]);
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_measurestat_o, labels[(int)BarTexts.MeasureHold]);
            BottomBar.AddButton(BottomBarButton.Stop, labels[(int)BarTexts.Stop]);
            // The activity receives the bottom bar's clicks as its own IOnBarListener.
            BottomBar.RegisterBarListener(this);

            // Every later step of OnCreate, and every lifecycle method below, uses these two
            // shared objects through the surveyContext and gpsReceiver fields.
            surveyContext = MainActivity.AppActivity.Document;
            gpsReceiver = MainActivity.AppActivity.Gps;

            // Hands the document's acceptance limits to the receiver data: RMS, DOP, satellite
            // count, bubble error, sensors mode and fixed-position checks. This makes its quality
            // test match the survey configuration before any measurement starts.
            gpsReceiver.GPSData.SetControlQuality(surveyContext.SurveyConfig.CheckRMS, surveyContext.SurveyConfig.HRMSMax, surveyContext.SurveyConfig.VRMSMax,
                surveyContext.SurveyConfig.CheckDOP, surveyContext.SurveyConfig.DOPMax, surveyContext.SurveyConfig.CheckSatellites, surveyContext.SurveyConfig.SatellitesMin,
                surveyContext.SurveyConfig.CheckEBubble, surveyContext.SurveyConfig.SensorsMode, surveyContext.SurveyConfig.EBubbleMaxErr, surveyContext.SurveyConfig.CheckFixedPosition);
            // The antenna height comes from the receiver profile. The bubble rotation comes from
            // the current screen orientation, and OnConfigurationChanged refreshes it whenever the
            // screen turns.
            gpsReceiver.GPSData.AntennaHeight = gpsReceiver.GPSProfile.AntennaSettings.Height;
            gpsReceiver.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);
            gpsReceiver.UseCompass = surveyContext.SurveyConfig.CheckEBubblePlusCompass;
            // The epoch count depends on the update frequency and on file logging, so it is
            // computed only after the receiver is configured above.
            UpdateEpochCount();
            UpdateLocalizationState();

            // The point to measure, as the smart pole left it.
            currentPoint = new TTopoPoint();
            // OnNewIntent repeats these same three assignments when the running screen is reused
            // for another point.
            currentPoint.LayerIndex = surveyContext.CadConfig.LayerPoints;
            currentPoint.PointCode = MainActivity.AppActivity.SmartPoleManager.PointCode;
            currentPoint.PointName = MainActivity.AppActivity.SmartPoleManager.PointName;

            gpsPanel = FindViewById<GPSPanel>(Resource.Id.gpsPanel);
            // Both status panels are bound to the same receiver data object, and OnNewIntent binds
            // them again.
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.Click += OnStatusClicked;

            coordsPanel = FindViewById<GPSPanelCoords>(Resource.Id.gpsPanelCoords);
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            // The latitude/longitude display starts from the configuration. OnDestroy writes it
            // back only if the user changed it on the panel.
            coordsPanel.ShowLatLong = surveyContext.SurveyConfig.ShowGPSLatLong;

            // The cable locator's panel and poll, while a locator is connected.
            locatorPanel = FindViewById<XPAD.Locator.LocatorPanelInfo>(Resource.Id.locatorPanelInfo);
            // The depth event and the timer are set up only when a locator exists and is
            // connected. Otherwise locatorPollTimer stays null, which OnDestroy checks before
            // stopping it.
            if (MainActivity.AppActivity.Locator != null && MainActivity.AppActivity.Locator.IsConnected)
            {
                locatorPanel.SetLocatorData(MainActivity.AppActivity.Locator.LocatorData);
                locatorPanel.Update(true);
                MainActivity.AppActivity.Locator.OnGetDepthData += OnAntennaHeightChanged;
                // The interval is 1000 ms. The timer is only created and subscribed here, not
                // started.
                locatorPollTimer = new System.Timers.Timer(1000);
                locatorPollTimer.Elapsed += OnLocatorPollTimerElapsed;
            }
            else
            {
                locatorPanel.Visibility = ViewStates.Gone;
            }

            cadView = FindViewById<XCAD>(Resource.Id.cad);
            // Symbols are read from the app data folder joined with the DataFolder name.
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadView.MapOrientation = surveyContext.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = surveyContext.DocumentSettings.UnitSettings.DistanceUnit;
            // The drawing's buttons: to the map, to the 3D view, and the automatic follow.
            cadView.AddExternalButton(Resource.Drawable.ic_map, OnZoomInClicked);
            cadView.AddExternalButton(Resource.Drawable.ic_cad3D, OnZoomOutClicked);
            autoZoomImage = cadView.AddExternalButton(MIRITIACad.Resource.Drawable.ic_autozoom, OnAutoZoomClicked);
            // Closing the drawing and closing the map both go through OnCancelRequested.
            cadView.OnClose += OnCancelRequested;
            cadView.OnRegenDrawing += OnCadViewRefreshed;
            cadView.OnCountTopoPoints += CountTopoPoints;
            cadView.OnGetLinetype += GetLinetype;
            cadView.OnDoubleTap += OpenCadEditor;
            cadView.OnClick += SelectEntityAt;
            // Runs after the drawing's units, orientation and handlers are set.
            SetCADParameters();

            // The view the drawing was left at (OnDestroy keeps it), or the smart pole's.
            if (MainActivity.AppActivity.SmartPoleManager.Enabled && MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X1 != MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X2)
                cadView.SetCurrentView(MainActivity.AppActivity.SmartPoleManager.CadCurrentView, false, false);
            else if (surveyContext.CadConfig.CurrentView.X1 == surveyContext.CadConfig.CurrentView.X2)
                cadView.ZoomAll(true);
            else
                cadView.SetCurrentView(surveyContext.CadConfig.CurrentView, false, false);

            // The map, hidden until the drawing's map button shows it.
            mapViewer = FindViewById<OsmMapViewer>(Resource.Id.map);
            // The map returns to the drawing through ShowCadOnly and shares OnCancelRequested as
            // its close handler.
            mapViewer.OnReturn += ShowCadOnly;
            mapViewer.OnLoadData += OnMapInitialized;
            mapViewer.OnLoadWMS += LoadWmsLayers;
            mapViewer.OnRegenDrawing += ApplyMapPoints;
            mapViewer.MarkerClick += OnMarkerClicked;
            mapViewer.OnChangeMap += ShowMapSelector;
            mapViewer.OnClose += OnCancelRequested;
            mapViewer.OnZoomButtonVisible += OnPanelClosed;
            mapViewer.OnZoomButtonInvisible += OnBubbleLayoutChanged;
            mapViewer.OnAddExternalButton += AddMapButton;
            // The map gets no close button of its own.
            mapViewer.CloseButton = false;
            mapViewer.Visibility = ViewStates.Gone;

            // The electronic bubble: at most 90 dp and half the shorter side of the screen.
            bubbleView = FindViewById<eBubbleView>(Resource.Id.eBubble);
            // Example: on a 1080 x 1920 screen the shorter side is 1080 and half of it is 540. If
            // DPToPixel gives 270 px for 90 dp at density 3, the bubble is 270 px square.
            int bubbleSize = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            bubbleSize = System.Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 90), bubbleSize / 2);
            RelativeLayout.LayoutParams bubbleLayout = new RelativeLayout.LayoutParams(bubbleSize, bubbleSize);
            // The bubble is anchored to the bottom-right corner, and UpdateBubbleMargin then sets
            // its margin.
            bubbleLayout.AddRule(LayoutRules.AlignParentBottom);
            bubbleLayout.AddRule(LayoutRules.AlignParentRight);
            bubbleView.LayoutParameters = bubbleLayout;
            UpdateBubbleMargin();
            // The bubble's tolerance is the same EBubbleMaxErr that was passed to the receiver's
            // quality check above.
            bubbleView.Tolerance = surveyContext.SurveyConfig.EBubbleMaxErr;
            bubbleView.DisplayNorth = surveyContext.SurveyConfig.CheckEBubblePlusCompass;
            // Whether the bubble shows depends on the configuration and on whether the receiver
            // reports tilt on board.
            bubbleView.Visibility = surveyContext.SurveyConfig.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
            bubbleView.Click += OnBubbleViewClick;
            eBubbleEnabled = surveyContext.SurveyConfig.CheckEBubble;

            // The sensors that OnResume registers for the bubble.
            PrimarySensor = SensorManager.GetDefaultSensor(SensorType.Accelerometer);
            SecondarySensor = SensorManager.GetDefaultSensor(SensorType.MagneticField);
            // GetDefaultSensor returns null on a device without a magnetometer, and then the
            // bubble position is told to use the accelerometer only.
            gpsReceiver.GPSData.BubblePosition.UseOnlyAccelerometer = SecondarySensor == null;

            pointNameInput = FindViewById<PanelTextInput>(Resource.Id.inputPointName);
            // Point names are entered in upper case.
            pointNameInput.EditComponent.SetUpperCaseEdit();
            // The text is filled in before the two handlers are attached, so this first fill
            // neither writes the name back to the smart pole manager nor changes the drawing's
            // symbol.
            pointNameInput.EditComponent.Text = currentPoint.PointName;
            pointNameInput.EditComponent.AfterTextChanged += OnPointNameChanged;
            // The same box feeds both the smart pole name (after the change) and the drawing's
            // symbol choice (during the change).
            pointNameInput.EditComponent.TextChanged += OnCadTextChanged;

            codesInput = FindViewById<PanelCodesInput>(Resource.Id.inputCodePoint);
            // Picking a survey code and using a quick code each have their own handler.
            codesInput.OnSelectedSurveyCode += OnSurveyCodeClicked;
            codesInput.OnQuickCode += OnMeasureAfterQuickCodeChanged;

            buttonLayout = FindViewById<LinearLayout>(Resource.Id.grdQCode);
            antennaHeightButton = FindViewById<Button>(Resource.Id.btnHAntenna);
            antennaHeightButton.Click += OnAntennaHeightButtonClick;
            ActionButton = FindViewById<Button>(Resource.Id.btnMultiCode);
            // The button found as btnMultiCode is the linework action button.
            ActionButton.Click += OnLineWorkClick;
            progressBar = FindViewById<ProgressBar>(Resource.Id.pbProgress);
            statusText = FindViewById<TextView>(Resource.Id.lbProgress);

            // The linework on the drawing and the map; the code box shows the active line's code.
            surveyContext.LineWorkManager.InitComponent(this, cadView, mapViewer, null, ActionButton, codesInput);
            surveyContext.LineWorkManager.BeginUpdate();
            // With an active linework or linework command, the code box shows that linework's
            // code; otherwise it shows the point's own code. The fill is bracketed by BeginUpdate
            // and EndUpdate, as in OnNewIntent.
            if (surveyContext.LineWorkManager.LineworksActive || surveyContext.LineWorkManager.LineworksCommandActive)
                codesInput.EditComponent.Text = surveyContext.LineWorkManager.CurrentLineWork.Code;
            else
                codesInput.EditComponent.Text = currentPoint.PointCode;
            surveyContext.LineWorkManager.EndUpdate();
            surveyContext.LineWorkManager.SetLineworkButton();
            // OnNewIntent turns this flag off while it refills the boxes and turns it back on
            // afterwards.
            ShowLineworkCode = true;

            // The drawing is shown first, with its handlers.
            gpsPositionHandler = OnCadPositionUpdated;
            mapState = UpdateCurrentPositionVisibility;
            cadState = OnTopoPointReceived;
            resetPointHandler = OnIdle;

            // The receiver's poll, one tick an update (UpdateSurveyTick).
            pollTimer = new System.Timers.Timer();
            // There is one tick per receiver update: at 1000 ms the poll runs once a second. The
            // timer is only created here, and OnResume calls StartPolling.
            pollTimer.Interval = gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency;
            pollTimer.Elapsed += OnPollTimerElapsed;

            // Topo points from collaborators are received only when that setting is on, while
            // messages are always received. OnDestroy removes both handlers either way.
            if (Collaboration.Settings.Receive_TopoPoint)
                Collaboration.OnReceiveTopoPoint += OnTopoPointReceived;
            Collaboration.OnReceiveMessage += OnTextMessageReceived;

            // The smart pole manager holds this activity until OnDestroy clears it after
            // base.OnDestroy.
            MainActivity.AppActivity.SmartPoleManager.ActivityGPSSurvey = this;

            // The button manager's folder is built on external storage from the cloud client id,
            // the app folder and the data folder, and ends with a slash.
            XDoButtonManager.Init(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + CommandLineInvoker.CloudClientId
                + "/" + CommandLineInvoker.AppFolder + "/" + CommandLineInvoker.DataFolder + "/");
        }

        #endregion

        #region OnDestroy

        /// <summary>
        /// Saves the screen's state and releases what OnCreate and OnResume set up. It stops timers
        /// and measurement first, then saves the document data, disposes the views, and finally
        /// disconnects the devices.
        /// </summary>
        protected override void OnDestroy()
        {
            SaveStateOnDestroy = true;

            //unregister CollaborativeManager events
            Collaboration.OnReceiveTopoPoint -= OnTopoPointReceived;
            // Removing OnReceiveTopoPoint above does no harm even when OnCreate never added it,
            // since removing a handler that is not attached does nothing in C#.
            Collaboration.OnReceiveMessage -= OnTextMessageReceived;

            //stop the timers
            if (locatorPollTimer != null)
            {
                // The handler is detached before the timer is stopped and disposed.
                locatorPollTimer.Elapsed -= OnLocatorPollTimerElapsed;
                locatorPollTimer.Stop();
                locatorPollTimer.Dispose();
            }

            // This second timer is distinct from locatorPollTimer; both are stopped and disposed the same
            // way.
            if (pollTimer != null)
            {
                pollTimer.Elapsed -= OnPollTimerElapsed;
                pollTimer.Stop();
                pollTimer.Dispose();
            }

            //Covariance factors
            gpsReceiver.PollingCovarianceFactors(false);

            // A measurement that is still running is stopped before its epoch and completion
            // handlers are detached.
            if (gpsReceiver.GPSData.Measuring == true)
            {
                gpsReceiver.GPSData.StopMeasure();
            }

            //De-register the event
            gpsReceiver.GPSData.OnMeasuredEpoch -= ProcessMeasurement;
            gpsReceiver.GPSData.OnMeasureCompleted -= HandleStopRequest;


            FinishPointLogging(false);

            gpsReceiver.GPSProfile.UpdateProfile();


            // The point's code is stored on the line store's last point before the line store is
            // saved to the database.
            surveyContext.LineStore.LastPoint.PointCode = currentPoint.PointCode;

            surveyContext.LineStore.Save(surveyContext.Database);

            if (cadView != null)
            {
                // The saved view is the one OnCreate restores when its X1 differs from X2.
                surveyContext.CadConfig.CurrentView = cadView.GetCurrentView();
                surveyContext.CadConfig.Save(surveyContext.Database);
            }

            // The configuration is saved only when the panel's setting differs from it, which
            // avoids a database write otherwise.
            if (coordsPanel.ShowLatLong != surveyContext.SurveyConfig.ShowGPSLatLong)
            {
                surveyContext.SurveyConfig.ShowGPSLatLong = coordsPanel.ShowLatLong;
                surveyContext.SurveyConfig.Save(surveyContext.Database);
            }

            if (cadView != null)
            {
                // The preview bitmap is taken while the drawing view still exists, and only then
                // is the view disposed.
                Bitmap bmp = cadView.GetCurrentViewAsBitmap(true);
                surveyContext.SavePreviewImage(bmp);
                cadView.Dispose();
            }

            if (glViewer != null)
            {
                glViewer.Dispose();
                // glViewer is set to null after disposal, so later checks see no 3D view.
                glViewer = null;
            }


            mapViewer.Dispose();

            // The document's lines are processed after the views are gone.
            surveyContext.Survey.ProcessLines();

            if (MainActivity.AppActivity.LaserDisto != null)
            {
                if (MainActivity.AppActivity.LaserDisto.IsConnected)
                {
                    MainActivity.AppActivity.DisconnectLaserDisto();
                }
            }
            if (MainActivity.AppActivity.Locator != null)
            {
                if (MainActivity.AppActivity.Locator.IsConnected)
                {
                    // The depth handler is removed before the locator is disconnected. This
                    // mirrors OnCreate, which added it only for a connected locator.
                    MainActivity.AppActivity.Locator.OnGetDepthData -= OnAntennaHeightChanged;
                    MainActivity.AppActivity.DisconnectLocator(true);
                }
            }

            base.OnDestroy();

            // The smart pole manager's reference to this screen is cleared only after
            // base.OnDestroy, and ClearSurvey then resets its survey state.
            MainActivity.AppActivity.SmartPoleManager.ActivityGPSSurvey = null;
            MainActivity.AppActivity.SmartPoleManager.ClearSurvey();
        }

        #endregion

        #region OnNewIntent

        /// <summary>
        /// Reuses the running screen for a new point. It reloads layer, code and name from the
        /// smart pole manager, rebinds the linework manager, restores the smart pole's drawing
        /// view, refills both boxes and rebinds the panels.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            currentPoint.LayerIndex = surveyContext.CadConfig.LayerPoints;
            currentPoint.PointCode = MainActivity.AppActivity.SmartPoleManager.PointCode;
            currentPoint.PointName = MainActivity.AppActivity.SmartPoleManager.PointName;

            surveyContext.LineWorkManager.InitComponent(this, cadView, mapViewer, null, ActionButton, codesInput);

            if (cadView.Visibility == ViewStates.Visible)
            {
                RectangleD newCurrentView = MainActivity.AppActivity.SmartPoleManager.CadCurrentView;
                // As in OnCreate, a view whose X1 equals X2 counts as no stored view, and the
                // drawing's view is then left unchanged.
                if (newCurrentView.X1 != MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X2)
                {
                    cadView.SetCurrentView(MainActivity.AppActivity.SmartPoleManager.CadCurrentView, true, false);
                }
            }
            // The flag stays off while the boxes are refilled and is turned back on below.
            ShowLineworkCode = false;
            surveyContext.LineWorkManager.BeginUpdate();
            if (surveyContext.LineWorkManager.LineworksActive || surveyContext.LineWorkManager.LineworksCommandActive)
            {
                codesInput.EditComponent.Text = surveyContext.LineWorkManager.CurrentLineWork.Code;
            }
            else
            {
                codesInput.EditComponent.Text = currentPoint.PointCode;
            }
            // Unlike in OnCreate, the name box already has its handlers here. Setting the text
            // therefore also runs OnPointNameChanged and OnCadTextChanged.
            pointNameInput.EditComponent.Text = currentPoint.PointName;
            surveyContext.LineWorkManager.EndUpdate();
            surveyContext.LineWorkManager.SetLineworkButton();

            ShowLineworkCode = true;

            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);


            // The base call comes last, after the screen has been refreshed.
            base.OnNewIntent(intent);
        }

        #endregion

        #region OnResume


        protected override void OnResume()
        {
            base.OnResume();


            // Returns before any subscription when the app has no receiver.
            if (MainActivity.AppActivity.Gps == null)
                return;

            // Every handler added here is removed in OnPause. Since both methods run on each
            // cycle, a missing removal would make a button press run its handler twice after the
            // next resume.
            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += OnSurveyButtonClick;
            XDoButtonManager.OnDoubleClick += OnSurveyButtonDoubleClick;
            XDoButtonManager.OnHoldClick += OnSurveyButtonHold;

            // The null check makes sure the smart pole button is added only once, on the first
            // resume where the manager is activable.
            if (MainActivity.AppActivity.SmartPoleManager.Activable && SmartPoleButton == null)
            {
                SmartPoleButton = AppBar.AddNotifyButton(Resource.Drawable.PoleSend, Resource.Drawable.PoleOn, SeparatorType.Before, int.MaxValue);
                SmartPoleButton.Click += OnSurveyTimerTick;
            }

            // The 3D view is resumed only when it is visible, and OnPause pauses it under the same
            // test.
            if (glViewer != null)
            {
                if (glViewer.Visibility == ViewStates.Visible)
                    glViewer.OnResume();
            }

            gpsReceiver.GPSData.OnMeasuredEpoch += ProcessMeasurement;
            gpsReceiver.GPSData.OnMeasureCompleted += HandleStopRequest;

            // SensorsActive records whether the listeners below were registered, and OnPause
            // checks it.
            SensorsActive = false;
            if (surveyContext.SurveyConfig.CheckEBubble)
            {
                // The device sensors drive the bubble only when the bubble check is on and the
                // sensors mode is EBubbleGPSReceiver. Both sensors report at the UI rate.
                if ((int)surveyContext.SurveyConfig.SensorsMode == (int)TCheckSensorsMode.EBubbleGPSReceiver)
                {
                    SensorsActive = true;
                    SensorManager.RegisterListener(this, PrimarySensor,
                                    SensorDelay.Ui);
                    SensorManager.RegisterListener(this, SecondarySensor,
                                    SensorDelay.Ui);
                }
            }

            StartPolling();
            // IsResumed becomes true only at the end of this method. While it is false, the switch
            // back to the map and the collaboration steps are skipped.
            if (IsResumed == true && LastViewMode == (short)GPSStates.MapContainer)
            {
                SwitchToMap();
            }

            if (IsResumed == true && Collaboration.Connected == true)
            {
                // The message button is added once, with the new-messages icon when unread
                // messages exist.
                if (MessageButton == null)
                {
                    if (Collaboration.ExistsNewMessage == true)
                        MessageButton = AppBar.AddNotifyButton(Resource.Drawable.collab_new_msgs, Resource.Drawable.collab_new_msgs_check, SeparatorType.Before, int.MaxValue);
                    else
                        MessageButton = AppBar.AddNotifyButton(Resource.Drawable.collab_connected, Resource.Drawable.collab_connected_check, SeparatorType.Before, int.MaxValue);
                    MessageButton.Click += OpenLiveView;
                }

                // The history load task starts on every resume that passes the checks above.
                AsyncTask at = new HistoryLoadTask(this).Execute("");
            }

            if (Collaboration.Connected == true)
                AppBar.SetNotyfyVisibility(Resource.Drawable.collab_connected_check, ViewStates.Visible);
            else
                AppBar.SetNotyfyVisibility(Resource.Drawable.collab_connected, ViewStates.Gone);

            // The reconnect handler is added on each resume and removed in OnPause.
            Collaboration.OnReconnect += StartBackgroundTask;

            RefreshAntennaHeightButton();
            IsResumed = true;
        }

        #endregion

        #region OnPause


        /// <summary>
        /// Removes what OnResume added and stops polling. Before that, it records which view is
        /// showing and hands the drawing's view to the smart pole manager.
        /// </summary>
        protected override void OnPause()
        {
            XDoButtonManager.OnClick -= OnSurveyButtonClick;
            XDoButtonManager.OnDoubleClick -= OnSurveyButtonDoubleClick;
            XDoButtonManager.OnHoldClick -= OnSurveyButtonHold;
            XDoButtonManager.UnregisterButtonsEvents();

            // When neither the drawing nor the map is visible, LastViewMode keeps its earlier
            // value.
            if (cadView.Visibility == ViewStates.Visible)
                LastViewMode = (short)GPSStates.CadContainer;
            else if (mapViewer.Visibility == ViewStates.Visible)
                LastViewMode = (short)GPSStates.MapContainer;

            if (cadView.Visibility == ViewStates.Visible)
            {
                // When the drawing is hidden the manager gets default(RectangleD) instead of a
                // view.
                MainActivity.AppActivity.SmartPoleManager.SetCurrentView(cadView.GetCurrentView(), true);
            }
            else
            {
                MainActivity.AppActivity.SmartPoleManager.SetCurrentView(default(RectangleD), true);
            }

            Collaboration.OnReconnect -= StartBackgroundTask;

            if (glViewer != null)
            {
                if (glViewer.Visibility == ViewStates.Visible)
                    glViewer.OnPause();
            }


            gpsReceiver.GPSData.OnMeasuredEpoch -= ProcessMeasurement;
            gpsReceiver.GPSData.OnMeasureCompleted -= HandleStopRequest;

            // Because && binds tighter than ||, the listeners are removed either when the bubble
            // check and sensors mode match or whenever SensorsActive is set.
            if ((surveyContext.SurveyConfig.CheckEBubble == true) && ((int)surveyContext.SurveyConfig.SensorsMode == (int)TCheckSensorsMode.EBubbleGPSReceiver) || SensorsActive == true)
            {
                SensorManager.UnregisterListener(this, PrimarySensor);
                SensorManager.UnregisterListener(this, SecondarySensor);
                SensorsActive = false;
            }

            StopPollingAndSensors();

            // The base call comes last, after everything this screen started has been stopped.
            base.OnPause();
        }

        #endregion

        #region Device buttons events implementation

        /// <summary>
        /// Either volume key toggles measuring and returns true. This consumes the key press, so
        /// the volume does not change; other keys go to the base class.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown || keyCode == Keycode.VolumeUp)
            {
                ToggleMeasuring(true);
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Tests the event's own key code rather than the keyCode argument. It toggles measuring
        /// and returns true for either volume key, and returns false for every other key.
        /// </summary>
        private Boolean HandleVolumeKey(Keycode keyCode, KeyEvent e)
        {
            if (e.KeyCode == Keycode.VolumeDown || e.KeyCode == Keycode.VolumeUp)
            {
                ToggleMeasuring(true);
                return true;
            }
            return false;
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // The bubble's rotation is refreshed from the new screen orientation before the base
            // handles the change.
            gpsReceiver.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        #endregion
    }
}
