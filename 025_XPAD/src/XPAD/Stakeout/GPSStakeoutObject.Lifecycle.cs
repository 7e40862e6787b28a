/*
 * Runs the lifecycle and event wiring of a GPS stakeout activity. OnResume subscribes to
 * hardware-button events, GPS measurement events and, when settings call for it, the accelerometer
 * and magnetometer, then starts timer and receiver polling; OnPause undoes each of these, so the
 * two must stay paired. OnDestroy stops the timer and any running measurement, releases map and
 * CAD views, and saves profile, formatting and toolbar settings. OnActivityResult branches on the
 * request code to apply what child screens return. Timer ticks post GPS display updates to the UI
 * thread unless isReady or hasFix suppresses them.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Hardware;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;

using MIRITIA.Core;
using MIRITIA.Collaborative;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.XDoButton;

using Surveying;

using XPAD.Survey;
using XPAD.MAP;
using XPAD.GPS;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutObject : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
		#region BaseActivity life cicly

		protected override void OnDestroy()
        {
			// Sets isReady, which OnPollTimerElapsed checks before posting a display update.
			isReady = ResourceIds.GetInt(243037) != 0;

			if (updateTimer != null)
            {
                // Removing with a new delegate instance works because delegate removal matches on
                // target and method, not on the instance.
                updateTimer.Elapsed -= new ElapsedEventHandler(OnPollTimerElapsed);
                updateTimer.Stop();
                updateTimer.Dispose();
            }
     
            // Stops a measurement that is still running before its handlers are detached; the
            // handlers may already be gone after OnPause.
            if (gpsReceiver.GPSData.Measuring)
                gpsReceiver.GPSData.StopMeasure();
            gpsReceiver.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(SetMeasureProgress);
            gpsReceiver.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(PostToUiThread);

			// cadView may be null and is checked, but mapViewer is disposed unconditionally. The
			// marker is removed from the map before it is disposed and then nulled.
			if (cadView != null) {
				cadView.Dispose ();
			}
			if (targetMarker != null) {
				targetMarker.Remove ();
				targetMarker.Dispose ();
				targetMarker = null;
			}
			mapViewer.Dispose ();

			// The profile, the formatting and the survey settings are each saved, and the last two
			// go to the same configuration file.
			gpsReceiver.GPSProfile.UpdateProfile();
			AppState.Formatting.Save(AppState.ConfigurationFilename);

            // To save toolbar status
            AppState.SurveySettings2.ShowGPSLatLong = coordsPanel.ShowLatLong;
            AppState.SurveySettings2.StakeoutRefPoint = referencePoint;
            AppState.SurveySettings2.Save(AppState.ConfigurationFilename);
            
            // The base is called last, after the activity's own resources are released.
            base.OnDestroy();

        }

        protected override void OnResume()
        {
            base.OnResume();

 			// The manager's button events are registered first and the handlers attached second;
 			// OnPause detaches the handlers and then unregisters.
 			XDoButtonManager.RegisterButtonsEvents ();
			XDoButtonManager.OnClick += new EventHandler_XDoAction (OnStakeoutClick);
			XDoButtonManager.OnDoubleClick += new EventHandler_XDoAction (OnStakeoutDoubleClick);
			XDoButtonManager.OnHoldClick += new EventHandler_XDoAction (OnStakeoutHold);

			// These are the same two handlers that OnPause and OnDestroy remove, so each resume
			// adds exactly one subscription.
			gpsReceiver.GPSData.OnMeasuredEpoch += new OnGPSNewEpochEventHandler(SetMeasureProgress);
            gpsReceiver.GPSData.OnMeasureCompleted += new OnGPSMeasureCompletedEventHandler(PostToUiThread);
            
            // isCompassReady is reset on each resume. It changes only when the sensors are
            // registered, and OnPause reads it to decide whether to unregister them.
            isCompassReady = ResourceIds.GetInt(243041) != 0;
            if (AppState.SurveySettings2.CheckEBubble && ((int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(243045))) {

                isCompassReady = ResourceIds.GetInt(243049) != 0;
                sensorManager.RegisterListener(this, accelerometer, (SensorDelay)ResourceIds.GetInt(243053));
                sensorManager.RegisterListener(this, magnetometer, (SensorDelay)ResourceIds.GetInt(243057));
            }

            StartGpsPolling();
        }
        protected override void OnPause()
        {
            base.OnPause();

        	// XDoButton
			XDoButtonManager.OnClick -= new EventHandler_XDoAction(OnStakeoutClick);
			XDoButtonManager.OnDoubleClick -= new EventHandler_XDoAction(OnStakeoutDoubleClick);
			XDoButtonManager.OnHoldClick -= new EventHandler_XDoAction(OnStakeoutHold);
			XDoButtonManager.UnregisterButtonsEvents ();
			
			// Survey
			gpsReceiver.GPSData.OnMeasuredEpoch -= new OnGPSNewEpochEventHandler(SetMeasureProgress);   
            gpsReceiver.GPSData.OnMeasureCompleted -= new OnGPSMeasureCompletedEventHandler(PostToUiThread);
            
            // Unregisters when the compass flag is set or when the settings condition holds, then
            // resets the flag for the next resume.
            if (isCompassReady || (AppState.SurveySettings2.CheckEBubble && ((int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(243061))))
            {
                sensorManager.UnregisterListener(this, accelerometer);
                sensorManager.UnregisterListener(this, magnetometer);
                isCompassReady = ResourceIds.GetInt(243065) != 0;
            }
            
            StopGpsPolling();
        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        	// Bubble rotation is updated from the current surface orientation before the base
        	// handles the change.
        	gpsReceiver.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation (this);
            base.OnConfigurationChanged (newConfig);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            
			// Result of the point-store screen: a matching result code starts storing; anything
			// else reassigns hasFix, which gates the timer's display updates.
			if (requestCode == iconIdSixth){
				if ((int)resultCode == ResourceIds.GetInt(243069)) {
					StartStorePoint ();
				} else {
                    hasFix = ResourceIds.GetInt(243073) != 0;
				}
			}
			else if (requestCode == iconIdFirst) {
				// Reads the point name, code, description, new-code flag, layer, style, width and
				// height extras, using defaults from ResourceIds when an extra is absent. data is
				// used without a null check on this path.
				if ((int)resultCode == ResourceIds.GetInt(243077)) {
					string surveyPoint = data.GetStringExtra(StringTable.GetString2(969));
					string surveyCode = data.GetStringExtra(StringTable.GetString2(982));
					string surveyDesc = data.GetStringExtra(StringTable.GetString2(995));
					bool newCode = data.GetBooleanExtra (StringTable.GetString2(1008), ResourceIds.GetInt(243081) != 0);
					int onLayerNumber = data.GetIntExtra (StringTable.GetString2(1023), ResourceIds.GetInt(243085));
					short style = data.GetShortExtra (StringTable.GetString2(1040), (short)ResourceIds.GetInt(243089));
					short width = data.GetShortExtra (StringTable.GetString2(1055), (short)ResourceIds.GetInt(243093));
					float heigth = data.GetFloatExtra (StringTable.GetString2(1072), ResourceIds.GetSingle(243097));
					SaveStakeoutPoint(surveyPoint, surveyCode, surveyDesc, newCode, onLayerNumber, style, width, heigth);
				} else {
                    hasFix = ResourceIds.GetInt(243101) != 0;
				}
			}			
			else if (requestCode == iconIdSecond){
				// Settings screen: reapplies the quality-control limits (RMS, DOP, satellites,
				// e-bubble, fixed position) to the GPS data and then refreshes every view that
				// depends on them.
				gpsReceiver.GPSData.SetControlQuality(AppState.SurveySettings2.CheckRMS,
					AppState.SurveySettings2.HRMSMax,
					AppState.SurveySettings2.VRMSMax,
					AppState.SurveySettings2.CheckDOP,
					AppState.SurveySettings2.DOPMax,
					AppState.SurveySettings2.CheckSatellites,
					AppState.SurveySettings2.SatellitesMin,
					AppState.SurveySettings2.CheckEBubble,
					AppState.SurveySettings2.SensorsMode,
					AppState.SurveySettings2.EBubbleMaxErr,
					AppState.SurveySettings2.CheckFixedPosition);
					gpsReceiver.UseCompass = AppState.SurveySettings2.CheckEBubblePlusCompass;

					bubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
					bubbleView.DisplayNorth = AppState.SurveySettings2.CheckEBubblePlusCompass;
					// Restores the sensor-active flag from eBubbleWasEnabled, because
					// OnCalibrateRequested may have changed it.
					isSensorActive = eBubbleWasEnabled;
					bubbleView.Visibility = AppState.SurveySettings2.GetEBubbleVisibility (gpsReceiver.TiltOnBoard);
					// CompassLimit is used only when it lies within the two bounds from
					// ResourceIds; otherwise the panel gets the default limit.
					if ((AppState.SurveySettings2.CompassLimit >= ResourceIds.GetSingle(243105)) && (AppState.SurveySettings2.CompassLimit <= ResourceIds.GetSingle(243109))) {
						stakeoutPanel.ExternalLimit = (double)AppState.SurveySettings2.CompassLimit;
					} else {
						stakeoutPanel.ExternalLimit = ResourceIds.GetDouble(243113);
					}

					stakeoutPanel.Tolerance = AppState.SurveySettings2.DistanceTolerance;

					UpdatePanelReferenceDirection ();
					UpdateReferenceButtonImage ();
					UpdateVocalInfoIcon ();

					// The north and east arrows share the distance tolerance, while the height
					// arrow uses the elevation tolerance.
					arrowNorth.Tolerance = AppState.SurveySettings2.DistanceTolerance;
					arrowEast.Tolerance = AppState.SurveySettings2.DistanceTolerance;
					arrowHeight.Tolerance = AppState.SurveySettings2.ElevTolerance;

					// Recomputes elapsedInterval, since the localization-area setting may have
					// changed.
					UpdateLocalizationState();

				if (cadView != null) {
					if (cadView.Visibility == ViewStates.Visible) {
						cadView.Regen();
					}
				}
			}
			else if (requestCode == calibrateRequestCode) {
            }
			else if (requestCode == antennaHeightRequestCode) {
				if ((int)resultCode == ResourceIds.GetInt(243121)) {
					UpdateAntennaHeightButton ();
				}
			}
			else if (requestCode == fieldBookRequestCode){
				// Takes the pending note from the line processor's temporary list before clearing
				// that list, saves it, then inserts it into the fieldbook at the position given by
				// ResourceIds.
				if ((int)resultCode == ResourceIds.GetInt(243125) && data != null) {
					FieldbookNote fieldbookNote = (FieldbookNote)AppState.LineProcessor.GetTmpMeasureObj (ResourceIds.GetInt(243129));
					AppState.LineProcessor.ClearTmpMeasureList ();
					fieldbookNote.Save (AppState.ConfigurationFilename);
					AppState.LineProcessor.Fieldbook.Insert (ResourceIds.GetInt(243133), (CadEntity)fieldbookNote);
				}
			}
			else if (requestCode == iconIdSeventh) {
				if (cadView != null) {
					if (cadView.Visibility == ViewStates.Visible) {
						cadView.Regen();
					}
				}
			}
			else if (requestCode == iconIdEighth){
				if ((int)resultCode == ResourceIds.GetInt(243137)) {
					// Surface selection: the reference surface is unloaded only when the chosen ID
					// differs, and a new one is loaded only when the ID exceeds the threshold;
					// below that, no surface remains loaded. The settings are saved either way.
					uint surfid = (uint)data.GetIntExtra (StringTable.GetString2(10011), ResourceIds.GetInt(243141));

					AppState.SurveySettings2.DisplayReferenceSurvey = data.GetBooleanExtra (StringTable.GetString2(10032), ResourceIds.GetInt(243145) != 0);
					
					if (AppState.SurveySettings2.ReferenceSurfaceID != surfid) {
						AppState.SurveySettings2.UnloadReferenceSurface ();
						if (surfid > (uint)ResourceIds.GetInt(243149)) {
							AppState.SurveySettings2.ReferenceSurfaceID = surfid;
							AppState.SurveySettings2.LoadReferenceSurface ();
						}
					}

					AppState.SurveySettings2.Save (AppState.ConfigurationFilename);

					// Elevation from the surface is applied only in stakeout modes other than the
					// two excluded here.
					if ((int)stakeoutMode != ResourceIds.GetInt(243153) && 
						(int)stakeoutMode != ResourceIds.GetInt(243157)) {
						arrowHeight.ElevationFromSurface = AppState.SurveySettings2.IsReferenceSurface;
					}
						
					cadView.Regen ();
				}
			}
			else if (requestCode == iconIdNinth){
				if (data != null){
					// The map choice is applied only when the screen returned data.
					dlgSelectMap.SetMap(data, mapViewer, session);
				}
			}
			else if (requestCode == ResourceIds.GetInt(243161)){
				// These two request codes either run calibration again or reconnect the device,
				// with InitializeGps as the work and UpdateOnUiThread as the completion callback.
				RunCalibrationApk(bubbleClick);
			}
			else if (requestCode == ResourceIds.GetInt(243165)){
				bubbleClick.ConnectDevice(this, new WaitingDialogTaskMainProc(InitializeGps), new ProgressDialogTaskCompleteProc(UpdateOnUiThread));
			}

		}

		#endregion
		
		private void OnBatteryInfoClick(object sender, EventArgs e)
        {
            // Opens the battery screen without expecting a result.
            Intent intent = new Intent((Context)this, typeof(GPSBatteryActivity));
            StartActivity(intent);
        }

        public override void OnBatteryPolling()
        {
            // After the base polling, refreshes the receiver's battery levels and shows battery
            // A's level on the back button's signal image.
            base.OnBatteryPolling();
            gpsReceiver.GetBatteryLevels();
            SignalIndicator.SetSignalImage(backButton, gpsReceiver.GPSData.BatteryALevel);
        }
        
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 closes the activity. The other positions are compared with values from
            // ResourceIds, and two different positions both toggle measurement.
            if (position == 0)
                this.Finish();
            else if (position == ResourceIds.GetInt(243169))
            	ShowMainMenu();
        	else if (position == ResourceIds.GetInt(243173))
        		ShowReferenceMenu();
        	else if (position == ResourceIds.GetInt(243177) || position == ResourceIds.GetInt(243181))
        		ToggleMeasurement();
        }

        private void OnAutoZoomClick(object sender, EventArgs e)
        {
            // Sets isVocalEnabled by comparing its current state, taken as 0 or 1, with a value
            // from ResourceIds, then shows the pressed or normal auto-zoom icon to match.
            isVocalEnabled = (isVocalEnabled ? 1 : 0) == ResourceIds.GetInt(243185);
            if (isVocalEnabled)
                iconImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
            else
                iconImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
        }
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread unless a
        /// SynchronizingObject is set, so the update is posted to the UI thread.
        /// </summary>
        private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (isReady || hasFix)
                return;
            this.RunOnUiThread(UpdateGpsReading);
        }
        private void StartGpsPolling()
        {
            // The timer and receiver polling start and stop together; StopGpsPolling reverses
            // both.
            updateTimer.Start();
            gpsReceiver.StartPolling ((GPSPollingRequest)ResourceIds.GetInt(243189));
         }
        private void StopGpsPolling()
        {
            updateTimer.Stop();
            gpsReceiver.StopPolling();
            
        }
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }
        /// <summary>
        /// Synchronized takes a lock on the instance, so sensor callbacks arriving on several
        /// threads do not overlap in here.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
       		// While the sensor is inactive and e-bubble checking is on, calibration is started on
       		// the UI thread. Every event is still forwarded to the bubble position.
       		if (!isSensorActive) {
				if (AppState.SurveySettings2.CheckEBubble) {
					RunOnUiThread (new Action (StartCalibration));
				}
        	}
        	gpsReceiver.GPSData.BubblePosition.SetSensorEventData (e);
        }

		private void SetupEBubbleClick(object sender, EventArgs e)
		{
			// A new EBubbleClick is built on each click and given the session, receiver and bubble
			// view. The size passed to DoClick is a dimension resource in pixels, truncated to
			// int.
			bubbleClick = new EBubbleClick (this, session, gpsReceiver, bubbleView);
			bubbleClick.OnCalibrate += new EventHandler(OnCalibrateRequested);
			bubbleClick.DoClick ((int)this.Resources.GetDimension (ResourceIds.GetInt(243205)));
			bubbleClick.OnCalibrateTiltedPole += new EventHandler_TiltedPole(OnCalibrateTiltedPole);
			bubbleClick.OnExecuteAPK += new EventHandler_TiltedPole(RunCalibrationApk);
		}

		private void OnCalibrateRequested(object sender, EventArgs e)
		{
			// Marks the sensor state, then opens the calibration screen only in one sensor mode.
			// Its result comes back under calibrateRequestCode, which OnActivityResult takes no
			// action on.
			isSensorActive = ResourceIds.GetInt(243209) != 0;

			if ((int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(243213)) {

				Intent intent = new Intent((Context)this, typeof(XPAD.Survey.DlgGPSBubbleCalibrate));
				StartActivityForResult(intent, calibrateRequestCode);
			}
		}

		private void OnCalibrateTiltedPole(EBubbleClick sender)
		{
			sender.CalibrateTiltedPole (this, ResourceIds.GetInt(243217)); 
		}

        private void RunCalibrationApk(EBubbleClick sender)
        {
        	// Polling stops and the device is disconnected before the external calibration is
        	// handed the Bluetooth address and the current distance-unit index.
        	StopGpsPolling();

			MainActivity.AppActivity.DisconnectDevice (ResourceIds.GetInt(243221) != 0);
            
			sender.ExecuteCalibration (this, gpsReceiver.GPSProfile.ComSettings.BTAddress, Convert.ToInt32(AppState.Formatting.DistanceUnits2.Current), ResourceIds.GetInt(243225));


        }

        private void UpdateLocalizationState()
		{
			// elapsedInterval takes the first value only when the area check is enabled, a
			// position is available and the survey mode matches; every other case falls through to
			// the second value.
			if (AppState.SurveySettings2.CheckLocalizationArea)
			{
				if (AppState.LocalizationService.IsPositionAvailable() &&
					(int)AppState.LocalizationService.SurveyMode == ResourceIds.GetInt(243193))
				{
					elapsedInterval = ResourceIds.GetInt(243197);
					return;
				}
			}
			elapsedInterval = ResourceIds.GetInt(243201);
		}


    }
}
