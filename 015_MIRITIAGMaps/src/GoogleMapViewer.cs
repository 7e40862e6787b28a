/*
 * Hosts a Google Map fragment, tagged "map", inside an inflated layout with buttons for map type,
 * locating the GPS fix, Street View and returning to CAD. InitializeMap must be called first with
 * the owning activity. It either creates the fragment and waits for its map behind a
 * WaitingDialogTask, or reattaches a fragment that ReturnToCAD detached earlier. In both cases it
 * ends in UpdateMap, which clears the map and lets the OnLoadData subscriber draw overlays and
 * grow the shared bounds builder before the camera is fitted. A single GPS marker is created on
 * the first fix, then moved in place. Snapshots and marker clicks are forwarded through events.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using TorveNo;


namespace MIRITIA.GMaps
{
    public class GoogleMapViewer : RelativeLayout ,
                                   GoogleMap.ISnapshotReadyCallback ,
                                   GoogleMap.IOnMarkerClickListener
    {
        /// <summary>
        /// Set by InitializeMap and used for the fragment manager and Play Services checks, so
        /// every other public method assumes InitializeMap has already run.
        /// </summary>
        private BaseActivity     m_activity;
        private ImageButton      m_btnMapType;
        private ImageButton      m_btnLocalize;
        private ImageButton      m_btnStreetView;
        private ImageButton      m_btnCAD;
        private SupportMapFragment m_mapFragment;
        /// <summary>
        /// The single GPS marker. It is created lazily once the map exists and cleared by
        /// HideGPSPosition or DestroyMap.
        /// </summary>
        private Marker             markerGPS;
        /// <summary>
        /// Recreated on every forced UpdateMap and handed by ref to OnLoadData subscribers, who
        /// include their points so the camera can be fitted to them.
        /// </summary>
        private LatLngBounds.Builder  m_bounds;
        /// <summary>
        /// True until the first GPS marker is created, so the camera jumps to a fix only once per
        /// viewer.
        /// </summary>
        private bool               m_bUpdateGPSPosition;
        /// <summary>
        /// Quality flag of the last GPS update, compared with the next one to decide whether the
        /// marker icon must be swapped.
        /// </summary>
        private bool               m_bOldGPSQuality;
        /// <summary>
        /// The icons are used only when both are non-null; otherwise the GPS marker keeps the map's
        /// default icon.
        /// </summary>
        private BitmapDescriptor   m_IconGPSMarker;
        private BitmapDescriptor   m_IconGPSMarkerBad;

        public event EventOnReturn OnReturn;

        public event EventOnLoadData OnLoadData;

        public event EventOnCaptureMapView OnCaptureMapView;

        public event EventMarkerClick MarkerClick;

        private bool                       m_bDisposed;
        /// <summary>
        /// Index 0 is the waiting dialog title and index 1 its message.
        /// </summary>
        private string[]                   strList;

        /// <summary>
        /// Optional static provider of localized strings. It is read when each viewer is
        /// constructed, so it must be assigned beforehand and must return at least two entries.
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;


        public GoogleMapViewer(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public GoogleMapViewer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public GoogleMapViewer(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        /// <summary>
        /// Resolves the dialog strings, resets the GPS state and inflates MapViewer with this view
        /// as root, so InitializeMap can later find the buttons through FindViewById.
        /// </summary>
        private void Initialize(Context context, IAttributeSet attrs)
        {
            SetStrings();

            m_bDisposed           = false;
            m_bUpdateGPSPosition  = true;
            m_bOldGPSQuality      = true;
            m_IconGPSMarker       = null;
            m_IconGPSMarkerBad    = null;

            // Inflate the layout and add it to this view
            LayoutInflater.From(context).Inflate(Resource.Layout.MapViewer, this);
        }

        /// <summary>
        /// The m_bDisposed flag makes repeated calls release managed objects only once, while
        /// base.Dispose still runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (! m_bDisposed)
            {
                if (disposing)
                {
                    // Release managed resources here.
                    DestroyMap();

                    // DestroyMap has already disposed these icons and the map fragment and set
                    // the fields to null, so the checks below skip them.
                    if (m_IconGPSMarker != null) m_IconGPSMarker.Dispose();
                    if (m_IconGPSMarkerBad != null) m_IconGPSMarkerBad.Dispose();

                    if (m_mapFragment != null)
                    {
                        if (m_mapFragment.Map != null)
                        {
                            m_mapFragment.Map.SetOnMarkerClickListener(null);
                            m_mapFragment.Map.Dispose();
                        }
                        m_mapFragment.Dispose();
                    }
                }
                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Falls back to two built-in strings when no provider is registered.
        /// </summary>
        private void SetStrings()
        {
            if (ProcLanguageLoadStrings != null)
            {
                strList = ProcLanguageLoadStrings();
            }
            else
            {
                strList = new string[2];
                strList[0] = "Google Map";
                strList[1] = "Loading map...";
            }
        }

        /// <summary>
        /// With no fragment tagged "map", this wires the buttons, builds the map options and, only
        /// if Google Play Services report Success, adds a new fragment and waits for its map
        /// asynchronously. Otherwise m_mapFragment stays null. When a tagged fragment already
        /// exists, for example after ReturnToCAD detached it, the fragment is reattached and
        /// refreshed directly with bUpdate, and button handlers are not wired in that branch.
        /// </summary>
        public void InitializeMap(BaseActivity activity,
                                  bool         bSatellitesMap,
                                  bool         bUpdate)
        {
            m_activity = activity;
            m_mapFragment = m_activity.SupportFragmentManager.FindFragmentByTag("map") as SupportMapFragment;

            if (m_mapFragment == null)
            {
                m_btnCAD = (ImageButton)FindViewById(Resource.Id.btnCAD);
                if (m_btnCAD != null)
                {
                    m_btnCAD.Click += new EventHandler(ReturnToCAD);
                }

                m_btnMapType = (ImageButton)FindViewById(Resource.Id.btnMapType);
                if (m_btnMapType != null)
                {
                    // The button shows the type the user can switch to, so a satellite start shows
                    // the plain map icon, matching ChangeMapType.
                    if (bSatellitesMap) m_btnMapType.SetImageResource(Resource.Drawable.ic_mapMap);
                    m_btnMapType.Click += new EventHandler(ChangeMapType);
                }

                m_btnLocalize = (ImageButton)FindViewById(Resource.Id.btnLocalize);
                if (m_btnLocalize != null)
                {
                    m_btnLocalize.Click += new EventHandler(LocalizeMe);
                }

                m_btnStreetView = (ImageButton)FindViewById(Resource.Id.btnStreetView);
                if (m_btnStreetView != null)
                {
                    m_btnStreetView.Click += new EventHandler(StreetView);
                    // The Street View button is always hidden.
                    m_btnStreetView.Visibility = ViewStates.Gone;
                }

                GoogleMapOptions options = new GoogleMapOptions();
                if (bSatellitesMap)
                {
                    options.InvokeMapType(GoogleMap.MapTypeHybrid);
                }
                else
                {
                    options.InvokeMapType(GoogleMap.MapTypeNormal);
                }
                options.InvokeZoomControlsEnabled(true);
                options.InvokeCompassEnabled(true);
                // Rotation gestures are disabled, so the map stays north-up unless the camera is
                // rotated in code.
                options.InvokeRotateGesturesEnabled(false);

                if (Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(m_activity) == Android.Gms.Common.ConnectionResult.Success)
                {
                    Android.Support.V4.App.FragmentTransaction ft = m_activity.SupportFragmentManager.BeginTransaction();
                    m_mapFragment = SupportMapFragment.NewInstance(options);
                    ft.Add(Resource.Id.map, m_mapFragment, "map");
                    ft.Commit();

                    // Demorage lié au Google Play Services pour l'obtention effective du Map
                    WaitingDialogTask task = new WaitingDialogTask(m_activity,
                                                                   strList[0],
                                                                   strList[1],
                                                                   WaitForMap,
                                                                   WaitForMapCompleted);
                    task.Execute("");
                }
            }
            else
            {
                Android.Support.V4.App.FragmentTransaction ft = m_activity.SupportFragmentManager.BeginTransaction();
                ft.Attach(m_mapFragment);
                ft.Commit();
                UpdateMap(bUpdate);
            }
        }

        /// <summary>
        /// Background work of the waiting dialog. The polling is posted to the UI thread and checks
        /// the map up to 21 times, 100 ms apart, for about 2.1 s at most. bRes is assigned inside
        /// the posted action.
        /// </summary>
        private bool WaitForMap(WaitingDialogTaskUpdateMessage UpdateMessageProc,
                                params Java.Lang.String[] @params)
        {
            bool bRes = false;

            m_activity.RunOnUiThread(() => {
                try
                {
                    Android.Util.Log.Debug("XCAD4D", "WaitForMap - 01");
                    int iRetry = 0;
                    while ((m_mapFragment.Map == null) && (iRetry <= 20))
                    {
                        Android.Util.Log.Debug("XCAD4D", "WaitForMap - 02");
                        iRetry = iRetry + 1;
                        SystemClock.Sleep(100);
                    }

                    Android.Util.Log.Debug("XCAD4D", "WaitForMap - 03");
                    bRes = (m_mapFragment.Map != null);
                    Android.Util.Log.Debug("XCAD4D", "WaitForMap - 04");
                }
                catch(System.Exception ex)
                {
                    Android.Util.Log.Debug("XCAD4D", "WaitForMap: " + ex.Message);
                }
            });

            return bRes;
        }

        /// <summary>
        /// Tests the map itself rather than bResult, registers this view as the marker click
        /// listener, and forces a first data load.
        /// </summary>
        private void WaitForMapCompleted(bool bResult)
        {
            if (m_mapFragment.Map != null) m_mapFragment.Map.SetOnMarkerClickListener(this);
            UpdateMap(true);
        }


        /// <summary>
        /// Does nothing when Play Services are unavailable or bForce is false. A forced update
        /// clears every overlay on the map, so OnLoadData subscribers must redraw all their content
        /// each time.
        /// </summary>
        public void UpdateMap(bool bForce)
        {
            // Check if Google Play Services are available.
            if (Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(m_activity) != Android.Gms.Common.ConnectionResult.Success)
            {
                return;
            }

            if (bForce)
            {
                try
                {
                    if (m_mapFragment.Map != null)
                    {
                        if (m_bounds != null) m_bounds.Dispose();
                        m_bounds = new LatLngBounds.Builder();
                        m_mapFragment.Map.Clear();
                        // Subscribers may include points in the builder or replace it, since it is
                        // passed by ref.
                        if (OnLoadData != null) OnLoadData(m_mapFragment.Map , ref m_bounds);
                        // If no point was included, Build throws and the catch below only logs,
                        // leaving the camera where it was.
                        LatLngBounds bounds = m_bounds.Build();
                        // Fits the collected bounds to this view's own width and height with no
                        // padding.
                        CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(bounds, Width, Height, 0);
                        m_mapFragment.Map.AnimateCamera(cu);
                    }
                }
                catch(System.Exception ex)
                {
                    Android.Util.Log.Debug("XCAD4D", "UpdateMap: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Releases the GPS marker and icons, removes the fragment tagged "map" from the activity,
        /// then disposes the map and fragment. Any exception is swallowed. Afterwards m_mapFragment
        /// is null, so the next InitializeMap builds a fresh fragment.
        /// </summary>
        public void DestroyMap()
        {
            if (m_mapFragment != null)
            {
                try
                {
                    if (markerGPS != null)
                    {
                        markerGPS.Dispose();
                        markerGPS = null;
                    }

                    if (m_IconGPSMarker != null) { m_IconGPSMarker.Dispose(); m_IconGPSMarker = null; }
                    if (m_IconGPSMarkerBad != null) { m_IconGPSMarkerBad.Dispose(); m_IconGPSMarkerBad = null; }

                    Android.Support.V4.App.Fragment m_Map = m_activity.SupportFragmentManager.FindFragmentByTag("map");
                    if (m_Map != null)
                    {
                        Android.Support.V4.App.FragmentTransaction ft = m_activity.SupportFragmentManager.BeginTransaction();
                        ft.Remove(m_Map);
                        ft.Commit();
                    }

                    if (m_mapFragment != null)
                    {
                        if (m_mapFragment.Map != null)
                            m_mapFragment.Map.Dispose();
                    }
                    if (m_mapFragment != null)
                    {
                       m_mapFragment.Dispose();
                       m_mapFragment = null;
                    }
                }
                catch
                {
                }
            }
        }

        #region "Event Routines"

        /// <summary>
        /// Detaching rather than removing keeps the fragment in the manager under its tag, so a
        /// later InitializeMap reattaches it instead of creating a new one. OnReturn is raised
        /// afterwards.
        /// </summary>
        private void ReturnToCAD(object sender, EventArgs e)
        {
            if (Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(m_activity) == Android.Gms.Common.ConnectionResult.Success)
            {
                Android.Support.V4.App.FragmentTransaction ft = m_activity.SupportFragmentManager.BeginTransaction();
                ft.Detach(m_mapFragment);
                ft.Commit();
            }

            if (OnReturn != null)
            {
                OnReturn();
            }
        }

        /// <summary>
        /// Toggles between Normal and Hybrid; any other current type switches to Normal. The button
        /// icon is set to the type not shown.
        /// </summary>
        public void ChangeMapType(object sender , System.EventArgs e)
        {
            if (m_mapFragment != null)
            {
                if (m_mapFragment.Map.MapType == GoogleMap.MapTypeNormal)
                {
                    m_mapFragment.Map.MapType = GoogleMap.MapTypeHybrid;
                    m_btnMapType.SetImageResource(Resource.Drawable.ic_mapMap);
                }
                else
                {
                    m_mapFragment.Map.MapType = GoogleMap.MapTypeNormal;
                    m_btnMapType.SetImageResource(Resource.Drawable.ic_mapSat);
                }
            }
        }

        /// <summary>
        /// Recentres on the GPS marker while keeping the current zoom. Zoom 15 is used only when no
        /// camera position is available. Nothing happens before a first fix.
        /// </summary>
        public void LocalizeMe (object sender , System.EventArgs e)
        {
            if (markerGPS != null)
            {
                float dZoom;

                CameraPosition cm = m_mapFragment.Map.CameraPosition;

                if (cm != null)
                {
                    dZoom = cm.Zoom;
                }
                else
                {
                    dZoom = 15;
                }

                CameraUpdate cu = CameraUpdateFactory.NewLatLngZoom(markerGPS.Position, dZoom);
                m_mapFragment.Map.AnimateCamera(cu);
            }
        }

        public void StreetView (object sender , System.EventArgs e)
        {
        }

        #endregion

        #region "GPS Position Routines"

        /// <summary>
        /// Shortcut for a fix with no heading (0 rad) and good quality.
        /// </summary>
        public void UpdateGPSPosition (bool bpos , GPSPosition pos)
        {
            DoUpdateGPSPosition(bpos, pos, 0, true);
        }

        public void UpdateGPSPosition(bool bpos , GPSPosition pos , double dDir , bool bGPSQuality)
        {
            DoUpdateGPSPosition(bpos, pos, dDir, bGPSQuality);
        }

        /// <summary>
        /// pos holds latitude and longitude in radians and dDir a heading in radians, both
        /// converted to degrees for the map. When bpos is false the marker is removed. The first
        /// fix creates the marker only once the map exists; before that the call does nothing and
        /// the next one retries.
        /// </summary>
        private void DoUpdateGPSPosition(bool bpos , GPSPosition pos , double dDir , bool bGPSQuality)
        {
            if (bpos)
            {
                double dLat = Maths.RadiansToAngleType(pos.Latitude , AngleType.DecimalDegree);
                double dLon = Maths.RadiansToAngleType(pos.Longitude , AngleType.DecimalDegree);
                LatLng ptGPS = new LatLng(dLat, dLon);

                if (markerGPS == null)
                {
                    if (m_mapFragment != null)
                    {
                        if (m_mapFragment.Map != null)
                        {
                            MarkerOptions opts = new MarkerOptions();
                            opts.SetPosition(ptGPS);
                            // Centring the anchor makes the marker rotate about the fix itself.
                            opts.Anchor(0.5f, 0.5f);
                            opts.InvokeRotation((float)Maths.RadiansToDegrees(dDir));

                            if ((m_IconGPSMarker != null) && (m_IconGPSMarkerBad != null))
                            {
                                if (bGPSQuality)
                                {
                                    opts.InvokeIcon(m_IconGPSMarker);
                                }
                                else
                                {
                                    opts.InvokeIcon(m_IconGPSMarkerBad);
                                }
                            }

                            markerGPS = m_mapFragment.Map.AddMarker(opts);
                            m_bOldGPSQuality = bGPSQuality;
                            markerGPS.ShowInfoWindow();

                            // Only the first created marker moves the camera, at zoom 15. Later
                            // markers, even after HideGPSPosition, leave the view alone.
                            if (m_bUpdateGPSPosition)
                            {
                                m_bUpdateGPSPosition = false;
                                CameraUpdate cu = CameraUpdateFactory.NewLatLngZoom(ptGPS, 15);
                                m_mapFragment.Map.AnimateCamera(cu);
                            }
                        }
                    }
                }
                else
                {
                    markerGPS.Position = ptGPS;
                    markerGPS.Rotation = (float)Maths.RadiansToDegrees(dDir);
                    // The icon is only swapped when quality changes. The first marker is created
                    // from the current flag, which is recorded in m_bOldGPSQuality, so a first bad
                    // fix followed by a good one still triggers a swap.
                    if ((m_bOldGPSQuality != bGPSQuality) && (m_IconGPSMarker != null) && (m_IconGPSMarkerBad != null))
                    {
                        if (bGPSQuality)
                        {
                            markerGPS.SetIcon(m_IconGPSMarker);
                        }
                        else
                        {
                            markerGPS.SetIcon(m_IconGPSMarkerBad);
                        }
                    }
                    markerGPS.ShowInfoWindow();

                    m_bOldGPSQuality = bGPSQuality;
                }
            }
            else
            {
                HideGPSPosition();
            }
        }

        /// <summary>
        /// Removes the marker from the map before disposing it. The next valid fix then creates a
        /// new marker.
        /// </summary>
        public void HideGPSPosition ()
        {
            if (markerGPS != null)
            {
                markerGPS.Remove();
                markerGPS.Dispose();
                markerGPS = null;
            }
        }
        #endregion

        #region "Capture View"

        /// <summary>
        /// Asks the map for an asynchronous snapshot, delivered to OnSnapshotReady, and needs a
        /// fragment with a ready map.
        /// </summary>
        public void CaptureScreenView ()
        {
            m_mapFragment.Map.Snapshot(this);
        }

        /// <summary>
        /// Forwards the snapshot bitmap to OnCaptureMapView; without a subscriber it is dropped.
        /// </summary>
        public void OnSnapshotReady(Bitmap p0)
        {
            if (OnCaptureMapView != null)
            {
                OnCaptureMapView(p0);
            }
        }

        #endregion

        #region "Map"

        /// <summary>
        /// Null until a fragment exists, and also while the fragment has no map yet.
        /// </summary>
        public GoogleMap Map
        {
            get { return (m_mapFragment == null ? null : m_mapFragment.Map); }
        }

        public LatLngBounds.Builder Bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        /// <summary>
        /// Reports false and ignores writes when the layout has no localize button.
        /// </summary>
        public bool Localize
        {
            get { if (m_btnLocalize == null) return false; return (m_btnLocalize.Visibility == ViewStates.Visible); }
            set { if (m_btnLocalize != null) { if (value) { m_btnLocalize.Visibility = ViewStates.Visible; } else { m_btnLocalize.Visibility = ViewStates.Gone; } } }
        }
        #endregion

        #region "Markers"

        /// <summary>
        /// With a MarkerClick subscriber, returning false lets the map keep its default click
        /// handling after the subscriber runs.
        /// </summary>
        public bool OnMarkerClick(Marker marker)
        {
            // marker clicked
            // return true -> preventing the map showing the info window when a marker is clicked.
            if (MarkerClick != null)
            {
                MarkerClick(marker);
                return false;
            }
            return true;
        }

        #endregion
    }
}
