/*
 * Shows the host activity's site list as markers on a Google Map inside a support fragment and
 * returns the site the user picks to the calling activity. The map is built lazily once the inner
 * map fragment reports ready, and UpdateMap then rebuilds every marker, creates a
 * MarkersClusterizer once and moves the camera to the area covering all valid sites. Each marker's
 * title holds its site's index as text, and the marker-click, info-window and cluster-menu paths
 * parse that index back and range-check it against SitesList before SelectSite ends the activity
 * with the chosen name. The nested adapter fills one shared info-window view per marker with the
 * site name and a survey-file count.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using MIRITIA.GMaps;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.App;

using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// Also acts as the map's camera listener, so zoom changes can trigger reclustering.
    /// </summary>
    public class SitesManagerMapFragment : Android.Support.V4.App.Fragment, GoogleMap.IOnCameraChangeListener
    {
        /////////////////////////////
        /// View
        public View view;

        /////////////////////////////
        /// Local variables
        SitesManager2 activity;

        /// <summary>
        /// Child map fragment, created once per view lifetime and set to null again in
        /// OnDestroyView.
        /// </summary>
        ExtSupportMapFragment mapFragment;
        /// <summary>
        /// Last marker added or clicked; UpdateMap resets it before rebuilding.
        /// </summary>
        Marker prevClickedMaker;
        ImageButton mapTypeImage;

        /// <summary>
        /// Built on the first UpdateMap that finds a map, then reused until OnDestroyView disposes
        /// it.
        /// </summary>
        MyInfoWindowAdapter myInfoWindowAdapter;
        /// <summary>
        /// Built once, from the first marker options, and dropped in OnDestroyView so a new view
        /// gets a new one.
        /// </summary>
        MarkersClusterizer clustering;
        /// <summary>
        /// The markers of the latest UpdateMap; cleared before each rebuild.
        /// </summary>
        List<Marker> markersList;
        /// <summary>
        /// Zoom seen by the last camera change, used to skip reclustering on pans.
        /// </summary>
        float zoomLevel;

        /////////////////////////////
        /// Contructors
        public SitesManagerMapFragment()
        {
            myInfoWindowAdapter = null;
            prevClickedMaker = null;
            markersList = new List<Marker>();
        }

        /// <summary>
        /// This constructor sets the activity directly; with the parameterless constructor the
        /// activity is taken from the host in OnCreateView. UpdateMap and the click handlers use both.
        /// </summary>
        public SitesManagerMapFragment(SitesManager2 sm)
        {
            activity = sm;

            myInfoWindowAdapter = null;
            prevClickedMaker = null;
            markersList = new List<Marker>();
        }

        /////////////////////////////
        /// Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ///--- Get the view ---///
            if (activity == null)
            {
                // Only the parameterless constructor leaves activity null, so the host is expected
                // to be a SitesManager2 here.
                activity = base.Activity as SitesManager2;
            }
            view = inflater.Inflate(ResourceIds.GetInt(101246), container, ResourceIds.GetInt(101250) != 0);

            mapTypeImage = (ImageButton)view.FindViewById(ResourceIds.GetInt(101254));
            mapTypeImage.Click += this.ChangeMapType;

            ImageButton localizeme = (ImageButton)view.FindViewById(ResourceIds.GetInt(101258));
            localizeme.Click += this.LocalizeMe;

            ///--- Map ---///
            if (mapFragment == null)
            {
                // Map options are built but not handed to ExtSupportMapFragment in this code.
                GoogleMapOptions op = new GoogleMapOptions()
                .InvokeMapType(ResourceIds.GetInt(101262))
                .InvokeZoomControlsEnabled(ResourceIds.GetInt(101266) != 0)
                .InvokeCompassEnabled(ResourceIds.GetInt(101270) != 0)
                .InvokeRotateGesturesEnabled(ResourceIds.GetInt(101274) != 0);

                ///- Find the map fragment -///
                mapFragment = new ExtSupportMapFragment();
                // The map is only usable from this callback on, so click handlers, the camera
                // listener and the first real marker build are wired here.
                mapFragment.OnMapReady += (map) =>
                {
                    if (mapFragment != null)
                    {
                        if (mapFragment.Map != null)
                        {
                            mapFragment.Map.MarkerClick += OnMarkerClickEvent;
                            mapFragment.Map.InfoWindowClick += OnInfoWindowClickEvent;
                            mapFragment.Map.SetOnCameraChangeListener(this);
                        }
                    }

                    // Runs even if Map is still null, in which case UpdateMap does nothing.
                    UpdateMap();
                };
            }

            ///--- Replace the Fragment on the screen ---///
            Android.Support.V4.App.FragmentTransaction ft = base.Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(ResourceIds.GetInt(101278), mapFragment);

            // The commit is asynchronous, so the UpdateMap just below normally finds no map yet
            // and returns without work.
            ft.Commit();

            ///--- Update ---///
            UpdateMap();

            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // An IllegalStateException from the transaction or disposals is swallowed, leaving any
            // later steps undone.
            try
            {
                Android.Support.V4.App.Fragment fragment = base.Activity.SupportFragmentManager.FindFragmentById(ResourceIds.GetInt(101282));
                if (fragment.IsResumed)
                {
                    Android.Support.V4.App.FragmentTransaction ft1 = base.Activity.SupportFragmentManager.BeginTransaction();
                    ft1.Remove(fragment);
                    ft1.Commit();
                }

                // Nulling the adapter makes the next UpdateMap build and attach a new one.
                if (myInfoWindowAdapter != null)
                {
                    myInfoWindowAdapter.Dispose();
                    myInfoWindowAdapter = null;
                }
                if (mapFragment != null)
                {
                    if (mapFragment.Map != null)
                    {
                        mapFragment.Map.Dispose();
                    }
                }
                if (mapFragment != null)
                {
                    mapFragment.Dispose();
                    // A null field makes the next OnCreateView create a fresh map fragment.
                    mapFragment = null;
                }
                if (prevClickedMaker != null)
                {
                    prevClickedMaker.Dispose();
                }
                clustering = null;
            }
            catch (Java.Lang.IllegalStateException)
            {

            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Detaches the click handlers while paused; OnResume attaches them again, so each
            // pause and resume pair stays balanced.
            if (mapFragment.Map != null) 
            {
                mapFragment.Map.MarkerClick -= OnMarkerClickEvent;
                mapFragment.Map.InfoWindowClick -= OnInfoWindowClickEvent;
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Camera listener is set again as well, since the map may have become ready while
            // paused.
            if (mapFragment.Map != null)
            {
                mapFragment.Map.MarkerClick += OnMarkerClickEvent;
                mapFragment.Map.InfoWindowClick += OnInfoWindowClickEvent;
                mapFragment.Map.SetOnCameraChangeListener(this);
            }

            UpdateMap();
        }

        /// <summary>
        /// Rebuilds all markers from SitesList and recenters the camera; called from OnCreateView,
        /// OnMapReady and OnResume, and a no-op while the map is not ready.
        /// </summary>
        public void UpdateMap()
        {
            prevClickedMaker = null;

            if (mapFragment.Map != null)
            {
                if (myInfoWindowAdapter == null)
                {
                    myInfoWindowAdapter = new MyInfoWindowAdapter(activity, this);
                    mapFragment.Map.SetInfoWindowAdapter(myInfoWindowAdapter);
                }

                // Both the local list and the map are cleared, so repeated calls never stack
                // duplicate markers.
                markersList.Clear();
                mapFragment.Map.Clear();
                // c counts valid sites seen so far, starting from a resource value; its value
                // picks the bounds reset, the shown info window and whether to move the camera.
                int c = ResourceIds.GetInt(101286);

                GPSPosition gps;
                LatLng southwest = new LatLng(ResourceIds.GetDouble(101290), ResourceIds.GetDouble(101298));
                LatLng northeast = new LatLng(ResourceIds.GetDouble(101306), ResourceIds.GetDouble(101314));
                MarkerOptions lmarker = null;

                // Sites with an invalid GPSPosition are skipped entirely and get no marker.
                for (int i = ResourceIds.GetInt(101322); i < activity.SitesList.Count; i += ResourceIds.GetInt(101350))
                {
                    gps = activity.SitesList[i].Position;

                    if (gps.ValidPosition())
                    {
                        // Positions are stored in radians and converted to degrees for the map.
                        LatLng loctsa = new LatLng(Maths.RadiansToDegrees(gps.Latitude, ResourceIds.GetInt(101326) != 0), Maths.RadiansToDegrees(gps.Longitude, ResourceIds.GetInt(101330) != 0));

                        c = c + ResourceIds.GetInt(101334);
                        // At the configured count the bounding box collapses onto this point;
                        // every other site widens it.
                        if (c == ResourceIds.GetInt(101338))
                        {
                            southwest.Latitude = loctsa.Latitude;
                            southwest.Longitude = loctsa.Longitude;

                            northeast.Latitude = loctsa.Latitude;
                            northeast.Longitude = loctsa.Longitude;
                        }
                        else
                        {
                            // Example: sites at (10, 20) then (12, 18) give southwest (10, 18) and
                            // northeast (12, 20).
                            southwest.Latitude = System.Math.Min(southwest.Latitude, loctsa.Latitude);
                            southwest.Longitude = System.Math.Min(southwest.Longitude, loctsa.Longitude);

                            northeast.Latitude = System.Math.Max(northeast.Latitude, loctsa.Latitude);
                            northeast.Longitude = System.Math.Max(northeast.Longitude, loctsa.Longitude);
                        }

                        lmarker = new MarkerOptions()
                        .SetPosition(loctsa)
                        .InvokeIcon(BitmapDescriptorFactory.FromResource(ResourceIds.GetInt(101342)))
                        .SetTitle(i.ToString());

                        prevClickedMaker = mapFragment.Map.AddMarker(lmarker);

                        markersList.Add(prevClickedMaker);

                        if (c == ResourceIds.GetInt(101346))
                        {
                            // Opens the info window automatically only on the one marker whose
                            // count matches this value.
                            prevClickedMaker.ShowInfoWindow();
                        }
                    }
                }

                // lmarker is non-null only if at least one valid site was found; the last marker's
                // options are handed to the clusterer.
                if ((clustering == null) && (lmarker != null))
                {
                    clustering = new MarkersClusterizer(activity, mapFragment.Map, markersList, lmarker);
                }

                if (c > ResourceIds.GetInt(101354))
                {
                    LatLngBounds.Builder builder = new LatLngBounds.Builder()
                    .Include(southwest)
                    .Include(northeast);

                    LatLngBounds bounds = builder.Build();

                    // When all sites share one point the box has no size, so the camera zooms to
                    // that point at a fixed level.
                    if ((bounds.Southwest.Latitude == bounds.Northeast.Latitude) && (bounds.Southwest.Longitude == bounds.Northeast.Longitude))
                    {
                        CameraUpdate zoom = CameraUpdateFactory.NewLatLngZoom(bounds.Southwest, ResourceIds.GetSingle(101358));
                        mapFragment.Map.AnimateCamera(zoom);
                    }
                    else
                    {
                        // Otherwise the camera goes to the midpoint of the box at a fixed zoom,
                        // not a zoom that fits the whole box.
                        LatLng centerBounds = new LatLng((bounds.Southwest.Latitude + bounds.Northeast.Latitude) / ResourceIds.GetDouble(101362), (bounds.Southwest.Longitude + bounds.Northeast.Longitude) / ResourceIds.GetDouble(101370));
                        CameraUpdate zoom = CameraUpdateFactory.NewLatLngZoom(centerBounds, ResourceIds.GetSingle(101378));
                        mapFragment.Map.AnimateCamera(zoom);
                    }
                }
            }
        }

        public void OnCameraChange(CameraPosition cameraPosition)
        {
            // Reclusters only when the zoom level changes, so plain panning costs nothing;
            // clusterer errors are ignored.
            if (cameraPosition.Zoom != zoomLevel)
            {
                try
                {
                    if (clustering != null)
                    {
                        clustering.Update();
                    }
                }
                catch
                {
                }
            }

            zoomLevel = cameraPosition.Zoom;
        }

        /// <summary>
        /// Tapping an info window selects its site, provided the title parses to an index inside
        /// SitesList.
        /// </summary>
        private void OnInfoWindowClickEvent(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            prevClickedMaker = e.Marker;

            if (prevClickedMaker != null)
            {
                int i = Common.StringToInt(prevClickedMaker.Title);

                if (i >= ResourceIds.GetInt(101382))
                {
                    if (i < activity.SitesList.Count)
                    {
                        SiteEntry data = activity.SitesList[i];
                        SelectSite(data);
                    }
                }
            }
        }

        /// <summary>
        /// A cluster marker opens a menu of its sites instead of an info window.
        /// </summary>
        private void OnMarkerClickEvent(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            prevClickedMaker = e.Marker;

            if (clustering != null)
            {
                if (clustering.IsCluster(prevClickedMaker))
                {
                    ShowClusterMenu(prevClickedMaker);
                    return;
                }
            }

            prevClickedMaker.ShowInfoWindow();
        }

        /// <summary>
        /// Toggles between two map types and swaps the button icon to match.
        /// </summary>
        public void ChangeMapType(object sender, EventArgs e)
        {
            if (mapFragment.Map.MapType == ResourceIds.GetInt(101386))
            {
                mapFragment.Map.MapType = ResourceIds.GetInt(101390);
                mapTypeImage.SetImageResource(ResourceIds.GetInt(101394));
            }
            else
            {
                mapFragment.Map.MapType = ResourceIds.GetInt(101398);
                mapTypeImage.SetImageResource(ResourceIds.GetInt(101402));
            }
        }

        /// <summary>
        /// Enables the my-location layer, then centers on the last known fix; if none is available
        /// yet, the tap does nothing.
        /// </summary>
        public void LocalizeMe(object sender, EventArgs e)
        {
            mapFragment.Map.MyLocationEnabled = ResourceIds.GetInt(101406) != 0;
            Location prevLoc = mapFragment.Map.MyLocation;

            if (prevLoc != null) {
                float zoom;
                CameraPosition cameraPosition = mapFragment.Map.CameraPosition;
                if (cameraPosition != null)
                {
                    // Keeps the user's current zoom when a camera position exists, else falls back
                    // to a configured zoom.
                    zoom = cameraPosition.Zoom;
                }
                else {
                    zoom = ResourceIds.GetSingle(101410);
                }

                CameraUpdate center = CameraUpdateFactory.NewLatLngZoom(new LatLng(prevLoc.Latitude, prevLoc.Longitude), zoom);
                mapFragment.Map.AnimateCamera(center);
            }
        }


        ///////////////////////////
        /// Private methods
        void ShowClusterMenu(Marker marker)
        {
            // Lists the sites behind a cluster marker as menu items, using each marker's title as
            // the site index.
            List<Marker> markers = clustering.GetMarkers(marker);

            List<QuickAction> mActionItems = new List<QuickAction>();
            for (int i = ResourceIds.GetInt(101414); i < markers.Count; i += ResourceIds.GetInt(101426))
            {
                int item = Common.StringToInt(markers[i].Title);

                if (item >= ResourceIds.GetInt(101418))
                {
                    if (item < activity.SitesList.Count)
                    {
                        SiteEntry data2 = activity.SitesList[item];
                        // The site index is stored with the item so the menu callback can resolve
                        // it.
                        mActionItems.Add(new QuickAction(base.Resources.GetDrawable(ResourceIds.GetInt(101422)), Path.GetFileNameWithoutExtension(data2.Info.Name), item));
                    }
                }
            }

            // The menu only appears if enough items survive the range checks.
            if (mActionItems.Count > ResourceIds.GetInt(101430))
            {
                Dialogs.DialogMenuList(activity, activity.LocalStrings[ResourceIds.GetInt(101434)], mActionItems, ResourceIds.GetInt(101438) != 0, ResourceIds.GetInt(101442) != 0, base.Resources.GetDimensionPixelSize(ResourceIds.GetInt(101446)), OnClusterMenuItemClick);
            }
        }

        /// <summary>
        /// Receives a site index from the cluster menu and selects it after the same range checks
        /// as the other click paths.
        /// </summary>
        void OnClusterMenuItemClick(int index)
        {
            if (index >= ResourceIds.GetInt(101450))
            {
                if (index < activity.SitesList.Count)
                {
                    SiteEntry data = activity.SitesList[index];
                    SelectSite(data);
                }
            }
        }

        /// <summary>
        /// Returns the site's file name without extension to the caller through the result intent
        /// and closes the activity, ending this fragment too.
        /// </summary>
        void SelectSite(SiteEntry data)
        {
            Intent resultIntent = new Intent();
            resultIntent.PutExtra(StringTable.GetString2(14253), Path.GetFileNameWithoutExtension(data.Info.Name));
            activity.SetResult((Result)ResourceIds.GetInt(101454), resultIntent);
            activity.Finish();
        }

        ///////////////////////////
        /// Internal class
        public class MyInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
        {
            readonly View myContentsView;
            SitesManager2 activity;
            SitesManagerMapFragment map;

            /////////////////////////////
            /// Constructor
            internal MyInfoWindowAdapter(SitesManager2 sm, SitesManagerMapFragment dg)
            {
                activity = sm;
                map = dg;
                // Inflated once; the same view object is returned for every marker, so contents
                // must be rewritten each call.
                myContentsView = ((Activity)activity).LayoutInflater.Inflate(ResourceIds.GetInt(101482), null);

                Button title = myContentsView.FindViewById<Button>(ResourceIds.GetInt(101486));
                title.Text = activity.LocalStrings[ResourceIds.GetInt(101490)];
            }

            /////////////////////////////
            /// Methods
            public View GetInfoWindow(Marker arg0)
            {
                // Returning null keeps the map's default window frame and makes the map ask
                // GetInfoContents for the body.
                return null;
            }

            public View GetInfoContents(Marker arg0)
            {
                ImageView image = (ImageView)myContentsView.FindViewById(ResourceIds.GetInt(101458));
                image.SetImageResource(ResourceIds.GetInt(101462));

                // A title that is out of range leaves name and count from the previous marker in
                // the shared view.
                int item = Common.StringToInt(arg0.Title);

                if (item >= ResourceIds.GetInt(101466))
                {
                    if (item < activity.SitesList.Count)
                    {
                        SiteEntry data = activity.SitesList[item];

                        TextView name = (TextView)myContentsView.FindViewById(ResourceIds.GetInt(101470));
                        name.Text = Path.GetFileNameWithoutExtension(data.Info.Name);

                        TextView surveys = (TextView)myContentsView.FindViewById(ResourceIds.GetInt(101474));
                        surveys.Text = CountSurveyFiles(data.Info.FullName).ToString() + StringTable.GetString2(435) + activity.LocalStrings[ResourceIds.GetInt(101478)];
                    }
                }

                return myContentsView;
            }

            /////////////////////////////
            /// Private methods
            private int CountSurveyFiles(string path)
            {
                // main folder
                DirectoryInfo d = new DirectoryInfo(path);

                FileInfo[] FileList = d.GetFiles(StringTable.GetString2(14410) + CommandLineInvoker.DirectorySeparator);
                return FileList.Length;
            }
        }
    }
}
