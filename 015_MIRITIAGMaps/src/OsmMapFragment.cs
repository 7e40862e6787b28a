/*
 * Hosts an osmdroid MapView inside a support Fragment and connects it to the owning OsmMapViewer,
 * which must be assigned to m_MapViewer before the view is created. OnCreateView builds the view,
 * the tile source list and the overlays. OnActivityCreated attaches them, raises OnLoadData so
 * callers can add markers, then centres the map on the marker bounds or on the GPS position.
 * Markers added through AddMarkerPoint widen a latitude/longitude box held in the dMin/dMax
 * fields, and BoundDrawing turns that box into a BoundingBoxE6. Scrolls, taps, marker clicks and
 * info window closes are passed on through the fragment's events.
 */
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Locations;
using Android.Support.V4.App;
using Osmdroid.Views;

using Osmdroid.Events;
using Osmdroid.Views.Overlay;
using Osmdroid.Util;
using Osmdroid.TileProvider;

using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider.TileSource.Bing;

using Osmdroid.TileProvider.Modules;
using System;
using System.Collections.Generic;
using MIRITIA.GMaps.WMS;
using MIRITIA.GMaps.Overlay;

namespace MIRITIA.GMaps
{
	public class OsmMapFragment : Android.Support.V4.App.Fragment, IMapListener, IMapEventsReceiver
	{
		/// <summary>
		/// Set by the owning viewer before OnCreateView; it supplies the tile source and online
		/// state and also hosts the GPS cursor view.
		/// </summary>
		internal OsmMapViewer m_MapViewer;
		private MapView m_mapView;
		private OsmDrawingOverlay m_DrawingOverlay;
		private OsmGPSCursorOverlay m_GPSCursorOverlay;
		private MapEventsOverlay m_MapEventsOverlay;
		internal event EventHandler OnLoadData;
        internal event EventOnMapClick OnMapClick;
        public event EventOnMarkerClick OnMarkerClick;
        internal event EventOnCameraChange OnCameraChange;
        /// <summary>
        /// Every marker created by AddMarkerPoint, including those not put on the map;
        /// ResetDrawingBound and ClearMarkers walk this list.
        /// </summary>
        internal List<Marker> m_lstMarkers;
		internal OfflineTileProvider m_OfflineTileProvider = null;
		/// <summary>
		/// True when the latest UpdateDrawingBound call moved any edge of the box.
		/// </summary>
		private bool m_bBoundChanged = false;
		/// <summary>
		/// Edges of the marker box in degrees; 0 means an edge is not set yet, so BoundDrawing
		/// returns null while any of the four is 0.
		/// </summary>
		internal double dMinLat = 0d;
		internal double dMinLon = 0d;
		internal double dMaxLat = 0d;
		internal double dMaxLon = 0d;
		internal List<OnlineTileSourceBase> m_lstProviders;
		internal List<OsmWMSTilesOverlay> m_lstWMSOverlay;
		private Org.Osmdroid.Views.Overlay.Infowindow.MarkerInfoWindow m_MarkerInfoWindow;
		/// <summary>
		/// One-shot request to centre on the first valid GPS fix; armed in OnActivityCreated for
		/// online maps when no marker box exists, and cleared by ZoomToGPSPosition.
		/// </summary>
		private bool m_bZoomToFirstGPSPosition = false;

		public static OsmMapFragment NewInstance()
		{
			OsmMapFragment fragment = new OsmMapFragment();
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Per-view state is reset here because a fragment can create its view more than once.
			m_bBoundChanged = false;
			m_bZoomToFirstGPSPosition = false;
			m_lstMarkers = new List<Marker>();
			m_lstWMSOverlay = new List<OsmWMSTilesOverlay>();
			m_lstProviders = new List<OnlineTileSourceBase>();
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.OsmEmptyOverlay());
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.GoogleMapsTileSource(MIRITIA.GMaps.Provider.GoogleMapsType.Default));
			BingMapTileSource.BingKey = "YOUR_BING_MAPS_KEY";
			BingMapTileSource bingProvide = new BingMapTileSource(null);
			m_lstProviders.Add(bingProvide);
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.ArcGisTileSource());
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.OviMapTileSource(MIRITIA.GMaps.Provider.OviMapsType.Default));
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.OpenTopoTileSource());
			m_lstProviders.Add(new MIRITIA.GMaps.Provider.Topo4uTileSource());
			m_mapView = new MapView(inflater.Context);
			// m_MapViewer is dereferenced here and again for the GPS overlay, so it must already
			// be set.
			var tileSource = m_MapViewer.GetTileSource(m_MapViewer.CurrentMapOnline);
			m_mapView.TilesScaledToDpi = false;
			m_mapView.SetTileSource(tileSource);
			// The view starts at the minimum zoom of 3; the centring code later tests for exactly
			// 3 to tell that the user has not zoomed yet.
			m_mapView.SetMinZoomLevel(3);
			m_mapView.Controller.SetCenter(new GeoPoint(556708, -5976562));
			m_mapView.Controller.SetZoom(3);
			// The overlays are only created here; they are attached to the map in
			// OnActivityCreated.
			m_DrawingOverlay = new OsmDrawingOverlay(inflater.Context, this);
			m_GPSCursorOverlay = new OsmGPSCursorOverlay(inflater.Context, m_MapViewer);
			m_MapEventsOverlay = new MapEventsOverlay(inflater.Context, this);
			return m_mapView;
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			var context = this.Activity;

			// Added before OnLoadData fires, so markers that handlers add through AddMarkerPoint
			// come after it in the overlay list.
			m_mapView.Overlays.Add(m_DrawingOverlay);
			m_mapView.SetMultiTouchControls(true);
			m_mapView.SetMapListener(this);
			if (OnLoadData != null)
			{
				OnLoadData(this, null);
			}
			// The events overlay joins after the loaded data, at the end of the list at this
			// point.
			m_mapView.Overlays.Add(m_MapEventsOverlay);

			((ViewGroup)m_MapViewer).AddView(GPSCursorOverlay);
			GPSCursorOverlay.SetZOrderOnTop(true);

			// Centre on the markers loaded by OnLoadData if they produced a box; otherwise fall
			// back to the GPS position.
			BoundingBoxE6 aBound = this.BoundDrawing;
			if (aBound != null)
			{
				if (m_MapViewer.IsOnlineMap)
				{
					m_mapView.Controller.SetCenter(aBound.Center);
					if (m_mapView.ZoomLevel == 3)
					{
						m_mapView.Controller.SetZoom(15); // al menos subimos el zoom de 3 para arriba
					}
				}
			}
			else
			{
				// Only online maps arm the one-shot centring; the flag stays set even when a fix
				// is used right here, so the next DrawGPSCurrentPosition call centres once more.
				m_bZoomToFirstGPSPosition = this.m_MapViewer.IsOnlineMap;
				if ((this.m_MapViewer.IsOnlineMap) && (GPSCursorOverlay.IsValidGPSPosition))
				{
					m_mapView.Controller.SetCenter(GPSCursorOverlay.GPSPosition);
					if (m_mapView.ZoomLevel == 3)
					{
						m_mapView.Controller.SetZoom(15); // al menos subimos el zoom de 3 para arriba
					}
				}
			}
			m_GPSCursorOverlay.Holder.SetFormat(Format.Transparent);
		}

		protected override void Dispose(bool disposing)
		{
			// Teardown runs only on explicit disposal once a view exists; any exception is
			// swallowed so base.Dispose still runs.
			if ((disposing) && (m_mapView != null))
			{
				try
				{
					foreach (OsmWMSTilesOverlay osmoverlay in m_lstWMSOverlay)
					{
						m_mapView.Overlays.Remove(osmoverlay);
						osmoverlay.Dispose();
					}
					// eliminamos las caches de memoria y disco
					m_mapView.TileProvider.ClearTileCache();
					// The tile provider is detached before the view that owns it is disposed.
					m_mapView.TileProvider.Detach();
					m_mapView.Dispose();
				}
				catch { }
			}
			base.Dispose(disposing);
		}

		public OsmDrawingOverlay DrawingOverlay
		{
			get
			{
				return m_DrawingOverlay;
			}
		}

		public OsmGPSCursorOverlay GPSCursorOverlay
		{
			get
			{
				return m_GPSCursorOverlay;
			}
		}

		public MapView Map
		{
			get
			{
				return m_mapView;
			}
		}

		internal bool BoundChanged
		{
			get
			{
				return m_bBoundChanged;
			}
		}
		internal OfflineTileProvider OfflineTileProvider
		{
			get
			{
				return m_OfflineTileProvider;
			}
		}
		public BoundingBoxE6 BoundDrawing
		{
			get
			{
				// A box is returned only when all four edges are non-zero; the arguments follow
				// BoundingBoxE6's north, east, south, west order.
				if ((dMinLat != 0d) && (dMaxLat != 0) && (dMinLon != 0d) && (dMaxLon != 0d))
				{
					return new BoundingBoxE6(dMaxLat, dMaxLon, dMinLat, dMinLon);
				}
				return null;
			}
		}

		public Org.Osmdroid.Views.Overlay.Infowindow.MarkerInfoWindow DefaultInfoWindow
		{
			get
			{
				return m_MarkerInfoWindow;
			}
			set
			{
				m_MarkerInfoWindow = value;
			}
		}

		public bool OnScroll(ScrollEvent e)
		{
			// Scrolling erases the GPS cursor drawing and reports the moved camera through
			// OnCameraChange.
			this.GPSCursorOverlay.Clear();
			if (OnCameraChange != null)
			{
				OnCameraChange(m_mapView);
			}
			return false;
		}

		public bool OnZoom(ZoomEvent e)
		{
			// Zooming erases the cursor too but raises no OnCameraChange.
			this.GPSCursorOverlay.Clear();
			return false;
		}
		/// <summary>
		/// Long presses are ignored.
		/// </summary>
		public bool LongPressHelper(GeoPoint p0)
		{
			return false;
		}

		public bool SingleTapConfirmedHelper(GeoPoint p0)
		{
			// The subscriber's result is returned; with no subscriber the tap is reported as not
			// handled.
			if (OnMapClick != null)
			{
				return OnMapClick(p0);
			}
			return false;
		}

		internal void ResetDrawingBound()
		{
			// Rebuilds the box from scratch from every remembered marker; with no markers it stays
			// all zero and BoundDrawing returns null.
			dMinLat = 0;
			dMinLon = 0;
			dMaxLat = 0;
			dMaxLon = 0;
			foreach (Marker aMarker in m_lstMarkers)
			{
				UpdateDrawingBound(aMarker.Position.Latitude, aMarker.Position.Longitude);
			}
			// Raises the drawing overlay's m_bFirstRegen flag once the box has been rebuilt.
			m_DrawingOverlay.m_bFirstRegen = true;
		}
		internal void UpdateDrawingBound(double dLat, double dLon)
		{
			// The old edges are kept so that m_bBoundChanged can report whether this point moved
			// the box.
			double dOMinLat = dMinLat;
			double dOMinLon = dMinLon;
			double dOMaxLat = dMaxLat;
			double dOMaxLon = dMaxLon;
			// An edge still at 0 is unset, so it takes the point's value before min/max run. From
			// an empty box, (40.0, -3.5) sets all four edges to that point; a later (41.0, -4.0)
			// gives lat 40.0..41.0 and lon -4.0..-3.5, and m_bBoundChanged is true after both
			// calls.
			if (dMinLat == 0)
			{
				dMinLat = dLat;
			}
			if (dMaxLat == 0)
			{
				dMaxLat = dLat;
			}
			if (dMinLon == 0)
			{
				dMinLon = dLon;
			}
			if (dMaxLon == 0)
			{
				dMaxLon = dLon;
			}

			dMinLat = Math.Min(dMinLat, dLat);
			dMaxLat = Math.Max(dMaxLat, dLat);
			dMinLon = Math.Min(dMinLon, dLon);
			dMaxLon = Math.Max(dMaxLon, dLon);
			m_bBoundChanged = (dOMinLat != dMinLat) || (dOMinLon != dMinLon) || (dOMaxLat != dMaxLat) || (dOMaxLon != dMaxLon);
		}

		internal void DrawGPSCurrentPosition(bool bpos, MIRITIA.Core.GPSPosition pos, double dDir, bool bGPSQuality)
		{
			if (m_GPSCursorOverlay != null)
			{
				m_GPSCursorOverlay.DrawGPSCurrentPosition(bpos, pos, dDir, bGPSQuality);
				// After the cursor is drawn, the one-shot centring may fire.
				ZoomToGPSPosition();
			}
		}
		internal void ShowCurrentPositionToTarget(bool bpos, MIRITIA.Core.GPSPosition pos, MIRITIA.Core.GPSPosition posTarget, double dDir, bool bGPSQuality)
		{
			if (m_GPSCursorOverlay != null)
			{
				// Unlike DrawGPSCurrentPosition, this never triggers the one-shot centring.
				m_GPSCursorOverlay.ShowCurrentPositionToTarget(bpos, pos, posTarget, dDir, bGPSQuality);
			}
		}
		private void ZoomToGPSPosition()
		{
			// Runs once: the flag is cleared before centring, and zoom goes to 15 only if it is
			// still the initial 3.
			if ((m_bZoomToFirstGPSPosition) && (GPSCursorOverlay.IsValidGPSPosition))
			{
				m_bZoomToFirstGPSPosition = false;
				m_mapView.Controller.SetCenter(GPSCursorOverlay.GPSPosition);
				if (m_mapView.ZoomLevel == 3)
				{
					m_mapView.Controller.SetZoom(15); // al menos subimos el zoom de 3 para arriba
				}
			}
		}

		public Marker AddMarkerPoint(string name, MIRITIA.Core.GPSPosition pos, int image, bool bAddToMap = true)
		{
			// Any failure returns null instead of a marker.
			try
			{
				// The box is widened even when bAddToMap is false, and it stays widened if a later
				// step throws.
				UpdateDrawingBound(pos.Latitude, pos.Longitude);
				// One info window is created lazily and shared by every marker added afterwards,
				// unless DefaultInfoWindow was set first.
				if (m_MarkerInfoWindow == null)
				{
					// Creamos la ventana por defecto cuando se utiliza el m_MarkerInfoWindow
					m_MarkerInfoWindow = new DefaultMarkerInfoWindow(TorveNo.Resource.Layout.DefaultMarkerInfoWindow, m_mapView);
					((DefaultMarkerInfoWindow)m_MarkerInfoWindow).OnMarkerInfoClose += new EventOnMarkerInfoClose(m_MarkerInfoWindow_OnMarkerInfoClose);
				}
				Marker newMarker = new Marker(m_mapView);
				newMarker.Position = new GeoPoint(pos.Latitude, pos.Longitude);
				newMarker.Title = name;
				newMarker.SetIcon(this.Resources.GetDrawable(image));
				newMarker.SetInfoWindow(m_MarkerInfoWindow);
				// A click opens this marker's info window and raises OnMarkerClick with the
				// marker.
				newMarker.MarkerClick += marker_MarkerClick;

				// Kept in the list whether or not it is shown, so ClearMarkers disposes it and
				// ResetDrawingBound counts it.
				m_lstMarkers.Add(newMarker);
				if (bAddToMap)
				{
					m_mapView.Overlays.Add(newMarker);
				}
				return newMarker;
			}
			catch { return null; }
		}
		private void m_MarkerInfoWindow_OnMarkerInfoClose()
		{
			// Closing the info window is reported as OnMarkerClick with null, so subscribers must
			// accept a null marker.
			if (OnMarkerClick != null)
			{
				OnMarkerClick(null);
			}
		}
		internal void ClearMarkers()
		{
			// Open info windows are closed before their markers are disposed; the box is not
			// touched here, and ResetDrawingBound on the emptied list leaves it unset.
			Org.Osmdroid.Views.Overlay.Infowindow.InfoWindow.CloseAllInfoWindowsOn(m_mapView);
			while (m_lstMarkers.Count > 0)
			{
				m_mapView.Overlays.Remove(m_lstMarkers[0]);
				m_lstMarkers[0].Dispose();
				m_lstMarkers.RemoveAt(0);
			}
		}
		private void marker_MarkerClick(object sender, Osmdroid.Views.Overlay.Marker.MarkerClickEventArgs e)
		{
			// P0 is the clicked marker; its info window opens before subscribers are told.
			e.P0.ShowInfoWindow();
			if (OnMarkerClick != null)
			{
				OnMarkerClick(e.P0);
			}
		}
	}
}

namespace MIRITIA.GMaps
{
	/// <summary>
	/// Info window that reports its closing through OnMarkerInfoClose and records the opened marker
	/// in MMarkerRef.
	/// </summary>
	public class DefaultMarkerInfoWindow : Org.Osmdroid.Views.Overlay.Infowindow.MarkerInfoWindow
	{
		public event EventOnMarkerInfoClose OnMarkerInfoClose;

		public DefaultMarkerInfoWindow(int layoutResId, Osmdroid.Views.MapView mapView) : base(layoutResId, mapView)
		{
		}
		public override void OnClose()
		{
			// Subscribers run after the base close has finished.
			base.OnClose();
			if (OnMarkerInfoClose != null)
			{
				OnMarkerInfoClose();
			}
		}

		public override void OnOpen(Java.Lang.Object p0)
		{
			base.OnOpen(p0);
			// The object passed to OnOpen is cast to Marker, so it must be one.
			base.MMarkerRef = (Marker)p0;
		}
	}
}
