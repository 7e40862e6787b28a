/*
 * Runs the lifecycle of a GPS stakeout screen. OnResume hooks the hardware-button and GPS
 * measurement events, may register accelerometer and magnetometer listeners, and starts the
 * refresh timer and GPS polling through StartMeasuring; OnPause detaches the same handlers and
 * calls StopMeasuring. OnDestroy stops any running measurement, tears down the timer, views and
 * target marker, and saves formatting and survey settings. OnActivityResult branches on the
 * request code of each child activity to store points, reapply quality and bubble settings, change
 * the reference surface or set a map. Timer ticks are passed to the UI thread, and three flags
 * decide which visible views get regenerated.
 */
using Android.App;
using Android.Content;
using MIRITIA.XDoButton;
using Android.Content.Res;
using Android.Hardware;
using Android.Views;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using XPAD.GPS;
using XPAD.MAP;
using Surveying;


namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Handles a selection change from topoPointPanel. It does nothing when the panel or its
        /// selection is null, so this handler never passes null to SetCurrentPoint.
        /// </summary>
        private void OnPointSelectedChanged(object sender, EventArgs e)
        {
            if (topoPointPanel != null)
            {
                if (topoPointPanel.PointSelected != null)
                {
                    SetCurrentPoint(topoPointPanel.PointSelected);
                }
            }
        }

        protected override void OnDestroy()
        {
            // Assigned before the timer is torn down. OnRefreshTimerElapsed skips the UI update
            // whenever this flag is true, so a tick that still arrives during teardown reads the
            // new value.
            isStakeoutActive = ResourceIds.GetInt(157283) != 0;

            if (refreshTimer != null)
            {
                // Delegate removal matches on target and method, so a new delegate over
                // OnRefreshTimerElapsed detaches the one that was added.
                refreshTimer.Elapsed -= new ElapsedEventHandler(OnRefreshTimerElapsed);
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }

            // If in measure we have to stop measure  
            if (gpsReceiver.GPSData.Measuring)
            {
                gpsReceiver.GPSData.StopMeasure();
            }
            // These handlers are also detached in OnPause; removing a delegate that is not in the
            // invocation list leaves the event unchanged.
            gpsReceiver.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(SetProgress);
            gpsReceiver.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(RefreshOnUiThread);
            
            if (cadView != null)
            {
                cadView.Dispose();
            }

            if (glViewer != null)
            {
                glViewer.Dispose();
                // Cleared so that the null checks in RegenVisibleViews and GetCurrentDirection
                // take their fallback paths afterwards.
                glViewer = null;
            }

            if (targetMarker != null)
            {
                // The marker is removed from its map first, then disposed and cleared.
                targetMarker.Remove();
                targetMarker.Dispose();
                targetMarker = null;
            }

            mapView.Dispose();

            gpsReceiver.GPSProfile.UpdateProfile();

            // The formats are written before the survey settings, and only the
            // lat/long display flag and the reference point are changed before Save.
            AppState.Formatting.Save(AppState.Context);
            AppState.SurveySettings2.ShowGPSLatLong = coordsPanel.ShowLatLong;
            AppState.SurveySettings2.StakeoutRefPoint = referencePoint;
            AppState.SurveySettings2.Save(AppState.Context);
            
            base.OnDestroy();
        }

		protected override void OnResume()
		{
			base.OnResume();
            // The button manager is registered before the click, double-click and hold handlers
            // are attached; OnPause detaches them and then unregisters, in the reverse order.
            MIRITIA.XDoButton.XDoButtonManager.RegisterButtonsEvents();

            XDoButtonManager.OnClick += OnStakeoutClick;
            XDoButtonManager.OnDoubleClick += OnStakeoutDoubleClick;
            XDoButtonManager.OnHoldClick += OnStakeoutHold;
            
            // The GL viewer is only resumed when visible, matching the same visibility test in
            // OnPause.
            if (this.glViewer != null && this.glViewer.Visibility == ViewStates.Visible)
            {
                glViewer.OnResume();
            }

            // Attached on every resume and detached on every pause, so each GPS epoch and
            // completion raises one call to SetProgress and one to RefreshOnUiThread.
            gpsReceiver.GPSData.OnMeasuredEpoch += new OnGPSNewEpochEventHandler(SetProgress);
            gpsReceiver.GPSData.OnMeasureCompleted += new OnGPSMeasureCompletedEventHandler(RefreshOnUiThread);
            
            // Reset from the resource table here and possibly reassigned inside the sensor branch;
            // OnPause reads it to decide whether to unregister the sensor listeners.
            isCalibrating = ResourceIds.GetInt(157287) != 0;

            if (AppState.SurveySettings2.CheckEBubble)
            {
                // The accelerometer and magnetometer listeners are only registered when the
                // e-bubble check is on and SensorsMode equals a value from the resource table.
                if ((int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(157291)) 
                {
                    isCalibrating = ResourceIds.GetInt(157295) != 0;
                    bool SuccesOnSensorRegister = sensorManager.RegisterListener(this, accelerometer, (SensorDelay)ResourceIds.GetInt(157299));
                    bool SuccessOnSensorRegMag = sensorManager.RegisterListener(this, magnetometer, (SensorDelay)ResourceIds.GetInt(157303));
                }
            }
			// StartMeasuring reads isAutoAdvance before it is reassigned on the next line, so this
			// call uses the value held before this resume.
			StartMeasuring();
            isAutoAdvance = ResourceIds.GetInt(157307) != 0;

		}

		protected override void OnPause()
		{
			base.OnPause();
            XDoButtonManager.OnClick -= OnStakeoutClick;
            XDoButtonManager.OnDoubleClick -= OnStakeoutDoubleClick;
            XDoButtonManager.OnHoldClick -= OnStakeoutHold;

            XDoButtonManager.UnregisterButtonsEvents();

            if (glViewer != null && glViewer.Visibility == ViewStates.Visible)
            {
                glViewer.OnPause();
            }

            gpsReceiver.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(SetProgress);
            gpsReceiver.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(RefreshOnUiThread);

            // De-register data listerners if settings have not changed 
            if (isCalibrating || (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(157311))) 
            {
                // The listeners are removed when isCalibrating is set, or when the same kind of
                // settings test used in OnResume holds; isCalibrating is then reset.
                this.sensorManager.UnregisterListener(this, this.accelerometer);
                this.sensorManager.UnregisterListener(this, this.magnetometer);
                isCalibrating = ResourceIds.GetInt(157315) != 0;
            }

            // Stops the refresh timer, GPS polling and the direction sensor started in OnResume.
            StopMeasuring();
            
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // Change rotation to new orientation
            gpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            
            base.OnActivityResult(requestCode, resultCode, data);
            // Each branch matches the request code of one child activity. A code or result value
            // that matches no branch is ignored after the base call.
            if (requestCode == messageResourceId)
            {
                // Only the expected result value stores the point. Any other result sets
                // isMapReady, which also makes OnRefreshTimerElapsed skip its UI updates.
                if ((int)resultCode == ResourceIds.GetInt(157319))
                {
                    StartStorePoint();
                }
                else
                {
                    isMapReady = ResourceIds.GetInt(157323) != 0;
                }
            }
            else if (requestCode == pointRequestCode)
            {
                if ((int)resultCode == ResourceIds.GetInt(157327))
                {
                    #region Retreive settings variables from intent data
                    // Each extra is read under a key from the string table, with a default from
                    // the resource table when it is absent.
                    string strProfileName = data.GetStringExtra(StringTable.GetString2(969));
                    string strLocalBaseProfileName = data.GetStringExtra(StringTable.GetString2(982));
                    string strRoveProfileName = data.GetStringExtra(StringTable.GetString2(995));
                    bool IsStakeoutBase = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(157331) != 0);
                    int btLocalPointerConnectionType = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(157335));
                    short sBTLocalPointerPortAndroid = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(157339));
                    short sBTLocalPointerPortWin = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(157343)); 
                    float fBTLBPointerAdditionalHeight = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(157347));
                    #endregion

                    SavePoint(strProfileName, strLocalBaseProfileName, strRoveProfileName, IsStakeoutBase, btLocalPointerConnectionType, sBTLocalPointerPortAndroid, sBTLocalPointerPortWin, fBTLBPointerAdditionalHeight);
                    // After the point is saved, the screen closes itself when the bubble is
                    // visible.
                    if (this.isBubbleVisible)
                    {
                        this.Finish();
                    }
                }
                else
                {
                    isMapReady = ResourceIds.GetInt(157351) != 0;
                }
            }
            // Check for return from GPS general settings
            else if (requestCode == settingsRequestCode)
            {
                // Apply quality settings
                gpsReceiver.GPSData.SetControlQuality(AppState.SurveySettings2.CheckRMS,
                    AppState.SurveySettings2.HRMSMax,
                    AppState.SurveySettings2.VRMSMax,
                    AppState.SurveySettings2.CheckDOP,
                    AppState.SurveySettings2.DOPMax,
                    AppState.SurveySettings2.CheckSatellites,
                    (int)AppState.SurveySettings2.SatellitesMin,
                    AppState.SurveySettings2.CheckEBubble,
                    AppState.SurveySettings2.SensorsMode, 
                    AppState.SurveySettings2.EBubbleMaxErr,
                    AppState.SurveySettings2.CheckFixedPosition);
                // The compass flag is applied to the receiver and also to the bubble view below,
                // so both use the same setting.
                gpsReceiver.UseCompass = AppState.SurveySettings2.CheckEBubblePlusCompass;
                
                // Actulizamos electronic bubble
                bubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
                bubbleView.DisplayNorth = AppState.SurveySettings2.CheckEBubblePlusCompass;
                // OnSensorChanged starts a bubble calibration only while this flag is false and
                // CheckEBubble is on, so copying eBubbleChecked here controls whether calibration
                // runs again.
                bubbleCalibrating = eBubbleChecked;
                bubbleView.Visibility = AppState.SurveySettings2.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);

                // Proximity Control 
                if (AppState.SurveySettings2.CompassLimit >= ResourceIds.GetSingle(157355) && AppState.SurveySettings2.CompassLimit <= ResourceIds.GetSingle(157359))
                {
                    stakeoutPanel.ExternalLimit = (double)AppState.SurveySettings2.CompassLimit;
                }
                else
                {
                    stakeoutPanel.ExternalLimit = ResourceIds.GetDouble(157363);
                }
                stakeoutPanel.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;

                // Refreshed after the settings change so the reference direction, its icons and
                // the vocal icon reflect the new settings.
                UpdateReferenceDirection();
                UpdateReferenceIcons();
                UpdateVocalIcon();

                //Proximity Control update tolerances
                eastArrow.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
                northArrow.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
                // The azimuth arrow takes the elevation tolerance, while the east and north arrows
                // take the distance tolerance.
                azimuthArrow.Tolerance = (double)AppState.SurveySettings2.ElevTolerance;

                CheckLocalization();
				LoadDisplayFlags();
            }
            else if (requestCode == bubbleRequestCode)
            {
                // Results from the bubble activity return here and need no handling.
                return;
            }
            else if (requestCode == antennaHeightRequestCode && (int)resultCode == ResourceIds.GetInt(157371))
            {
                UpdateAntennaHeightText();
            }
            else if (requestCode == cancelResourceId && (int)resultCode == ResourceIds.GetInt(157375))
            {
                if (data != null)
                {
                    // The temporary object is fetched by index before the list is cleared on the
                    // next line. The cast throws InvalidCastException if the stored object is not
                    // a FieldbookNote.
                    FieldbookNote note = (FieldbookNote)AppState.LineProcessor.GetTmpMeasureObj(ResourceIds.GetInt(157379));
                    AppState.LineProcessor.ClearTmpMeasureList(); //Borramos la lista
                    note.Save(AppState.Context);
                    AppState.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(157383), (CadEntity)note);

                }

            }
            else if (requestCode == errorResourceId || requestCode == successResourceId)
            {
                if ((int)resultCode == ResourceIds.GetInt(157387) && data != null)
                {
                    // Same fetch-then-clear order for the temporary topo point. The point is then
                    // handed to the panel as its selection.
                    selectedTopoPoint = AppState.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(157391));
                    AppState.LineProcessor.ClearTmpTopoPointList();
                    isNearestMode = ResourceIds.GetInt(157395) != 0;
                    this.topoPointPanel.PointSelected = selectedTopoPoint;
                }
            }
            else if (requestCode == jobSurveyRequestCode)
            {
                LoadDisplayFlags();
            }
            else if (requestCode == infoResourceId && (int)resultCode == ResourceIds.GetInt(157399))
            {
                // The int extra is cast to uint, so a negative value wraps around; for example, -1
                // becomes 4294967295.
                uint surfaceId = (uint)data.GetIntExtra(StringTable.GetString2(10011), ResourceIds.GetInt(157403));
                AppState.SurveySettings2.DisplayReferenceSurvey = data.GetBooleanExtra(StringTable.GetString2(10032), ResourceIds.GetInt(157407) != 0);
                // The surface is reloaded only when the id differs. The old surface is always
                // unloaded first, and a new one is loaded only when the id is above a resource
                // threshold.
                if (AppState.SurveySettings2.ReferenceSurfaceID != surfaceId)
                {
                    AppState.SurveySettings2.UnloadReferenceSurface();
                    if (surfaceId > (uint)ResourceIds.GetInt(157411))
                    {
                        AppState.SurveySettings2.ReferenceSurfaceID = surfaceId;
                        AppState.SurveySettings2.LoadReferenceSurface();
                    }
                }
                // Settings are saved whether or not the surface changed. The arrow then takes its
                // elevation from the surface if one is loaded, and the CAD view is regenerated to
                // show the result.
                AppState.SurveySettings2.Save(AppState.Context);
                azimuthArrow.ElevationFromSurface = AppState.SurveySettings2.IsReferenceSurface;
                cadView.Regen();
            }
            else if (requestCode == closeResourceId && data != null)
            {
                // Applies the map chosen in the returned intent to mapView for this session.
                dlgSelectMap.SetMap(data, mapView, session);
            }
            else if (requestCode == ResourceIds.GetInt(157415))
            {
                OnExecuteApk(bubbleClick);
            }
            else if (requestCode == ResourceIds.GetInt(157419))
            {
                bubbleClick.ConnectDevice(this, new WaitingDialogTaskMainProc(ConnectGpsInBackground), new ProgressDialogTaskCompleteProc(RefreshOnUiThread));
            }
        }

        private void OnBatteryInfoClicked(object sender, EventArgs e)
        {
            // Opens the battery screen; no result is requested, so nothing comes back through
            // OnActivityResult.
            Intent intentGPSProfiles = new Intent(this, typeof(GPSBatteryActivity));
            StartActivity(intentGPSProfiles);
        }

        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();
            // Gets battery levels
            gpsReceiver.GetBatteryLevels();
            // The indicator image is chosen from battery A's level after GetBatteryLevels
            // refreshes the readings.
            SignalIndicator.SetSignalImage(primaryImageButton, gpsReceiver.GPSData.BatteryALevel);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 closes the screen. The other positions are compared with resource values,
            // two of them toggle measurement, and any unmatched position is ignored.
            if (position == 0)
            {
                this.Finish();
            }
            else if (position == ResourceIds.GetInt(157423))
            {
                ShowActionMenu();
            }
            else if (position == ResourceIds.GetInt(157427))
            {
                ShowPointMenu();
            }
            else if (position == ResourceIds.GetInt(157431) || position == ResourceIds.GetInt(157435))
            {
                ToggleMeasurement();
            }
        }

        private void LoadDisplayFlags()
        {
            // Each flag is set from the resource table and then consumed by RegenVisibleViews.
            isTimerRunning = ResourceIds.GetInt(157439) != 0;
            gridLoaded = ResourceIds.GetInt(157443) != 0;
            isResumed = ResourceIds.GetInt(157447) != 0;
            RegenVisibleViews();
        }

        private void RegenVisibleViews()
        {
            // A view is regenerated only when its flag is set, the view exists and it is visible.
            // The flag is reassigned only inside the branch, so a hidden view keeps its pending
            // flag until a later call finds it visible.
            if (isTimerRunning && cadView != null && cadView.Visibility == ViewStates.Visible)
            {
                cadView.Regen();
                isTimerRunning = ResourceIds.GetInt(157451) != 0;
            }

            if (gridLoaded && glViewer != null && glViewer.Visibility == ViewStates.Visible)
            {
                glViewer.GLView.Regen();
                gridLoaded = ResourceIds.GetInt(157455) != 0;
            }

            if (isResumed && mapView != null && mapView.Visibility == ViewStates.Visible)
            {
                mapView.Regen();
                isResumed = ResourceIds.GetInt(157459) != 0;
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the view update is posted
        /// with RunOnUiThread.
        /// </summary>
        private void OnRefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (isStakeoutActive || isMapReady)
            {
                return;
            }
            RunOnUiThread(new Action(ProcessGpsUpdate));
        }

        /// <summary>
        /// With the GL viewer visible, the device azimuth is shifted by the localization offset;
        /// otherwise the GPS direction is shifted by azimuthBase. For example, an azimuth of 90
        /// plus an offset of 2.5 gives 92.5.
        /// </summary>
        private double GetCurrentDirection()
        {
            double direction;
            if (glViewer != null && glViewer.Visibility == ViewStates.Visible)
            {
                direction = MainActivity.AppActivity.GetAzimuth() + AppState.LocalizationService.AzimuthOffset;
            }
            else
            {
                direction = gpsReceiver.GPSData.Direction + azimuthBase;
            }
            return direction;
        }

        private void StartMeasuring()
        {
            // In auto-advance mode polling is started on the UI thread through StartGpsPolling;
            // otherwise it starts directly with a request kind from the resource table. The
            // direction sensor is activated in both cases.
            refreshTimer.Start();
            if (isAutoAdvance)
            {
                RunOnUiThread(new Action(StartGpsPolling));
            }
            else
            {
                gpsReceiver.StartPolling((GPSPollingRequest)ResourceIds.GetInt(157463));
            }
            MainActivity.AppActivity.ActivateDirectionSensor();
        }

        private void StopMeasuring()
        {
            // Reverses StartMeasuring: it stops the timer, GPS polling and the direction sensor.
            refreshTimer.Stop();
            gpsReceiver.StopPolling();
            MainActivity.AppActivity.DeactivateDirectionSensor();
        }

        #region Sensors
        // On sensor event
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized locks on this instance for the whole call, so callbacks from the
        /// accelerometer and magnetometer are handled one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // While bubbleCalibrating stays false and CheckEBubble is on, each sensor event posts
            // another StartBubbleCalibration to the UI thread.
            if (!bubbleCalibrating)
            {
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    RunOnUiThread(new Action(StartBubbleCalibration));
                }
            }

            // Now proces the e-bubble data
            gpsReceiver.GPSData.BubblePosition.SetSensorEventData(e);
        }

        #endregion
    }
}
