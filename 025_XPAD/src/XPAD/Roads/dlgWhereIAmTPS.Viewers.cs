using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Instruments.GPS;
using Surveying;

namespace XPAD.Roads
{
    public partial class dlgWhereIAmTPS : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Counts only the points in the current drawing view when asked, otherwise all the job's
        /// points.
        /// </summary>
        void CountTopoPoints(bool AOnlyVisible, out int ACount)
        {
            // With AOnlyVisible set, the count comes from the session's view mode for the CAD
            // view's current view, and the early return skips the default-mode query.
            if (AOnlyVisible)
            {
                appSession.GetViewMode(cadView.GetCurrentView(), out ACount);
                return;
            }
            appSession.GetDefaultMode(out ACount);
        }

        /// <summary>
        /// AMetrics is replaced only when the session has this line type; otherwise the caller's
        /// array is kept.
        /// </summary>
        bool TryGetLinetypeMetrics(short ALinetype, ref float[] AMetrics)
        {
            // A null entry means the session has no layer info for this line type, so AMetrics
            // keeps the caller's array.
            LayerInfo info = appSession.LineTypes[ALinetype];
            if (info != null)
            {
                AMetrics = info.Metrics;
                // The return value in each branch is read from the resource table rather than
                // computed here.
                return ResourceIds.GetInt(31892) != 0;
            }
            return ResourceIds.GetInt(31896) != 0;
        }

        /// <summary>
        /// Reads the margin from the resource table as dp and converts it to pixels with DPToPixel,
        /// so the spacing scales with screen density.
        /// </summary>
        void SetRightMarginDp()
        {
            var layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layoutParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(31900));
            // The params object is assigned back because Android only lays the view out again when
            // LayoutParameters is set; changing the margin on the object alone does not trigger
            // that.
            bubbleView.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Uses the resource value directly as pixels, with no density conversion, unlike
        /// SetRightMarginDp.
        /// </summary>
        void SetRightMarginPx()
        {
            var layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layoutParams.RightMargin = ResourceIds.GetInt(31904);
            bubbleView.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Accuracy changes are ignored; only the readings delivered to OnSensorChanged move the
        /// bubble.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy) { }

        /// <summary>
        /// Synchronized locks on the instance, so overlapping sensor callbacks update m_BubblePos
        /// one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // Calibration is requested only while calibrateOnReturn is false and CheckEBubble is
            // enabled. It is posted with RunOnUiThread so the calibration UI runs on the UI
            // thread, whichever thread delivers the event.
            if (calibrateOnReturn == false)
            {
                if (appSession.SurveySettings2.CheckEBubble == true)
                {
                    this.RunOnUiThread(StartBubbleCalibration);
                }
            }

            // The reading is passed to the bubble on every event, whether or not calibration was
            // requested.
            m_BubblePos.SetSensorEventData(e);
        }

        void ShowSensorMenu(object sender, EventArgs e)
        {
            // The menu is rebuilt on each call. The first item appears only when SensorsMode
            // equals the resource value; the second is always added.
            var quickAction = new List<QuickAction>();

            if ((int)appSession.SurveySettings2.SensorsMode == ResourceIds.GetInt(31908))
            {
                quickAction.Add(new QuickAction(choiceLabels[ResourceIds.GetInt(31912)], (long)ResourceIds.GetInt(31916)));
            }
            quickAction.Add(new QuickAction(choiceLabels[ResourceIds.GetInt(31920)], (long)ResourceIds.GetInt(31924)));

            // DialogMenuList shows the list and passes the chosen item's action id to
            // OnSensorMenuItemClick.
            Dialogs.DialogMenuList(this, choiceLabels[ResourceIds.GetInt(31928)], quickAction, ResourceIds.GetInt(31932) != 0, ResourceIds.GetInt(31936) != 0,
                                   (int)this.Resources.GetDimension(ResourceIds.GetInt(31940)), OnSensorMenuItemClick);
        }

        /// <summary>
        /// Action ids are compared with resource entries. One sets calibrateOnReturn, which
        /// OnSensorChanged checks. The other changes SensorsMode and the bubble's visibility. Any
        /// other id does nothing.
        /// </summary>
        void OnSensorMenuItemClick(int action)
        {
            if (action == ResourceIds.GetInt(31944))
            {
                calibrateOnReturn = ResourceIds.GetInt(31948) != 0;
                return;
            }
            if (action == ResourceIds.GetInt(31952))
            {
                appSession.SurveySettings2.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(31956);
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(31960);
            }
        }

        /// <summary>
        /// The viewer is built and wired up only once; later calls find glViewer3D set and return
        /// at once.
        /// </summary>
        void EnsureViewer()
        {
            if (glViewer3D == null)
            {
                var parent = (RelativeLayout)cadView.Parent;
                glViewer3D = new GL3DViewer(this);
                glViewer3D.OnClose += OnCloseClicked;
                glViewer3D.AddExternalButton(ResourceIds.GetInt(31964), OnViewerButtonClick);
                glViewer3D.GLView.OnGetSceneParameters += GetSceneParameters;
                glViewer3D.GLView.OnLoadEntities += HandleEntitiesLoaded;
                // The viewer is inserted into the CAD view's parent with the CAD view's layout
                // params, so it fills the same area.
                parent.AddView(glViewer3D, ResourceIds.GetInt(31968), cadView.LayoutParameters);
                glViewer3D.Visibility = (ViewStates)ResourceIds.GetInt(31972);

                // CADOptions is treated as bit flags: each setting masks it and compares the
                // result with an expected value to choose grid display and point style.
                int cadOptions = (int)appSession.ProjectFile.CADOptions;
                glViewer3D.GLView.SetDisplayGrid((cadOptions & ResourceIds.GetInt(31976)) == ResourceIds.GetInt(31980), ResourceIds.GetInt(31984) != 0);
                glViewer3D.GLView.SetPointsStyle((cadOptions & ResourceIds.GetInt(31988)) == ResourceIds.GetInt(31992),
                                                 (cadOptions & ResourceIds.GetInt(31996)) == ResourceIds.GetInt(32000),
                                                 ResourceIds.GetInt(32004) != 0);
            }
        }

        void OnViewerButtonClick(object sender, EventArgs e)
        {
            CloseViewer();
        }

        void ShowViewer()
        {
            // hidePosition holds the cleanup for the mode being left, so it must run before the page
            // handlers are replaced.
            hidePosition();
            try
            {
                // FirstTime must be taken before EnsureViewer runs, because EnsureViewer sets
                // glViewer3D and the null test would then no longer show that the viewer is new.
                bool FirstTime = (glViewer3D == null ? 1 : 0) == ResourceIds.GetInt(32008);

                EnsureViewer();

                cadView.SetTemporaryLayer(ResourceIds.GetInt(32012) != 0);
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(32016);
                glViewer3D.Visibility = (ViewStates)ResourceIds.GetInt(32020);

                // Drawing data is loaded only when the viewer has just been created; later shows
                // reuse the scene already loaded.
                if (FirstTime == true)
                {
                    LoadDrawingData();
                }

                // While the 3D viewer is shown, position drawing does nothing, and leaving this
                // mode hides the viewer's own position marker.
                drawPosition = EmptyAction;
                hidePosition = HideViewerPosition;
            }
            catch
            {
                // Any exception while showing the viewer falls back to the CAD view with its
                // handlers restored.
                CloseViewer();
            }
        }

        /// <summary>
        /// Restores the CAD view and the handler pair that ShowViewer and ShowOsmMap replace;
        /// MeasurePoint's failure path also calls DrawCurrentPosition directly.
        /// </summary>
        void CloseViewer()
        {
            glViewer3D.Visibility = (ViewStates)ResourceIds.GetInt(32024);
            cadView.SetTemporaryLayer(ResourceIds.GetInt(32028) != 0);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(32032);
            cadView.ShowZoomButtons();
            drawPosition = DrawCurrentPosition;
            hidePosition = HideDirectionLineIfVisible;
        }

        void EmptyAction()
        {
        }

        void HideViewerPosition()
        {
            glViewer3D.HideCurrentPosition();
        }

        void GetSceneParameters(out Rectangle3D Extension)
        {
            // The 3D scene takes its extents from the CAD drawing, so both views cover the same
            // area.
            Extension = cadView.GetDrawingExtension(ResourceIds.GetInt(32036) != 0);
        }

        void HandleEntitiesLoaded(GL3DRenderer Asender, List<GLBasicEntity> AEntitiesToDraw)
        {
            // The session fills the entity list for the renderer; glNeedsRegen is then set from
            // the resource table.
            appSession.LoadGLEntities(Asender, AEntitiesToDraw);
            glNeedsRegen = ResourceIds.GetInt(32040) != 0;
        }

        /// <summary>
        /// Follows the same pattern as ShowViewer: the old mode is cleaned up first, then the map
        /// is initialised, with mapNeedsRegen passed in, and the map's handler pair is installed.
        /// </summary>
        void ShowOsmMap()
        {
            hidePosition();
            try
            {
                mapViewer.InitializeMap(this, mapNeedsRegen);
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(32044);
                mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(32048);
                drawPosition = DoNothingOnMap;
                hidePosition = HideGpsPosition;
            }
            catch
            {
                // Called with null sender and args because it also serves as an event handler.
                CloseOsmMap(null, null);
            }
        }

        void CloseOsmMap(object sender, EventArgs e)
        {
            mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(32052);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(32056);
            drawPosition = DrawCurrentPosition;
            hidePosition = HideDirectionLineIfVisible;
        }

        /// <summary>
        /// Once the map is loaded, OnlineMode decides between the configured online map and the
        /// offline map. Topo points are regenerated on the map only in DialogState.Second, whether
        /// or not the map is loaded.
        /// </summary>
        void ApplyMapSource(OsmMapViewer AMapViewer, bool IsLoaded)
        {
            if (IsLoaded == true)
            {
                if (appSession.ConnectionSettings.OnlineMode == true)
                {
                    mapViewer.CurrentMapOnline = appSession.ConnectionSettings.MapOnline;
                }
                else
                {
                    mapViewer.SetOfflineMap(appSession.ConnectionSettings.MapOnffline);
                }
            }

            if (dialogState == DialogState.Second)
            {
                appSession.LineProcessor.TopoPoints.RegenOsmMap(appSession, AMapViewer);
            }
        }

        void LoadWmsLayers(bool AIsOnlineMap)
        {
            List<TWMSMap_Server> WMSLista = null;
            if (AIsOnlineMap)
            {
                // The online or offline WMS server list is copied into a new list before being
                // passed to LoadWMSLayer.
                WMSLista = appSession.ConnectionSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                WMSLista = appSession.ConnectionSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }

            if (WMSLista != null)
            {
                mapViewer.LoadWMSLayer(WMSLista, AIsOnlineMap, ResourceIds.GetInt(32060) != 0);
            }
        }

        /// <summary>
        /// Like ApplyMapSource's last step, but it takes the topo points from appSession.Survey
        /// instead of the line processor.
        /// </summary>
        void ApplyMapState(OsmMapViewer AMapViewer)
        {
            if (dialogState == DialogState.Second)
            {
                appSession.Survey.TopoPoints.RegenOsmMap(appSession, AMapViewer);
            }
        }

        void OpenMapSelector()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, ResourceIds.GetInt(32064), mapViewer);
        }

        void OnLayoutChangedDp(object sender, EventArgs e)
        {
            SetRightMarginDp();
        }

        void OnLayoutChangedPx(object sender, EventArgs e)
        {
            SetRightMarginPx();
        }

        void DoNothingOnMap()
        {
        }

        void HideGpsPosition()
        {
            mapViewer.HideGPSPosition();
        }

        /// <summary>
        /// The button toggles measuring. While a measurement runs, it stops it; otherwise
        /// MeasurePoint runs only if the instrument is on the expected face.
        /// </summary>
        void OnMeasureClicked()
        {
            if (tpsInstrument.IsMeasuring == true)
            {
                StopMeasuring();
                if ((int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(32068))
                {
                    return;
                }
            }
            else
            {
                if (ValidateFace(ResourceIds.GetInt(32072)) == true)
                {
                    MeasurePoint(ResourceIds.GetInt(32076) != 0);
                }
            }
        }

        /// <summary>
        /// On a face match the result comes from the resource table. On a mismatch a warning is
        /// shown, with the message chosen by whether the expected face equals the compared resource
        /// value, and a resource-derived result is returned.
        /// </summary>
        bool ValidateFace(int expectedFace)
        {
            if (tpsInstrument.GetCurrentFace() == expectedFace)
            {
                return ResourceIds.GetInt(32080) != 0;
            }
            if (expectedFace == ResourceIds.GetInt(32084))
            {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, choiceLabels[ResourceIds.GetInt(32088)]);
                return ResourceIds.GetInt(32092) != 0;
            }
            MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, choiceLabels[ResourceIds.GetInt(32096)]);
            return ResourceIds.GetInt(32100) != 0;
        }

        /// <summary>
        /// Runs as LockUnlockPrism's completion handler, so the background measurement starts only
        /// after the prism lock step.
        /// </summary>
        void StartMeasureTask(object sender, EventArgs e)
        {
            var task = new BackgroundTask(this);
            var args = new Java.Lang.Object[ResourceIds.GetInt(32104)];
            args[ResourceIds.GetInt(32108)] = "";
            ((AsyncTask)task).Execute(args);
        }

        internal void MeasurePoint(bool Autostart)
        {
            // With Autostart, a matching reflector type, a matching lock status and remote control
            // enabled all route through LockUnlockPrism first. Every other case starts the
            // background task directly.
            if (Autostart == true)
            {
                if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(32112))
                {
                    if ((int)tpsInstrument.CurrentLockStatus == ResourceIds.GetInt(32116))
                    {
                        if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl == true)
                        {
                            new XPAD.TPS.LockUnlockPrism(this, new EventHandler(StartMeasureTask), ResourceIds.GetInt(32120) != 0).Execute();
                            return;
                        }
                    }
                }
                var task = new BackgroundTask(this);
                var args = new Java.Lang.Object[ResourceIds.GetInt(32124)];
                args[ResourceIds.GetInt(32128)] = "";
                ((AsyncTask)task).Execute(args);
                return;
            }

            // Without Autostart, the point is computed from the station setup, the target height,
            // the saved angles and distance, the correction angle, average elevation, scale factor
            // and refraction/sphericity settings; the result is written to lastPosition.
            if (TraverseCalculator.ComputeCurvePoint(appSession.StationSetup.StationPos, appSession.StationSetup.InstrumHeight, GetTargetHeight(),
                                                     FirstSavedDouble, appSession.StationSetup.CorrectionAngle,
                                                     SecondSavedDouble, SavedXDouble.Value, ResourceIds.GetInt(32132) != 0,
                                                     appSession.SurveySettings2.AverageElevation, appSession.SurveySettings2.ScaleFactor,
                                                     tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                                                     out lastPosition) == true)
            {
                // On success the menu state is applied, and the coordinates are shown together
                // with the readings and heights used.
                ApplyState(MenuResId);
                measureData.ShowMeasureData(lastPosition.X, lastPosition.Y, lastPosition.Z,
                                            FirstSavedDouble, SecondSavedDouble, SavedXDouble.Value,
                                            (double)appSession.StationSetup.InstrumHeight, (double)GetTargetHeight());

                // calcSucceeded is read later by StopMeasuring to decide whether to restore the
                // menu state.
                calcSucceeded = ResourceIds.GetInt(32136) != 0;

                // After a successful computation the drawn angles are reset so the
                // next point does not reuse them.
                drawnHorizAngle.IsValue = ResourceIds.GetInt(32140) != 0;
                drawnHorizAngle.Value = ResourceIds.GetDouble(32144);

                drawnVertAngle.IsValue = ResourceIds.GetInt(32152) != 0;
                drawnVertAngle.Value = ResourceIds.GetDouble(32156);

                UpdatePositionDisplay();

                return;
            }
            // On failure the flag is cleared, the current position is redrawn and the screen
            // returns to InitialMode.
            calcSucceeded = ResourceIds.GetInt(32164) != 0;
            DrawCurrentPosition();

            ApplyState(InitialMode);
        }

        /// <summary>
        /// The measurement is stopped and the initial mode applied first. Then, in one EDM mode
        /// only, the menu state is restored if the last computation succeeded.
        /// </summary>
        void StopMeasuring()
        {
            tpsInstrument.StopMeasure();
            ApplyState(InitialMode);

            if ((int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(32168))
            {
                if (calcSucceeded == true)
                {
                    ApplyState(MenuResId);
                }
            }
        }
    }
}
