/*
 * Shows the jobs in the host JobsManager's JobsList as markers on a Google map held in a nested
 * ExtSupportMapFragment, and hands a chosen job back to the caller. OnCreateView builds the map
 * fragment; once the map is ready, it wires marker, info-window and camera listeners and calls
 * UpdateMap. UpdateMap redraws every marker, and each marker's title holds its job's JobsList
 * index, which the click handlers, the info window adapter and the cluster picker parse back. The
 * camera target and zoom are saved to shared preferences on pause and restored when not in edit
 * mode. Opening a job sets an OK result with intent extras and finishes the host activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using XPAD.Document;
using System.IO;

using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Document
{
	public class JobsManagerMapFragment : Android.Support.V4.App.Fragment, GoogleMap.IOnCameraChangeListener
	{
		public View view;
		private JobsManager jmActivity;
		/// <summary>
		/// Created in OnCreateView and set to null in OnDestroyView; most handlers go through its
		/// Map, so they first check it for null.
		/// </summary>
		private ExtSupportMapFragment mapFrag;
		/// <summary>
		/// Last marker that was clicked, used by StreetView; UpdateMap resets it because Map.Clear
		/// removes every marker.
		/// </summary>
		private Marker selectedMarker;
		private ImageButton mapType;
        
		private MyInfoWindowAdapter infowindowadapter;
		/// <summary>
		/// Only the JobsManager constructor sets this, from the profile. The first UpdateMap with a
		/// ready map reads it and clears it: that call fits the camera to the jobs, and later calls
		/// restore the saved camera instead.
		/// </summary>
		private bool edit;
		/// <summary>
		/// Built by the first UpdateMap that adds any marker, refreshed on zoom changes and aborted
		/// on pause.
		/// </summary>
		private MarkersClusterizer clusterizer;
		/// <summary>
		/// Markers added by the latest UpdateMap; this same list object is cleared and refilled
		/// each time and was handed to the clusterizer.
		/// </summary>
		private List<Marker> gpsPoints;
		/// <summary>
		/// Zoom seen by the last camera change, so OnCameraChange can tell a zoom from a pan;
		/// LoadMapState sets it to 12.
		/// </summary>
		private float mapZoom;
        /// <summary>
        /// Jobs behind the last clicked cluster marker; onTryGetJobsItemClick indexes the dialog
        /// choice into this list.
        /// </summary>
        private List<JobData> tryGetJobs;

		/// <summary>
		/// Parameterless constructor is used when the system recreates the fragment; jmActivity
		/// is then taken from the host activity in OnAttach.
		/// </summary>
		public JobsManagerMapFragment() : base ()
		{
			selectedMarker = null;
			infowindowadapter = null;
			gpsPoints = new List<Marker>();
		}

		public JobsManagerMapFragment(JobsManager jm) : base ()
		{
			jmActivity = jm;
			infowindowadapter = null;
			selectedMarker = null;
			gpsPoints = new List<Marker>();
			edit = MIRITIAApplication.Profile.map_editable != 0;
		}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			view = inflater.Inflate(Resource.Layout.mapfragment_cs, container, false);
			view.Touch += MapTouch;
			mapType = (ImageButton)view.FindViewById(Resource.Id.jm_map_type);
			mapType.Click += ChangeMapType;
            ImageButton localizar = (ImageButton)view.FindViewById(Resource.Id.jm_localizeme);
            localizar.Click += LocalizeMe;
            ImageButton streetview = (ImageButton)view.FindViewById(Resource.Id.jm_streetview);
            streetview.Click += StreetView;

			// Without Google Play Services, no map fragment is built, the view is returned without
			// a map, and UpdateMap returns early.
			if (GooglePlayServicesUtil.IsGooglePlayServicesAvailable(jmActivity) == ConnectionResult.Success) {
				if (mapFrag == null) {
					GoogleMapOptions mapOptions = new GoogleMapOptions();
					mapOptions = mapOptions.InvokeMapType(GoogleMap.MapTypeSatellite);
					mapOptions = mapOptions.InvokeZoomControlsEnabled(true);
					mapOptions = mapOptions.InvokeCompassEnabled(true);  
					mapOptions = mapOptions.InvokeRotateGesturesEnabled(true);
                    mapFrag = new ExtSupportMapFragment();
					// The map may not exist yet when the fragment is added, so listeners are
					// attached and markers drawn only once it reports ready.
					mapFrag.OnMapReady += (map) => {
                        if (mapFrag != null)
						{
							if (mapFrag.Map != null)
							{
								mapFrag.Map.MarkerClick += MarkerClickHandler2;
								mapFrag.Map.InfoWindowClick += InfoWindowClickHandler2;
								mapFrag.Map.SetOnCameraChangeListener(this);
							}
						}
						UpdateMap();
					} ;
				}

				// CommitAllowingStateLoss lets the map fragment be added even after the activity
				// has saved its state.
				Android.Support.V4.App.FragmentTransaction t = Activity.SupportFragmentManager.BeginTransaction();
				t.Add(Resource.Id.jm_map, mapFrag);
                t.CommitAllowingStateLoss();
			}

			// If the map is not ready yet, UpdateMap skips all drawing, and the OnMapReady
			// callback draws the markers later.
			UpdateMap();
			
			return view;
        }

		public override void OnDestroyView()
		{        
			base.OnDestroyView();
			// Clear Layout
			try
			{
				// The nested map fragment is removed only while it is still resumed. An
				// IllegalStateException thrown here is swallowed, which also skips the disposal
				// steps below it.
				Android.Support.V4.App.Fragment fragment = (this.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.jm_map));
				if (fragment != null)
					if (fragment.IsResumed) 
					{
						Android.Support.V4.App.FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
						ft.Remove(fragment);
                        ft.Commit();
					}
                if (infowindowadapter != null)
                {
                    infowindowadapter.Dispose();
                    infowindowadapter = null;
                }
				if (mapFrag != null && mapFrag.Map != null)
				{
					mapFrag.Map.Dispose();
				}
				if (mapFrag != null)
				{
					mapFrag.Dispose();
				}
				// Nulling the field makes the next OnCreateView build a new map fragment.
				mapFrag = null;
				if (selectedMarker != null)
				{
					selectedMarker.Dispose();
				}
				if (clusterizer != null)
				{
					clusterizer.Dispose();
					clusterizer = null;
				}
			}
			catch (Java.Lang.IllegalStateException)
			{
			}
		}
		
		public override void OnPause()
		{
			base.OnPause();
			// Detaching the click handlers keeps map events from reaching a paused fragment.
			// Saving the camera here lets LoadMapState restore it.
			if (mapFrag != null && mapFrag.Map != null)
			{
				if (clusterizer != null)
				{
                    clusterizer.Abort();
				}
				mapFrag.Map.MarkerClick -= MarkerClickHandler2;
				mapFrag.Map.InfoWindowClick -= InfoWindowClickHandler2;
				SaveMapState();
			}
		}

		public override void OnResume()
		{
			base.OnResume();
			if (mapFrag != null && mapFrag.Map != null)
			{
				mapFrag.Map.MarkerClick += MarkerClickHandler2;
				mapFrag.Map.InfoWindowClick += InfoWindowClickHandler2;
				mapFrag.Map.SetOnCameraChangeListener(this);
			}
			UpdateMap();
		}

		public void UpdateMap()
		{
			Marker m = null;
			// Every later step assumes mapFrag is non-null once Play Services is available.
			if (GooglePlayServicesUtil.IsGooglePlayServicesAvailable(jmActivity) != ConnectionResult.Success)
				return;
			selectedMarker = null;
			if (mapFrag.Map != null) {
				if (infowindowadapter == null) 
				{
					infowindowadapter = new MyInfoWindowAdapter(jmActivity, this);
					mapFrag.Map.SetInfoWindowAdapter(infowindowadapter);
				}

				// Both the list and the map are cleared, so gpsPoints matches exactly the markers
				// drawn in this pass.
				gpsPoints.Clear();
				mapFrag.Map.Clear();   
				double lati, longi;
				// dpnum is incremented before each test, so after the loop it equals 1 plus the
				// number of markers drawn; dpnum > 1 means at least one job was plotted.
				int dpnum = 1;
				MIRITIA.Core.GPSPosition ps;
			    // These start-up corners are folded into the bounds through Math.Min and Math.Max
			    // for each valid point.
			    LatLng pSW = new LatLng( 1000000, 1000000 );
                LatLng pNE = new LatLng( -1000000, -1000000 );

				MarkerOptions markerOptions = null;  
                for (int i = 0; i < jmActivity.JobsList.Count; i++) {
                    if (jmActivity.JobsList[i].Info != null)
                    {
                        ps = jmActivity.JobsList[i].PositionGPS;
                        if (ps.ValidPosition())
                        {
                            // Job positions are stored in radians and converted to degrees for the
                            // map.
                            lati = MIRITIA.Core.Maths.RadiansToDegrees(ps.Latitude);
                            longi = MIRITIA.Core.Maths.RadiansToDegrees(ps.Longitude);
                                     
                            LatLng punto = new LatLng( lati, longi );
						    
                            dpnum++;
						    if (dpnum == 1)
						    {   
							    pSW.Latitude = punto.Latitude; pSW.Longitude = punto.Longitude;                                       
							    pNE.Latitude = punto.Latitude; pNE.Longitude = punto.Longitude;                          
						    } 
						    else 
						    {
							    // For example, points (40, -3) and (41, -4) give south-west (40,
							    // -4) and north-east (41, -3).
							    pSW.Latitude = Math.Min (pSW.Latitude, punto.Latitude);
							    pSW.Longitude = Math.Min (pSW.Longitude, punto.Longitude);
							    pNE.Latitude = Math.Max (pNE.Latitude, punto.Latitude);
							    pNE.Longitude = Math.Max (pNE.Longitude, punto.Longitude);
						    }

						    // The title is the job's index in JobsList, not a count of plotted
						    // markers. If jobs 0 and 2 are valid, the titles are "0" and "2".
						    markerOptions = new MarkerOptions().SetPosition(punto).InvokeIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.marker)).SetTitle(i.ToString());
                            m = mapFrag.Map.AddMarker(markerOptions);
                   	        gpsPoints.Add(m);	 
                            // Only the first plotted marker, where dpnum becomes 2, opens its info
                            // window.
                            if (dpnum == 2) m.ShowInfoWindow();						        
                        }
				    }
				}
							
			    // The clusterizer is created once, with the options of the last marker added here;
			    // later redraws reuse it.
			    if (clusterizer == null && markerOptions != null)
			    {
				    clusterizer = new MarkersClusterizer(jmActivity, mapFrag.Map, gpsPoints, markerOptions);
			    }

				// When edit is true but no marker was drawn, neither the bounds fit nor
				// LoadMapState runs.
				if (edit == true)
				{
					edit = false;
					if (dpnum > 1)
					{
						LatLngBounds.Builder builder = new LatLngBounds.Builder();
						builder.Include(pSW);
						builder.Include(pNE);
						LatLngBounds bounds = builder.Build();
						CameraUpdate cu;
						// If all points coincide, the bounds have no extent, so the camera centres
						// on that point at zoom 12 instead.
						if ((bounds.Southwest.Latitude == bounds.Northeast.Latitude) && (bounds.Southwest.Longitude == bounds.Northeast.Longitude))
						{
    				        cu = CameraUpdateFactory.NewLatLngZoom(bounds.Southwest, 12f);
                            mapFrag.Map.AnimateCamera(cu);
                       	    return;
						}
                        view.RequestLayout();
                        view.Measure(view.Width, view.Height); 
						// The bounds are framed in a viewport the size of the fragment view, with
						// 96 pixels of padding on each side.
						cu = CameraUpdateFactory.NewLatLngBounds(bounds, view.Width, view.Height, 96);
						mapFrag.Map.AnimateCamera(cu);
                	    return;
				    }                   
				} else
                    LoadMapState();
			}
        }

		private void LoadMapState()
		{
			mapZoom = 12f; // default zoom
            Android.Content.ISharedPreferences mymap = ((Android.Content.Context)jmActivity).GetSharedPreferences(XPADApplication.shprefMap, FileCreationMode.Private);
            // Values are stored as floats, and 0 is the default meaning nothing was saved. A saved
            // target whose latitude or longitude is exactly zero is therefore also ignored.
            double lati = (double) mymap.GetFloat(XPADApplication.shprefMap_latitud, 0);
            double longi = (double) mymap.GetFloat(XPADApplication.shprefMap_longitud, 0);
            // Falls back to the default zoom of 12 set above.
            float zo = mymap.GetFloat(XPADApplication.shprefMap_zoom, mapZoom);

			if (lati != 0 && longi != 0)
			{
				CameraUpdate cameraUpdate;
				LatLng punto = new LatLng(lati - 0.0005, longi - 0.0005);
				cameraUpdate = CameraUpdateFactory.NewLatLngZoom(punto, zo);
				mapFrag.Map.MoveCamera(cameraUpdate);
				punto = new LatLng(lati, longi);
				cameraUpdate = CameraUpdateFactory.NewLatLngZoom(punto, zo);
				mapFrag.Map.MoveCamera(cameraUpdate);
			}
		}

		private void SaveMapState()
		{
            Android.Content.ISharedPreferences mymap = ((Android.Content.Context)jmActivity).GetSharedPreferences(XPADApplication.shprefMap, FileCreationMode.Private);
            Android.Content.ISharedPreferencesEditor myedit = mymap.Edit();
			// Doubles are narrowed to float, so the restored target can differ slightly from the
			// saved one.
			myedit.PutFloat(XPADApplication.shprefMap_latitud, (float) mapFrag.Map.CameraPosition.Target.Latitude);
			myedit.PutFloat(XPADApplication.shprefMap_longitud, (float) mapFrag.Map.CameraPosition.Target.Longitude);
			myedit.PutFloat(XPADApplication.shprefMap_zoom, (float) mapFrag.Map.CameraPosition.Zoom);
			myedit.Commit();			
		}

		public override void OnViewCreated(View p0, Bundle p1)
		{
			base.OnViewCreated(p0, p1);
		}

		public override void OnAttach(Activity p0)
		{
			base.OnAttach(p0);
			// A jmActivity passed to the constructor takes precedence; otherwise the host is used,
			// and 'as' gives null if it is not a JobsManager.
			if (jmActivity == null)
				jmActivity = p0 as JobsManager;
		}

        #region IOnCameraChangeListener implementation
        public void OnCameraChange(Android.Gms.Maps.Model.CameraPosition cameraPosition)
        {
            // Only zoom changes refresh the clusters, so a pan at the same zoom does not. Any
            // exception from the refresh is ignored.
            if (cameraPosition.Zoom != this.mapZoom)
            {
                try
                {
                    if (clusterizer != null)
                    {
                        clusterizer.Update();
                    }
                }
                catch { }
            }
            this.mapZoom = cameraPosition.Zoom;
        }
        #endregion

        #region Map Events

        void InfoWindowClickHandler2(object sender, GoogleMap.InfoWindowClickEventArgs e)
		{
			selectedMarker = e.Marker;
			if (selectedMarker != null)
			{
				// The marker title is parsed back into a JobsList index; a negative or
				// out-of-range index does nothing.
				int i = MIRITIA.Core.Common.StringToInt(selectedMarker.Title);
				if (i >= 0)
				{
					if (i < jmActivity.JobsList.Count)
					{
						JobData job = (JobData)jmActivity.JobsList[i];
						this.openJob(job);
					}
				}
			}
		}

        void MarkerClickHandler2(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            selectedMarker = e.Marker;
            if (clusterizer != null)
            {
                // A cluster marker opens a list of its jobs instead of an info window.
                if (clusterizer.IsCluster(selectedMarker))
                {
                    showTryGetJobs(selectedMarker);
                    return;
                }
            }
            selectedMarker.ShowInfoWindow();
        }

        public void MapTouch(object sender, View.TouchEventArgs e)
        {
			// On finger up, the screen point is projected to map coordinates and shown as a short
			// toast of latitude and longitude.
			if (e.Event.Action == MotionEventActions.Up)
			{
				if (mapFrag != null)
				{
					LatLng coord = mapFrag.Map.Projection.FromScreenLocation(new Point((int)e.Event.GetX(), (int)e.Event.GetY()));
					MIRITIA.Core.Toast.MakeText(jmActivity.BaseContext, ((double)coord.Latitude).ToString() + ", " + ((double)coord.Longitude).ToString(), ToastLength.Short).Show();
				}
			}
        }

        public void ChangeMapType(object sender, System.EventArgs e)
        {
			if (mapFrag != null)
			{
				// 1 is GoogleMap.MapTypeNormal, so this toggles between normal and satellite. The
				// button icon shows the type the next click switches to.
				if (mapFrag.Map.MapType == 1)
				{
					mapFrag.Map.MapType = GoogleMap.MapTypeSatellite;
					mapType.SetImageResource(Resource.Drawable.jm_map_normal);
				} else
				{
					mapFrag.Map.MapType = GoogleMap.MapTypeNormal;
					mapType.SetImageResource(Resource.Drawable.jm_map_satellite);
				}
			}
        }
		 
        public void LocalizeMe(object sender, System.EventArgs e)
        {
			if (mapFrag != null)
			{
				// Turns on the my-location layer. MyLocation stays null until a fix is available,
				// and then the click does nothing.
				mapFrag.Map.MyLocationEnabled = true;
				Android.Locations.Location isl = mapFrag.Map.MyLocation;
				if (isl != null)
				{
					float zoom;
					CameraPosition cp = mapFrag.Map.CameraPosition;
					if (cp != null)
					{
						// Keeps the current zoom when re-centring on the device, or uses 12 if no
						// camera position exists.
						zoom = cp.Zoom;
					} else
					{
						zoom = 12f;
					}

   					CameraUpdate cu = CameraUpdateFactory.NewLatLngZoom(new LatLng(isl.Latitude, isl.Longitude), zoom);
					mapFrag.Map.AnimateCamera(cu);
				}
			}
        }

		// Google StreetView
		public void StreetView(object sender, System.EventArgs e)
		{
			// Nothing happens until a marker has been clicked.
			if (selectedMarker != null)
			{
				// The coordinates are formatted with the application's number format and up to 13
				// decimals, so the decimal separator stays a point in the URI.
				Android.Net.Uri gmmIntentUri = Android.Net.Uri.Parse("google.streetview:cbll=" + selectedMarker.Position.Latitude.ToString("#.#############", MIRITIA.Core.Common.nfs.nfi) + "," + selectedMarker.Position.Longitude.ToString("#.#############", MIRITIA.Core.Common.nfs.nfi) + "&mode=d");
				Android.Content.Intent mapIntent = new Android.Content.Intent(Android.Content.Intent.ActionView, gmmIntentUri);
				StartActivity(mapIntent);
			}
		}
		#endregion

		#region OpenJob

		private void showTryGetJobs(Marker marcaSeleccionada)
		{
			// Collects the jobs behind every marker in the cluster, skipping titles that do not
			// map to a JobsList index.
			List<Marker> markerSelection = this.clusterizer.GetMarkers(marcaSeleccionada);
			this.tryGetJobs = new List<JobData>();
			for (int i = 0; i < markerSelection.Count; i++)
			{
				int j = MIRITIA.Core.Common.StringToInt(markerSelection[i].Title);
				if (j >= 0)
				{
					if (j < jmActivity.JobsList.Count)
					{
						JobData job = (JobData)jmActivity.JobsList[j];
						this.tryGetJobs.Add(job);
					}
				}
			}
			// The picker dialog opens only when the cluster yields more than one job.
			if (this.tryGetJobs.Count > 1)
			{
				JobsListAdapter adapter = new JobsListAdapter(this.jmActivity, this.jmActivity, Resource.Layout.jobs_manager_list_item, this.tryGetJobs);
                Dialogs.DialogMenuList(jmActivity, jmActivity.MenuLabels [906], adapter, new Dialogs.DialogMenuListItemClick(onTryGetJobsItemClick));
			}
		}

		private void onTryGetJobsItemClick(int selectedItemIndex)
		{
			if (this.tryGetJobs != null)
			{
				// Choices outside the current tryGetJobs range are ignored.
				if ((selectedItemIndex >= 0) && (selectedItemIndex < this.tryGetJobs.Count))
					{
						this.openJob(this.tryGetJobs[selectedItemIndex]);
					}
			}
		}

		private void openJob(JobData info)
		{
            Intent intent = new Intent();
			// The job is identified by its full path. The list-related extras are sent empty, with
			// the operation set to OPEN.
			intent.PutExtra(XPADApplication.IkeyJobSelectedOpen, info.Info.FullName);
			intent.PutExtra(XPADApplication.IkeyJobOpenLast, true);
			intent.PutExtra(XPADApplication.IkeyJobListCount, "");
			intent.PutExtra(XPADApplication.IkeyJobListIndexSel, "");
			intent.PutExtra(XPADApplication.IkeyJobListPathSel, "");
			intent.PutExtra(XPADApplication.IkeyJobListListPath, "");

			intent.PutExtra(XPADApplication.IkeyJobListIndexOperation, (int)DataManagerOperations.OPEN);
			intent.PutExtra(XPADApplication.IkeyJobListProjectOperation, true);

			// The host activity finishes with an OK result, so its caller receives this intent and
			// opens the job.
			jmActivity.SetResult(Result.Ok, intent);
			jmActivity.Finish();
	   }
		#endregion
        /// <summary>
        /// Supplies the contents of each marker's info window from the job found through the
        /// marker's title index.
        /// </summary>
        public class MyInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
        {
            readonly View mContents;
			private JobsManager jmActivity;
			private JobsManagerMapFragment mapFrag;
            internal MyInfoWindowAdapter(JobsManager act, JobsManagerMapFragment mf)
            {
				jmActivity = act;
				mapFrag = mf;
				// One contents view is inflated once and refilled for every marker. A marker
				// without a matching job therefore shows the texts of the last job displayed.
				mContents = ((Activity)jmActivity).LayoutInflater.Inflate(Resource.Layout.jobs_manager_list_item, null);
				Button b = mContents.FindViewById<Button>(Resource.Id.jobs_manager_list_openjob);
				b.Text = jmActivity.MenuLabels [800];
            }

            #region IInfoWindowAdapter implementation
            public Android.Views.View GetInfoWindow(Marker arg0)
            {
                // Returning null makes the map keep its default window frame and ask
                // GetInfoContents for the inside.
                return null;
            }
            public Android.Views.View GetInfoContents(Marker arg0)
            {
                ImageView iconimage = (ImageView)mContents.FindViewById(Resource.Id.jobs_manager_list_imageicon);
                iconimage.SetImageResource(Resource.Drawable.geoRiver);
            
				int i = MIRITIA.Core.Common.StringToInt(arg0.Title);
				if (i >= 0)
				{
					if (i < jmActivity.JobsList.Count)
					{
						JobData job = (JobData)jmActivity.JobsList[i];
						TextView name = (TextView)mContents.FindViewById(Resource.Id.jobs_manager_list_name);
                        name.Text = System.IO.Path.GetFileNameWithoutExtension(job.Info.Name);
						TextView desc = (TextView)mContents.FindViewById(Resource.Id.jobs_manager_list_size);
						desc.Text = Common.FileLengthToString(job.Info.Length);
						TextView desc2 = (TextView)mContents.FindViewById(Resource.Id.jobs_manager_list_datetime);
						desc2.Text = Common.DateToStringShort(job.Info.LastWriteTime) + " " + Common.TimeToStringShort(job.Info.LastWriteTime);
					}
				}
                return mContents;
            }
            #endregion
        }
	}
}
