/*
 * Handles the lifecycle, activity results and toolbar input of the total-station survey screen, as
 * one part of a partial activity class. OnResume attaches hardware-button handlers and instrument
 * events, and registers accelerometer and magnetometer listeners when the electronic bubble runs
 * in the configured sensor mode. OnPause removes those subscriptions, so repeated resume cycles do
 * not stack handlers, and OnDestroy also tears down the poll timer and any running measurement.
 * OnActivityResult branches on the request code and takes temporary points or measures from the
 * line processor, or angle, distance and offset extras from the returned intent. Most of these
 * branches then call SaveMeasurement or RunMeasureStep to store or continue the measurement.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Monitor;
using MIRITIA.Update;
using MIRITIA.XDoButton;

using XPAD.GPS;
using XPAD.Instruments;
using XPAD.TPS;

using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    public partial class TPSSurveyPos : BaseActivity, ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        protected override void OnDestroy()
        {
            // Both the paused state and the argument passed to StopSensors come from resource
            // flags rather than literals.
            IsPaused = ResourceIds.GetInt(283857) != 0;
            StopSensors(ResourceIds.GetInt(283861) != 0);

            // PollTimer can be null here. OnPollTimerElapsed is detached before the timer is
            // stopped and disposed, so it is not left subscribed to a disposed timer.
            if (PollTimer != null)
            {
                PollTimer.Elapsed -= OnPollTimerElapsed;
                PollTimer.Stop();
                PollTimer.Dispose();
            }

            // Stop any measure
            if (instrument.IsMeasuring)
                instrument.StopMeasure();

            // The cast to TPS_Manual relies on the profile ID matching the instrument's runtime
            // type. Removing a handler that OnPause already removed does nothing for a C# event,
            // so the repeat is harmless.
            if (((InstrumentProfile)instrument.TPSProfile).IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)instrument).OnTPSReadMeasure -= StartManualMeasure;
            }

            instrument.OnTPSSearchingPrism -= ShowFindTargetDialog;

            // Update the target profile internal settings
            if (isRefreshing)
                instrument.TPSProfile.UpdateProfile();

            // Lines held by the line processor are processed before base.OnDestroy runs.
            AppState.LineProcessor.ProcessLines();
            
            base.OnDestroy();
            
            // Evita que se pueda empezar una medicion SmartPole en una actividad con el modo desactivado.
            MainActivity.AppActivity.SmartPoleManager.ResetStartActivity();
        }
        /// <summary>
        /// While a measurement is running, back only stops it and the screen stays open. A second
        /// press, with nothing measuring, leaves through the base handler.
        /// </summary>
        public override void OnBackPressed()
        {
            if (instrument.IsMeasuring)
            {
                instrument.StopMeasure();
                return;
            }

            base.OnBackPressed();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Button events are registered before the click, double-click and hold handlers are
            // attached. OnPause detaches the handlers and then unregisters, in the reverse order.
            XDoButtonManager.RegisterButtonsEvents();

            XDoButtonManager.OnClick += OnSurveyClick;
            XDoButtonManager.OnDoubleClick += OnSurveyDoubleClick;
            XDoButtonManager.OnHoldClick += OnSurveyHold;

            // isDirty records whether this resume registered sensor listeners, so that OnPause
            // knows it has to unregister them. It is reset here and set again only inside the
            // sensor-mode branch.
            isDirty = ResourceIds.GetInt(283865) != 0;
            if (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(283869))
            {
                isDirty = ResourceIds.GetInt(283873) != 0;
                
                // Both sensors report to this activity through its ISensorEventListener
                // implementation. Each uses a sensor delay taken from a resource value.
                bool res = sensorManager.RegisterListener(this, accelerometer, (Android.Hardware.SensorDelay)ResourceIds.GetInt(283877));
                res = sensorManager.RegisterListener(this, magnetometer, (Android.Hardware.SensorDelay)ResourceIds.GetInt(283881));
            }

            // Only the manual instrument raises read-measure requests, which go to
            // StartManualMeasure. OnPause and OnDestroy detach this handler under the same profile
            // check.
            if (((InstrumentProfile)instrument.TPSProfile).IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                TPS_Manual tpsManualProf = (TPS_Manual)instrument;
                tpsManualProf.OnTPSReadMeasure += StartManualMeasure;
            }
            instrument.OnTPSSearchingPrism += ShowFindTargetDialog;

            // Sensors start and the view refreshes only after every subscription is in place.
            StartSensors();
            RefreshView();

            // StationOptionOne is overwritten before OnMeasureRequested runs. The pending
            // measurement request is therefore handled by the resume that found the flag set.
            if (StationOptionOne)
            {
                StationOptionOne = ResourceIds.GetInt(283885) != 0;
                OnMeasureRequested(ResourceIds.GetInt(283889) != 0);
            }
        }

        protected override void OnPause()
        {
            // The base pause runs first, and then each subscription made in OnResume is undone.
            base.OnPause();
            XDoButtonManager.OnClick -= OnSurveyClick;
            XDoButtonManager.OnDoubleClick -= OnSurveyDoubleClick;
            XDoButtonManager.OnHoldClick -= OnSurveyHold;

            XDoButtonManager.UnregisterButtonsEvents();

            if (((InstrumentProfile)instrument.TPSProfile).IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                TPS_Manual tpsManualProf = (TPS_Manual)instrument;
                tpsManualProf.OnTPSReadMeasure -= StartManualMeasure;
            }
            instrument.OnTPSSearchingPrism -= ShowFindTargetDialog;

            // Listeners are removed when this resume registered them, or when the bubble settings
            // currently select the sensor mode. Either condition leads to the same unregister
            // calls and resets isDirty.
            if (isDirty || (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(283893)))
            {                
                sensorManager.UnregisterListener(this, accelerometer);
                sensorManager.UnregisterListener(this, magnetometer);
                isDirty = ResourceIds.GetInt(283897) != 0;
            }

            // StopSensors also runs in OnDestroy, so it can be reached twice during one teardown.
            StopSensors(ResourceIds.GetInt(283901) != 0);
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // The bubble rotation follows the current surface orientation before the base class
            // handles the new configuration.
            m_BubblePos.Rotation = Utils.GetSurfaceOrientation(this);

            base.OnConfigurationChanged(newConfig);
        }

		/// <summary>
		/// Each request code leads to exactly one branch. System.GC.Collect at the end runs after
		/// every branch, including the request that has nothing to do.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
            // A point dialog returned. On the expected result, the temporary topo point is taken
            // and the temporary list is cleared, so the next dialog starts empty.
            if (requestCode == ResourceIds.GetInt(283905))
            {
                if ((int)resultCode == ResourceIds.GetInt(283909))
                {
                    // Get the temp point
                    topoPoint = AppState.LineProcessor.GetTmpTopoPointObj(ResourceIds.GetInt(283913));
                    AppState.LineProcessor.ClearTmpTopoPointList();

                    // KeepPointName falls back to a resource flag when the extra is missing.
                    KeepPointName = data.GetBooleanExtra(StringTable.GetString2(26850), ResourceIds.GetInt(283917) != 0);
                    data.GetDoubleExtra(StringTable.GetString2(2836), ResourceIds.GetDouble(283921));

                    RefreshView();
                    // Text-entry mode hands the whole point to TopoPointInput. The other mode
                    // fills only the name field, and both modes fill the code field.
                    if (IsTextEntryMode)
                    {
                        TopoPointInput.PointSelected = topoPoint;
                    }
                    else
                    {
                        NameInput.EditComponent.Text = topoPoint.PointName;
                    }
                    codeInput.EditComponent.Text = topoPoint.PointCode;

                    // The name lock is overridden only for the length of SaveMeasurement and then
                    // restored, so the user's lock setting outlives this save.
                    bool bPoint = IsNameLocked;
                    IsNameLocked = ResourceIds.GetInt(283929) != 0;
                    SaveMeasurement();
                    IsNameLocked = bPoint;
                }
                else
                {
                    // On any other result code, auto-face is switched off and a status is
                    // reported.
                    UseAutoFace = ResourceIds.GetInt(283933) != 0;
                    ReportStatus(ResourceIds.GetInt(283937));
                }
            }
            else if (requestCode == ResourceIds.GetInt(283941))
            {
                // Settings may have changed, so the bubble takes its tolerance from EBubbleMaxErr.
                // Its visibility depends on CheckEBubble, and the code field's input type is
                // refreshed.
                bubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    // SuppressBubble copies isVisible before the bubble view is shown.
                    SuppressBubble = isVisible;
                    bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(283945);
                }
                else
                {
                    bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(283949);
                }
                codeInput.UpdateInputType();
            }
            else if (requestCode == ResourceIds.GetInt(283953))
            {
                // Nothing to do for this request
            }
            else if (requestCode == ResourceIds.GetInt(283957))
            {
                RefreshView();
            }
            else if (requestCode == ResourceIds.GetInt(283961) && (int)resultCode == ResourceIds.GetInt(283965))
            {
                // A note comes back through the temporary measure list rather than through the
                // intent. The list is cleared, and the note is saved to the database and then
                // inserted into the fieldbook at a resource-defined index.
                if (data != null)
                {
                    FieldbookNote note = (FieldbookNote)AppState.LineProcessor.GetTmpMeasureObj(ResourceIds.GetInt(283969));
                    AppState.LineProcessor.ClearTmpMeasureList();

                    note.Save(AppState.Database);

                    AppState.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(283973), note);
                }
            }
            else if (requestCode == ResourceIds.GetInt(283977))
            {
                // The view is refreshed on the UI thread before the EDM mode display is updated.
                RefreshOnUiThread();
                RefreshEdmMode();
            }
            else if (requestCode == ResourceIds.GetInt(283981))
            {
                if ((int)resultCode == ResourceIds.GetInt(283985))
                {
                    // When isBusy is set, values the user entered feed the running measurement.
                    // Each value is applied only when its paired boolean extra says it is present,
                    // and then RunMeasureStep continues the sequence.
                    if (isBusy)
                    {
                        if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(283989) != 0))
                        {
                            horizontalAngle = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(283993));

                            // A fixed horizontal angle overrides the entered one whenever it holds
                            // a value.
                            if (fixedHorizontalAngle.IsValue)
                                horizontalAngle = fixedHorizontalAngle.Value;
                        }
                        if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(284001) != 0))
                        {
                            verticalAngle = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(284005));
                        }
                        if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(284013) != 0))
                        {
                            slopeDistance.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(284017));
                            slopeDistance.IsValue = ResourceIds.GetInt(284025) != 0;
                        }

                        RunMeasureStep(ResourceIds.GetInt(284029) != 0);
                    }
                    else if ((int)measureMode == ResourceIds.GetInt(284033))
                    {
                        // Offset modes read only the angle that matches their offset direction
                        // before saving. If that angle's flag extra is absent, the previous offset
                        // is kept.
                        if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(284037) != 0))
                        {
                            offsetHorizontal = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(284041));
                        }
                        SaveMeasurement();
                    }
                    else if ((int)measureMode == ResourceIds.GetInt(284049))
                    {
                        if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(284053) != 0))
                        {
                            offsetVertical = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(284057));
                        }
                        SaveMeasurement();
                    }
                    else if ((int)measureMode == ResourceIds.GetInt(284065))
                    {
                        // In this mode the returned values are the second-face reading.
                        // ComputeAverageAngles merges them with the face-1 fields into
                        // horizontalAngle, verticalAngle and slopeDistance, so face 1 must already
                        // hold the first reading.
                        horizontalAngleFace2 = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(284069));
                        verticalAngleFace2 = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(284077));
                        slopeDistanceFace2.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(284085));
                        slopeDistanceFace2.IsValue = ResourceIds.GetInt(284093) != 0;

                        // Only a successful average is saved. When the average fails,
                        // OnMeasureStopped ends the measurement without storing anything.
                        if (ComputeAverageAngles(horizontalAngleFace1, verticalAngleFace1, slopeDistanceFace1.Value, horizontalAngleFace2, verticalAngleFace2, slopeDistanceFace2.Value,
                            out horizontalAngle, out verticalAngle, out slopeDistance.Value))
                        {
                            SaveMeasurement();
                        }
                        else
                            OnMeasureStopped();
                    }
                }
                else
                {
                    UseAutoFace = ResourceIds.GetInt(284097) != 0;
                    ReportStatus(ResourceIds.GetInt(284101));
                }
            }
            else if (requestCode == ResourceIds.GetInt(284105))
            {
                if ((int)resultCode == ResourceIds.GetInt(284109))
                {
                    // Get the temp data
                    deltaX = data.GetDoubleExtra(StringTable.GetString2(60575), ResourceIds.GetDouble(284113));
                    deltaY = data.GetDoubleExtra(StringTable.GetString2(60582), ResourceIds.GetDouble(284121));
                    deltaZ = data.GetDoubleExtra(StringTable.GetString2(60589), ResourceIds.GetDouble(284129));

                    // The three coordinate deltas read from the extras are stored before the
                    // measurement is saved.
                    SaveMeasurement();
                }
                else
                {
                    UseAutoFace = ResourceIds.GetInt(284137) != 0;
                    ReportStatus(ResourceIds.GetInt(284141));
                }
            }
			else if (requestCode == ResourceIds.GetInt(284145) && (int)resultCode == ResourceIds.GetInt(284149))
			{
				// The edited distance becomes the target height, narrowed to float. The SmartPole
				// antenna height is updated after the new height has been written.
				instrument.TPSProfile.TargetHeight = (float)distanceEdit.Value;
				MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
				RefreshView();
			}
            else if (requestCode == ResourceIds.GetInt(284153))
            {
                if ((int)resultCode == ResourceIds.GetInt(284157))
                {
                    // The pending reflector count from the result is applied by rebuilding the
                    // reflector combo.
                    PendingReflectorCount = data.GetIntExtra(StringTable.GetString2(10247), ResourceIds.GetInt(284161));

                    RefreshReflectorCombo();
                }
            }
            else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT)
            {
                // The SmartPole measure-and-store command is issued only when the SmartPole
                // manager is enabled.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled)
                    TopoPointInput.DoCmd_MeasureAndStore_SmartPole();
            }
			System.GC.Collect();
		}

		public override void OnBatteryPolling()
		{
			base.OnBatteryPolling();

			byte bat;
            // The battery icon changes only when the instrument reports its levels successfully.
            if (instrument.GetBatteryLevels(out bat))
				BatteryIconHelper.SetBatteryIcon(imageButton, bat);
		}
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 closes the screen. When the timer is running the EDM mode is first set to
            // a resource value, and then the bubble suppression and calibration flags are returned
            // in the result intent.
            if (position == 0)
            {
                if (isTimerRunning)
                {
                    instrument.TPSProfile.TPSSettings.EDMMode = (TPSEDMMode)ResourceIds.GetInt(284165);
                }

                Intent resultIntent = new Intent();
                resultIntent.PutExtra(StringTable.GetString2(5823), SuppressBubble);
                resultIntent.PutExtra(StringTable.GetString2(10148), isCalibrated);
                SetResult((Result)ResourceIds.GetInt(284169), resultIntent);
                Finish();
            }
            else if (position == ResourceIds.GetInt(284173))
            {
                ShowActionMenu();
            }
            else if (position == ResourceIds.GetInt(284177))
            {
                OnMeasureRequested(ResourceIds.GetInt(284181) != 0);
            }
            else if (position == ResourceIds.GetInt(284185))
            {
                // The same button either applies preferences or starts a measurement, depending on
                // measureStage.
                if (measureStage == ResourceIds.GetInt(284189))
                    ApplyPreferences();
                else
                    OnMeasureRequested(ResourceIds.GetInt(284193) != 0);
            }
            else if (position == ResourceIds.GetInt(284197))
            {
                // This toolbar position reads from the instrument and records in one step.
                ReadAndRecordTps();
            }
        }

        private void OpenBatteryActivity(object sender, EventArgs e)
        {
            // The battery screen is opened without expecting a result, so OnActivityResult has no
            // branch for it.
            Intent intent = new Intent(this, typeof(TPSBatteryActivity));
            StartActivity(intent);
        }

        void ApplySurveyCodeData(object sender, EventArgs e)
        {
            // A code must be selected, but the lookup uses the typed text of the code field. The
            // point's description, layer, colour, symbol and size are changed only when the code
            // library finds that code.
            if (codeInput.SurveyCodeSelected != null)
            {
                // Look for the selected code in the SurveyCodes
                string sCode = "";
                int iLayerID;
                short iSymbol, iAmount;
                SurveyCodeType scType;
                float fSize;
                if (AppState.CodeLibrary.GetCodeData(codeInput.EditComponent.Text, out sCode, out iLayerID, out iSymbol, out iAmount, out scType, out fSize))
                {
                    topoPoint.PointDesc = sCode;
                    topoPoint.LayerIndex = iLayerID;
                    topoPoint.ColorIndex = iAmount;
                    topoPoint.PointSymbol = iSymbol;
                    topoPoint.SymbolSize = fSize;
                }
            }
        }

        void HandleMeasureAfterQuickCode(object sender, EventArgs e)
        {
            // A quick code starts a measurement only when MeasureAfterQuickCode is enabled.
            if (AppState.SurveySettings2.MeasureAfterQuickCode)
            {
                OnMeasureRequested(ResourceIds.GetInt(284201) != 0);
            }
        }
        private void OnPointCodeTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Every text change reuses the point-selection handler, passing null for both the
            // sender and the arguments.
            OnPointSelectionChanged(null, null);
        }
    }
}
