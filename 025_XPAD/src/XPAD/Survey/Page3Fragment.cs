/*
 * Draws two points picked on the activity's first and second pages, a circle around each sized by
 * the distance entered with it, and the circles' intersection solutions, and lets a tap choose
 * solution A or B. Load builds an XCAD drawing view and wires the OsmMapViewer from the inflated
 * layout once per inflated view. SetCurrentView then enables the overlay that xcad_OnRegenDrawing
 * paints on every regen. The map shows the same picture: osm_OnLoadData places markers and
 * osm_OnRegenDrawing adds circles and lines. ShowOsmMap and osm_OnCloseButton swap the two views
 * and retarget the onShowPosition and onHidePosition delegates, so position updates reach
 * whichever view is visible. The choice lives in the activity's UseSolutionA, which both views
 * read to mark the chosen solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Android.OS;
using Android.Util;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Media;

using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Cad;
using MIRITIA.Components.UI;


using MIRITIA.GMaps.WMS;

using AndroidBmp = Android.Graphics.Bitmap;

using Color = System.Drawing.Color;

using Android.Support.V4.App;

using XPAD.Survey;
using XPAD.MAP;

using Surveying;



namespace XPAD.Survey
{
    public partial class Page3Fragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Inflated layout; Load looks up its controls here, so it is null until OnCreateView has
        /// run.
        /// </summary>
        public View view;

        /// <summary>
        /// Set by OnCreateView and cleared at the end of Load, so Load builds and wires the views
        /// only once per inflated layout; later calls only reset the overlay flag.
        /// </summary>
        private bool bInitialized = false;

        /// <summary>
        /// Owning activity and shared state: the selected points, distances, intersections, markers
        /// and UseSolutionA. It stays null when the parameterless constructor is used.
        /// </summary>
        internal HiddenPointsDistDist activity;

        /// <summary>
        /// Document taken from the activity; supplies map settings, WMS lists and the topo points
        /// drawn on the map.
        /// </summary>
        private CommandLineInvoker xpadD = null;

        private XCAD xcad = null;
        /// <summary>
        /// Map view taken from the layout in Load; it is shown in place of xcad after ShowOsmMap.
        /// </summary>
        internal OsmMapViewer mapView;

        private TextView ptName;

        /// <summary>
        /// Gate for the overlay in xcad_OnRegenDrawing. Only SetCurrentView sets it; OnCreateView
        /// and Load clear it, so no circles or solutions are drawn until a view rectangle has been
        /// applied.
        /// </summary>
        private bool bCalcNewDistanceAndDir = false;

        private bool bPointCode = false;

        /// <summary>
        /// bCoords decides whether pos is shown in the CAD view; the map target ignores bCoords and
        /// pos and uses gpsPos and dDir.
        /// </summary>
        internal delegate void PositionUpdateHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
        internal delegate void PositionHideHandler();

        /// <summary>
        /// These point at the CAD methods or the map methods, depending on which view is visible.
        /// They are set only in Load, so they are null before Load has run.
        /// </summary>
        internal PositionUpdateHandler onShowPosition;
        internal PositionHideHandler onHidePosition;
             

        /// <summary>
        /// Android re-creates fragments through a public parameterless constructor; this path
        /// leaves activity and xpadD null.
        /// </summary>
        public Page3Fragment() {}

        /// <summary>
        /// Caches the activity's Document so later handlers do not have to go through the activity.
        /// </summary>
        public Page3Fragment(HiddenPointsDistDist activity)
        {
            this.activity = activity;
            xpadD = this.activity.Document;
            bPointCode = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.Page3Form1, container, false);

            bInitialized = true;

            // A new layout starts with the overlay off until SetCurrentView is called again.
            bCalcNewDistanceAndDir = false;

            return view;

        }

        /// <summary>
        /// Disposes the views that Load created or wired; each check skips a view Load never
        /// reached.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            if (xcad != null) xcad.Dispose();
            if (mapView != null) mapView.Dispose();
        }

        public void Load()
        {
            // Only the first Load after OnCreateView builds the controls, because bInitialized is
            // still true only at that point.
            if (bInitialized)
            {

                ptName = view.FindViewById<TextView>(Resource.Id.ptName);

                // ptIdx selects which of the activity's Strings titles this page.
                ptName.Text = activity.Strings[activity.ptIdx];

                // This only logs; a new XCAD is built regardless.
                if (xcad != null)
                    Android.Util.Log.Debug(MainActivity.FragmentTAG, "already initialized");

                xcad = new XCAD(activity);
                // Symbol files are looked up under the app data folder joined with the invoker's
                // data folder.
                xcad.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                xcad.OnRegenDrawing += xcad_OnRegenDrawing;
                xcad.OnClick += xcad_OnClick;
                // XCAD asks this handler for a topo point count, either for the current view or
                // for the whole document.
                xcad.OnCountTopoPoints += xcad_OnCountTopoPoints;
                // Position symbol, axis orientation and distance units come from the app and
                // document settings so the drawing matches the rest of the app.
                xcad.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
                xcad.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
                xcad.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
                xcad.CloseButton = false;
                // The false values for point code and description are overwritten by
                // SetCADParameters below, which reads them from the CAD option flags.
                xcad.DisplayPointCode = false;
                xcad.DisplayPointDescription = false;

                // Adds a button to the CAD view whose handler switches the page to the map.
                ImageView closeBtn = xcad.AddExternalButton(Resource.Drawable.ic_cadClose, BtnCloseOsmMap_OnClickHandler);

                // Wrap-content size, pinned to the top of the RelativeLayout root.
                RelativeLayout.LayoutParams btnLayout = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                btnLayout.AddRule(LayoutRules.AlignParentTop, RelativeLayout.True);
                xcad.LayoutParameters = btnLayout;

                (view as RelativeLayout).AddView(xcad);

                // This must run after xcad exists so its display options are in place before the
                // first regen.
                SetCADParameters();

                // The map view already exists in the layout; only its events are wired here.
                mapView = view.FindViewById<OsmMapViewer>(Resource.Id.osmView);
                mapView.OnReturn += osm_OnCloseButton;
                mapView.OnLoadData += osm_OnLoadData;
                mapView.OnLoadWMS += osm_OnLoadWMS;
                mapView.OnRegenDrawing += osm_OnRegenDrawing;
                mapView.OnChangeMap += osm_OnChangeMap;
                mapView.OnMapClick += osm_OnMapClick;
                mapView.MarkerClick += osm_OnMarkerClick;
                // The map's own locate and close buttons are turned off; OnReturn, wired to
                // osm_OnCloseButton, brings back the CAD view.
                mapView.LocatMeButton = false;
                mapView.CloseButton = false;

                // The page starts with the CAD view visible, so position updates go to xcad.
                onShowPosition = new PositionUpdateHandler(ShowCurrentPosition);
                onHidePosition = new PositionHideHandler(HideCurrentPosition);

                bInitialized = false;

            }

            // Runs on every Load, so the overlay stays off until the next SetCurrentView.
            bCalcNewDistanceAndDir = false;

        }


        #region GUI Events

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Puts xcad's zoom buttons back, then hides it behind the map.
        /// </summary>
        private void BtnCloseOsmMap_OnClickHandler(object sender, System.EventArgs e)
        {
            xcad.ShowZoomButtons();
            ShowOsmMap();

        }

        private void ShowOsmMap()
        {
            // Hides the position through the current delegates before they are replaced. This
            // needs Load to have set them.
            onHidePosition.Invoke();
            try
            {
                // If InitializeMap or the view switch throws, the catch below brings the CAD view
                // back.
                mapView.InitializeMap(activity, false);
                xcad.Visibility = ViewStates.Gone;
                mapView.Visibility = ViewStates.Visible;

                // From now on, position updates move the map's GPS symbol instead of the CAD one.
                onShowPosition = new PositionUpdateHandler(UpdateMapPosition);
                onHidePosition = new PositionHideHandler(HideMapPosition);
            }
            catch
            {
                osm_OnCloseButton(null, null);
            }
        }

        /// <summary>
        /// Reached by the map's OnReturn and by the ShowOsmMap failure path; Regen repaints the CAD
        /// overlay in case the choice changed on the map.
        /// </summary>
        private void osm_OnCloseButton(object sender, EventArgs e)
        {
            mapView.Visibility = ViewStates.Gone;
            xcad.Visibility = ViewStates.Visible;
            xcad.Regen();

            onHidePosition = new PositionHideHandler(HideCurrentPosition);
            onShowPosition = new PositionUpdateHandler(ShowCurrentPosition);
        }

        /// <summary>
        /// With either marker null, GetTopoMarkerInfo ignores taps until osm_OnLoadData draws both
        /// solutions again.
        /// </summary>
        internal void ClearMarkers()
        {
            activity.MarkerOne = null;
            activity.MarkerTwo = null;
        }

        /// <summary>
        /// bDefault selects the base map from the document settings, online or offline, before the
        /// data is drawn.
        /// </summary>
        private void osm_OnLoadData(OsmMapViewer osm, bool bDefault)
        {
            if (bDefault)
            {
                if (xpadD.MapSettings.OnlineMode)
                {
                    mapView.CurrentMapOnline = xpadD.MapSettings.MapOnline;
                }
                else
                {
                    mapView.SetOfflineMap(xpadD.MapSettings.MapOnffline);
                }
            }

              
            // Draws the document's topo points first, so the markers below are added on top of
            // them.
            xpadD.Survey.TopoPoints.RegenOsmMap(xpadD, osm);
            // Markers from an earlier load are dropped so that nearest-marker picking only sees
            // the ones drawn here.
            ClearMarkers();

            // Markers are drawn only when both base points are selected on pages one and two.
            if (activity.PageOne.topoPointPanel.PointSelected != null)
            {
                if (activity.PageTwo.topoPointInput.PointSelected != null)
                {
                    // PointGPSPosition holds latitude and longitude in radians; the map takes
                    // degrees.
                    GPSPosition pos = new GPSPosition(Maths.RadiansToDegrees(activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Latitude),
                                                       Maths.RadiansToDegrees(activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Longitude),
                                                      activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Height);

                    // Passing true opens the info window for each base point.
                    DrawPoint(true, activity.PageOne.topoPointPanel.PointSelected.PointName, pos, MIRITIACad.Resource.Drawable.ic_topopoint);

                    GPSPosition pos1 = new GPSPosition(Maths.RadiansToDegrees(activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Latitude),
                                                       Maths.RadiansToDegrees(activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Longitude),
                                                      activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Height);

                    DrawPoint(true, activity.PageTwo.topoPointInput.PointSelected.PointName, pos1, MIRITIACad.Resource.Drawable.ic_topopoint);

                    // Each solution gets a marker only if its GPS data was computed. The marker's
                    // info window opens only for the chosen solution.
                    if (activity.intersectionCount >= 1)
                    {
                        if (activity.SolutionAGpsData == true)
                        {
                            GPSPosition pos3 = new GPSPosition(Maths.RadiansToDegrees(activity.SolutionAGps.Latitude),
                                                          Maths.RadiansToDegrees(activity.SolutionAGps.Longitude),
                                                          activity.SolutionAGps.Height);
                            activity.MarkerOne = DrawPoint(activity.UseSolutionA, activity.Strings[0], pos3, MIRITIACad.Resource.Drawable.ic_topopoint_r);
                        }
                        if (activity.intersectionCount >= 1 && activity.SolutionBGpsData == true)
                        {
                            GPSPosition pos2 = new GPSPosition(Maths.RadiansToDegrees(activity.SolutionBGps.Latitude),
                                                          Maths.RadiansToDegrees(activity.SolutionBGps.Longitude),
                                                          activity.SolutionBGps.Height);
                            // UseSolutionA ? false : true is just !UseSolutionA, so exactly one of
                            // the two solution windows opens.
                            activity.MarkerTwo = DrawPoint(activity.UseSolutionA ? false : true, activity.Strings[1], pos2, MIRITIACad.Resource.Drawable.ic_topopoint_r);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Only gpsPos and dDir are used; the projected pos and bCoords are ignored on the map.
        /// </summary>
        private void UpdateMapPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            mapView.UpdateGPSPosition(true, gpsPos, dDir, false);
        }

        private void HideMapPosition()
        {
            mapView.HideGPSPosition();
        }


        /// <summary>
        /// bData selects the online or the offline WMS server list; the same flag is passed on to
        /// LoadWMSLayer.
        /// </summary>
        private void osm_OnLoadWMS(bool bData)
        {

            List<MIRITIA.GMaps.WMS.TWMSMap_Server> maps = null;
            if (bData)
            {
                maps = xpadD.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                maps = xpadD.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }

            if (maps != null)
            {
                mapView.LoadWMSLayer(maps, bData, true);
            }

        }


        /// <summary>
        /// Rebuilds the document's CAD layers on the map, then adds this page's circles and
        /// solution lines over them.
        /// </summary>
        private void osm_OnRegenDrawing(OsmMapViewer map)
        {
            xpadD.CreateCADLayers(map);

            if (activity.PageOne.topoPointPanel.PointSelected != null && activity.PageTwo.topoPointInput.PointSelected != null)
            {
                GPSPosition pos = new GPSPosition(Maths.RadiansToDegrees(activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Latitude),
                                                     Maths.RadiansToDegrees(activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Longitude),
                                                     activity.PageOne.topoPointPanel.PointSelected.PointGPSPosition.Height);

                GPSPosition pos1 = new GPSPosition(Maths.RadiansToDegrees(activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Latitude),
                                                   Maths.RadiansToDegrees(activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Longitude),
                                                    activity.PageTwo.topoPointInput.PointSelected.PointGPSPosition.Height);


                // Point one gets a red circle and point two a blue one. Each radius is the
                // distance typed on its page, and the fill reuses the stroke colour with alpha 50.
                mapView.DrawFillCircle(pos, ((DoubleEdit)activity.PageOne.firstDistancePanel.EditComponent).Value, XCAD.CADColor2ARGB((int)CADColor.CAD_RED), XCAD.CADColor2ARGB((int)CADColor.CAD_RED, 50), 3, 1, 1.0f);
                mapView.DrawFillCircle(pos1, ((DoubleEdit)activity.PageTwo.firstDistanceInput.EditComponent).Value, XCAD.CADColor2ARGB((int)CADColor.CAD_BLUE), XCAD.CADColor2ARGB((int)CADColor.CAD_BLUE, 50), 3, 1, 1.0f);

                if (activity.intersectionCount >= 1)
                {
                    if (activity.SolutionAGpsData == true)
                    {
                        GPSPosition pos3 = new GPSPosition(Maths.RadiansToDegrees(activity.SolutionAGps.Latitude),
                                                      Maths.RadiansToDegrees(activity.SolutionAGps.Longitude),
                                                      activity.SolutionAGps.Height);

                        // Lines to a solution are red when it is the chosen one and blue
                        // otherwise; B uses the opposite test, so the two solutions never share a
                        // colour.
                        short cusncol;
                        if (activity.UseSolutionA == true)
                        { cusncol = (short)CADColor.CAD_RED; }
                        else
                        { cusncol = (short)CADColor.CAD_BLUE; }
                        mapView.DrawLine(pos, pos3, XCAD.CADColor2ARGB(cusncol), 1, 10, 1.0f);
                        mapView.DrawLine(pos1, pos3, XCAD.CADColor2ARGB(cusncol), 1, 10, 1.0f);
                    }
                    if (activity.intersectionCount >= 1 && activity.SolutionBGpsData == true)
                    {
                        GPSPosition pos2 = new GPSPosition(Maths.RadiansToDegrees(activity.SolutionBGps.Latitude),
                                                      Maths.RadiansToDegrees(activity.SolutionBGps.Longitude),
                                                      activity.SolutionBGps.Height);
                        short cusncol;
                        if (activity.UseSolutionA == false)
                        { cusncol = (short)CADColor.CAD_RED; }
                        else
                        { cusncol = (short)CADColor.CAD_BLUE; }
                        mapView.DrawLine(pos, pos2, XCAD.CADColor2ARGB(cusncol), 1, 10, 1.0f);
                        mapView.DrawLine(pos1, pos2, XCAD.CADColor2ARGB(cusncol), 1, 10, 1.0f);
                    }
                }
            }
        }


        /// <summary>
        /// Opens the map picker; the result comes back to the activity through
        /// RequestCodeSelectMap.
        /// </summary>
        private void osm_OnChangeMap()
        {
            dlgSelectMap.SelectMap(activity, activity.RequestCodeSelectMap, mapView);
        }


        /// <summary>
        /// Always returns true, whether or not a solution was picked.
        /// </summary>
        private bool osm_OnMapClick(Osmdroid.Util.GeoPoint pos)
        {

            GetTopoMarkerInfo(pos);

            return true;
        }


        /// <summary>
        /// Picks the solution whose marker is nearest the tapped point and opens its info window.
        /// This does nothing unless both markers exist, and it does not redraw the lines.
        /// </summary>
        private void GetTopoMarkerInfo(Osmdroid.Util.GeoPoint pos)
        {
            if (activity.MarkerOne != null)
            {
                if (activity.MarkerTwo != null)
                {
                    double D0 = DistBtwTwoGeoPoints(activity.MarkerOne.Position, pos);
                    double D1 = DistBtwTwoGeoPoints(activity.MarkerTwo.Position, pos);

                    // A tie (D0 == D1) selects solution B.
                    if (D0 < D1)
                    {
                        activity.UseSolutionA = true;
                        activity.MarkerOne.ShowInfoWindow();
                    }
                    else
                    {
                        activity.UseSolutionA = false;
                        activity.MarkerTwo.ShowInfoWindow();
                    }
                }
            }
        }


        /// <summary>
        /// Flat-earth approximation in metres, using a 6371000 m radius; it is only used to compare
        /// two distances. Example: a pure 0.001° latitude difference gives 0.001·π/180 ≈ 1.745e-5
        /// rad, times 6371000 ≈ 111 m.
        /// </summary>
        private double DistBtwTwoGeoPoints(Osmdroid.Util.GeoPoint pos1, Osmdroid.Util.GeoPoint pos2)
        {
            double deltaLat = (pos1.Latitude - pos2.Latitude) * Constants.PI / 180.0;
            double deltaLon = (pos1.Longitude - pos2.Longitude) * Constants.PI / 180.0;

            // (lat1+lat2)/(360/π) is the mean latitude in radians. For two points at 60° it gives
            // 120·π/360 = π/3, and cos = 0.5 halves the longitude difference.
            deltaLon *= (Math.Cos(((pos1.Latitude + pos2.Latitude)) / (360.0 / Constants.PI)));

            return Math.Sqrt(deltaLon * deltaLon + deltaLat * deltaLat) * 6371000;
        }

        /// <summary>
        /// A marker tap is handled like a map tap at the marker's position, so tapping either
        /// solution marker selects it.
        /// </summary>
        private void osm_OnMarkerClick(Osmdroid.Views.Overlay.Marker item)
        {
            if (item != null)
            {
                GetTopoMarkerInfo(item.Position);
            }
        }



        #endregion


        /// <summary>
        /// Returns the marker even when the info window is left closed; it is null if the map could
        /// not draw it.
        /// </summary>
        private Osmdroid.Views.Overlay.Marker DrawPoint(bool bw, string sName, GPSPosition pos3, int iRes)
        {
            Osmdroid.Views.Overlay.Marker marker = mapView.DrawPoint(sName, pos3, iRes);
            if (marker != null)
            {
                if (bw == true)
                {
                    marker.ShowInfoWindow();
                }
            }
            return marker;
        }

        /// <summary>
        /// Converts a projected point to geodetic degrees through the document's inverse transform;
        /// dX becomes latitude and dY longitude. On failure GPSPos is the default value and the
        /// result is false.
        /// </summary>
        public bool CalcOsmMapPosition(XYZPoint pos, out GPSPosition GPSPos)
        {
            double dX, dY, dZ;
            if (MainActivity.AppActivity.Document.DocumentRefresher.Inverse(pos.X, pos.Y, pos.Z, out dX, out dY, out dZ) == true)
            {
                GPSPos = new GPSPosition(Maths.RadiansToDegrees(dX), Maths.RadiansToDegrees(dY), dZ);
                return true;
            }
            else
            {
                GPSPos = default(GPSPosition);
                return false;
            }
        }


        /// <summary>
        /// Same as the GPS overload, but starts from projected coordinates and returns null when
        /// the inverse conversion fails.
        /// </summary>
        private Osmdroid.Views.Overlay.Marker DrawPoint(bool bw, string sName, XYZPoint pos3)
        {

            GPSPosition pos;

            if (CalcOsmMapPosition(pos3, out pos) == true)
            {
                return DrawPoint(bw, sName, pos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
            }

            return null;
        }


        /// <summary>
        /// Copies each CAD option bit flag into the matching XCAD display property, so this call
        /// must be repeated whenever CadConfig changes.
        /// </summary>
        public void SetCADParameters()
        {
            xcad.UseUniqueColor = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.UniqueColor) == CAD_OPTIONS.UniqueColor;
            if (xcad.UseUniqueColor == true)
            {
                xcad.UniqueColor = activity.Document.CadConfig.MonoColor;
            }
            xcad.UseLinetypes = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.LineTypes) == CAD_OPTIONS.LineTypes;
            xcad.DisplayPointName = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.ShowPointName) == CAD_OPTIONS.ShowPointName;
            xcad.DisplayPointCode = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.ShowCode) == CAD_OPTIONS.ShowCode;
            xcad.DisplayPointElev = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.ShowHeight) == CAD_OPTIONS.ShowHeight;
            xcad.DisplayPointSymbol = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.ShowSymbol) == CAD_OPTIONS.ShowSymbol;
            xcad.DisplayPointDescription = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.ShowDescription) == CAD_OPTIONS.ShowDescription;
            // AllLinesOneWidth doubles the line width factor (2); otherwise the factor is 1.
            if ((activity.Document.CadConfig.CADOptions & CAD_OPTIONS.AllLinesOneWidth) == CAD_OPTIONS.AllLinesOneWidth)
            {
                xcad.LineWidthFactor = 2;
            }
            else
            {
                xcad.LineWidthFactor = 1;
            }
            xcad.HQDrawing = (activity.Document.CadConfig.CADOptions & CAD_OPTIONS.QualityMode) == CAD_OPTIONS.QualityMode;
            xcad.ZoomAllRecalcExtView = true;
        }

        /// <summary>
        /// Enables the overlay, then applies the view rectangle; the map is redrawn only if it is
        /// currently visible.
        /// </summary>
        internal void SetCurrentView(MIRITIA.Core.RectangleD rectView)
        {
            bCalcNewDistanceAndDir = true;

            xcad.SetCurrentView(rectView, true, true);

            if (mapView.Visibility == ViewStates.Visible)
            {
                mapView.Regen();
            }
        }

        /// <summary>
        /// Repaints the document through DoAction, then, if both base points are selected, adds the
        /// circles, the lines to the solutions and the labelled points on top.
        /// </summary>
        private void xcad_OnRegenDrawing(object sender, System.EventArgs e)
        {
            if (bCalcNewDistanceAndDir == true)
            {

                activity.Document.DoAction(xcad, true);

                if (activity.PageOne.topoPointPanel.PointSelected != null && activity.PageTwo.topoPointInput.PointSelected != null)
                {
                    // The circles lie in the plane z = 0: red around point one and blue around
                    // point two, with radii from the distance fields on pages one and two.
                    xcad.DrawCircle(activity.PointOneXyz.X,
                                 activity.PointOneXyz.Y,
                                 0,
                                 ((DoubleEdit)activity.PageOne.firstDistancePanel.EditComponent).Value,
                                 (short)CADColor.CAD_RED,
                                 DxfWidth.WidthByLayer,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 1,
                                DrawingMode.cdmNormal);

                    bool r = xcad.DrawCircle(activity.PointTwoXyz.X,
                                 activity.PointTwoXyz.Y,
                                 0,
                                 ((DoubleEdit)activity.PageTwo.firstDistanceInput.EditComponent).Value,
                                 (short)CADColor.CAD_BLUE,
                                 DxfWidth.WidthByLayer,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 1,
                                 DrawingMode.cdmNormal);

                    // The chosen solution's lines are red and the other's are blue. Lines to A are
                    // drawn when intersectionCount is at least 1, and lines to B only when it is
                    // exactly 1.
                    if (activity.intersectionCount >= 1)
                    {
                        short cusNCol;
                        if (activity.UseSolutionA == true)
                        { cusNCol = (short)CADColor.CAD_RED; }
                        else
                        { cusNCol = (short)CADColor.CAD_BLUE; }
                        xcad.DrawLine(activity.PointOneXyz.X,
                            activity.PointOneXyz.Y,
                            0,
                            activity.IntersectionA.X,
                            activity.IntersectionA.Y,
                            0,
                            cusNCol,
                            DxfWidth.WidthByLayer,
                            XPAD.Cogo.CADAux.LT_CONTINUOUS,
                            1,
                            DrawingMode.cdmNormal);
                        bool h = xcad.DrawLine(activity.PointTwoXyz.X,
                            activity.PointTwoXyz.Y,
                            0,
                            activity.IntersectionA.X,
                            activity.IntersectionA.Y,
                            0,
                            cusNCol,
                            DxfWidth.WidthByLayer,
                            XPAD.Cogo.CADAux.LT_CONTINUOUS,
                            1,
                            DrawingMode.cdmNormal);
                        if (activity.intersectionCount == 1)
                        {
                            if (activity.UseSolutionA == false)
                            { cusNCol = (short)CADColor.CAD_RED; }
                            else
                            { cusNCol = (short)CADColor.CAD_BLUE; }
                            bool w = xcad.DrawLine(activity.PointOneXyz.X,
                                activity.PointOneXyz.Y,
                                0,
                                activity.IntersectionB.X,
                                activity.IntersectionB.Y,
                                0,
                                cusNCol,
                                DxfWidth.WidthByLayer,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                1,
                                DrawingMode.cdmNormal);
                            bool j = xcad.DrawLine(activity.PointTwoXyz.X,
                                activity.PointTwoXyz.Y,
                                0,
                                activity.IntersectionB.X,
                                activity.IntersectionB.Y,
                                0,
                                cusNCol,
                                DxfWidth.WidthByLayer,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                1,
                                DrawingMode.cdmNormal);
                        }
                    }

                    // sIcon is passed by ref (XCAD's label position), so it is reset before every
                    // call to start each point with no remembered label position.
                    short sIcon = 0;

                    // Base points are black squares labelled with the point code, with no
                    // description and a zero height value.
                    bool ret = xcad.DrawTopoPoint(activity.PointOneXyz.X,
                                 activity.PointOneXyz.Y,
                                 0,
                                 activity.PageOne.topoPointPanel.PointSelected.PointCode,
                                 "",
                                 new XDouble(0, true),
                                 (short)CADColor.CAD_BLACK,
                                 DxfWidth.WidthByLayer,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                 DrawingMode.cdmNormal,
                                TopoPointType.cptSquare,
                                false,
                                 ref sIcon);

                    sIcon = 0;

                    ret = xcad.DrawTopoPoint(activity.PointTwoXyz.X,
                         activity.PointTwoXyz.Y,
                         0,
                         activity.PageTwo.topoPointInput.PointSelected.PointCode,
                        "",
                        new XDouble(0, true),
                        (short)CADColor.CAD_BLACK,
                        DxfWidth.WidthByLayer,
                        XPAD.Cogo.CADAux.LT_CONTINUOUS,
                        XPAD.Cogo.CADAux.LT_CONTINUOUS,
                        DrawingMode.cdmNormal,
                        TopoPointType.cptSquare,
                        false,
                        ref sIcon);

                    if (activity.intersectionCount >= 1)
                    {

                        sIcon = 0;
                        // Solution A is drawn red when chosen and blue otherwise, labelled
                        // Strings[0], at its own height; the last flag passes UseSolutionA.
                        if (activity.UseSolutionA == true)
                        {
                            ret = xcad.DrawTopoPoint(activity.IntersectionA.X,
                                 activity.IntersectionA.Y,
                                 activity.IntersectionA.Z.Value,
                                 activity.Strings[0],
                                 "",
                                 activity.IntersectionA.Z,
                                (short)CADColor.CAD_RED,
                                DxfWidth.WidthByLayer,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                DrawingMode.cdmNormal,
                                TopoPointType.cptSquare,
                                activity.UseSolutionA,
                                ref sIcon);
                        }
                        else
                        {
                            ret = xcad.DrawTopoPoint(activity.IntersectionA.X,
                                 activity.IntersectionA.Y,
                                 activity.IntersectionA.Z.Value,
                                 activity.Strings[0],
                                 "",
                                 activity.IntersectionA.Z,
                                (short)CADColor.CAD_BLUE,
                                DxfWidth.WidthByLayer,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                DrawingMode.cdmNormal,
                                TopoPointType.cptSquare,
                                activity.UseSolutionA,
                                ref sIcon);
                        }
                        // B follows the same count rule as its lines, with the colour test
                        // reversed and labelled Strings[1].
                        if (activity.intersectionCount == 1)
                        {
                            sIcon = 0;
                            if (activity.UseSolutionA == false)
                            {

                                xcad.DrawTopoPoint(activity.IntersectionB.X,
                                    activity.IntersectionB.Y,
                                    activity.IntersectionB.Z.Value,
                                    activity.Strings[1],
                                    "",
                                    activity.IntersectionB.Z,
                                   (short)CADColor.CAD_RED,
                                   DxfWidth.WidthByLayer,
                                   XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                   XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                   DrawingMode.cdmNormal,
                                  TopoPointType.cptSquare,
                                  activity.UseSolutionA ? true : false,
                                   ref sIcon);
                            }
                            else
                            {
                                xcad.DrawTopoPoint(activity.IntersectionB.X,
                                     activity.IntersectionB.Y,
                                     activity.IntersectionB.Z.Value,
                                     activity.Strings[1],
                                     "",
                                     activity.IntersectionB.Z,
                                    (short)CADColor.CAD_BLUE,
                                    DxfWidth.WidthByLayer,
                                    XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                    XPAD.Cogo.CADAux.LT_CONTINUOUS,
                                    DrawingMode.cdmNormal,
                                    TopoPointType.cptSquare,
                                    activity.UseSolutionA ? true : false,
                                    ref sIcon);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// bAdded asks for the count inside the current view; otherwise the whole document's topo
        /// points are counted.
        /// </summary>
        private void xcad_OnCountTopoPoints(bool bAdded, out int iCount)
        {
            if (bAdded)
            {
                activity.Document.CountTopoPointsInView(xcad.GetCurrentView(), out iCount);
            }
            else
            {
                activity.Document.CountTopoPoints(out iCount);
            }

        }


        /// <summary>
        /// Both XY2DistSq calls measure against the line through the two base points, first for the
        /// tap and then for IntersectionA; only the last out value of each call is kept.
        /// </summary>
        private void xcad_OnClick(double dX, double dY)
        {
            double dSinAlpha = 0, dCosAlpha = 0, dUnU = 0, dA2 = 0;
            bool bIsOnFirstLine = Maths.XY2DistSq(activity.PointOneXyz.X, activity.PointOneXyz.Y, activity.PointTwoXyz.X, activity.PointTwoXyz.Y, dX, dY, out dSinAlpha, out dCosAlpha, out dUnU, out dA2);

            double dA21 = 0;
            bool bSecondPointIsOnFirstLine = Maths.XY2DistSq(activity.PointOneXyz.X, activity.PointOneXyz.Y, activity.PointTwoXyz.X, activity.PointTwoXyz.Y,
            activity.IntersectionA.X, activity.IntersectionA.Y, out dSinAlpha, out dCosAlpha, out dUnU, out dA21);

            // A is chosen when both values have the same sign. Example: tap +2 and A +5 select A;
            // tap −2 selects B, and so does a tap value of 0 while A's is nonzero.
            activity.UseSolutionA = Math.Sign(dA2) == Math.Sign(dA21);

            // The regen repaints the overlay with the new colours; bCalcNewDistanceAndDir must
            // already be set for it to show.
            xcad.Regen();
            return;
        }


        /// <summary>
        /// When bCoords is false, the CAD position symbol is hidden instead of moved.
        /// </summary>
        internal void ShowCurrentPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            if (bCoords == true)
            { 
                xcad.ShowCurrentPosition(pos.X, pos.Y, dDir, false, true);
            }
            else
            {
                xcad.HideCurrentPosition(true);
            }
        }

        internal void HideCurrentPosition()
        {
             xcad.HideCurrentPosition(true);
        }


    }

}
