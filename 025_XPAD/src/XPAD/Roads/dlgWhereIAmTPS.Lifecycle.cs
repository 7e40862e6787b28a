/*
 * Runs the lifecycle of the TPS "where am I" screen. OnResume attaches the instrument event
 * handlers, registers the accelerometer and magnetometer when the electronic bubble check and a
 * matching sensor mode are configured, and starts tracking; OnPause undoes each of these steps.
 * OnDestroy stops tracking, the poll timer and any running measurement, disposes the views and
 * saves the project's line store and survey config. OnActivityResult dispatches on the request
 * code of each child activity. The bottom toolbar, the options menu and the bubble click feed into
 * the same state, and per-view dirty flags defer redraws until a view is visible.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Hardware;
using Java.Lang;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Cad;

using XPAD.MAP;
using XPAD.TPS;
using XPAD.GPS;
using XPAD.Instruments;
using XPAD.Settings;
using MIRITIA.GMaps;
using XPAD.SmartPole;
using MIRITIA;
using MIRITIA.Cloud;
using XPAD.Roads;
using Android.Views.InputMethods;

namespace XPAD.Roads
{
    public partial class dlgWhereIAmTPS : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Looks up the layer at layerIndex in the session line types. When the layer exists, its
        /// Metrics array reference goes into metrics; otherwise metrics keeps whatever the caller
        /// passed in. The boolean returned by each branch comes from a resource lookup, so the code
        /// does not fix it.
        /// </summary>
        private bool TryGetLayerMetrics(short layerIndex, ref float[] metrics) {
            Surveying.LayerInfo layer;
            layer = appSession.LineTypes[layerIndex];
            if (layer != null) {
                metrics = layer.Metrics;
                return Surveying.ResourceIds.GetInt(30852) != 0;
            } else {
                return Surveying.ResourceIds.GetInt(30856) != 0;
            }
        }


        protected override void OnDestroy() {
            // destroyFlag is assigned first, before tracking stops and any resource is released.
            destroyFlag = Surveying.ResourceIds.GetInt(30860) != 0;
            StopTracking(Surveying.ResourceIds.GetInt(30864) != 0);
            // The Elapsed handler is detached before Stop and Dispose, so OnPollTimerElapsed is no
            // longer attached to the timer being disposed.
            if (pollTimer != null) {
                pollTimer.Elapsed -= OnPollTimerElapsed;
                pollTimer.Stop();
                pollTimer.Dispose();
            }

            // spegni strumenti
            if (tpsInstrument.IsMeasuring)
                tpsInstrument.StopMeasure();

            // OnTPSReadMeasure exists only on TPS_Manual, so the cast is guarded by the profile ID
            // check. Removing a handler that OnPause already removed is a no-op for a C# event.
            if (tpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL) {
                (tpsInstrument as TPS_Manual).OnTPSReadMeasure -= StartManualMeasure;
            }
            tpsInstrument.OnTPSSearchingPrism -= ShowTargetDialog;
            
            // The profile is updated only after any running measurement is stopped and the
            // handlers are detached.
            tpsInstrument.TPSProfile.UpdateProfile();

            if (cadView != null) {
                cadView.Dispose();
            }

            // The field is set to null after disposal, so the null check in RegenVisibleViews
            // skips the disposed 3D viewer.
            if (glViewer3D != null) {
                glViewer3D.Dispose();
                glViewer3D = null;
            }

            // Unlike the other views, mapViewer is disposed without a null check, so it must exist
            // when the activity is destroyed.
            mapViewer.Dispose();

            if (distanceEdit != null)
                distanceEdit.Dispose();

            // Project data is written to ProjectPath before base.OnDestroy runs.
            appSession.LineStore.WriteTo(appSession.ProjectPath);
            appSession.SurveyConfig.Save(appSession.ProjectPath);

            base.OnDestroy();
        }

        protected override void OnResume() {
            base.OnResume();

            // isCalibrated is reassigned on every resume. The sensor listeners are registered only
            // when the bubble check is on and SensorsMode equals the configured resource value.
            isCalibrated = Surveying.ResourceIds.GetInt(30868) != 0;
            if (appSession.SurveyConfig.CheckEBubble) {
                if ((int)appSession.SurveyConfig.SensorsMode == Surveying.ResourceIds.GetInt(30872)) {
                    isCalibrated = Surveying.ResourceIds.GetInt(30876) != 0;

                    bool accelerometerRegistered = sensorManager.RegisterListener(this, accelerometer, (SensorDelay)Surveying.ResourceIds.GetInt(30880));
                    bool magnetometerRegistered = sensorManager.RegisterListener(this, magnetometer, (SensorDelay)Surveying.ResourceIds.GetInt(30884));
                }
            }

            // These subscriptions mirror the removals in OnPause, so the handlers are attached
            // only between resume and pause.
            if (tpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL) {
                (tpsInstrument as TPS_Manual).OnTPSReadMeasure += StartManualMeasure;
            }
            tpsInstrument.OnTPSSearchingPrism += ShowTargetDialog;
            tpsInstrument.OnTPSPassiveMeasureData += QueueCoordinateUpdate;

            // Tracking starts only after the handlers are attached, so data it produces already
            // has QueueCoordinateUpdate listening.
            StartTracking();
        }

        protected override void OnPause() {
            base.OnPause();

            if (tpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_MANUAL) {
                (tpsInstrument as TPS_Manual).OnTPSReadMeasure -= StartManualMeasure;
            }
            tpsInstrument.OnTPSSearchingPrism -= ShowTargetDialog;
            tpsInstrument.OnTPSPassiveMeasureData -= QueueCoordinateUpdate;

            // Listeners are removed when isCalibrated is set or the same configuration test as
            // OnResume holds, and isCalibrated is then reassigned.
            if (isCalibrated || (appSession.SurveyConfig.CheckEBubble && (int)appSession.SurveyConfig.SensorsMode == Surveying.ResourceIds.GetInt(30888))) {
                sensorManager.UnregisterListener(this, accelerometer);
                sensorManager.UnregisterListener(this, magnetometer);

                isCalibrated = Surveying.ResourceIds.GetInt(30892) != 0;
            }
            // StopTracking is also called from OnDestroy, so tracking is stopped at both points.
            StopTracking(Surveying.ResourceIds.GetInt(30896) != 0);
        }


        public override void OnConfigurationChanged(Configuration newConfig) {
            // The bubble rotation is updated from the current surface orientation before the base
            // handler processes the change.
            this.m_BubblePos.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation((Context)this);
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Request codes come from resource lookups and are tested in order, and only the first
        /// matching branch runs.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == Surveying.ResourceIds.GetInt(30900))
            {
                if (resultCode == (Android.App.Result)Surveying.ResourceIds.GetInt(30904))
                {
                    // The point attributes are read from the result extras, each with a resource
                    // default, and are passed on to SavePoint. data is used without a null check
                    // here.
                    string pointName = data.GetStringExtra(Surveying.StringTable.GetString2(969));
                    string pointCode = data.GetStringExtra(Surveying.StringTable.GetString2(982));
                    string pointNote = data.GetStringExtra(Surveying.StringTable.GetString2(995));
                    bool pointFlag = data.GetBooleanExtra(Surveying.StringTable.GetString2(1008), Surveying.ResourceIds.GetInt(30908) != 0);
                    int pointLayer = data.GetIntExtra(Surveying.StringTable.GetString2(1023), Surveying.ResourceIds.GetInt(30912));

                    short pointSymbol;
                    pointSymbol = data.GetShortExtra(Surveying.StringTable.GetString2(1040), (short)Surveying.ResourceIds.GetInt(30916));

                    short pointColor;
                    pointColor = data.GetShortExtra(Surveying.StringTable.GetString2(1055), (short)Surveying.ResourceIds.GetInt(30920));

                    float pointSize = data.GetFloatExtra(Surveying.StringTable.GetString2(1072), Surveying.ResourceIds.GetSingle(30924));

                    SavePoint(pointName, pointCode, pointNote, pointFlag, pointLayer, pointSymbol, pointColor, pointSize);
                }
            } else if (requestCode == Surveying.ResourceIds.GetInt(30928))
              {
                if (resultCode == (Android.App.Result)Surveying.ResourceIds.GetInt(30932)) {
                    StartStorePoint();
                }
            } else if (requestCode == Surveying.ResourceIds.GetInt(30936))
              {
                // aggiorno la tolleranza del emirino elettronico
                bubbleView.Tolerance = appSession.SurveyConfig.EBubbleMaxErr;

                // se richiesto di effettuare il check
                if (appSession.SurveyConfig.CheckEBubble) {
                    // eBubbleEnabledBefore was captured in OnMenuItemClick before settings opened,
                    // so calibrateOnReturn reflects whether the check was on before the change.
                    calibrateOnReturn = eBubbleEnabledBefore;
                    bubbleView.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(30940);
                } else {
                    bubbleView.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(30944);
                } // if

            } else if (requestCode == Surveying.ResourceIds.GetInt(30948))
              {
                RequestUiRefresh();
            } else if (requestCode == Surveying.ResourceIds.GetInt(30952))
              {
                UpdateUi();
                RefreshEdmMode();
            } else if (requestCode == Surveying.ResourceIds.GetInt(30956))
              {
                if (resultCode == (Android.App.Result)Surveying.ResourceIds.GetInt(30960)) {
                    if (data.GetBooleanExtra(Surveying.StringTable.GetString2(1450), Surveying.ResourceIds.GetInt(30964) != 0)) {
                        // Each saved value is overwritten only when its flag extra is true;
                        // otherwise it keeps its previous value. SavedXDouble receives both Value
                        // and IsValue.
                        FirstSavedDouble = data.GetDoubleExtra(Surveying.StringTable.GetString2(1459), Surveying.ResourceIds.GetDouble(30968));
                    }

                    if (data.GetBooleanExtra(Surveying.StringTable.GetString2(1466), Surveying.ResourceIds.GetInt(30976) != 0)) {
                        SecondSavedDouble = data.GetDoubleExtra(Surveying.StringTable.GetString2(1475), Surveying.ResourceIds.GetDouble(30980));
                    }

                    if (data.GetBooleanExtra(Surveying.StringTable.GetString2(1482), Surveying.ResourceIds.GetInt(30988) != 0)) {
                        SavedXDouble.Value = data.GetDoubleExtra(Surveying.StringTable.GetString2(1491), Surveying.ResourceIds.GetDouble(30992));
                        SavedXDouble.IsValue = Surveying.ResourceIds.GetInt(31000) != 0;
                    }


                    // MeasurePoint runs only when the result code matches; any other result
                    // reassigns calcSucceeded and applies a resource-defined state instead.
                    MeasurePoint(Surveying.ResourceIds.GetInt(31004) != 0);
                } else {
                    calcSucceeded = Surveying.ResourceIds.GetInt(31008) != 0;
                    ApplyState(Surveying.ResourceIds.GetInt(31012));
                }
            } else if (requestCode == Surveying.ResourceIds.GetInt(31016))
              {
                // On a matching result, the new station name and instrument height go to the
                // panel, the CAD view is regenerated, and the OSM map reloads only if it is
                // showing.
                if (resultCode == (Android.App.Result)Surveying.ResourceIds.GetInt(31020)) {
                    // prendo i parametri di stazione, li setto nella prossima stazione
                    tpsPanel.SetTPSSetupInfo(appSession.TpsConfig.StationName, appSession.TpsConfig.InstrumHeight);

                    calcSucceeded = Surveying.ResourceIds.GetInt(31024) != 0;

                    cadView.Regen();

                    if (mapViewer.Visibility == ViewStates.Visible)
                        ShowOsmMap();
                }

                // These two calls run whatever the result code was.
                RequestUiRefresh();
                RefreshEdmMode();
            } else if (requestCode == Surveying.ResourceIds.GetInt(31028) && resultCode == (Android.App.Result)Surveying.ResourceIds.GetInt(31032))
              {
                // prendo il valore e lo setto 
                tpsInstrument.TPSProfile.TargetHeight = (float)distanceEdit.Value;
                // The pole manager is updated right after the target height changes. Because
                // resultCode is part of this condition, a matching request code with another
                // result falls through to the next test.
                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
                RequestUiRefresh();

            } else if (requestCode == Surveying.ResourceIds.GetInt(31036) && data != null)
              {
                // This branch runs only when data is non-null, and it hands the returned map
                // selection to dlgSelectMap.
                XPAD.MAP.dlgSelectMap.SetMap(data, mapViewer, appSession);
            }

            // A collection is forced after every result, whichever branch ran.
            System.GC.Collect();
        }

        public override void OnBatteryPolling() {
            base.OnBatteryPolling();

            // Initialized because it is passed as an out argument; the icon changes only when
            // GetBatteryLevels reports success.
            byte batteryLevel = 0;

            if (tpsInstrument.GetBatteryLevels(out batteryLevel)) {
                Surveying.BatteryIconHelper.SetBatteryIcon(batteryButton, batteryLevel);
            }
        }

        #region ToolBar.IOnBarListener Members
        /// <summary>
        /// Gestisce l'evento associato al click di un pulsante
        /// sulla ToolBar
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position) {
            // Only clicks on the bottom bar are handled; positions outside 0 to 4 are ignored.
            if (sender == base.BottomBar) {
                switch (position) {
                    case 0:
                        // the button that it was pressed 
                        // depends by map/cad context
                        if (currentMode == InitialMode) {
                            // map, make map visible
                            SetResult((Android.App.Result)Surveying.ResourceIds.GetInt(31040));

                            // The current CAD view is stored in the session config before Finish,
                            // so it is kept after the activity closes.
                            appSession.CadConfig.CurrentView = cadView.GetCurrentView();
                            this.Finish();
                        } else {
                            // view cad, make cad visible
                            ApplyState(InitialMode);
                        }

                        break;

                    case 1:
                        // The list is rebuilt on each click with a single action, whose selection
                        // reaches OnMenuItemClick through the dialog callback.
                        quickActions = new List<QuickAction>();
                        quickActions.Add(new QuickAction(choiceLabels[Surveying.ResourceIds.GetInt(31044)], Surveying.ResourceIds.GetInt(31048)));

                        MIRITIA.Components.UI.Dialogs.DialogMenuList(this, choiceLabels[Surveying.ResourceIds.GetInt(31052)], quickActions, Surveying.ResourceIds.GetInt(31056) != 0, Surveying.ResourceIds.GetInt(31060) != 0, this.Resources.GetDimensionPixelSize(Surveying.ResourceIds.GetInt(31064)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnMenuItemClick));
                        break;
                    case 3:
                        OnMeasureClicked();
                        break;
                    case 4:
                        StopMeasuring();
                        break;
                    case 2:
                        StartStorePoint();
                        break;
                }
            }
        }

        private void OnBatteryButtonClick(object sender, EventArgs e) {
            Intent batteryIntent = new Intent(this, typeof(TPSBatteryActivity));
            StartActivity(batteryIntent);
        }

        private void OnMenuItemClick(int itemId) {
            Intent settingsIntent;

            // Any item id other than the one configured id is ignored.
            if (itemId != Surveying.ResourceIds.GetInt(31068)) {
                return;
            }

            // salvo indicazione di check, verrà utilizzata nel onresult
            eBubbleEnabledBefore = appSession.SurveyConfig.CheckEBubble;

            settingsIntent = new Intent(this, typeof(SettingsActivity));
            settingsIntent.PutExtra(Surveying.StringTable.GetString2(696), Surveying.ResourceIds.GetInt(31072));

            // The request code sent here is what OnActivityResult tests when settings return.
            StartActivityForResult(settingsIntent, Surveying.ResourceIds.GetInt(31076));
        }

        /// <summary>
        /// All three dirty flags are reassigned before RegenVisibleViews runs, so it sees the new
        /// values.
        /// </summary>
        private void InvalidateViews() {
            cadNeedsRegen = Surveying.ResourceIds.GetInt(31080) != 0;
            glNeedsRegen = Surveying.ResourceIds.GetInt(31084) != 0;
            mapNeedsRegen = Surveying.ResourceIds.GetInt(31088) != 0;
            RegenVisibleViews();
        }

        /// <summary>
        /// A view is regenerated only when its flag is set, the view exists and it is visible, and
        /// only then is its flag reassigned. A hidden view keeps its pending state until a later
        /// call finds it visible.
        /// </summary>
        private void RegenVisibleViews() {
            if (cadNeedsRegen) {
                if (cadView != null) {
                    if (cadView.Visibility == ViewStates.Visible) {
                        cadView.Regen();
                        cadNeedsRegen = Surveying.ResourceIds.GetInt(31092) != 0;
                    }
                }
            }

            if (glNeedsRegen) {
                if (glViewer3D != null) {
                    if (glViewer3D.Visibility == ViewStates.Visible) {
                        glViewer3D.GLView.Regen();
                        glNeedsRegen = Surveying.ResourceIds.GetInt(31096) != 0;
                    }
                }
            }

            if (mapNeedsRegen) {
                if (mapViewer != null) {
                    if (mapViewer.Visibility == ViewStates.Visible) {
                        // The map flag is reassigned before Regen, whereas the CAD and 3D flags
                        // are reassigned after it.
                        mapNeedsRegen = Surveying.ResourceIds.GetInt(31100) != 0;

                        mapViewer.Regen();
                    }
                }
            }
        }

        #endregion

        #region Private Member Functions
        private void OnBubbleClick(object sender, EventArgs e) {
            // Cycles bubbleState through three transitions whose targets come from resource
            // lookups. A state that matches none of the tests stays unchanged, and the display is
            // updated in every case.
            if (bubbleState == BubbleState.NONE) {
                bubbleState = (BubbleState)Surveying.ResourceIds.GetInt(31104);
            } else if (bubbleState == (BubbleState)Surveying.ResourceIds.GetInt(31108)) {
                bubbleState = (BubbleState)Surveying.ResourceIds.GetInt(31112);
            } else if (bubbleState == (BubbleState)Surveying.ResourceIds.GetInt(31116)) {
                bubbleState = (BubbleState)Surveying.ResourceIds.GetInt(31120);
            }

            UpdatePositionDisplay();

        }
        #endregion
    }
}
