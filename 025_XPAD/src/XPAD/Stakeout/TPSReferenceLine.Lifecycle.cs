/*
 * Runs the lifecycle and event wiring for the TPS reference-line stakeout screen. OnResume hooks
 * instrument events, optionally registers the accelerometer and magnetometer for the electronic
 * bubble, and then starts polling. OnPause and OnDestroy undo those steps in reverse, and
 * OnDestroy also saves the session's line store and survey config. A poll timer marshals
 * UpdateMeasurement onto the UI thread, gated by the shared isClosing and isInitialized flags.
 * OnActivityResult routes results from child screens by request code, and the CAD helpers at the
 * end draw the target position or the instrument's direction line.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using Android.Hardware;
using MIRITIA.Instruments;
using System.Collections.Generic;
using Surveying;



namespace XPAD.Stakeout
{
    public partial class TPSReferenceLine : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{

        /// <summary>
        /// Teardown runs in a fixed order: stop polling and the timer, stop any measurement, unhook
        /// instrument events, dispose views, and only then persist the session. The stakeout
        /// reference point is copied into SurveyConfig before that config is saved, so it is
        /// written with it.
        /// </summary>
        protected override void OnDestroy()
        {

            // OnPollTimerElapsed reads isClosing, so setting it before the timer is stopped lets a
            // tick that fires during teardown see the new value.
            isClosing = ResourceIds.GetInt(5832) != 0;
            StopAllPolling(ResourceIds.GetInt(5836) != 0);
            if (pollTimer != null) {
                pollTimer.Elapsed -= OnPollTimerElapsed;
                pollTimer.Stop();
                pollTimer.Dispose();
            }
            if (instrument.IsMeasuring)
            {
                instrument.StopMeasure();
            }
            // The manual-measure handler is only attached when the profile is the manual TPS, so
            // the same check and cast guard its removal. Removing a delegate that OnPause already
            // removed is a no-op for C# events.
            if (instrument.TPSProfile.IDInstrument == Instruments.InstrumentsProfiles.ID_TPS_MANUAL) 
            {
                ((TPS_Manual)instrument).OnTPSReadMeasure -= StartManualMeasure;
                
            }
            instrument.OnTPSSearchingPrism -= OnSearchingPrism;
            //Gadgets: CAD
            if (cadView != null) cadView.Dispose();
            //Componentes: Mapa
			mapViewer.Dispose ();

            instrument.TPSProfile.UpdateProfile();

            session.LineStore.Save(session.Database);
            session.SurveyConfig.StakeoutRefPoint = stakeoutRefPoint;
            session.SurveyConfig.Save(session.Database);

            base.OnDestroy();
        }


        /// <summary>
        /// While a measurement runs, Back only stops it and the screen stays open. A later press
        /// with no measurement running goes to the base handler.
        /// </summary>
        public override void OnBackPressed()
        {
            if (instrument.IsMeasuring)
            {
                instrument.StopMeasure();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// These subscriptions mirror the removals in OnPause, so repeated pause/resume cycles
        /// never attach a handler twice.
        /// </summary>
        protected override void OnResume ()
		{
			base.OnResume ();

            //Evento: Se dispara cuando el TPS ha realizado una medida
            if (instrument.TPSProfile.IDInstrument == Instruments.InstrumentsProfiles.ID_TPS_MANUAL) 
            {
                ((TPS_Manual)instrument).OnTPSReadMeasure += StartManualMeasure;
            }
            instrument.OnTPSSearchingPrism += OnSearchingPrism;

            // Sensores de burbuja electrónica
            isSensorActive = ResourceIds.GetInt(5840) != 0;
            if (session.SurveyConfig.CheckEBubble)
            {
                if ((int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(5844))
                {
                    isSensorActive = ResourceIds.GetInt(5848) != 0;
                    bool res1 = sensorManager.RegisterListener(this, accelerometer, (SensorDelay)ResourceIds.GetInt(5852));
                    bool res2 = sensorManager.RegisterListener(this, magnetometer, (SensorDelay)ResourceIds.GetInt(5856));
                }
            }
            isVisible = ResourceIds.GetInt(5860) != 0;

            // Polling starts last, after the event handlers are attached.
            StartAllPolling();         
		}

        protected override void OnPause()
        {
            base.OnPause();

            // Eventos
            if (instrument.TPSProfile.IDInstrument == Instruments.InstrumentsProfiles.ID_TPS_MANUAL)
            {
                ((TPS_Manual)instrument).OnTPSReadMeasure -= StartManualMeasure;
            }
            instrument.OnTPSSearchingPrism -= OnSearchingPrism;

            // Sensores de burbuja electrónica
            if (isSensorActive || (session.SurveyConfig.CheckEBubble && (int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(5864)))
            {
                sensorManager.UnregisterListener(this, accelerometer);
                sensorManager.UnregisterListener(this, magnetometer);
                isSensorActive = ResourceIds.GetInt(5868) != 0;
            }

            // The argument decides whether the GPS receiver's polling is stopped as well as the
            // timer and the TPS polling.
            StopAllPolling(ResourceIds.GetInt(5872) != 0);
        }




        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Keeps the bubble's rotation in step with the current surface orientation, so its
            // readings match the new screen orientation.
            m_BubblePos.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig); 
        }

        /// <summary>
        /// Branches on requestCode. The two store branches continue only on the expected result
        /// code; any other result resets isInitialized, which the poll timer also checks.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

            if (requestCode == ResourceIds.GetInt(5876))
            {
                if ((int)resultCode == ResourceIds.GetInt(5880))
                {
                    OpenStorePoint();
                }
                else
                {
                    isInitialized = ResourceIds.GetInt(5884) != 0;
                }
            }
            else if (requestCode == ResourceIds.GetInt(5888))
            {
                if ((int)resultCode == ResourceIds.GetInt(5892))
                {
                    // Each extra falls back to a ResourceIds default when the child screen did not
                    // set it. The values are passed on unchanged to SaveStakeoutPoint.
                    string pointid = data.GetStringExtra(StringTable.GetString2(969));
                    string description = data.GetStringExtra(StringTable.GetString2(982));
                    string code = data.GetStringExtra(StringTable.GetString2(995));
                    bool bIncludeAltimetry = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(5896) != 0);
                    int nMinMeasures = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(5900));
                    Int16 nMinPos = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(5904));
                    Int16 nMaxPos = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(5908));
                    float tolerance = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(5912));

                    SaveStakeoutPoint(pointid, description, code, bIncludeAltimetry, nMinMeasures, nMinPos, nMaxPos, tolerance);

                }
                else
                {
                    isInitialized = ResourceIds.GetInt(5916) != 0;
                }
            }
            else if( requestCode == ResourceIds.GetInt(5920))
            {
            }
            else if( requestCode == ResourceIds.GetInt(5924))
            {
                RequestRefresh();
            }
            else if( requestCode == ResourceIds.GetInt(5928))
            {
                if (cadView != null && cadView.Visibility == ViewStates.Visible)
                {
                    cadView.Regen();
                }
            }
            else if( requestCode == ResourceIds.GetInt(5932))
            {
                RefreshOnUiThread();
                SyncPanelEdmMode();
                if (isEdmActive)
                {
                    RefreshDisplay(ResourceIds.GetInt(5936) != 0);
                }
            }
            else if( requestCode == ResourceIds.GetInt(5940))
            {
                if ((int)resultCode == ResourceIds.GetInt(5944))
                {
                    // Each value is applied only when its companion boolean extra is set, so
                    // fields the child screen did not report keep their current values before
                    // RunMeasurement runs.
                    if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(5948) != 0))
                    {
                        importedValueA = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(5952));
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(5960) != 0))
                    {
                        endDistance = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(5964));
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(5972) != 0))
                    {
                        heightOffset.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(5976));
                        heightOffset.IsValue = ResourceIds.GetInt(5984) != 0;
                    }

                    RunMeasurement(ResourceIds.GetInt(5988) != 0);
                }
            }
            else if( requestCode == ResourceIds.GetInt(5992) && (int)resultCode == ResourceIds.GetInt(5996))
            {
                // Narrows the edit's double value to float for the profile's target height, then
                // has the smart pole manager update the GPS antenna height.
                instrument.TPSProfile.TargetHeight = (float)((DoubleEdit)distanceEdit).Value;
                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();

                RequestRefresh();
            }
            else if(requestCode == mapRequestCode && data != null)
            {
                XPAD.MAP.dlgSelectMap.SetMap(data, mapViewer, session);
            }
		}

        private void OnBatteryInfoClicked(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(XPAD.TPS.TPSBatteryActivity));
            StartActivity(i);
        }

        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();

            byte batteryLevel;
            // The icon is changed only when the instrument reports a battery level; otherwise the
            // previous icon stays.
            if (instrument.GetBatteryLevels(out batteryLevel))
            {
                BatteryIconHelper.SetBatteryIcon(actionButton, batteryLevel);
            }
        }
     
        /// <summary>
        /// On bar item is clicked
        /// </summary>
        /// <param name="sender">ToolBar</param>
        /// <param name="position">Position index</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 finishes the activity when panelState is 0, and otherwise switches the
            // panel state instead of leaving. The other positions are matched against ResourceIds
            // values.
            if (position == 0)
            {
                if (panelState == 0)
                    this.Finish();
                else
                {
                    SetPanelState(ResourceIds.GetInt(6000));
                }

            }
            else if (position == ResourceIds.GetInt(6004))
            {
                HandleMeasureRequest();
            }
            else if (position == ResourceIds.GetInt(6008))
            {
                StopMeasurement();
            }
            else if (position == ResourceIds.GetInt(6012))
            {
                CompleteStakeout();
            }
        }



		/// <summary>
		/// System.Timers.Timer raises Elapsed on a pool thread, so UpdateMeasurement is posted to
		/// the UI thread. Ticks are skipped while isClosing or isInitialized is set.
		/// </summary>
		private void OnPollTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            if (isClosing || isInitialized)
                return;

            RunOnUiThread(UpdateMeasurement);
        }

		private void StartAllPolling(){
            // Starts the timer, then TPS continuous polling, then GPS polling only when the smart
            // pole has GPS hardware enabled.
            pollTimer.Start();

            //Inicia mediciones continuas TPS
            instrument.StartPolling();

            //inicia srv de medida GPS
            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(6016));
		}
		/// <summary>
		/// GPS polling is stopped only on request, and only when GPS hardware is enabled. This lets
		/// callers leave the shared receiver running.
		/// </summary>
		private void StopAllPolling(bool StopGPSSrv){
            pollTimer.Stop ();

            //Detiene TPS polling
            instrument.StopPolling();

            //detiene srv de medida GPS
            if (StopGPSSrv)
            {
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
            }
        }

        /// <summary>
        /// Handle of the TPS OnSearchPrismHandler event
        /// </summary>
        private void OnSearchingPrism()
        {
            //Find target
            instrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;

            // Copies the smart pole's GPS find-prism setting onto the instrument before opening
            // the find-target dialog, which is titled with the app bar title.
            instrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        private void OnBubbleClicked(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(XPAD.TPS.TPSEBubble));
            StartActivity(i);
        }

        #region Utils, sensors and TPS methods

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
            
        }

        /// <summary>
        /// Synchronized locks on the instance, so overlapping sensor callbacks run one at a time.
        /// Calibration is queued on the UI thread only while isCompleted is false and the bubble
        /// check is on. Every event's data still reaches m_BubblePos.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            if (!isCompleted)
            {
                if (session.SurveyConfig.CheckEBubble)
                {
                    RunOnUiThread(StartBubbleCalibrate);
                }
            }
            m_BubblePos.SetSensorEventData(e);
        }

        #endregion





        private void ShowSensorMenu(object sender, EventArgs e)
        {
            // The first item is added only for the matching sensors mode; the second is always
            // added. Item ids come back through OnSensorMenuItemClicked.
            List<QuickAction> lItems = new List<QuickAction>();
            if ((int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(6020))
                lItems.Add(new QuickAction( this.labelTexts[ResourceIds.GetInt(6024)], (long)ResourceIds.GetInt(6028)));
            
            lItems.Add(new QuickAction( this.labelTexts[ResourceIds.GetInt(6032)], (long)ResourceIds.GetInt(6036)));
            
            Dialogs.DialogMenuList(this,
                                   this.labelTexts[ResourceIds.GetInt(6040)],
                                   lItems,
                                   ResourceIds.GetInt(6044) != 0,
                                   ResourceIds.GetInt(6048) != 0,
                                   (int)this.Resources.GetDimension(ResourceIds.GetInt(6052)),
                                   new Dialogs.DialogMenuListItemClick(this.OnSensorMenuItemClicked)
                                  );
        }

        /// <summary>
        /// The first choice sets isCompleted, which decides whether OnSensorChanged keeps starting
        /// calibration. The second changes the sensors mode in SurveyConfig and sets the bubble
        /// view's visibility.
        /// </summary>
        private void OnSensorMenuItemClicked( int nButton )
        {
            if( nButton == ResourceIds.GetInt(6056) )
            {
                isCompleted = ResourceIds.GetInt(6060) != 0;
            }
            else if (nButton == ResourceIds.GetInt(6064))
            {
                session.SurveyConfig.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(6068);
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(6072);
            }
        }

        /// <summary>
        /// Draws only while EDM is active. It shows the current position against the reference
        /// point, with a tolerance radius of the survey's DistanceTolerance times a ResourceIds
        /// factor.
        /// </summary>
        private void ShowTargetPosition(bool bCenter)
        {
            if (isEdmActive)
            {
                cadView.ShowCurrentPositionToTarget( currentPosition.X,
                                                   currentPosition.Y,
                                                   ResourceIds.GetDouble(6076),
                                                   referencePoint.X,
                                                   referencePoint.Y,
                                                   (double)(session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(6084)),
                                                   bCenter
                                                  );
            }
        }


        /// <summary>
        /// In the matching EDM mode, while measuring with EDM active, it shows the target position
        /// and returns without touching the direction line. Otherwise, when locked and the angles
        /// moved, it redraws the line from the station.
        /// </summary>
        private void UpdateDirectionLine(bool bFroceRefresh)
        {
            if (cadView.Visibility == ViewStates.Visible)
            {
                if ((int)instrument.GetEDMMode() == ResourceIds.GetInt(6088))
                {
                    // Mientras está midiendo
                    if (instrument.IsMeasuring && isEdmActive)
                    {
                        ShowTargetPosition(ResourceIds.GetInt(6092) != 0);
                        return;
                    }

                }
                if (isLocked)
                {
                    if (HasPositionChanged())
                    {
                        bool bForceUnblock = cadView.BeginDrawSelected();

                        // Recarga las variables
                        lastHA = instrument.CurrentHA;
                        // bearingValue stores the vertical angle so that HasPositionChanged can
                        // compare VA on the next call.
                        bearingValue = instrument.CurrentVA;

                        // The line bearing is the raw horizontal angle plus the TPS correction
                        // angle. For example, an HA of 100.0 with a correction of 0.5 draws at
                        // 100.5, in the same units.
                        double dAngle = instrument.CurrentHA.Value + session.TpsConfig.CorrectionAngle;

                        // Posiciona la línea
                        bool bv = cadView.DrawDirectionLine(session.TpsConfig.StationPos.X,
                                                          session.TpsConfig.StationPos.Y,
                                                          dAngle,
                                                          ResourceIds.GetDouble(6096)
                                                         );

                        // EndDrawSelected is called only when BeginDrawSelected returned true,
                        // which keeps the two calls paired.
                        if (bForceUnblock)
                            cadView.EndDrawSelected();
                    }
                }
            }
        }


        /// <summary>
        /// Compares the last drawn angles with the instrument's current ones. It reaches the VA
        /// threshold test only when both validity flags match and the HA moved no more than its
        /// threshold. For example, an HA within threshold with a VA past threshold returns true.
        /// Any other path returns the fixed ResourceIds result.
        /// </summary>
        private bool HasPositionChanged()
        {
            if( lastHA.IsValue == instrument.CurrentHA.IsValue)
            {
                if (!(Math.Abs(lastHA.Value - instrument.CurrentHA.Value) > ResourceIds.GetDouble(6104)))
                {
                    if (bearingValue.IsValue == instrument.CurrentVA.IsValue)
                    {
                        return (Math.Abs(bearingValue.Value - instrument.CurrentVA.Value) > ResourceIds.GetDouble(6112));
                    }
                }
            }

            return ResourceIds.GetInt(6120) != 0;
        }





        /// <summary>
        /// Hides the direction line that UpdateDirectionLine draws on the CAD view.
        /// </summary>
        private void HideDirectionLine()
        {
            cadView.HideDirectionLine();
        }

    }
}
