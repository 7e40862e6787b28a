/*
 * Shows fiducial points (PF) on an osmdroid map inside a fragment of FiducialiActivity, drawing
 * them as clustered markers that come either from the activity's in-memory item list or from a
 * database cursor. OnCreateView wires the map viewer's events and builds the clusterer,
 * OnActivityCreated initializes the map, and OnMapLoadWMS attaches the clusterer as an overlay.
 * UpdateMap clears and replots according to the province combo and the search type. In Normale
 * mode, each camera move at zoom 12 or more queries the database for the visible box instead. The
 * map center and zoom are kept in the "MapPositionPrefs" shared preferences, and the activity's
 * isLoading flag decides whether any code here animates the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using Android.Locations;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using Android.Database;
using MIRITIA.GMaps;
using Android.Graphics;
using Android.Gms.Maps.Model;
using Osmdroid.Views.Overlay;
using Osmdroid.Util;
using MIRITIA.Components.UI;
using MIRITIA.GMaps.WMS;
using Osmdroid.Api;
using MIRITIA.GMaps.Clustering;
using static MIRITIA.GMaps.OsmMapViewer;
using FiduciliMode = XPAD.Catasto.TypeSearchPF; // the search mode, also named TypeSearchPF on FiducialiActivity

namespace XPAD.Catasto.Fiduciali
{
    /// <summary>
    /// Holds no point data of its own: it reads searchType, pfItems, pfCursor, provincePanel,
    /// isLoading and the databases straight from parentActivity, so parentActivity must be set
    /// before any map event arrives.
    /// </summary>
    public class FiduciliMapFragment : Android.Support.V4.App.Fragment
    {
        #region Const

        const int DefaultZoomLevel = 15;
        /// <summary>
        /// Used only when no saved position exists; SetZoom takes an int, so 13.5 is truncated to
        /// 13.
        /// </summary>
        const float ProvinceZoomLevel = 13.5f;

        #endregion Const

        #region Private Fields

        public View view = null;

        /// <summary>
        /// Set by the one-argument constructor, or taken from Activity in OnCreateView when the
        /// fragment was built without arguments.
        /// </summary>
        FiducialiActivity parentActivity;


        #endregion Private Fields

        #region New Fields

        /// <summary>
        /// Toggled by OnLocateMeClick; UpdateMap, OnAutoZoomClick and ShowGPSPosition read it to
        /// decide whether the GPS marker is drawn and followed.
        /// </summary>
        internal Boolean LocateMeEnabled = false;

        /// <summary>
        /// Built lazily by the first UpdateMap as a PFInfoWindowAdapter, then disposed and nulled
        /// in OnDestroyView so the next UpdateMap builds a new one.
        /// </summary>
        Org.Osmdroid.Views.Overlay.Infowindow.MarkerInfoWindow infoWindow = null;

        internal OsmMapViewer MapViewer;

        /// <summary>
        /// Every plotting path adds markers here rather than to the map; it only reaches the screen
        /// after OnMapLoadWMS adds it to the map overlays.
        /// </summary>
        RadiusMarkerClusterer markerClusterer;

        /// <summary>
        /// Zoom level at the end of the previous OnMapCameraChange, starting at 0; comparing
        /// against it tells that handler whether the user zoomed or only panned.
        /// </summary>
        float lastZoomLevel;
        
        /// <summary>
        /// Set when locate-me is switched on and cleared by the first ShowGPSPosition that has a
        /// fix, so the camera is moved to the receiver at most once per activation.
        /// </summary>
        private Boolean centerOnNextFix;

        /// <summary>
        /// Built once per fragment and shown by OnMapCameraChange when the zoom is too low for
        /// point markers to be loaded.
        /// </summary>
        private Android.Widget.Toast zoomToast;

        #endregion New Fields

        #region Builders

        /// <summary>
        /// Android recreates fragments through the public parameterless constructor, so this path
        /// must work with parentActivity still null.
        /// </summary>
        public FiduciliMapFragment()
        {
            infoWindow = null;
        }        

        public FiduciliMapFragment(FiducialiActivity activity)
        {
            parentActivity = activity;
            infoWindow = null;
            // The toast needs the activity; a fragment made with the parameterless constructor
            // gets parentActivity and the toast in OnCreateView.
            zoomToast = MIRITIA.Core.Toast.MakeText(parentActivity, "Zoom troppo piccolo", ToastLength.Short);
        }

        #endregion Builders

        #region Methods

        /// <summary>
        /// Inflates the layout, turns off the viewer's CAD, zoom-all and locate-me buttons, and
        /// subscribes this fragment's handlers. AutoFollow starts from the activity's isLoading
        /// flag.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (parentActivity == null)
            {
                parentActivity = (FiducialiActivity)Activity;
                zoomToast = MIRITIA.Core.Toast.MakeText(parentActivity, "Zoom troppo piccolo", ToastLength.Short);
            }
            view = inflater.Inflate(Resource.Layout.FiduciaMapLayout, container, false);
            
            MapViewer = (OsmMapViewer)view.FindViewById(Resource.Id.ucMap);
            MapViewer.CADButton = false;
            MapViewer.ZoomAllButton = false;
            MapViewer.LocatMeButton = false;
            // A fresh viewer comes from each inflation, so the handlers are attached again every
            // time the view is created.
            MapViewer.OnCameraChange += OnMapCameraChange;
            MapViewer.OnLoadData   += OnMapLoadData;
            MapViewer.OnLoadWMS     += OnMapLoadWMS;
            MapViewer.OnChangeMap   += OnMapChangeClick;
            MapViewer.OnLocateMe += OnLocateMeClick;
            MapViewer.OnAddExternalButton += OnAddExternalButton;
            MapViewer.AutoFollow = parentActivity.isLoading;
            
            // Created here, before any plotting, because UpdateMap, the plot methods and
            // OnMapCameraChange all use it without a null check.
            markerClusterer = new RadiusMarkerClusterer(inflater.Context);
            markerClusterer.OnClusterClick += OnClusterClick;

            return view;            
        }

        /// <summary>
        /// Zeroes the saved center, removes the fragment with id ocmap when it is resumed, and
        /// disposes the info window and the viewer. An IllegalStateException from any step stops
        /// the remaining steps without propagating.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            try
            {
                // Runs first so that the next SetProvinceMapCenter finds lat and lon at 0 and
                // falls back to the province position.
                ResetMapViewSettings();

                //correctly close mapfragment in order to avoid crashes when closing the app.

                Android.Support.V4.App.Fragment fragment = this.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.ocmap);
                if (fragment != null)
                {
                    // Only a resumed fragment is removed; otherwise the fragment is left to the
                    // fragment manager.
                    if (fragment.IsResumed)
                    {
                        Android.Support.V4.App.FragmentManager manager = this.Activity.SupportFragmentManager;
                        Android.Support.V4.App.FragmentTransaction trans = manager.BeginTransaction();
                        trans.Remove(fragment);
                        trans.Commit();
                    }
                }
                if (infoWindow != null)
                {
                    infoWindow.Dispose();
                    infoWindow = null;
                }

                if (MapViewer != null)
                    MapViewer.Dispose();
            }
            catch (Java.Lang.IllegalStateException)
            {

            }
        }

        /// <summary>
        /// The map is initialized only here, once the activity exists; MapViewer must already have
        /// been found in OnCreateView.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            MapViewer.InitializeMap(parentActivity, true);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        #region SetPCCentricMapCenter

        /// <summary>
        /// Restores the saved center, falling back to the province position. Only when both saved
        /// lat and lon are 0 or below, which is also the default when nothing was saved, is the
        /// province center used, with zoom 13.5 truncated to 13. Example: lat 0 and lon 12.5 skips
        /// the fallback and animates to (0, 12.5) at the saved zoom. A saved zoom of 15.7 becomes
        /// 15.
        /// </summary>
        private void SetProvinceMapCenter()
        {
            ISharedPreferences prefs = parentActivity.GetSharedPreferences("MapPositionPrefs", FileCreationMode.Private);
            double latitude  = prefs.GetFloat("lat",0);
            double longitude = prefs.GetFloat("lon",0);
            float zoom = prefs.GetFloat("zoom",0);
            GeoPoint gpTemp;
            if (latitude <=0)
                if (longitude <=0)
                {
                    // The province position is stored in radians, like the PF positions, so both
                    // parts are converted to degrees for the GeoPoint.
                    GPSPosition pos = parentActivity.dbProvince.GetProvinciaPosition(parentActivity.SelectedProvinceCode);
                    gpTemp = new GeoPoint(Maths.RadiansToDegrees(pos.Latitude),Maths.RadiansToDegrees(pos.Longitude));
                    zoom = ProvinceZoomLevel;
                }
                else
                {
                    gpTemp = new GeoPoint(latitude, longitude);
                }
            else
            {
                gpTemp = new GeoPoint(latitude, longitude);
            }
            MapViewer.MapFragment.Map.Controller.SetZoom(((int)zoom));
            MapViewer.MapFragment.Map.Controller.AnimateTo(gpTemp);
        }

        /// <summary>
        /// Stores the center of the visible box and the zoom as floats, which keep about seven
        /// significant digits; Commit writes them synchronously.
        /// </summary>
        private void SaveMapPosition()
        {
            ISharedPreferences prefs = parentActivity.GetSharedPreferences("MapPositionPrefs", FileCreationMode.Private);
            ISharedPreferencesEditor prefEditor = prefs.Edit();
            prefEditor.PutFloat("lat",    (float)MapViewer.MapFragment.Map.BoundingBox.Center.Latitude);
            prefEditor.PutFloat("lon",    (float)MapViewer.MapFragment.Map.BoundingBox.Center.Longitude);
            prefEditor.PutFloat("zoom",   (float)MapViewer.MapFragment.Map.ZoomLevel);
            prefEditor.Commit();
        }

        /// <summary>
        /// Clears the saved center to 0 so SetProvinceMapCenter uses the province position. The
        /// zoom is rewritten only when the viewer, its fragment and its map all exist; otherwise
        /// the stored zoom is left as it was.
        /// </summary>
        public void ResetMapViewSettings()
        {
            ISharedPreferences prefs = parentActivity.GetSharedPreferences("MapPositionPrefs", FileCreationMode.Private);
            ISharedPreferencesEditor prefEditor = prefs.Edit();
            prefEditor.PutFloat("lat", 0);
            prefEditor.PutFloat("lon", 0);
            if (MapViewer != null) if (MapViewer.MapFragment != null) if (MapViewer.MapFragment.Map != null)
                        prefEditor.PutFloat("zoom", (float)MapViewer.MapFragment.Map.ZoomLevel);
            prefEditor.Commit();
        }

        #endregion SetPCCentricMapCenter

        /// <summary>
        /// Replots the markers for the current state of the activity. Combo position 0 plots either
        /// the item list (Normale) or the cursor. Any other position plots the cursor when the mode
        /// is not Normale. Otherwise, in Normale mode with a province chosen, it only recenters,
        /// and markers arrive later through OnMapCameraChange. Any exception is swallowed.
        /// </summary>
        public void UpdateMap()
        {
            try
            {
                //Create and add default PFInfoWindow and add it in the overlay
                if (infoWindow == null)
                {
                    // Set as the map's default info window, so markers added after this line use
                    // it; the cast is needed to reach the click event.
                    infoWindow = new PFInfoWindowAdapter(MapViewer.MapFragment.Map);
                    MapViewer.MapFragment.DefaultInfoWindow = infoWindow;
                    ((PFInfoWindowAdapter)infoWindow).OnInfoWindowClick += OnPFInfoWindowClick;
                    

                }
                //Add new PF in the Map
                markerClusterer.Clear(MapViewer.MapFragment.Map);
                // The clusterer was cleared just above, so each branch starts from an empty set of
                // markers and nothing is duplicated.
                if (parentActivity.provincePanel.ComboComponent.SelectedItemPosition == 0)
                {
                    switch (parentActivity.searchType)
                    {
                        case FiduciliMode.Normale: PlotPFItems(true); break;
                        default: PlotPFCursor(parentActivity.pfCursor, true); break;
                    }
                }
                else if (parentActivity.searchType != FiduciliMode.Normale)
                {
                    switch (parentActivity.searchType)
                    {
                        case FiduciliMode.Normale: PlotPFItems(true); break;
                        default: PlotPFCursor(parentActivity.pfCursor, true); break;
                    }
                }
                else
                    SetProvinceMapCenter();

                // The GPS marker is redrawn or hidden after replotting, following the locate-me
                // toggle.
                if (LocateMeEnabled)
                    ShowGPSPosition();
                else
                    HideGPSPosition();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a marker for each item whose position passes ValidPosition, converting from radians
        /// to degrees, and collects the points into bounds. With zoomToBounds it zooms in to at
        /// least 10 (a map at 8 goes to 10, one at 14 stays) and, only when isLoading is set,
        /// animates to the bounds' midpoint. Example: points (45.0, 9.0) and (46.0, 11.0) give the
        /// center (45.5, 10.0). When no item is valid, Build throws, which UpdateMap's catch
        /// absorbs.
        /// </summary>
        private void PlotPFItems(bool zoomToBounds)
        {
            // Use the LatLngBounds.Builder to create a LatLngBounds that includes both locations.
            Android.Gms.Maps.Model.LatLngBounds.Builder builder = new Android.Gms.Maps.Model.LatLngBounds.Builder();

            for (int k = 0; k < parentActivity.pfItems.Count; k++)
            {

                // A separate GPSPosition is filled so the radians-to-degrees conversion below
                // leaves the item's own stored values untouched.
                GPSPosition ecef = new GPSPosition();
                ecef.Latitude = parentActivity.pfItems[k].GPSPosition.Latitude;
                ecef.Longitude = parentActivity.pfItems[k].GPSPosition.Longitude;
                String title = parentActivity.pfItems[k].Nome;

                if (ecef.ValidPosition())
                {
                    ecef.Latitude = Maths.RadiansToDegrees(ecef.Latitude);
                    ecef.Longitude = Maths.RadiansToDegrees(ecef.Longitude);

                    LatLng pos = new LatLng(ecef.Latitude, ecef.Longitude);
                    if(zoomToBounds)
                        builder.Include(pos);

                    Osmdroid.Views.Overlay.Marker Marker = AddPFMarker(title, ecef);
                    markerClusterer.add(Marker);
                }
            }

            // Called once, after all markers are added, rather than once per marker.
            markerClusterer.invalidate();

            if (zoomToBounds)
            {
                Android.Gms.Maps.Model.LatLngBounds bounds = builder.Build();
                // Equal corners mean every valid point sits on one spot; that spot is used
                // directly as the target.
                if (bounds.Southwest.Latitude == bounds.Northeast.Latitude)
                    if (bounds.Southwest.Longitude == bounds.Northeast.Longitude)
                    {
                        Osmdroid.Util.GeoPoint geo = new Osmdroid.Util.GeoPoint(bounds.Southwest.Latitude, bounds.Southwest.Longitude);

                        if (MapViewer.MapFragment.Map.ZoomLevel < 10)
                            MapViewer.MapFragment.Map.Controller.SetZoom(10);

                        if (parentActivity.isLoading)
                            MapViewer.MapFragment.Map.Controller.AnimateTo(geo);
                        return;
                    }

                LatLng center = new LatLng((bounds.Southwest.Latitude + bounds.Northeast.Latitude) / 2,
                                           (bounds.Southwest.Longitude + bounds.Northeast.Longitude) / 2);

                Osmdroid.Util.GeoPoint geo2 = new Osmdroid.Util.GeoPoint(center.Latitude, center.Longitude);
                if (MapViewer.MapFragment.Map.ZoomLevel < 10)
                {
                    MapViewer.MapFragment.Map.Controller.SetZoom(10);
                }

                if (parentActivity.isLoading)
                {
                    MapViewer.MapFragment.Map.Controller.AnimateTo(geo2);
                }
            }
        }

        /// <summary>
        /// All PF markers share the iconPFPG drawable; the position passed in must already be in
        /// degrees.
        /// </summary>
        private Osmdroid.Views.Overlay.Marker AddPFMarker(String title, GPSPosition pos)
        {
            return MapViewer.MapFragment.AddMarkerPoint(title, pos, Resource.Drawable.iconPFPG, false);
        }

        /// <summary>
        /// Same flow as PlotPFItems, but reads the Latitude, Longitude (radians) and PF columns
        /// from the cursor. An empty cursor plots and moves nothing. The cursor is left open and
        /// positioned after its last row; the caller keeps ownership and must close it.
        /// </summary>
        private void PlotPFCursor(ICursor cursor, bool zoomToBounds)
        {
            if (cursor.MoveToFirst())
            {                
                // Use the LatLngBounds.Builder to create a LatLngBounds that includes both locations.
                Android.Gms.Maps.Model.LatLngBounds.Builder builder = new Android.Gms.Maps.Model.LatLngBounds.Builder();
                
                do
                {

                    GPSPosition ecef = new GPSPosition();
                    ecef.Latitude  = cursor.GetDouble( cursor.GetColumnIndex("Latitude"));
                    ecef.Longitude = cursor.GetDouble(cursor.GetColumnIndex("Longitude"));
                    String title =   cursor.GetString(cursor.GetColumnIndex("PF"));

                    if (ecef.ValidPosition())
                    {
                        ecef.Latitude = Maths.RadiansToDegrees(ecef.Latitude);
                        ecef.Longitude = Maths.RadiansToDegrees(ecef.Longitude);

                        LatLng pos = new LatLng(ecef.Latitude, ecef.Longitude);
                        if (zoomToBounds)
                            builder.Include(pos);

                        Osmdroid.Views.Overlay.Marker Marker = AddPFMarker(title,ecef);
                        markerClusterer.add(Marker);
                    }

                } while (cursor.MoveToNext());
                
                markerClusterer.invalidate();

                if (zoomToBounds)
                {
                    Android.Gms.Maps.Model.LatLngBounds bounds = builder.Build();
                    if (bounds.Southwest.Latitude == bounds.Northeast.Latitude)
                        if (bounds.Southwest.Longitude == bounds.Northeast.Longitude)
                        {
                            Osmdroid.Util.GeoPoint geo = new Osmdroid.Util.GeoPoint(bounds.Southwest.Latitude, bounds.Southwest.Longitude);
                            // Unlike PlotPFItems, the zoom is set to 10 even when the map is
                            // closer: a map at 16 is pulled back to 10.
                            MapViewer.MapFragment.Map.Controller.SetZoom(10);

                            if (parentActivity.isLoading)
                                MapViewer.MapFragment.Map.Controller.AnimateTo(geo);
                            return;
                        }

                    LatLng center = new LatLng((bounds.Southwest.Latitude  + bounds.Northeast.Latitude) /2, 
                                               (bounds.Southwest.Longitude + bounds.Northeast.Longitude)/2);
                    
                    Osmdroid.Util.GeoPoint geo2 = new Osmdroid.Util.GeoPoint(center.Latitude, center.Longitude);
                    MapViewer.MapFragment.Map.Controller.SetZoom(10);

                    if (parentActivity.isLoading)
                    {
                        MapViewer.MapFragment.Map.Controller.AnimateTo(geo2);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for the online load. Even then, the document's OnlineMode setting decides
        /// between the configured online map and the offline map.
        /// </summary>
        private void OnMapLoadData(OsmMapViewer sender, Boolean onLine)
        {
            if (onLine)
            {
                if (MainActivity.AppActivity.Document.MapSettings.OnlineMode)
                    MapViewer.CurrentMapOnline = MainActivity.AppActivity.Document.MapSettings.MapOnline;
                else
                    MapViewer.SetOfflineMap(MainActivity.AppActivity.Document.MapSettings.MapOnffline);
            }
        }

        /// <summary>
        /// Loads the online or offline WMS server list, then adds the clusterer to the map overlays
        /// after those layers. This is where the markers become attached to the map.
        /// </summary>
        private void OnMapLoadWMS(Boolean onLine)
        {
            List<TWMSMap_Server> Servers = null;
            if (onLine)
                Servers = MainActivity.AppActivity.Document.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            else
                Servers = MainActivity.AppActivity.Document.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();

            if (Servers != null)
                MapViewer.LoadWMSLayer(Servers, onLine, true);

            MapViewer.MapFragment.Map.Overlays.Add(markerClusterer);
        }

        /// <summary>
        /// Opens the map selection dialog with the activity's MapRequestCode, passing the viewer.
        /// </summary>
        private void OnMapChangeClick()
        {
            MAP.dlgSelectMap.SelectMap(parentActivity, parentActivity.MapRequestCode, MapViewer);
        }

        /// <summary>
        /// Switching on starts the GPS, asks for one recenter and draws the marker if a fix exists.
        /// Switching off hides the marker, but GPS polling is stopped only when the search mode is
        /// not Normale.
        /// </summary>
        private void OnLocateMeClick(Object sender, EventArgs e)
        {
            LocateMeEnabled = !LocateMeEnabled;
            if (LocateMeEnabled)
            {
                parentActivity.StartGps();
                centerOnNextFix = true;
                ShowGPSPosition();
            }
            else
            {
                HideGPSPosition();
                if (parentActivity.searchType != FiduciliMode.Normale)
                    parentActivity.StopGpsPolling();
            }
        }

        /// <summary>
        /// The auto-zoom button's image is kept on the activity as statusImage so OnAutoZoomClick
        /// can swap its icon; it starts with the pressed icon.
        /// </summary>
        private void OnAddExternalButton()
        {
           parentActivity.statusImage = MapViewer.AddExternalButtonRight(MIRITIACad.Resource.Drawable.ic_autozoomPressed, OnAutoZoomClick, 0);
        }

        /// <summary>
        /// Toggles the activity's isLoading flag, which gates every AnimateTo in this class, and
        /// swaps the icon to match. AutoFollow is changed only when no GPS search is active: it
        /// follows isLoading while locate-me is on and is forced off otherwise.
        /// </summary>
        private void OnAutoZoomClick(object sender, EventArgs e)
        {
            parentActivity.isLoading = !parentActivity.isLoading;
            if (parentActivity.isLoading)
            {
                parentActivity.statusImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
            }
            else
                parentActivity.statusImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
            if (!parentActivity.gpsSearchActive)
                if (LocateMeEnabled)
                    MapViewer.AutoFollow = parentActivity.isLoading;
                else
                    MapViewer.AutoFollow = false;

        }

        /// <summary>
        /// Works only while the map tab (page 1) is shown. In Normale mode at zoom 12 or more, it
        /// queries the visible box and replots. Otherwise, Normale clears the markers when the zoom
        /// changed, or clears them and shows the toast when the zoom is unchanged and strictly
        /// between 10 and 12, then saves the position. Example: a zoom from 11 to 9 clears, saves,
        /// then shows the toast in the block below.
        /// </summary>
        private void OnMapCameraChange(Osmdroid.Views.MapView sender)
        {
            try
            {
                int pageIndex = ((TabPageIndicator)parentActivity.Indicator).CurrentPage;
                if (pageIndex == 1) //Siamo nella pagina della mappa
                {
                    if (parentActivity.searchType == FiduciliMode.Normale && sender.ZoomLevel >= 12)
                    {
                        // The box corners are integer microdegrees; the GeoPoint built from two
                        // ints turns them back into degrees, which are then converted to radians
                        // and passed south, north, west, east.
                        BoundingBoxE6 bb = sender.BoundingBox;
                        GeoPoint textSW = new GeoPoint(bb.LatSouthE6, bb.LonWestE6);
                        GeoPoint textNE = new GeoPoint(bb.LatNorthE6, bb.LonEastE6);
                        // The E6 values are integers, so these checks pass whenever the box has
                        // any nonzero height and width.
                        if (Math.Abs(bb.LatSouthE6 - bb.LatNorthE6) > 0.0001f)
                            if (Math.Abs(bb.LonWestE6 - bb.LonEastE6) > 0.0001f)
                            {
                                ICursor c = parentActivity.tafDatabase.GetPF(
                                            Maths.DegreesToRadians(textSW.Latitude), Maths.DegreesToRadians(textNE.Latitude),
                                            Maths.DegreesToRadians(textSW.Longitude), Maths.DegreesToRadians(textNE.Longitude));
                                markerClusterer.Clear(sender);
                                PlotPFCursor(c, false);
                                // The position is saved only when the query returned at least 60
                                // points.
                                if (c.Count >= 60)
                                {
                                    SaveMapPosition();
                                }
                                // Closed here because PlotPFCursor leaves the cursor open.
                                c.Close();
                            }
                    }
                    else
                    {
                        if (parentActivity.searchType == FiduciliMode.Normale)
                        {
                            if (sender.ZoomLevel != lastZoomLevel)
                            {
                                markerClusterer.Clear(sender);
                            }
                            else
                                if ((sender.ZoomLevel > 10) & (sender.ZoomLevel < 12))
                                {
                                    markerClusterer.Clear(sender);
                                    zoomToast.Show();
                                }
                        }
                        if (pageIndex == 1) //Siamo nella pagina della mappa
                        {
                            SaveMapPosition();
                        }
                    }
                    
                    // In Normale mode, a zoom change to a level above 10 and below 17 hides the
                    // GPS marker (12 to 13 does), and any level of 10 or less shows the toast. In
                    // other modes, any zoom change hides it.
                    if (sender.ZoomLevel != lastZoomLevel || parentActivity.searchType == FiduciliMode.Normale)
                    {
                        if (parentActivity.searchType == FiduciliMode.Normale)
                        {
                            if (sender.ZoomLevel != lastZoomLevel && sender.ZoomLevel > 10 && sender.ZoomLevel < 17)
                                HideGPSPosition();
                            else if (sender.ZoomLevel <= 10)
                                zoomToast.Show();
                        }
                        else
                        {
                            HideGPSPosition();                            
                        }
                    }
                }
            }
            catch
            {
            }
            // Runs after the try block, even on another tab or after an exception, so the next
            // call compares against this zoom.
            lastZoomLevel = sender.ZoomLevel;
        }

        private void OnClusterClick(StaticCluster cluster)
        {
            if (cluster != null)
            {
                ZoomToCluster(cluster);
            }
        }

        private void ShowMarkerInfo(Osmdroid.Views.Overlay.Marker marker)
        {
            if (marker != null)
            {
                marker.ShowInfoWindow();
            }
        }

        /// <summary>
        /// Zooms in two levels from the current zoom (12 becomes 14), whatever the cluster's
        /// spread. It animates to the center of its markers' bounds only when isLoading is set.
        /// </summary>
        private void ZoomToCluster(StaticCluster cluster)
        {
            LatLngBounds.Builder builder = new LatLngBounds.Builder();
            for (int i = 0; i < cluster.Markers.Count; i += 1)
            {
                builder.Include(new LatLng(cluster.Markers[i].Position.Latitude, cluster.Markers[i].Position.Longitude));
            }
            LatLngBounds bounds = builder.Build();
            Osmdroid.Util.GeoPoint geo = new Osmdroid.Util.GeoPoint(bounds.Center.Latitude, bounds.Center.Longitude);
            MapViewer.MapFragment.Map.Controller.SetZoom(MapViewer.MapFragment.Map.ZoomLevel + 2);
            if (parentActivity.isLoading)
                MapViewer.MapFragment.Map.Controller.AnimateTo(geo);
        }

        /// <summary>
        /// Looks the point up again by the marker's title and opens the detail for the first
        /// matching row; no match does nothing.
        /// </summary>
        private void OnPFInfoWindowClick(Osmdroid.Views.Overlay.Marker marker)
        {
            if (marker != null)
            {
                ICursor c = parentActivity.tafDatabase.GetPF(marker.Title);
                if (c.MoveToFirst())
                {
                    parentActivity.OpenDetailFromCursor(c);
                }
            }
        }
        #region GPS Functions

        public void HideGPSPosition()
        {
            MapViewer.HideGPSPosition();
        }

        /// <summary>
        /// Draws nothing and hides nothing unless locate-me is on and the track has a fix. When
        /// centerOnNextFix is pending, the flag is cleared even if neither forceCenter nor
        /// isLoading allows the camera move.
        /// </summary>
        internal void ShowGPSPosition(Boolean forceCenter = false)
        {
            if ((LocateMeEnabled) && (parentActivity.trackState.HasFix))
            {
                double dirTemp = 0;
                // A bridged (Android location) port uses the tracked heading; other ports use the
                // receiver direction plus the document offset.
                if (parentActivity.gpsReceiver.GPSProfile.ComSettings.PortType == MIRITIA.Communication.PortType.GPSHardware)
                    dirTemp = parentActivity.trackState.Heading;
                else
                    dirTemp = parentActivity.gpsReceiver.GPSData.Direction + MainActivity.AppActivity.Document.DocumentRefresher.DirectionOffset;
                MapViewer.UpdateGPSPosition(true, parentActivity.trackState.Position, dirTemp, true);
                if (centerOnNextFix)
                {
                    centerOnNextFix = false;
                    GeoPoint geo = new GeoPoint(parentActivity.trackState.Position.Latitude, parentActivity.trackState.Position.Longitude);
                    if (forceCenter || parentActivity.isLoading)
                        MapViewer.MapFragment.Map.Controller.AnimateTo(geo);
                }
            }
        }
        #endregion GPS Functions

        #endregion Methods        

    }
}
