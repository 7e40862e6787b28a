/*
 * Two support-library fragments show GNSS receiver state: one fills labelled text fields, and the
 * other shows a Google map with a position marker. Each fragment inflates its layout in
 * OnCreateView and expects its owner to call Load afterwards. New data arrives through
 * UpdateGpsData, which stores the GPS_Data and redraws. The location fragment reads captions,
 * coordinate names and RTK settings from the owning GPSStatus and from the main activity's
 * document. The map fragment adds a SupportMapFragment into a container of its layout, and drops
 * both the map and the marker when its view is destroyed.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using MIRITIA.Core;
using MIRITIA.Monitor;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Surveying;

namespace XPAD.GPS
{
	public partial class GPSLocationFragment : Android.Support.V4.App.Fragment
	{
		public View view;

		TextView lblLatitude;
		TextView lblLongitude;
		TextView lblContador;
		TextView lblHdop;
		TextView lblVDop;
		TextView lblPDop;
		TextView lblTipoProvider;
		TextView lblTipoFix;
		TextView lblEstatsSatelitsVisibles;
		TextView lblEstatsSatelitsUsats;

		/// <summary>
		/// Latest receiver data. The constructor or UpdateGpsData may set it before the widgets are
		/// bound, and in that case Load draws it.
		/// </summary>
		MIRITIA.Instruments.GPS.GPS_Data GpsData = null;
		/// <summary>
		/// True between OnCreateView and the end of Load, so Load looks up widgets once per
		/// inflated view and does nothing on later calls.
		/// </summary>
		bool _PendingLoad = false;

		CommandLineInvoker _Document = null;

		GPSStatus _Activity;

		/// <summary>
		/// Chooses which precision and angle panels Load shows; it is recomputed on every Load from
		/// the GPS profile.
		/// </summary>
		bool _bRTK;

		/// <summary>
		/// This form leaves _Activity and GpsData null, but Load reads captions and the GPS profile
		/// through _Activity, so Load needs the two-argument form.
		/// </summary>
		public GPSLocationFragment()
		{
			_Document = MainActivity.AppActivity.Document;
			_bRTK = false;
		}

		public GPSLocationFragment(GPSStatus activity, MIRITIA.Instruments.GPS.GPS_Data GpsData)
		{
			this._Activity = activity; 
			this.GpsData = GpsData;
			_Document = MainActivity.AppActivity.Document;
			_bRTK = false;
		}

		public void UpdateGpsData(MIRITIA.Instruments.GPS.GPS_Data GpsData)
		{
			this.GpsData = GpsData;
			UpdateData();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.GPS_Location, container, false);

			// Marks the new view as unbound; the owner must call Load after this to fill in the
			// captions and fetch the label references.
			_PendingLoad = true;
			return view;
		}

		public void Load()
		{
			if (_PendingLoad)
			{
				TextView lblUltimaPosicio = view.FindViewById<TextView>(Resource.Id.lblUltimaPosicio);
				lblUltimaPosicio.Text = _Activity.ListStringCaptions[(int)GPS_Activity.STR_LAST_POSITION];

				lblLatitude = view.FindViewById<TextView>(Resource.Id.lblLatitude);

				TextView lblCompLatitude = view.FindViewById<TextView>(Resource.Id.lblCompLatitude);
				lblCompLatitude.Text = _Activity.ListStringCaptions[(int)GPS_Activity.STR_LATITUDE];

				lblLongitude = view.FindViewById<TextView>(Resource.Id.lblLongitude);

				TextView lblCompLongitude = view.FindViewById<TextView>(Resource.Id.lblCompLongitude);
				lblCompLongitude.Text = _Activity.ListStringCaptions[(int)GPS_Activity.STR_LONGITUDE];

				lblContador = view.FindViewById<TextView>(Resource.Id.lblContador);

				TextView lblCompContador = view.FindViewById<TextView>(Resource.Id.lblCompContador); ;
				lblCompContador.Text = _Activity.ListStringCaptions[(int)GPS_Activity.STR_COUNTER];

				lblHdop = view.FindViewById<TextView>(Resource.Id.lblHdop); ;

				// True only when RTCM31 is enabled and the RTK device is either the
				// EMLID_REACH_RTK_ROVER or the EMLID_REACH_RTK_BASE value; any other device gives
				// false.
				_bRTK = (_Activity.Gps.GPSProfile.RTKSettings.RTCM31 &&
										(((GNSSDevice)_Activity.Gps.GPSProfile.RTKSettings.RTKDevice == GNSSDevice.EMLID_REACH_RTK_ROVER) ||
										 ((GNSSDevice)_Activity.Gps.GPSProfile.RTKSettings.RTKDevice == GNSSDevice.EMLID_REACH_RTK_BASE)) ? true : false);

				LinearLayout hdop = view.FindViewById<LinearLayout>(Resource.Id.hdop);
				// The precision row is shown when the job uses GPS positions or in RTK mode, so a
				// non-RTK receiver on a job without GPS positions hides it.
				if (_Document.GpsStore.Enabled || _bRTK)
				{
					hdop.Visibility = ViewStates.Visible;
				}
				else
				{
					hdop.Visibility = ViewStates.Gone;
				}


				TextView lblCoordEst = view.FindViewById<TextView>(Resource.Id.lblCoordEst);
				TextView lblCoordNort = view.FindViewById<TextView>(Resource.Id.lblCoordNort);
				TextView lblHeight = view.FindViewById<TextView>(Resource.Id.lblHeight);

				// CoordOrderXY decides the label order: true puts the east name in the first label
				// and the north name in the second, and false swaps them.
				if (_Document.LineStore.CoordinateOptions.CoordOrderXY)
				{
					lblCoordEst.Text = _Document.LineStore.CoordinateOptions.EastName;
					lblCoordNort.Text = _Document.LineStore.CoordinateOptions.NorthName;
				}
				else
				{
					lblCoordEst.Text = _Document.LineStore.CoordinateOptions.NorthName;
					lblCoordNort.Text = _Document.LineStore.CoordinateOptions.EastName;
				}

				lblHeight.Text = _Document.LineStore.CoordinateOptions.ElevName;

				lblVDop = view.FindViewById<TextView>(Resource.Id.lblVDop);
				lblPDop = view.FindViewById<TextView>(Resource.Id.lblPDop);
				lblTipoProvider = view.FindViewById<TextView>(Resource.Id.lblTipoProvider);

				PanelLabelInput PanelHAngl = view.FindViewById<PanelLabelInput>(Resource.Id.PanelHAngl);
				LinearLayout panelangles = view.FindViewById<LinearLayout>(Resource.Id.panelangles);

				// RTK mode shows the three-angle panel and hides the tilt status row; without RTK
				// it is the reverse.
				if (_bRTK)
				{
					panelangles.Visibility = ViewStates.Visible; 
					PanelHAngl.Visibility = ViewStates.Gone;
				}
				else
				{
					panelangles.Visibility = ViewStates.Gone;
					PanelHAngl.Visibility = ViewStates.Visible;
				}

				PanelHAngl.Caption = _Activity.ListStringCaptions[(int)GPS_Activity.STR_CALIBRATION_TILT_STATUS];

				TextView lblCoordEstPanelHAngl = view.FindViewById<TextView>(Resource.Id.lblCoordEstPanelHAngl);
				TextView lblCoordNortPanelHAngl = view.FindViewById<TextView>(Resource.Id.lblCoordNortPanelHAngl);
				TextView lblHeightPanelHAngl = view.FindViewById<TextView>(Resource.Id.lblHeightPanelHAngl);
				// Follows the same axis order as the coordinate labels above, with a fixed angle
				// word in front of each axis name.
				if (_Document.LineStore.CoordinateOptions.CoordOrderXY)
				{
					lblCoordEstPanelHAngl.Text = "Cabeceo:" + _Document.LineStore.CoordinateOptions.EastName;
					lblCoordNortPanelHAngl.Text = "Alabeo:" + _Document.LineStore.CoordinateOptions.NorthName;
				}
				else
				{
					lblCoordEstPanelHAngl.Text = "Alabeo:" + _Document.LineStore.CoordinateOptions.NorthName;
					lblCoordNortPanelHAngl.Text = "Cabeceo:" + _Document.LineStore.CoordinateOptions.EastName;
				}

				lblHeightPanelHAngl.Text = "Guiñada:" + _Document.LineStore.CoordinateOptions.ElevName;

				lblTipoFix = view.FindViewById<TextView>(Resource.Id.lblTipoFix);
				lblEstatsSatelitsVisibles = view.FindViewById<TextView>(Resource.Id.lblEstatsSatelitsVisibles);
				lblEstatsSatelitsUsats = view.FindViewById<TextView>(Resource.Id.lblEstatsSatelitsUsats);

				// Data that came in before the widgets were bound is drawn now.
				if (GpsData != null)
				{
					UpdateData();
				}

				_PendingLoad = false;
			}
		}
	}

	public class GPSMapFragment : Android.Support.V4.App.Fragment
	{
		public View view;

		/// <summary>
		/// Created by Load and reset to null in OnDestroyView, so each new view gets a fresh map.
		/// </summary>
		SupportMapFragment mapFrag;

		MIRITIA.Instruments.GPS.GPS_Data GpsData;

		/// <summary>
		/// Null means no fix is on the map, which makes the next fix recenter the camera.
		/// </summary>
		Marker marker = null;

		ImageButton btnChangeMapType;

		public GPSMapFragment()
		{ }

		public GPSMapFragment(MIRITIA.Instruments.GPS.GPS_Data GpsData)
		{
			this.GpsData = GpsData;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.GPS_Map, container, false);

			btnChangeMapType = (ImageButton)view.FindViewById(Resource.Id.btnChangeMapType);
			btnChangeMapType.Click += new EventHandler(ChangeMapType);
			ImageButton btnLocalizeMe = (ImageButton)view.FindViewById(Resource.Id.btnLocalizeMe);
			btnLocalizeMe.Click += new EventHandler(LocalizeMe);
			return view;
		}

		public void Load()
		{
			if (mapFrag == null)
			{
				// The map starts as a satellite view with zoom buttons, and with no compass or
				// rotation gestures.
				GoogleMapOptions mapOptions = new GoogleMapOptions()
						.InvokeMapType(GoogleMap.MapTypeSatellite)
								.InvokeZoomControlsEnabled(true)
								.InvokeCompassEnabled(false)
								.InvokeRotateGesturesEnabled(false);

				mapFrag = SupportMapFragment.NewInstance(mapOptions);
				// The map is added through the activity's fragment manager, not a child manager,
				// so OnDestroyView has to find and remove it there.
				Android.Support.V4.App.FragmentTransaction fragTx = this.Activity.SupportFragmentManager.BeginTransaction();
				Android.Support.V4.App.FragmentTransaction fragmenttransaction = fragTx.Add(Resource.Id.gps_Map_container, mapFrag);
				fragTx.Commit();
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			// Commit throws IllegalStateException once the activity has saved its state; the
			// exception is ignored so that teardown goes on.
			try
			{
				Android.Support.V4.App.Fragment frag = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.gps_Map_container);
				if (frag != null)
				{
					Android.Support.V4.App.FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
					Android.Support.V4.App.FragmentTransaction fragmenttransaction2 = fragmentTransaction.Remove(frag);
					fragmentTransaction.Commit();
				}
			}
			catch (Java.Lang.IllegalStateException)
			{ }
			// Clearing both makes the next Load build a new map, and the next fix add a new marker
			// and recenter.
			mapFrag = null;
			marker = null;
		}
		public void UpdateGpsData(MIRITIA.Instruments.GPS.GPS_Data GpsData)
		{
			this.GpsData = GpsData;
			UpdateData();
		}

		void UpdateData()
		{
			GPSPosition pos;
			// GetPosition reports whether a fix exists. Positions come in radians and are
			// converted to degrees for LatLng; for example, 0.7 rad becomes about 40.11°.
			if (GpsData.GetPosition(out pos))
			{
				var latitude = Maths.RadiansToAngleType(pos.Latitude, AngleType.Degrees);
				var longitude = Maths.RadiansToAngleType(pos.Longitude, AngleType.Degrees);

				LatLng position = new LatLng(latitude, longitude);
				if (marker == null)
				{
					// This is the first fix after start or after a lost fix: add the marker and
					// animate the camera to zoom level 14.
					marker = mapFrag.Map.AddMarker(new MarkerOptions().SetPosition(position));
					CameraUpdate updatecam = CameraUpdateFactory.NewLatLngZoom(position, 14f);
					mapFrag.Map.AnimateCamera(updatecam);
				}
				else
				{
					marker.Position = position;
				}
			}
			else
			{
				// Losing the fix removes the marker from the map and releases it.
				if (marker != null)
				{
					marker.Remove();
					marker.Dispose();
					marker = null;
				}
			}
		}

		public void ChangeMapType(object sender, System.EventArgs e)
		{
			// Any type other than normal switches to normal, so the button only toggles between
			// normal and satellite, and its icon follows the new type.
			if (mapFrag.Map.MapType == GoogleMap.MapTypeNormal)
			{
				mapFrag.Map.MapType = GoogleMap.MapTypeSatellite;

				btnChangeMapType.SetImageResource(Resource.Drawable.satelite);
			}
			else
			{
				mapFrag.Map.MapType = GoogleMap.MapTypeNormal;
				btnChangeMapType.SetImageResource(Resource.Drawable.globe);
			}
		}

		public void LocalizeMe(object sender, System.EventArgs e)
		{
			// Does nothing while there is no marker. Otherwise it recenters on the marker at the
			// current zoom, using 19 when the camera position is unavailable.
			if (marker != null)
			{
				float fZoom;
				var cameraPosition = mapFrag.Map.CameraPosition;

				if (cameraPosition != null)
				{
					fZoom = cameraPosition.Zoom;
				}
				else
				{
					fZoom = 19.0f;
				}

				CameraUpdate cam = CameraUpdateFactory.NewLatLngZoom(marker.Position, fZoom);
				mapFrag.Map.AnimateCamera(cam);
			}
		}
	}
}
