/*
 * Switches the activity's display among the 2D CAD drawing, an osmdroid map viewer and an OpenGL
 * 3D viewer, and applies drawing settings from the survey configuration. Display flags come from
 * bit tests on surveyContext.CadConfig.CADOptions. The map path shows the map viewer and hides
 * whichever other view was visible; if setup throws, it falls back to the CAD view. Map handlers
 * load map sources, WMS layers and offline map downloads, and match tapped markers to survey
 * points by title. The 3D viewer is built on first use by EnsureViewer3D, and it gets its scene
 * extent and entities from the CAD drawing and the survey through two callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using Osmdroid.Views.Overlay;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using XPAD.Survey;
using XPAD.MAP;
using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        #region Methods
        #region Auxiliary
        /// <summary>
        /// Maps each CAD_OPTIONS bit in the configured options to one cadView display property.
        /// Nothing here watches the config, so this must be called again after the options change.
        /// </summary>
        public void SetCADParameters()
        {
            cadView.UseUniqueColor = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_UNIQUE_COLOR) == (int)CAD_OPTIONS.CAD_UNIQUE_COLOR;
            // The mono color is copied only when the flag is on; otherwise UniqueColor keeps its
            // earlier value.
            if (cadView.UseUniqueColor)
            {
                cadView.UniqueColor = surveyContext.CadConfig.MonoColor;
            }
            cadView.UseLinetypes = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_LINETYPE) == (int)CAD_OPTIONS.CAD_LINETYPE;
            cadView.DisplayPointName = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_POINT_NAME) == (int)CAD_OPTIONS.CAD_POINT_NAME;
            cadView.DisplayPointCode = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_POINT_CODE) == (int)CAD_OPTIONS.CAD_POINT_CODE;
            cadView.DisplayPointElev = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_POINT_ELEVATION) == (int)CAD_OPTIONS.CAD_POINT_ELEVATION;
            cadView.DisplayPointSymbol = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_POINT_SYMBOL) == (int)CAD_OPTIONS.CAD_POINT_SYMBOL;
            cadView.DisplayXLivePoints = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_XLIVE) == (int)CAD_OPTIONS.CAD_XLIVE;
            cadView.DisplayPointDescription = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_POINT_DESC) == (int)CAD_OPTIONS.CAD_POINT_DESC;
            // With the one-width flag set, the line width factor is 2; otherwise it is 1.
            if (((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_ALL_LINES_ONE_WIDTH) == (int)CAD_OPTIONS.CAD_ALL_LINES_ONE_WIDTH)
            {
                cadView.LineWidthFactor = 2;
            }
            else
            {
                cadView.LineWidthFactor = 1;
            }
            cadView.HQDrawing = ((int)(surveyContext.CadConfig.CADOptions) & (int)CAD_OPTIONS.CAD_QUALITY_DRAWING) == (int)CAD_OPTIONS.CAD_QUALITY_DRAWING;
            // This test counts any set bit of the mask (nonzero), while the tests above need the
            // whole mask set; for a single-bit flag the two forms give the same result.
            cadView.ZoomAllRecalcExtView = (surveyContext.CadConfig.CADOptions & CAD_OPTIONS.CAD_CHANGE_EXTENSIONS) != 0;
        }

        /// <summary>
        /// Centers the view on pPnt's X and Y and scales the current width and height by dSize; the
        /// point's Z is not used. Example: a 100 by 50 view with dSize 0.5 and point (10,20) gives
        /// the window from (-15,7.5) to (35,32.5). A dSize below 1 zooms in and above 1 zooms out.
        /// </summary>
        public void ZoomToPoint(XYZPoint pPnt, double dSize)
        {
            RectangleD _CurView = cadView.GetCurrentView();
            double dW = (_CurView.X2 - _CurView.X1) * dSize;
            double dH = (_CurView.Y2 - _CurView.Y1) * dSize;
            double x = pPnt.X;
            double y = pPnt.Y;

            cadView.SetCurrentView(x - dW / 2, y - dH / 2, 0.0, x + dW / 2, y + dH / 2, 0.0, false, false);
        }
        #endregion
        #region Initializators
        /// <summary>
        /// Switches to the map: sets bottom bar buttons, initializes the map, hides the CAD or 3D
        /// view, shows the map, and may hide the GPS marker.
        /// </summary>
        private void ShowMapView()
        {
            HideLeadingBarButtons();
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133383), (ViewStates)ResourceIds.GetInt(133387));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133391), (ViewStates)ResourceIds.GetInt(133395));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133399), (ViewStates)ResourceIds.GetInt(133403));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133407), (ViewStates)ResourceIds.GetInt(133411));

            try
            {
                // The second argument is true only when the configured map index has grown past
                // the last one seen, so the map is rebuilt only after a new map source. It has to
                // be read before mapLastCount is updated on the next line.
                mapViewer.InitializeMap(this, surveyContext.Configuration.MapIndex > mapLastCount);
                // Stored so the next call rebuilds the map only if the index grows again.
                mapLastCount = surveyContext.Configuration.MapIndex;

                // Only one view is hidden. If the CAD view is visible, the 3D viewer's visibility
                // is left as it is.
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(133415);
                }
                else if (viewer3D.Visibility == ViewStates.Visible)
                    viewer3D.Visibility = (ViewStates)ResourceIds.GetInt(133419);

                mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(133423);
                // A null timer leaves the GPS position as it is; only an existing, stopped timer
                // hides it.
                if (RefreshTimer != null)
                {
                    if (!RefreshTimer.Enabled)
                        mapViewer.HideGPSPosition();
                }
            }
            catch
            {
                // Any failure during map setup, including one from InitializeMap, returns to the
                // CAD view.
                ReturnToCAD(null, null);
            }
        }

        private void OnReturnClicked(object sender, EventArgs e)
        {
            ShowQuickActions(sender, e);
        }

        /// <summary>
        /// When bWMSChanged is set, applies the online map or the offline map from XPadOptions to
        /// mapViewer, chosen by online mode. Whatever bWMSChanged is, the topo points are
        /// regenerated on _Map when CADOptions passes a mask test whose values come from
        /// ResourceIds.
        /// </summary>
        private void ApplyMapSource(OsmMapViewer _Map, bool bWMSChanged)
        {
            if (bWMSChanged)
            {
                if (surveyContext.XPadOptions.OnlineMode)
                {
                    mapViewer.CurrentMapOnline = surveyContext.XPadOptions.MapOnline;
                }
                else
                {
                    mapViewer.SetOfflineMap(surveyContext.XPadOptions.MapOnffline);
                }
            }
            if (((int)(surveyContext.CadConfig.CADOptions) & ResourceIds.GetInt(133427)) == ResourceIds.GetInt(133431))
                surveyContext.Survey.TopoPoints.RegenOsmMap(surveyContext, _Map);
        }

        /// <summary>
        /// Chooses the online or offline WMS server list by WMS_On_Off. A ToList copy of that list
        /// goes to mapViewer together with the map settings' online mode.
        /// </summary>
        private void LoadWmsLayers(bool WMS_On_Off)
        {
            List<TWMSMap_Server> _WMSList = null;
            if (WMS_On_Off)
                _WMSList = surveyContext.XPadOptions.WMSOnlineList.ToList<TWMSMap_Server>();
            else
                _WMSList = surveyContext.XPadOptions.WMSOfflineList.ToList<TWMSMap_Server>();
            if (_WMSList != null)
            {
                mapViewer.LoadWMSLayer(_WMSList, WMS_On_Off, surveyContext.MapSettings.OnlineMode);
            }
        }

        /// <summary>
        /// Builds the project's CAD layers on the given map through surveyContext.
        /// </summary>
        private void AttachMapToProject(OsmMapViewer _Map)
        {
            surveyContext.CreateCADLayers(_Map);
        }

        private void OnScreenshotTaken(Android.Graphics.Bitmap bitmap)
        {
            SaveAndShareBitmap(bitmap);
        }

        private void ChooseMap()
        {
            // The dialog is given mapViewer, so the chosen map is applied to that viewer.
            dlgSelectMap.SelectMap(this, ResourceIds.GetInt(133439), mapViewer);
        }

        /// <summary>
        /// Calls the GPS toggle handler only when no refresh timer exists or the timer is stopped;
        /// a running timer makes this call do nothing.
        /// </summary>
        private void RefreshWhenGpsStopped(object sender, EventArgs e)
        {
            if (RefreshTimer == null || !RefreshTimer.Enabled)
            {
                OnGpsToggleClick(sender, e);
            }
        }

        /// <summary>
        /// Tracks the survey point behind a tapped marker. A selected point flagged iInMap is first
        /// unflagged and cleared; an unflagged one stays selected unless a match replaces it. A
        /// marker whose Title matches a point selects that point and shows the secondary buttons; a
        /// marker with no match leaves the selection unchanged. A null marker clears the selection
        /// and resets the panels.
        /// </summary>
        private void OnMarkerTapped(Marker tappedMarker)
        {
            if (selectedTopoPoint != null)
            {
                if (selectedTopoPoint.iInMap)
                {
                    selectedTopoPoint.iInMap = false;
                    selectedTopoPoint = null;
                }
            }
            if (tappedMarker != null)
            {
                TTopoPoint foundPoint;

                if (surveyContext.Survey.FindPointByName(tappedMarker.Title, false, true, out foundPoint))
                {
                    this.selectedTopoPoint = foundPoint;
                    ShowSecondaryBarButtons();
                }
            }
            else
            {
                selectedTopoPoint = null;
                ResetPanelsAsync();
            }
        }

        /// <summary>
        /// Opens the offline map dialog. It passes the current map's bounding box in E6 integers
        /// (degrees times a million), the tile provider's maximum zoom, the current zoom, the
        /// online source as Int16 and whether WMS is in use. The result comes back under
        /// REQUEST_CREATE_MAP_RESULT.
        /// </summary>
        private void StartOfflineMapDownload()
        {
            Intent Dlg = new Intent(this, typeof(dlgCreateOfflineMap));
            Intent iC = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_BB_LatNorth, mapViewer.MapFragment.Map.BoundingBox.LatNorthE6);
            Intent iD = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_BB_LonEast, mapViewer.MapFragment.Map.BoundingBox.LonEastE6);
            Intent iE = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_BB_LatSouth, mapViewer.MapFragment.Map.BoundingBox.LatSouthE6);
            Intent iF = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_BB_LonWest, mapViewer.MapFragment.Map.BoundingBox.LonWestE6);
            Intent iG = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_ZOOM_MAX, mapViewer.MapFragment.Map.TileProvider.MaximumZoomLevel);
            Intent iH = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_ZOOM_CURRENT, mapViewer.MapFragment.Map.ZoomLevel);
            Intent iI = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_SOURCE_PROVIDER, (Int16)mapViewer.CurrentMapOnline);
            Intent iJ = Dlg.PutExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_WMS_IN_USE, mapViewer.WMSInUse);
            StartActivityForResult(Dlg, Globals.REQUEST_CREATE_MAP_RESULT);
        }

        /// <summary>
        /// Forwards to mapViewer.CreateOfflineMap; note the zoom bounds are given with the maximum
        /// first.
        /// </summary>
        private void BuildOfflineMap(string sServerName, int iMaxZoom, int iMinZoom, bool bLoadWMS)
        {
            mapViewer.CreateOfflineMap(sServerName, iMaxZoom, iMinZoom, bLoadWMS);
        }

        /// <summary>
        /// Unless bNoWarning is set, shows a warning built from two buttonLabels entries, picked by
        /// bOKOperation for success or failure. The bottom bar buttons are reset in both cases.
        /// </summary>
        private void ShowMapWarningAndToolbar(bool bOKOperation, bool bNoWarning)
        {
            if (!bNoWarning)
            {
                if (bOKOperation)
                {
                    Messages.MessageWarningOK(this, buttonLabels[ResourceIds.GetInt(133459)], buttonLabels[ResourceIds.GetInt(133463)]);
                }
                else
                {
                    Messages.MessageWarningOK(this, buttonLabels[ResourceIds.GetInt(133467)], buttonLabels[ResourceIds.GetInt(133471)]);
                }
            }

            HideLeadingBarButtons();
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133475), (ViewStates)ResourceIds.GetInt(133479));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133483), (ViewStates)ResourceIds.GetInt(133487));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133491), (ViewStates)ResourceIds.GetInt(133495));
            ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(133499), (ViewStates)ResourceIds.GetInt(133503));
        }

        /// <summary>
        /// Creates the 3D viewer once; while viewer3D is non-null, later calls do nothing. The
        /// viewer closes through OnBackClick, gets a position button that opens quick actions, and
        /// is hooked to the scene extent and entity loading callbacks. It is added at index 0 of
        /// the container, so it draws beneath the other children, and it starts invisible. Grid and
        /// point style come from CADOptions mask tests, and the count and regen flag are reset so a
        /// new viewer counts as current.
        /// </summary>
        private void EnsureViewer3D()
        {
            if (viewer3D == null)
            {
                RelativeLayout _ContainerView = FindViewById<RelativeLayout>(Resource.Id.Container_View);
                viewer3D = new GL3DViewer(this);
                viewer3D.OnClose += OnBackClick;
                ImageView _PositionButton = viewer3D.AddExternalButton(Resource.Drawable.position_radio_button, ShowQuickActions);
                viewer3D.GLView.OnGetSceneParameters += GetSceneExtent;
                // Because this handler is an anonymous delegate, it cannot be unsubscribed later.
                viewer3D.GLView.OnLoadEntities += delegate (GL3DRenderer Renderer, List<GLBasicEntity> EntityList) { OnEntitiesLoaded(Renderer, EntityList); };

                RelativeLayout.LayoutParams rlParam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                rlParam.AddRule(LayoutRules.CenterHorizontal, 0);
                _ContainerView.AddView(viewer3D, 0, rlParam);
                viewer3D.Visibility = ViewStates.Invisible;
                viewer3D.GLView.SetDisplayGrid(((int)(surveyContext.CadConfig.CADOptions) & ResourceIds.GetInt(133539)) == ResourceIds.GetInt(133543), ResourceIds.GetInt(133547) != 0);
                viewer3D.GLView.SetPointsStyle(((int)(surveyContext.CadConfig.CADOptions) & ResourceIds.GetInt(133551)) == ResourceIds.GetInt(133555),
                    ((int)(surveyContext.CadConfig.CADOptions) & ResourceIds.GetInt(133559)) == ResourceIds.GetInt(133563), ResourceIds.GetInt(133567) != 0);
                view3DLastCount = surveyContext.Configuration.MapIndex;
                view3DNeedsRegen = false;
            }
        }

        /// <summary>
        /// Always ends with the 3D view shown, whatever view was active. It hides the CAD view
        /// (after setting its temporary layer) or the map (after hiding GPS), and replaces the zoom
        /// buttons with the material button. Calling it while the 3D view is already shown just
        /// regenerates the 3D view.
        /// </summary>
        private void ToggleActiveView()
        {
            // Must run first, because viewer3D may still be null here.
            EnsureViewer3D();
            if (cadView.Visibility == ViewStates.Visible)
            {
                cadView.SetTemporaryLayer(true);
                cadView.Visibility = ViewStates.Invisible;
            }
            else if (mapViewer.Visibility == ViewStates.Visible)
            {
                mapViewer.HideGPSPosition();
                mapViewer.Visibility = ViewStates.Invisible;
            }
            // The 3D view is regenerated before it is made visible.
            Regen3DView();
            viewer3D.Visibility = ViewStates.Visible;
            HideLeadingBarButtons();
            ((ToolBar)BottomBar).SetButtonVisibility(Resource.Id.btZoomIn, ViewStates.Invisible);
            ((ToolBar)BottomBar).SetButtonVisibility(Resource.Id.btZoomOut, ViewStates.Invisible);
            ((ToolBar)BottomBar).SetButtonVisibility(Resource.Id.btMaterial3D, ViewStates.Visible);
        }
        #endregion

        #region CAD3DActions
        /// <summary>
        /// Uses the 2D drawing's extension from cadView as the bounds of the 3D scene.
        /// </summary>
        private void GetSceneExtent(out Rectangle3D dWindow)
        {
            dWindow = cadView.GetDrawingExtension(false);
        }

        /// <summary>
        /// Passes the renderer and entity list to surveyContext, which adds the survey content to
        /// them.
        /// </summary>
        private void OnEntitiesLoaded(GL3DRenderer Renderer, List<GLBasicEntity> EntityList)
        {
            surveyContext.AddSurveyToView3D(Renderer, EntityList);
        }
        #endregion
        #endregion
    }
}
