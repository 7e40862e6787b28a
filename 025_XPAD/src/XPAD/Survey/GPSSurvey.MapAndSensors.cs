/*
 * Switches the survey display between the 2D CAD view, a 3D GL viewer that is created on first
 * use, and an OSM map viewer. Each switch also reassigns four delegate fields (gpsPositionHandler,
 * mapState, cadState, resetPointHandler), so GPS fixes, position loss, point selection and resets
 * reach whichever view is now active. SwitchToCad and SwitchToMap first invoke the current
 * mapState so the view being left can react. They then hide the visible view and show the target,
 * and on any exception they drop back to the CAD view. The rest wires map markers and WMS layers
 * and feeds electronic-bubble sensor events into the GPS data. It also starts the bubble
 * calibration flows, one of which disconnects the device before launching an external calibration.
 */
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using Osmdroid.Views.Overlay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Surveying;
using XPAD.GPS;
using XPAD.MAP;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Changing the margin on the existing params is not enough on its own; assigning
        /// LayoutParameters back is what makes Android lay the view out again.
        /// </summary>
        private void AlignBubbleView()
        {
            var layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layoutParams.RightMargin = ResourceIds.GetInt(144845);
            bubbleView.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Builds the 3D viewer only while glViewer is null, so repeated switches reuse one
        /// instance together with its buttons and event subscriptions.
        /// </summary>
        private void EnsureViewer3D()
        {
            if (glViewer == null)
            {
                // The parent is taken from cadView so the 3D viewer becomes a sibling in the same
                // RelativeLayout.
                RelativeLayout p = (RelativeLayout)cadView.Parent;
                //create the view
                glViewer = new GL3DViewer(this);
                glViewer.OnClose += OnCancelRequested;

                //Add a button to the GL3DViewer in order to close it
                ImageView ivClose = glViewer.AddExternalButton(ResourceIds.GetInt(144849), OnViewerButtonClick);
                // The close button needs an id because the zoom button added next is positioned
                // relative to it through a layout rule.
                ivClose.Id = ResourceIds.GetInt(144853);

                glViewer.AddExternalButton(ResourceIds.GetInt(144857), OnZoomInClicked, (Android.Widget.LayoutRules)ResourceIds.GetInt(144861), ivClose.Id);

                //set the events for the 3Dview
                glViewer.GLView.OnGetSceneParameters += new OnGetSceneParametersEventHandler(GetDrawingExtent);
                glViewer.GLView.OnLoadEntities += new OnLoadEntitiesEventHandler(OnEntitiesLoaded);

                //AddView requires the same Layout Parameters as the cadView view
                p.AddView(glViewer, ResourceIds.GetInt(144865), cadView.LayoutParameters);
                glViewer.Visibility = (ViewStates)ResourceIds.GetInt(144869);
                // Grid and point-style flags are obtained by masking CADOptions and comparing the
                // result with a looked-up value, so only the selected bits matter.
                glViewer.GLView.SetDisplayGrid(((int)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(144873)) == ResourceIds.GetInt(144877), ResourceIds.GetInt(144881) != 0);
                glViewer.GLView.SetPointsStyle(((int)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(144885)) == ResourceIds.GetInt(144889), ((int)surveyContext.CadConfig.CADOptions & ResourceIds.GetInt(144893)) == ResourceIds.GetInt(144897), ResourceIds.GetInt(144901) != 0);
                surveyContext.LineWorkManager.Set3DViewer(glViewer);
            }
        }

        private void OnViewerButtonClick(object sender, EventArgs e)
        {
            ShowFallbackLayout();
        }

        void SwitchToCad()
        {
            // The outgoing state's mapState runs before anything changes, so a position marker
            // left by the previous view can be hidden.
            mapState();
            try
            {
                // This must be computed before EnsureViewer3D, which makes glViewer non-null;
                // afterwards the first-time case could no longer be detected.
                bool flagFirstTime = (glViewer == null ? 1 : 0) == ResourceIds.GetInt(144905);

                EnsureViewer3D();
                // Only the view that is currently visible is hidden; the CAD view also has its
                // temporary-layer flag changed as it goes.
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.SetTemporaryLayer(ResourceIds.GetInt(144909) != 0);
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(144913);
                }
                else if (mapViewer.Visibility == ViewStates.Visible)
                {
                    mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(144917);
                }
                // A full regeneration happens only when the viewer was just created; later
                // switches show the already loaded scene.
                if (flagFirstTime)
                {
                    glViewer.GLView.Regen();
                    entitiesLoaded = ResourceIds.GetInt(144921) != 0;
                }
                glViewer.Visibility = (ViewStates)ResourceIds.GetInt(144925);

                // From here on, GPS updates, position loss, point selection and resets are handled
                // by the 3D viewer's methods.
                gpsPositionHandler = OnGpsPositionUpdated;
                mapState = OnGpsPositionLost;
                cadState = OnTopoPointSelected;
                resetPointHandler = OnPointReset;
            }
            catch
            {
                // Any failure while building or showing the 3D viewer leaves the user on the CAD
                // view.
                ShowFallbackLayout();
            }
        }

        /// <summary>
        /// Restores the CAD view and routes all four delegates back to the CAD handlers; it is also
        /// used as the 3D close-button action.
        /// </summary>
        private void ShowFallbackLayout()
        {
            glViewer.Visibility = (ViewStates)ResourceIds.GetInt(144929);
            cadView.SetTemporaryLayer(ResourceIds.GetInt(144933) != 0);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(144937);
            cadView.ShowZoomButtons();
            gpsPositionHandler = OnCadPositionUpdated;
            mapState = UpdateCurrentPositionVisibility;
            cadState = OnTopoPointReceived;
            resetPointHandler = OnIdle;
            RegenerateVisibleViews();
        }

        void OnGpsPositionUpdated(GPSPosition p_gps, bool p_PositionWasSolved, XYZPoint p_Position, double p_Angle)
        {
            //Show position:
            if (p_PositionWasSolved)
            {
                // The incoming angle is discarded for solved fixes and replaced by the device
                // azimuth plus the stored azimuth offset.
                p_Angle = MainActivity.AppActivity.GetAzimuth() + surveyContext.GpsStore.AzimuthOffset;
                glViewer.ShowCurrentPosition(p_Position.X, p_Position.Y, p_Position.Z, p_Angle, gpsPanel.ControlQuality, (surveyContext.LineWorkManager.PrevDrawingPoint == null ? 1 : 0) == ResourceIds.GetInt(144941));
            }
            else
            {
                // An unsolved fix removes the marker rather than leaving a stale position on
                // screen.
                glViewer.HideCurrentPosition();
            }
        }

        void OnGpsPositionLost()
        {
            glViewer.HideCurrentPosition();
        }

        /// <summary>
        /// Supplies the 3D scene bounds from the CAD drawing extent. When Z1 equals -Z2, for
        /// example 0 and 0 or -5 and 5, both Z limits are replaced with looked-up values.
        /// </summary>
        void GetDrawingExtent(out MIRITIA.Core.Rectangle3D p_Boundary)
        {
            p_Boundary = cadView.GetDrawingExtension(ResourceIds.GetInt(144945) != 0);
            if (p_Boundary.Z1 == -p_Boundary.Z2)
            {
                p_Boundary.Z1 = ResourceIds.GetDouble(144949);
                p_Boundary.Z2 = ResourceIds.GetDouble(144957);
            }
        }

        private void OnEntitiesLoaded(GL3DRenderer p_Renderer, List<GLBasicEntity> p_Entities)
        {
            // Survey entities are appended to the renderer's list; afterwards cadState is replayed
            // with the previous drawing point so the current-point marker is restored after a
            // reload.
            surveyContext.AddSurveyToView3D(p_Renderer, p_Entities);
            entitiesLoaded = ResourceIds.GetInt(144965) != 0;
            cadState(surveyContext.LineWorkManager.PrevDrawingPoint);
        }

        /// <summary>
        /// Null clears the current point. A non-null point without XYZ data changes nothing.
        /// </summary>
        void OnTopoPointSelected(TTopoPoint p_Point)
        {
            if (p_Point != null)
            {
                if (p_Point.XYZData)
                {
                    glViewer.SetCurrentPoint(p_Point.PointPosition.X, p_Point.PointPosition.Y, p_Point.PointPosition.Z, p_Point.PointName);
                }
            }
            else
            {
                glViewer.ResetCurrentPoint();
            }
        }

        private void OnPointReset()
        {
            glViewer.ResetCurrentPoint();
        }

        /// <summary>
        /// The map is initialized again on every switch, using the current isLocked value.
        /// </summary>
        private void SwitchToMap()
        {
            mapState();
            try
            {
                mapViewer.InitializeMap(this, isLocked);
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.SetTemporaryLayer(ResourceIds.GetInt(144969) != 0);
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(144973);
                }
                else if (glViewer.Visibility == ViewStates.Visible)
                {
                    glViewer.Visibility = (ViewStates)ResourceIds.GetInt(144977);
                }
                mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(144981);

                gpsPositionHandler = UpdateMapPosition;
                mapState = HideMapPosition;
                cadState = OnTopoPointReceived;
                resetPointHandler = OnIdle;
            }
            catch
            {
                // Any failure while bringing up the map falls back to the CAD-only layout.
                ShowCadOnly(null, null);
            }
        }

        /// <summary>
        /// Has an event-handler signature so it can serve both as a fallback call and as a
        /// subscribed handler; glViewer is checked because the 3D viewer may never have been
        /// created.
        /// </summary>
        private void ShowCadOnly(object sender, EventArgs e)
        {
            mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(144985);
            if (glViewer != null)
            {
                glViewer.Visibility = (ViewStates)ResourceIds.GetInt(144929);
            }
            cadView.SetTemporaryLayer(ResourceIds.GetInt(144989) != 0);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(144993);

            gpsPositionHandler = OnCadPositionUpdated;
            mapState = UpdateCurrentPositionVisibility;
            cadState = OnTopoPointReceived;
            resetPointHandler = OnIdle;
            RegenerateVisibleViews();
        }

        /// <summary>
        /// The stored online or offline map is applied only when the viewer reports that a refresh
        /// is needed; topo points are redrawn on the map in every case.
        /// </summary>
        void OnMapInitialized(OsmMapViewer p_Map, bool p_NeedRefreshOffline)
        {
            if (p_NeedRefreshOffline)
            {
                if (surveyContext.MapOptions.OnlineMode)
                {
                    mapViewer.CurrentMapOnline = surveyContext.MapOptions.MapOnline;
                }
                else
                {
                    mapViewer.SetOfflineMap(surveyContext.MapOptions.MapOnffline);
                }
            }
            surveyContext.Survey.TopoPoints.RegenOsmMap(surveyContext, p_Map);
        }

        /// <summary>
        /// Chooses the online or offline WMS server list from the map options and loads it as
        /// layers.
        /// </summary>
        void LoadWmsLayers(bool p_Online)
        {
            List<TWMSMap_Server> m_WMSMaps = null;
            if (p_Online)
            {
                m_WMSMaps = surveyContext.MapOptions.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                m_WMSMaps = surveyContext.MapOptions.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            if (m_WMSMaps != null)
            {
                mapViewer.LoadWMSLayer(m_WMSMaps, p_Online, ResourceIds.GetInt(144997) != 0);
            }
        }

        /// <summary>
        /// Redraws the survey's points on the given map.
        /// </summary>
        void ApplyMapPoints(OsmMapViewer p_Map)
        {
            surveyContext.Survey.RegenOsmMap(p_Map);
        }

        /// <summary>
        /// Opens the map selection dialog bound to this map viewer.
        /// </summary>
        private void ShowMapSelector()
        {
            dlgSelectMap.SelectMap(this, ResourceIds.GetInt(145001), mapViewer);
        }

        /// <summary>
        /// Adds a button to the map viewer that runs OnZoomOutClicked.
        /// </summary>
        void AddMapButton()
        {
            mapViewer.AddExternalButton(ResourceIds.GetInt(145005), OnZoomOutClicked);
        }

        private void OnPanelClosed(object sender, EventArgs e)
        {
            UpdateBubbleMargin();
        }

        private void OnBubbleLayoutChanged(object sender, EventArgs e)
        {
            AlignBubbleView();
        }

        /// <summary>
        /// Only the raw GPS fix, the angle and the panel's quality value are passed on; the solved
        /// flag and computed position are not used here.
        /// </summary>
        void UpdateMapPosition(GPSPosition p_gps, bool p_PositionWasSolved, XYZPoint p_Position, double p_Angle)
        {
            mapViewer.UpdateGPSPosition(ResourceIds.GetInt(145009) != 0, p_gps, p_Angle, gpsPanel.ControlQuality);
        }

        void HideMapPosition()
        {
            mapViewer.HideGPSPosition();
        }

        /// <summary>
        /// The marker title is looked up as a point name, and selection proceeds only when a
        /// matching point is found.
        /// </summary>
        void OnMarkerClicked(Marker p_Marker)
        {
            if (p_Marker != null)
            {
                TTopoPoint p_Point;
                if (surveyContext.Survey.FindPointByName(p_Marker.Title, ResourceIds.GetInt(145013) != 0, ResourceIds.GetInt(145017) != 0, out p_Point))
                {
                    HandlePointSelected(p_Point);
                }
            }
        }

        /// <summary>
        /// Required by ISensorEventListener; accuracy changes are ignored.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        public virtual void OnSensorChanged(SensorEvent e)
        {
            // Locking on the activity serializes sensor updates with any other code that locks on
            // this instance.
            lock (this)
            {
                // While no calibration is pending and the e-bubble check is enabled, every sensor
                // event posts one calibration check to the UI thread.
                if (!calibrationPending)
                {
                    if (surveyContext.SurveyConfig.CheckEBubble)
                    {
                        RunOnUiThread(() => { StartSensorCalibrationIfNeeded(); });
                    }
                }
                // The reading is always forwarded to the bubble position, whether or not a
                // calibration is pending.
                gpsReceiver.GPSData.BubblePosition.SetSensorEventData(e);
            }
        }

        void OnBubbleViewClick(object sender, EventArgs e)
        {
            // A new EBubbleClick is built on each click, with its three calibration events
            // subscribed before DoClick runs.
            bubbleClick = new EBubbleClick(this, surveyContext, gpsReceiver, bubbleView);
            bubbleClick.OnCalibrate += OnCalibrateRequested;
            bubbleClick.OnCalibrateTiltedPole += CalibrateTiltedPoleHandler;
            bubbleClick.OnExecuteAPK += ExecuteCalibrationApk;

            bubbleClick.DoClick((int)this.Resources.GetDimension(ResourceIds.GetInt(145021)));
        }


        void OnCalibrateRequested(object sender, EventArgs e)
        {
            // The pending flag is set before the mode check, so it changes even when no
            // calibration activity is started.
            calibrationPending = ResourceIds.GetInt(145025) != 0;
            if ((int)surveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(145029))
            {
                Intent BubbleCalIntent = new Intent(this, typeof(DlgGPSBubbleCalibrate));

                StartActivityForResult(BubbleCalIntent, calibrateRequestCode);
            }
        }

        void CalibrateTiltedPoleHandler(EBubbleClick p_EBubbleClick)
        {
            p_EBubbleClick.CalibrateTiltedPole(this, ResourceIds.GetInt(145033));
        }

        void ExecuteCalibrationApk(EBubbleClick p_EBubbleClick)
        {
            // Polling, sensors and the device connection are released first, so the external
            // calibration can use the Bluetooth address on its own.
            StopPollingAndSensors();
            MainActivity.AppActivity.DisconnectDevice(ResourceIds.GetInt(145037) != 0);

            p_EBubbleClick.ExecuteCalibration(this, gpsReceiver.GPSProfile.ComSettings.BTAddress,
                Convert.ToInt32((object)surveyContext.LineStore.Units.Units), ResourceIds.GetInt(145041));
        }

        /// <summary>
        /// Blocks for a delay, reconnects the instrument, then re-reads MainActivity's Gps so
        /// gpsReceiver refers to the instance in use after the reconnect.
        /// </summary>
        private bool RunWaitingTask(WaitingDialogTaskUpdateMessage p_WaitingDialog, params Java.Lang.String[] args)
        {
            Thread.Sleep(ResourceIds.GetInt(145045));
            MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(145049) != 0);
            gpsReceiver = MainActivity.AppActivity.Gps;
            return ResourceIds.GetInt(145053) != 0;
        }

        /// <summary>
        /// The flag is ignored; this only moves the panel refresh onto the UI thread.
        /// </summary>
        void RefreshOnUiThread(bool p_Value)
        {
            RunOnUiThread(() => { RefreshGpsPanels(); });
        }

        void OnLineWorkClick(object sender, EventArgs e)
        {
            // Clears any pending start-point selection before a line-work dialog opens.
            surveyContext.LineWorkManager.ResetSelectStartPoint();
            Intent SelectPointIntent;
            // The line-work type decides between the tools dialog and the plain line-work dialog,
            // each with its own request code.
            if ((int)surveyContext.LineWorkManager.Type != ResourceIds.GetInt(145057))
            {
                SelectPointIntent = new Intent(this, typeof(dlgLineWorkTools));
                SelectPointIntent.PutExtra(StringTable.GetString2(2195), ResourceIds.GetInt(145061) != 0);

                StartActivityForResult(SelectPointIntent, ResourceIds.GetInt(145065));
            }
            else
            {
                SelectPointIntent = new Intent(this, typeof(dlgLineWork));
                StartActivityForResult(SelectPointIntent, ResourceIds.GetInt(145069));
            }
        }
    }
}
