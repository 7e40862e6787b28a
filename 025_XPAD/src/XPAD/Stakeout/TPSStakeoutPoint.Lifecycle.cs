/*
 * Runs the lifecycle of the TPS stakeout page. OnResume subscribes hardware-button, instrument and
 * sensor handlers and then starts polling, and OnPause undoes the same steps in reverse. OnDestroy
 * stops the timer and instrument, releases the CAD view, map and marker, and saves the instrument
 * profile and survey settings. Results from child activities are routed by request code to store
 * points, reload settings, apply target parameters, swap the reference surface or change the map.
 * Timer ticks are passed to the UI thread unless tracking is on or a marker is shown. Toolbar
 * clicks are dispatched by button position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Timers;
using System.Xml;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using Surveying;
using XPAD.Instruments;

using File = Java.IO.File;
using GPSPollingRequest = MIRITIA.Instruments.GPS.GPSPollingRequest;
using TPS_Manual = MIRITIA.Instruments.TPS.TPS_Manual;
using Utils = MIRITIA.Core.Utils;
using View = Android.Views.View;

namespace XPAD.Stakeout
{
	/// <summary>
	/// Stakeout TPS page
	/// </summary>
	public partial class TPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
	{
        #region Events
		/// <summary>
		/// Shows again the point chosen in topoPointInput. If the input control or its selection is
		/// null, ShowTopoPoint is not called.
		/// </summary>
		private void OnPointSourceChanged(object sender, EventArgs e)
		{
			if (topoPointInput != null)
			{
				if (topoPointInput.PointSelected != null)
				{
					ShowTopoPoint(topoPointInput.PointSelected);
				}
			}
		}

		/// <summary>
		/// Handles the Destroy event of the Activity control. Release referenced objects and save profile to file
		/// </summary>
		protected override void OnDestroy()
		{
			// isTracking is set from a resource flag before polling stops. OnPollTimerElapsed
			// returns early while isTracking is true, so this value decides whether a tick fired
			// during teardown reaches OnUpdateTick.
			isTracking = ResourceIds.GetInt(297073) != 0;
			// stop
			StopPollingTimers(ResourceIds.GetInt(297077) != 0);
			// release the timer
			if (refreshTimer != null)
			{
				// The handler is removed before the timer is stopped and disposed, so the timer no
				// longer refers to this activity once teardown ends.
				refreshTimer.Elapsed -= OnPollTimerElapsed;
				refreshTimer.Stop();
				refreshTimer.Dispose();
			}
			// force stop measurement
			if (tpsInstrument.IsMeasuring)
			{
				// A measurement still in progress is stopped before the instrument's events are
				// detached.
				tpsInstrument.StopMeasure();
			}
			// release events to instruments
			if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
			{
				((TPS_Manual)tpsInstrument).OnTPSReadMeasure -= StartManualMeasure;
			}
			// This matches the subscription made in OnResume. Removing a handler that OnPause
			// already removed has no effect in C#.
			tpsInstrument.OnTPSSearchingPrism -= OnTpsSearchingPrism;
			// release views
			if (cadView != null)
			{
				cadView.Dispose();
			}
			if (positionMarker != null)
			{
				// The marker is removed from the map before it is disposed, then set to null so
				// later code treats it as gone.
				positionMarker.Remove();
				positionMarker.Dispose();
				positionMarker = null;
			}
			mapView.Dispose();
			// save profile
			tpsInstrument.TPSProfile.UpdateProfile();
			// save profile from job
			AppState.Formatting.Save(AppState.AppFile);
			// The current reference point is copied into the survey settings before they are
			// saved, so it is written to the settings file.
			AppState.SurveySettings2.StakeoutRefPoint = referencePoint;
			AppState.SurveySettings2.Save(AppState.AppFile);
			// pass through
			base.OnDestroy();
		}
		/// <summary>
		/// Called when [back pressed].
		/// </summary>
		public override void OnBackPressed()
		{
			// if is measuring
			if (tpsInstrument.IsMeasuring)
			{
				// Back while measuring only stops the measurement and consumes the press. A second
				// press then leaves the page.
				tpsInstrument.StopMeasure();    
				return;
			}
			base.OnBackPressed();
		}

		/// <summary>
		/// Handles the Resume event of the Activity control.
		/// </summary>
		protected override void OnResume()
		{
			// The button manager is registered before the click handlers are attached.
			base.OnResume();
			MIRITIA.XDoButton.XDoButtonManager.RegisterButtonsEvents();
			// OnPause removes these handlers with new delegates for the same target and method. C#
			// treats those delegates as equal, so each resume and pause pair leaves no duplicate
			// subscriptions.
			MIRITIA.XDoButton.XDoButtonManager.OnClick += new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutClick);
			MIRITIA.XDoButton.XDoButtonManager.OnDoubleClick += new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutDoubleClick);
			MIRITIA.XDoButton.XDoButtonManager.OnHoldClick += new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutHold);
			// register events
			if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
			{
				// create events to handle instrument commands
				((TPS_Manual)tpsInstrument).OnTPSReadMeasure += StartManualMeasure;
			}
			// The prism-search callback is attached for every instrument type; the read-measure
			// event is attached only for the manual TPS.
			tpsInstrument.OnTPSSearchingPrism += OnTpsSearchingPrism;
            // check e-bubble
            isBubbleVisible = ResourceIds.GetInt(297081) != 0;
            // The accelerometer and magnetometer are registered only when the electronic bubble
            // check is on and the sensor mode matches a resource value. isBubbleVisible records
            // this so OnPause knows to unregister them.
            if (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(297085))
            {
                isBubbleVisible = ResourceIds.GetInt(297089) != 0;
                sensorManager.RegisterListener(this, accelerometer, (SensorDelay)ResourceIds.GetInt(297093));
                sensorManager.RegisterListener(this, magnetometer, (SensorDelay)ResourceIds.GetInt(297097));
            }
			// isSoundOn works as a one-shot request: StartTurnToPoint runs with the profile's
			// auto-position setting, then the flag is reassigned from a resource value.
			if (isSoundOn)
			{
				StartTurnToPoint(tpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout);
				isSoundOn = ResourceIds.GetInt(297101) != 0;
			}
            // isAutoAdvance is reassigned on every resume, before polling starts.
            isAutoAdvance = ResourceIds.GetInt(297105) != 0;
            // start polling
            StartPolling();
		}
		/// <summary>
		/// Handles the Pause event of the Activity control. Stop control the 
		/// timer and updates measurement
		/// </summary>
		protected override void OnPause()
		{
			// These steps undo OnResume in reverse: button handlers first, then instrument events,
			// then sensors, then polling.
			base.OnPause();
			MIRITIA.XDoButton.XDoButtonManager.OnClick -= new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutClick);
			MIRITIA.XDoButton.XDoButtonManager.OnDoubleClick -= new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutDoubleClick);
			MIRITIA.XDoButton.XDoButtonManager.OnHoldClick -= new MIRITIA.XDoButton.EventHandler_XDoAction(OnStakeoutHold);
			MIRITIA.XDoButton.XDoButtonManager.UnregisterButtonsEvents();
			// unregister events
			if (tpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
			{
				((TPS_Manual)tpsInstrument).OnTPSReadMeasure -= StartManualMeasure;
			}
			tpsInstrument.OnTPSSearchingPrism -= OnTpsSearchingPrism;
			// unregister sensors
			if (isBubbleVisible || (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(297109)))
			{
				sensorManager.UnregisterListener(this, accelerometer);
				sensorManager.UnregisterListener(this, magnetometer);
				isBubbleVisible = ResourceIds.GetInt(297113) != 0;
			}
			// stop
			StopPollingTimers(ResourceIds.GetInt(297117) != 0);
		}

		/// <summary>
		/// Called when configuration changed (rotation)
		/// </summary>
		/// <param name="newConfig">new config</param>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			// rotate display
			m_BubblePos.Rotation = Utils.GetSurfaceOrientation(this);
			// pass through
			base.OnConfigurationChanged(newConfig);
		}
		#endregion

		#region Activity Results
		/// <summary>
		/// When an activity exits, passes back here.
		/// </summary>
		/// <param name="requestCode">Activity Request Code</param>
		/// <param name="resultCode">Result Code</param>
		/// <param name="data">Packaged Data</param>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			// base event
			base.OnActivityResult(requestCode, resultCode, data);
			// check request code
			if (requestCode == ResourceIds.GetInt(297121))
			{
				// Request codes are checked in sequence, and every matched branch returns, so only
				// one branch handles a given result. Here a matching result opens the store-point
				// step. Any other result reassigns isMarkerShown, which also gates timer ticks in
				// OnPollTimerElapsed.
				if ((int)resultCode == ResourceIds.GetInt(297125))
				{
					// get value 
					OpenStorePoint();
				}
				else
				{
					isMarkerShown = ResourceIds.GetInt(297129) != 0;
				}
				return;
			}
			//
			if (requestCode == ResourceIds.GetInt(297133))
			{
				if ((int)resultCode == ResourceIds.GetInt(297137))
				{
					// get values
					string id = data.GetStringExtra(StringTable.GetString2(969));
					// Each extra falls back to a resource default when it is missing from the
					// returned data.
					string code = data.GetStringExtra(StringTable.GetString2(982));
					string remark = data.GetStringExtra(StringTable.GetString2(995));
					bool addAfterAssing = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(297141) != 0);
					// The azimuth arrives as an integer part plus two short parts. They are passed
					// unchanged to SavePoint together with the elevation.
					int azim_integerpart = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(297145));
					short azim_kp1 = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(297149));
					short azim_kp2 = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(297153));
					float elevation = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(297157));
					// update
					SavePoint(id, code, remark, addAfterAssing, azim_integerpart, azim_kp1, azim_kp2, elevation);
				}
				else
				{
					// unlock
					isMarkerShown = ResourceIds.GetInt(297161) != 0;
				}
				// restart
				if (isDialogOpen)
				{
					// When isDialogOpen is set, the page finishes once the point result has been
					// handled.
					this.Finish();
					return;
				}
				return;
			}
			//
			if (requestCode == ResourceIds.GetInt(297165))
			{
				// After settings return, tolerances and icons are read again from SurveySettings2.
				// The first two arrows use the distance tolerance and the third uses the elevation
				// tolerance.
				bubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
				if (AppState.SurveySettings2.CheckEBubble)
				{
					// calibrateRequested copies eBubbleEnabled only when the bubble check is on.
					calibrateRequested = eBubbleEnabled;
					bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(297169);
				}
				else
				{
					bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(297173);
				}
				stakeoutPanel.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
				UpdateReferenceDirection();
				UpdateReferenceIcon();
				UpdateVocalIcon();
				arrowFirst.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
				arrowSecond.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
				arrowThird.Tolerance = (double)AppState.SurveySettings2.ElevTolerance;
				// setup if survey error and/or tracking on
				if (IsEdmReady)
				{
					// The display is refreshed only when the EDM reports ready.
					UpdateDisplay(ResourceIds.GetInt(297177) != 0, ResourceIds.GetInt(297181) != 0);
				}
				// update
				if (cadView != null)
				{
					if (cadView.Visibility == ViewStates.Visible)
					{
						// Regen runs only for a CAD view that exists and is visible.
						cadView.Regen();
					}
				}
				return;
			}
			if (requestCode == ResourceIds.GetInt(297185))
			{
				// This request code is consumed with no further work.
				return;
			}
			if (requestCode == ResourceIds.GetInt(297189))
			{
				RefreshScreen();
				return;
			}
			if (requestCode == ResourceIds.GetInt(297193))
			{
				if ((int)resultCode == ResourceIds.GetInt(297197))
				{
					// The temporary note is read before the temporary list is cleared. It is then
					// saved and inserted into the fieldbook at a resource-defined index.
					if (data != null)
					{
						// get 
						FieldbookNote tmpNote = (FieldbookNote)AppState.LineProcessor.GetTmpMeasureObj(ResourceIds.GetInt(297201));
						// clear
						AppState.LineProcessor.ClearTmpMeasureList();
						// save
						tmpNote.Save(AppState.AppFile);
						// insert at fieldbook
						AppState.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(297205), (CadEntity)tmpNote);
					}
				}
				return;
			}
			if ((requestCode == ResourceIds.GetInt(297209)) || 
				(requestCode == ResourceIds.GetInt(297213)))
			{
				if ((int)resultCode == ResourceIds.GetInt(297217))
				{
					if (data != null)
					{
						// The point is taken from the temporary list before the list is cleared,
						// then handed to the point input control.
						topoPoint = AppState.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(297221));
						AppState.LineProcessor.ClearTmpTopoPointList();
						topoPointInput.PointSelected = topoPoint;
					}
				}
				return;
			}
			//
			if (requestCode == ResourceIds.GetInt(297225))
			{
				// A result for this code is ignored when there is no CAD view or the view is
				// hidden.
				if (cadView == null)
				{
					return;
				}
				if (cadView.Visibility != ViewStates.Visible)
				{
					return;
				}
				cadView.Regen();
				return;
			}
			if (requestCode == ResourceIds.GetInt(297229))
			{
				// update
				UpdateReferenceDirection();
				// Reference direction, screen and EDM mode panel are refreshed in that order. The
				// display update follows only when the EDM is ready.
				RefreshOnUiThread();
				UpdatePanelEdmMode();
				if (IsEdmReady)
				{
					UpdateDisplay(ResourceIds.GetInt(297233) != 0, ResourceIds.GetInt(297237) != 0);
				}
				return;
			}
			if (requestCode == ResourceIds.GetInt(297241))
			{
				if ((int)resultCode == ResourceIds.GetInt(297245))
				{
					// Target height, offset and vertical angle are each applied only when their
					// companion boolean extra is set. A measurement then starts with whatever
					// values were applied.
					if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(297249) != 0))
					{
						TargetHeight = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(297253));
					}
					if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(297261) != 0))
					{
						TargetOffset = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(297265));
					}
					if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(297273) != 0))
					{
						VerticalAngle.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(297277));
						VerticalAngle.IsValue = ResourceIds.GetInt(297285) != 0;
					}
					StartMeasurement(ResourceIds.GetInt(297289) != 0);
				}
				return;
			}
			if (requestCode == ResourceIds.GetInt(297293))
			{
				if ((int)resultCode == ResourceIds.GetInt(297297))
				{
					// The target height comes from distanceEdit, not from the returned data. The
					// GPS antenna height is then updated to match.
					tpsInstrument.TPSProfile.TargetHeight = (float)distanceEdit.Value;
					MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
					RefreshScreen();
				}
				return;
			}
			// wms
			if (requestCode == ResourceIds.GetInt(297301))
			{
				if ((int)resultCode == ResourceIds.GetInt(297305))
				{
					// bounding box
					uint id_rs = (uint)data.GetIntExtra(StringTable.GetString2(10011), ResourceIds.GetInt(297309));
					AppState.SurveySettings2.DisplayReferenceSurvey = data.GetBooleanExtra(StringTable.GetString2(10032), ResourceIds.GetInt(297313) != 0);
					// update reference surface
					if (AppState.SurveySettings2.ReferenceSurfaceID != id_rs)
					{
						// The surface is swapped only when its ID changed. The old one is unloaded
						// first, and a new one is loaded only if the ID exceeds a resource
						// threshold, so a lower ID leaves no surface loaded.
						AppState.SurveySettings2.UnloadReferenceSurface();
						if (id_rs > (uint)ResourceIds.GetInt(297317))
						{
							AppState.SurveySettings2.ReferenceSurfaceID = id_rs;
							AppState.SurveySettings2.LoadReferenceSurface();
						}
					}
					AppState.SurveySettings2.Save(AppState.AppFile);
					// After saving, the third arrow's elevation source follows whether a reference
					// surface is now active.
					arrowThird.ElevationFromSurface = AppState.SurveySettings2.IsReferenceSurface;
					cadView.Regen();
				}
				return;
			}
			//
			if (requestCode == ResourceIds.GetInt(297321))
			{
				if (data != null)
				{
					// The map selection is applied only when result data came back.
					XPAD.MAP.dlgSelectMap.SetMap(data, mapView, session);
				}
			}
		}
        #endregion

		/// <summary>
		/// Handles the Click event of the battery info control.
		/// </summary>
		private void OnBatteryInfoClicked(object sender, EventArgs e)
		{
			// start level
			var intent = new Intent(this, typeof(XPAD.TPS.TPSBatteryActivity));
			// Opens the TPS battery page.
			this.StartActivity(intent);
		}

        #region Polling
		/// <summary>
		/// Handles the Battery Polling event of the Activity.
		/// </summary>
		public override void OnBatteryPolling()
		{
			// pass through
			base.OnBatteryPolling();
			// get charging level
			byte level;
			// The battery icon is updated only when the level is read successfully. Otherwise the
			// icon keeps its previous state.
			if (tpsInstrument.GetBatteryLevels(out level))
			{
				BatteryIconHelper.SetBatteryIcon(menuButton, level);
			}
		}

		/// <summary>
		/// Handles the Elapsed event of the polling timer.
		/// </summary>
		private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// Ticks are skipped while tracking or while a marker is shown. Elapsed can be raised
			// on a thread-pool thread, so the update is marshalled to the UI thread.
			if (isTracking || isMarkerShown)
			{
				return;
			}
			RunOnUiThread(OnUpdateTick);
		}

		/// <summary>
		/// Starts the timer and the instruments polling.
		/// </summary>
		private void StartPolling()
		{
			// The refresh timer starts first, then TPS polling, then GPS polling when the pole's
			// GPS hardware is enabled.
			refreshTimer.Start();
			tpsInstrument.StartPolling();
			if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
			{
				MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(297349));
			}
		}

		/// <summary>
		/// Stops the timer and the instruments polling.
		/// </summary>
		/// <param name="stopGps">if set to <c>true</c> stops the GPS polling too.</param>
		private void StopPollingTimers(bool stopGps)
		{
			// GPS polling stops only when stopGps is true and GPS hardware is enabled. TPS polling
			// always stops.
			refreshTimer.Stop();
			tpsInstrument.StopPolling();
			if (stopGps)
			{
				if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
				{
					MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
				}
			}
		}

		/// <summary>
		/// Called when the instrument is searching the prism.
		/// </summary>
		private void OnTpsSearchingPrism()
		{
			// The GPS-assisted prism-search setting is copied from the smart pole manager each
			// time a search starts, so changes there take effect on the next search.
			tpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
			tpsInstrument.ShowFinTargetDialog(this, AppBar.Title);
		}
		#endregion

        #region ToolBar.IOnBarListener Methods
        /// <summary>
        /// Call-back when a button of the Tool Bar is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="position">The position.</param>
        public void OnBarItemClicked(ToolBar sender, int position)
		{
			// previous button
			if (position == 0)
			{
				// back
				if (StakeoutState == 0)
				{
					// finish
					this.Finish();
					// At stakeout state 0 the previous button closes the page. In any other state
					// it sets the stakeout state to a resource value.
					return;
				}
				SetStakeoutState(ResourceIds.GetInt(297325));
				return;
			}
			// The remaining positions are compared with resource values in order; the first match
			// wins and an unmatched position is ignored.
			if (position == ResourceIds.GetInt(297329))
			{
				ShowQuickActionsMenu();
				return;
			}
			if (position == ResourceIds.GetInt(297333))
			{
				ShowTopoQuickActions();
				return;
			}
			if (position == ResourceIds.GetInt(297337))
			{
				ToggleMeasurement();
				return;
			}
			if (position == ResourceIds.GetInt(297341))
			{
				StopMeasurement();
				return;
			}
			if (position == ResourceIds.GetInt(297345))
			{
				ValidateAndStore();
				return;
			}
		}
        #endregion
       }
}
