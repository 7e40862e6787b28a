/*
 * Shows the GPS positions of survey points as markers on a Google map, which sits in a child
 * SupportMapFragment, and lets the user cluster the markers and switch between hybrid and normal
 * map types. OnCreateView inflates the layout and adds the map fragment. OnResume hooks marker
 * clicks and camera changes and then calls UpdateMap. OnPause unhooks them and saves the camera to
 * shared preferences. The first UpdateMap call that finds a map builds markers from either datum
 * or topo points, creates the clusterizer and fits the camera; later calls restore the saved
 * camera. PointInfoWindowAdapter fills one reused layout with a marker's title.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.OS;
using Android.Content.PM;
using Android.Gms.Maps;
using MIRITIA.Core;
using Android.Util;
using Android.Gms.Maps.Model;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.GMaps;
using XPAD.Survey;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// The fragment also serves as the map's camera change listener; OnResume registers it and
    /// OnPause removes it.
    /// </summary>
    public class MapFragment : Android.Support.V4.App.Fragment, GoogleMap.IOnCameraChangeListener
    {
        const int cZoomStep = 15;
        /// <summary>
        /// Value that SetLastCameraPosition resets lastZoom to before it moves the camera to the
        /// saved position.
        /// </summary>
        const float cDefaultZoom = 13.5f;
        // Names of the preferences file and keys where SaveMap keeps the camera and SetLastCameraPosition reads it back.
        static class Constants { public const string PREFS_NAME = "MapFragment", MAPS_PREF_LAT = "lat", MAPS_PREF_LON = "lon", MAPS_PREF_ZOOM = "zoom"; }

        /// <summary>
        /// View layout
        /// </summary>
        public View view;

        /// <summary>
        /// Host activity that supplies the document, DatumMode, preferences and inflater; it comes
        /// from the constructor or, failing that, from Activity in OnCreateView.
        /// </summary>
        dlgImpPointsGFD mainActivity;

        /// <summary>
        /// Created once and reused across recreated views until OnDestroyView disposes it and sets
        /// it to null; every map access goes through its Map property.
        /// </summary>
        SupportMapFragment mapFragment;
        ImageButton btnMap;

        internal Boolean isMapSetUp;

        PointInfoWindowAdapter markerInfo = null;

        /// <summary>
        /// Holds the marker last clicked or the last one added by UpdateMap; UpdateMap clears it at
        /// the start and OnDestroyView disposes it.
        /// </summary>
        Marker clickedMarker;
        /// <summary>
        /// Created once by the first UpdateMap that adds a marker, updated when the zoom changes
        /// and aborted in OnPause.
        /// </summary>
        MarkersClusterizer clusterMarkers;
        /// <summary>
        /// Markers added by UpdateMap and handed to the clusterizer; the list is cleared together
        /// with the map whenever markers are rebuilt.
        /// </summary>
        List<Marker> listMarkers;

        /// <summary>
        /// Zoom seen at the last camera change, so OnCameraChange reclusters only on a zoom change
        /// and ignores pans at the same zoom.
        /// </summary>
        float lastZoom;

        /// <summary>
        /// Stays true until UpdateMap has built the markers once with an available map; after that
        /// UpdateMap only restores the saved camera.
        /// </summary>
        bool shouldFitCamera;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public MapFragment()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MapFragment(dlgImpPointsGFD activity)
        {
            mainActivity = activity;
            listMarkers = new List<Marker>();
            markerInfo = null;
            shouldFitCamera = true;
        }

        /// <summary>
        /// Wires the map-type button and hides both overlay zoom buttons. When no map fragment
        /// exists yet, it creates one with a hybrid map and without zoom controls, compass or
        /// rotate gestures, then places it in the container.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The parameterless constructor leaves the activity unset; it is then taken from the host.
            if (mainActivity == null)
            {
                mainActivity = (dlgImpPointsGFD)Activity;
                listMarkers = new List<Marker>();
                shouldFitCamera = true;
            }

            view = inflater.Inflate(Resource.Layout.fragment_map, container, false);

            btnMap = (ImageButton)view.FindViewById(Resource.Id.mapTypeButton);
            btnMap.Click += ChangeMapType;

            var overlayZoomIn = (ImageButton)view.FindViewById(Resource.Id.btnZoomIn);
            overlayZoomIn.Visibility = ViewStates.Invisible;
            var overlayZoomOut = (ImageButton)view.FindViewById(Resource.Id.btnZoomOut);
            overlayZoomOut.Visibility = ViewStates.Invisible;

            if (mapFragment == null)
            {
                GoogleMapOptions mapOptions = new GoogleMapOptions();
                mapOptions.InvokeMapType(GoogleMap.MapTypeHybrid)
                    .InvokeZoomControlsEnabled(false)
                    .InvokeCompassEnabled(false)
                    .InvokeRotateGesturesEnabled(false);

                mapFragment = SupportMapFragment.NewInstance(mapOptions);
            }
            // The transaction uses the activity's fragment manager, so OnDestroyView looks the map
            // fragment up there by the container id.
            FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(Resource.Id.mapFragmentContainer, mapFragment);
            ft.Commit();

            return view;
        }

        /// <summary>
        /// Removes the map fragment from the activity if it is resumed. It then disposes the
        /// clicked marker, the adapter, the map, the map fragment and the clusterizer, setting
        /// fields to null so that the next OnCreateView creates a fresh map fragment. An
        /// IllegalStateException ends the cleanup early without being reported.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            try
            {
                Android.Support.V4.App.Fragment fragment = this.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.mapFragmentContainer);
                if (fragment.IsResumed)
                {
                    FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
                    ft.Remove(fragment);
                    ft.Commit();
                }
                if (clickedMarker != null)
                {
                    clickedMarker.Dispose();
                    clickedMarker = null;
                }
                if (markerInfo != null)
                {
                    markerInfo.Dispose();
                }
                if ((mapFragment != null) && (mapFragment.Map != null))
                {
                    mapFragment.Map.Dispose();
                }
                if (mapFragment != null)
                {
                    mapFragment.Dispose();
                    mapFragment = null;
                }
                if (clusterMarkers != null)
                {
                    clusterMarkers.Dispose();
                    clusterMarkers = null;
                }
            }
            catch (Java.Lang.IllegalStateException)
            {
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Listeners are removed only when a map exists, matching the hooks added in OnResume.
            // SaveMap records the camera for SetLastCameraPosition.
            if (mapFragment.Map != null)
            {
                if (clusterMarkers != null)
                {
                    clusterMarkers.Abort();
                }
                mapFragment.Map.MarkerClick -= MapFragment_MarkerClick;
                mapFragment.Map.SetOnCameraChangeListener(null);
                SaveMap();
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // UpdateMap runs even without a map; it checks Map itself, does nothing and leaves
            // shouldFitCamera true for a later call.
            if (mapFragment.Map != null)
            {
                mapFragment.Map.MarkerClick += MapFragment_MarkerClick;
                mapFragment.Map.SetOnCameraChangeListener(this);
            }

            UpdateMap();
        }

        /// <summary>
        /// Toggles the map type; the button then shows the icon of the type that the next click
        /// switches to.
        /// </summary>
        public void ChangeMapType(object sender, EventArgs e)
        {
            if (mapFragment.Map.MapType == GoogleMap.MapTypeHybrid)
            {
                mapFragment.Map.MapType = GoogleMap.MapTypeNormal;
                btnMap.SetImageResource(Resource.Drawable.ic_mapview_hybrid);
            }
            else
            {
                mapFragment.Map.MapType = GoogleMap.MapTypeHybrid;
                btnMap.SetImageResource(Resource.Drawable.ic_mapview_normal);
            }
        }

        public override void OnViewCreated(View p0, Bundle p1)
        {
            base.OnViewCreated(p0, p1);
        }

        public override void OnAttach(Android.App.Activity p0)
        {
            base.OnAttach(p0);
        }

        /// <summary>
        /// Example: lastZoom 13.5 and a new zoom of 14 cause a recluster and a save; a later pan at
        /// zoom 14 does neither. Exceptions from Update or SaveMap are swallowed, and lastZoom is
        /// updated in every case.
        /// </summary>
        public void OnCameraChange(CameraPosition cameraPosition)
        {
            if (cameraPosition.Zoom != lastZoom)
            {
                try
                {
                    if (clusterMarkers != null)
                    {
                        clusterMarkers.Update();
                        SaveMap();
                    }
                }
                catch
                {
                }
            }

            lastZoom = cameraPosition.Zoom;
        }

        /// <summary>
        /// A click on a cluster marker zooms the map to the cluster's members; any other marker, or
        /// any marker when no clusterizer exists, opens its info window.
        /// </summary>
        private void MapFragment_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            clickedMarker = e.Marker;

            if (clusterMarkers != null)
            {
                if (clusterMarkers.IsCluster(clickedMarker))
                {
                    ZoomClusteredPoints(clickedMarker);
                }
                else
                {
                    clickedMarker.ShowInfoWindow();
                }
            }
            else
            {
                clickedMarker.ShowInfoWindow();
            }
        }

        /// <summary>
        /// Zoom map the to clusteres points group
        /// </summary>
        private void ZoomClusteredPoints(Marker marker)
        {
            // LatLngBounds.Builder.Build throws when nothing was included, so GetMarkers must
            // return at least one marker. The padding is 100 dp converted to pixels for the
            // activity's display.
            var builder = new LatLngBounds.Builder();

            var markers = clusterMarkers.GetMarkers(marker);
            for (int c = 0; c < markers.Count; c++)
            {
                builder.Include(markers[c].Position);
            }

            var bounds = builder.Build();
            CameraUpdate zoom = CameraUpdateFactory.NewLatLngBounds(bounds, MIRITIA.Core.Graphics.DPToPixel(mainActivity, 100));

            mapFragment.Map.AnimateCamera(zoom);
        }

        public void UpdateMap()
        {
            clickedMarker = null;

            if (mapFragment.Map != null)
            {
                if (shouldFitCamera)
                {
                    shouldFitCamera = false;

                    // The list and the map are cleared together so the clusterizer and the map
                    // never keep markers from an earlier build.
                    listMarkers.Clear();
                    mapFragment.Map.Clear();

                    int num_points = 0;

                    // Both corners are overwritten by the first valid point and are used only when
                    // at least two points were found.
                    LatLng SW = new LatLng(90.0, 180.0);
                    LatLng NE = new LatLng(-90.0, -180.0);
                    MarkerOptions optMarker = null;

                    EntityCollection points;

                    if (mainActivity.DatumMode)
                    {
                        points = mainActivity.Document.Survey.DatumPoints;
                    }
                    else
                    {
                        points = mainActivity.Document.Survey.TopoPoints;
                    }

                    // Each entry is cast to TTopoPoint, and only points with GPS data and a valid
                    // position get a marker. The stored coordinates are radians, so they are
                    // converted to degrees for LatLng.
                    for (int c = 0; c < points.Count; c += 1)
                    {
                        var point = (TTopoPoint)points[c];
                        if (point.GPSData)
                        {
                            var coord = point.PointGPSPosition;

                            if (coord.ValidPosition())
                            {
                                LatLng latLng = new LatLng(Maths.RadiansToDegrees(coord.Latitude, true), Maths.RadiansToDegrees(coord.Longitude, true));

                                num_points += 1;

                                // The bounding box grows point by point; for example (45.1, 7.2)
                                // and then (45.3, 7.0) give SW (45.1, 7.0) and NE (45.3, 7.2).
                                if (num_points == 1)
                                {
                                    SW.Latitude = latLng.Latitude;
                                    SW.Longitude = latLng.Longitude;
                                    NE.Latitude = latLng.Latitude;
                                    NE.Longitude = latLng.Longitude;
                                }
                                else
                                {
                                    SW.Latitude = Math.Min(SW.Latitude, latLng.Latitude);
                                    SW.Longitude = Math.Min(SW.Longitude, latLng.Longitude);
                                    NE.Latitude = Math.Max(NE.Latitude, latLng.Latitude);
                                    NE.Longitude = Math.Max(NE.Longitude, latLng.Longitude);
                                }

                                // Anchor (0, 1) puts the bottom-left corner of the icon on the
                                // position. TPS points get the ic_tps48 icon and all other types
                                // get ic_topopoint.
                                optMarker = new MarkerOptions().SetPosition(latLng).Anchor(0, 1).SetTitle(point.PointName);
                                if (point.PointType == TPointType.TPS)
                                {
                                    optMarker.InvokeIcon(BitmapDescriptorFactory.FromResource(MIRITIACad.Resource.Drawable.ic_tps48));
                                }
                                else
                                {
                                    optMarker.InvokeIcon(BitmapDescriptorFactory.FromResource(MIRITIACad.Resource.Drawable.ic_topopoint));
                                }

                                clickedMarker = mapFragment.Map.AddMarker(optMarker);
                                listMarkers.Add(clickedMarker);

                                // Only the first marker that is added opens its info window.
                                if (num_points == 1)
                                {
                                    clickedMarker.ShowInfoWindow();
                                }
                            }
                        }
                    }
                    // The clusterizer is built only once, and only when at least one marker was
                    // added; the options of the last added marker are passed to it.
                    if ((clusterMarkers == null) && (optMarker != null))
                    {
                        clusterMarkers = new MarkersClusterizer(mainActivity, mapFragment.Map, listMarkers, optMarker);
                    }

                    // The camera is fitted only for two or more markers, so a single marker leaves
                    // the camera where it is. When every point shares the same position the bounds
                    // have no area, so the camera centres there at zoom 16 instead.
                    if (num_points > 1)
                    {
                        var bounds = new LatLngBounds.Builder();
                        bounds.Include(SW);
                        bounds.Include(NE);

                        var builder = bounds.Build();

                        CameraUpdate zoom;
                        if ((builder.Southwest.Latitude == builder.Northeast.Latitude) && (builder.Southwest.Longitude == builder.Northeast.Longitude))
                        {
                            zoom = CameraUpdateFactory.NewLatLngZoom(builder.Southwest, 16);
                            mapFragment.Map.AnimateCamera(zoom);
                        }
                        else
                        {
                            view.RequestLayout();
                            view.Measure(view.Width, view.Height);

                            // This overload takes an explicit width, height and padding in pixels
                            // (100 each) instead of using the map view's laid-out size.
                            zoom = CameraUpdateFactory.NewLatLngBounds(builder, 100, 100, 100);
                            mapFragment.Map.AnimateCamera(zoom);
                        }
                    }
                }
                else
                {
                    SetLastCameraPosition();
                }
            }
        }

        /// <summary>
        /// Reads the saved latitude, longitude and zoom as floats. A saved latitude or longitude of
        /// exactly 0, which is also the default when nothing was stored, leaves the camera
        /// unchanged. Otherwise the camera first moves to a point 0.02 degrees south-west and then
        /// to the saved point, both at the saved zoom; for example, 45.0, 7.0 and zoom 15 give
        /// (44.98, 6.98) and then (45.0, 7.0).
        /// </summary>
        private void SetLastCameraPosition()
        {
            lastZoom = cDefaultZoom;

            var sp = mainActivity.GetSharedPreferences(Constants.PREFS_NAME, FileCreationMode.Private);
            double lat = sp.GetFloat(Constants.MAPS_PREF_LAT, 0);
            double lon = sp.GetFloat(Constants.MAPS_PREF_LON, 0);
            float zoom = sp.GetFloat(Constants.MAPS_PREF_ZOOM, 0);
            if (lat != 0)
            {
                if (lon != 0)
                {
                    LatLng latLng = new LatLng(lat - 0.02, lon - 0.02);
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, zoom);
                    mapFragment.Map.MoveCamera(cameraUpdate);

                    latLng = new LatLng(lat, lon);
                    cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, zoom);
                    mapFragment.Map.MoveCamera(cameraUpdate);
                }
            }
        }

        /// <summary>
        /// Stores the camera target and zoom as floats, which narrows the doubles, and Commit
        /// writes them synchronously. Map must not be null here: OnPause checks it first, and
        /// OnCameraChange is called by the map.
        /// </summary>
        private void SaveMap()
        {
            var sp = mainActivity.GetSharedPreferences(Constants.PREFS_NAME, FileCreationMode.Private);
            var editor = sp.Edit();
            editor.PutFloat(Constants.MAPS_PREF_LAT, (float)(mapFragment.Map.CameraPosition.Target.Latitude));
            editor.PutFloat(Constants.MAPS_PREF_LON, (float)(mapFragment.Map.CameraPosition.Target.Longitude));
            editor.PutFloat(Constants.MAPS_PREF_ZOOM, (float)(mapFragment.Map.CameraPosition.Zoom));
            editor.Commit();
        }
    }

    /// <summary>
    /// Adapter providing both a View layout and the data for the Marker when return as an Info Window
    /// </summary>
    public class PointInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// A single inflated layout is reused for every marker; GetInfoContents overwrites its text
        /// on each call.
        /// </summary>
        readonly Android.Views.View layout;

        dlgImpPointsGFD mainActivity;
        /// <summary>
        /// Constructor requires the MainActivity to access its layout
        /// </summary>
        /// <param name="activity">Activity.</param>
        internal PointInfoWindowAdapter(dlgImpPointsGFD activity)
        {
            mainActivity = activity;
            layout = mainActivity.LayoutInflater.Inflate(Resource.Layout.marker_info_window, null);
        }

        /// <summary>
        /// No custom window frame; the default one is used
        /// </summary>
        /// <returns>The info window.</returns>
        /// <param name="marker">Marker.</param>
        public View GetInfoWindow(Marker marker)
        {
            // Returning null makes the map ask GetInfoContents for the window's contents.
            return null;
        }

        /// <summary>
        /// Fill the layout with the marker's data and return it to the caller
        /// </summary>
        /// <returns>The info contents.</returns>
        /// <param name="marker">Marker.</param>
        public View GetInfoContents(Marker marker)
        {
            // Only the title is shown; the description is blanked and hidden on every call.
            var market = layout.FindViewById<TextView>(Resource.Id.txtLabel);
            market.Text = marker.Title;
            var txtDescription = layout.FindViewById<TextView>(Resource.Id.txtDescription);
            txtDescription.Text = "";
            txtDescription.Visibility = ViewStates.Gone;

            return layout;
        }
    }
}
