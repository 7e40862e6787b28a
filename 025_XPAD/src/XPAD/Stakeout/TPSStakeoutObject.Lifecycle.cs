/*
 * Runs the lifecycle of a total-station stakeout screen. OnResume subscribes the hardware button
 * handlers and the instrument event handlers, registers the tilt sensors when the bubble is
 * enabled, and starts the polling timers. OnPause undoes those same subscriptions. OnDestroy stops
 * GPS polling and the update timer, halts any running measurement and releases the map and drawing
 * views. It then saves the instrument profile and the survey settings, including the current
 * reference point. OnActivityResult picks its work from the request code of each child screen, and
 * the bottom bar callback routes taps to closing, menus, storing and measuring.
 */
#region Using Directives
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.XDoButton;
using Android.Bluetooth;
using System;
using System.Collections.Generic;
using Android.Hardware;
using System.Timers;
using XPAD.Instruments;
using XPAD.MAP;
using Surveying;
using Utils = MIRITIA.Core.Utils;
#endregion

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        #region Protected members

        /// <summary>
        /// Teardown runs in a fixed order: timers first, then the instrument, then the views, and
        /// the settings are saved before base.OnDestroy runs.
        /// </summary>
        protected override void OnDestroy()
        {
            IsLoaded = ResourceIds.GetInt(303485) != 0;
            StopGpsPolling();
            if (UpdateTimer != null)
            {
                // The handler is detached before Stop and Dispose, so the disposed timer keeps no
                // reference back to this activity through OnPollingTimerElapsed.
                UpdateTimer.Elapsed -= new ElapsedEventHandler(OnPollingTimerElapsed);
                UpdateTimer.Stop();
                UpdateTimer.Dispose();
            }

            // A measurement still in progress would keep the instrument busy after the screen
            // closes, so it is stopped before the event handlers are removed.
            if (instrument.IsMeasuring)
            {
                instrument.StopMeasure();
            }
            // The read-measure event exists only on the manual instrument type, so the cast is
            // attempted only when the profile identifies that type.
            if (instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                (instrument as TPS_Manual).OnTPSReadMeasure -= new OnTPSReadMeasureEventHandler(StartManualMeasure);
            }
            // Removing with a new delegate instance works because delegate removal matches on
            // target and method, not on the delegate object itself.
            instrument.OnTPSSearchingPrism -= new OnTPSSearchPrismHandler(ShowFindPrismDialog);
            if (cadView != null)
            {
                cadView.Dispose();
            }
            // The marker is first removed from the map and then disposed, and the field is set to
            // null so no stale marker reference remains.
            if (TargetMarker != null)
            {
                TargetMarker.Remove();
                TargetMarker.Dispose();
                TargetMarker = null;
            }
            MapViewer.Dispose();
            // Profile changes made on this screen are written back here, such as the target height
            // taken from the antenna height result.
            instrument.TPSProfile.UpdateProfile();
            AppState.Formatting.Save(AppState.SettingsFile);
            // The current reference point is copied into the survey settings before they are
            // saved, so it is kept in the settings file.
            AppState.SurveySettings2.StakeoutRefPoint = TopoPoint;
            AppState.SurveySettings2.Save(AppState.SettingsFile);
            base.OnDestroy();
        }

        /// <summary>
        /// While a measurement is running, Back only cancels it and the screen stays open; a later
        /// press with no measurement running closes the screen.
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
            // Button events are registered each time the screen comes to the front and are
            // unregistered in OnPause, so the handlers are attached only while this screen is
            // resumed.
            XDoButtonManager.RegisterButtonsEvents();
            XDoButtonManager.OnClick += OnStakeoutClick;
            XDoButtonManager.OnDoubleClick += OnStakeoutDoubleClick;
            XDoButtonManager.OnHoldClick += OnStakeoutHold;

            //Register events
            if (instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                (instrument as TPS_Manual).OnTPSReadMeasure += new OnTPSReadMeasureEventHandler(StartManualMeasure);
            }
            // Each resume adds one subscription and each pause removes one, which keeps a single
            // ShowFindPrismDialog handler attached while the screen is visible.
            instrument.OnTPSSearchingPrism += new OnTPSSearchPrismHandler(ShowFindPrismDialog);

            //EBubble
            IsBubbleVisible = ResourceIds.GetInt(303489) != 0;
            // The sensors are registered only when the electronic bubble is enabled and the sensor
            // mode matches the value read from ResourceIds. IsBubbleVisible records that
            // registration so OnPause can undo it.
            if (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(303493))
            {
                IsBubbleVisible = ResourceIds.GetInt(303497) != 0;
                SensorService.RegisterListener(this, AccelerometerSensor, (SensorDelay)ResourceIds.GetInt(303501));
                SensorService.RegisterListener(this, MagnetometerSensor, (SensorDelay)ResourceIds.GetInt(303505));
            }


            // If a run was in progress and the stakeout mode is none of the three excluded modes,
            // the instrument is turned to the point again using the profile's auto-position
            // setting. IsRunning is then reset from ResourceIds.
            if (IsRunning && (int)stakeoutMode != ResourceIds.GetInt(303509) && (int)stakeoutMode != ResourceIds.GetInt(303513) && (int)stakeoutMode != ResourceIds.GetInt(303517))
            {
                TurnToPoint(instrument.TPSProfile.TPSSettings.AutoPositionOnStakeout);
                IsRunning = ResourceIds.GetInt(303521) != 0;
            }

            IsSensorReady = ResourceIds.GetInt(303525) != 0;
            StartPollingTimers();

        }


        protected override void OnPause()
        {
            base.OnPause();
            //Unregister events
            XDoButtonManager.OnClick -= OnStakeoutClick;
            XDoButtonManager.OnDoubleClick -= OnStakeoutDoubleClick;
            XDoButtonManager.OnHoldClick -= OnStakeoutHold;
            XDoButtonManager.UnregisterButtonsEvents();

            if (instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
                (instrument as TPS_Manual).OnTPSReadMeasure -= new OnTPSReadMeasureEventHandler(StartManualMeasure);
            }
            instrument.OnTPSSearchingPrism -= new OnTPSSearchPrismHandler(ShowFindPrismDialog);

            //Unregister sensors
            if (IsBubbleVisible || (AppState.SurveySettings2.CheckEBubble && (int)AppState.SurveySettings2.SensorsMode == ResourceIds.GetInt(303529)))
            {
                SensorService.UnregisterListener(this, AccelerometerSensor);
                SensorService.UnregisterListener(this, MagnetometerSensor);
                IsBubbleVisible = ResourceIds.GetInt(303533) != 0;
            }
            // This pairs with StartPollingTimers in OnResume, so polling is started and stopped
            // with the screen's visibility.
            StopPollingTimers();
        }
        #endregion

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            // The bubble's rotation follows the current display orientation, so tilt is drawn
            // relative to the screen after the device rotates.
            m_BubblePos.Rotation = Utils.GetSurfaceOrientation(this);
            base.OnConfigurationChanged(newConfig);
        }


        #region Implementation of OnActivityResult

        /// <summary>
        /// Each branch is keyed by a request code read from ResourceIds, and only the first
        /// matching branch runs.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            #region Point Capture
            if (requestCode == ResourceIds.GetInt(303537))
            {
                // On the success code the capture flow continues to storing the point; on any
                // other result the marker flag is reset from ResourceIds.
                if ((int)resultCode == ResourceIds.GetInt(303541))
                {
                    LaunchStorePoint();
                }
                else
                {
                    IsMarkerShown = ResourceIds.GetInt(303545) != 0;
                }
            }
            #endregion

            #region Stakeout Points
            else if (requestCode == ResourceIds.GetInt(303549))
            {

                if ((int)resultCode == ResourceIds.GetInt(303553))
                {
                    // The extras read here are passed unchanged to SavePoint. Any extra that is
                    // missing falls back to its default read from ResourceIds.
                    string strName = data.GetStringExtra(StringTable.GetString2(969));
                    string strTextCode = data.GetStringExtra(StringTable.GetString2(982));
                    string strDescCode = data.GetStringExtra(StringTable.GetString2(995));
                    bool blnRemarkChanged = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(303557) != 0);
                    int StkPointType = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(303561));
                    short iRock = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(303565));
                    short iSoil = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(303569));
                    float fltPipeHeight = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(303573));
                    SavePoint(strName, strTextCode, strDescCode, blnRemarkChanged, StkPointType, iRock, iSoil, fltPipeHeight);
                }
                else
                {
                    IsMarkerShown = ResourceIds.GetInt(303577) != 0;
                }
            }
            #endregion

            #region Config Settings
            else if (requestCode == ResourceIds.GetInt(303581))
            {
                // When the settings screen returns, the bubble tolerance and visibility, the panel
                // tolerance and the arrow tolerances are all reapplied from the survey settings.
                // The side arrows use the distance tolerance, while the target arrow uses the
                // elevation tolerance.
                bubbleView.Tolerance = AppState.SurveySettings2.EBubbleMaxErr;
                if (AppState.SurveySettings2.CheckEBubble)
                {
                    IsTilted = IsBubbleEnabled;
                    bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(303585);
                }
                else
                {
                    bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(303589);
                }
                stakeoutPanel.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
                ApplyReferenceDirection();
                UpdateReferenceIcon();
                UpdateVocalIcon();
                LeftArrow.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
                RightArrow.Tolerance = (double)AppState.SurveySettings2.DistanceTolerance;
                TargetArrow.Tolerance = (double)AppState.SurveySettings2.ElevTolerance;

                // In slope mode while recording, the stakeout view is recalculated so the new
                // tolerances and reference direction take effect at once.
                if (IsSlopeMode && IsRecording)
                {
                    UpdateStakeoutView(ResourceIds.GetInt(303593) != 0, ResourceIds.GetInt(303597) != 0);
                }

                // Regen is skipped when the drawing view is absent or hidden.
                if (cadView != null && cadView.Visibility == ViewStates.Visible)
                {
                    cadView.Regen();
                }
            }

            #endregion

            else if (requestCode == ResourceIds.GetInt(303601))
            {
                // Nothing to do in this case
            }

            else if (requestCode == ResourceIds.GetInt(303605))
            {
                RefreshView();
            }

            else if (requestCode == ResourceIds.GetInt(303609) && (int)resultCode == ResourceIds.GetInt(303613))
            {
                if (data != null)
                {
                    // The note comes from the line processor's temporary measure list, and that
                    // list is cleared. The note is then saved and inserted into the fieldbook at
                    // the index read from ResourceIds.
                    FieldbookNote Note = (FieldbookNote)AppState.LineProcessor.GetTmpMeasureObj(ResourceIds.GetInt(303617));
                    AppState.LineProcessor.ClearTmpMeasureList();
                    Note.Save(AppState.SettingsFile);
                    AppState.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(303621), (CadEntity)Note);
                }
            }

            else if (requestCode == ResourceIds.GetInt(303625))
            {
                if (cadView != null && cadView.Visibility == ViewStates.Visible)
                {
                    cadView.Regen();
                }
            }

            else if (requestCode == ResourceIds.GetInt(303629))
            {
                ApplyReferenceDirection();
                RefreshOnUiThread();
                RefreshPanelEdmMode();

                if (IsSlopeMode && IsRecording)
                {
                    UpdateStakeoutView(ResourceIds.GetInt(303633) != 0, ResourceIds.GetInt(303637) != 0);
                }
            }

            else if (requestCode == ResourceIds.GetInt(303641))
            {
                if ((int)resultCode == ResourceIds.GetInt(303645))
                {
                    // Each value is applied only when its companion boolean extra is true, so a
                    // result can update azimuth, elevation and chainage independently. A
                    // measurement is then run with whichever values were set.
                    if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(303649) != 0))
                    {
                        Azimuth = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(303653));
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(303661) != 0))
                    {
                        CurrentElevation = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(303665));
                    }
                    if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(303673) != 0))
                    {
                        Chainage.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(303677));
                        // IsValue marks the chainage as holding a value supplied by the returned
                        // result.
                        Chainage.IsValue = ResourceIds.GetInt(303685) != 0;
                    }
                    RunMeasurement(ResourceIds.GetInt(303689) != 0);
                }
            }
            #region Modify AntennaH
            else if (requestCode == ResourceIds.GetInt(303693) && (int)resultCode == ResourceIds.GetInt(303697))
            {
                // The value in DistanceInput, read as a DoubleEdit, becomes the profile target
                // height. The smart pole manager then updates the GPS antenna height to match.
                instrument.TPSProfile.TargetHeight = (float)((DoubleEdit)DistanceInput).Value;

                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
                RefreshView();
            }
            #endregion
            #region Change Reference Surface
            else if (requestCode == ResourceIds.GetInt(303701) && (int)resultCode == ResourceIds.GetInt(303705))
            {
                uint ReferenceSurfaceId = (uint)data.GetIntExtra(StringTable.GetString2(10011), ResourceIds.GetInt(303709));
                // The display flag is stored and saved even when the surface id is unchanged.
                AppState.SurveySettings2.DisplayReferenceSurvey = data.GetBooleanExtra(StringTable.GetString2(10032), ResourceIds.GetInt(303713) != 0);

                // The old surface is unloaded only when the id differs. The new id is stored and
                // loaded only when it exceeds the threshold read from ResourceIds; at or below it,
                // no surface stays loaded and ReferenceSurfaceID keeps its previous value.
                if (AppState.SurveySettings2.ReferenceSurfaceID != ReferenceSurfaceId)
                {
                    AppState.SurveySettings2.UnloadReferenceSurface();
                    if (ReferenceSurfaceId > (uint)ResourceIds.GetInt(303717))
                    {
                        AppState.SurveySettings2.ReferenceSurfaceID = ReferenceSurfaceId;
                        AppState.SurveySettings2.LoadReferenceSurface();
                    }
                }
                AppState.SurveySettings2.Save(AppState.SettingsFile);
                // Outside the two excluded modes, the target arrow takes elevation from the
                // surface whenever one is loaded.
                if ((int)stakeoutMode != ResourceIds.GetInt(303721) && (int)stakeoutMode != ResourceIds.GetInt(303725))
                {
                    TargetArrow.ElevationFromSurface = AppState.SurveySettings2.IsReferenceSurface;
                }
                if (cadView != null)
                {
                    cadView.Regen();
                }
            }
            #endregion
            else if (requestCode == ResourceIds.GetInt(303729) && data != null)
            {
                // The selected map carried in the result data is applied to MapViewer for the
                // current session.
                dlgSelectMap.SetMap(data, MapViewer, session);
            }
        }
        #endregion

        #region Private functions

        private void OpenBatteryActivity(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.TPS.TPSBatteryActivity));
            this.StartActivity(intent);
        }

        public override void OnBatteryPolling()
        {
            // Base polling runs first. The back button icon is updated only when the instrument
            // reports a battery level; otherwise the previous icon stays.
            base.OnBatteryPolling();
            byte bPercent;
            // Get the current battery percent and set the battery icon
            if (instrument.GetBatteryLevels(out bPercent))
            {
                BatteryIconHelper.SetBatteryIcon(BackButton, bPercent);
            }
        }

        #endregion

        #region Implementation of IOnBarListener

        /// <summary>
        /// CallBack of the Activity bottom bar.
        /// </summary>
        /// <param name="position">Indice of the item clicked.</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // When panelState is zero this closes the screen. Otherwise the panel
                        // returns to the state read from ResourceIds and the screen stays open.
                        if (panelState == 0)
                        {
                            this.Finish();
                        }
                        else
                        {
                            SetPanelState(ResourceIds.GetInt(303733));
                        }
                        break;
                    case 1:
                        ShowQuickActionMenu();
                        break;
                    case 2:
                        // In the two section modes, once a start section is set, position 2 opens
                        // the axis menu instead of closing. Otherwise it sets the result code and
                        // finishes.
                        if (((int)stakeoutMode == ResourceIds.GetInt(303737) || (int)stakeoutMode == ResourceIds.GetInt(303741)) && StartSection != null)
                        {
                            ShowQuickActionsMenu();
                            break;
                        }
                        SetResult((Result)ResourceIds.GetInt(303745));
                        this.Finish();
                        break;
                    case 3:
                        ValidateAndStore();
                        break;
                    case 4:
                        HandleMeasureToggle();
                        break;
                    case 5:
                        FinishMeasurement();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds four actions, each with a label taken from labels by an id, and shows them in a
        /// list dialog whose chosen item is handled by ReturnAxisSelection.
        /// </summary>
        private void ShowQuickActionsMenu()
        {
            List<QuickAction> actions = new List<QuickAction>();
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(303749)], ResourceIds.GetInt(303753)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(303757)], ResourceIds.GetInt(303761)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(303765)], ResourceIds.GetInt(303769)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(303773)], ResourceIds.GetInt(303777)));
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(303781)], actions, ResourceIds.GetInt(303785) != 0, ResourceIds.GetInt(303789) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(303793)), new Dialogs.DialogMenuListItemClick(ReturnAxisSelection));
        }
        #endregion
    }
}
