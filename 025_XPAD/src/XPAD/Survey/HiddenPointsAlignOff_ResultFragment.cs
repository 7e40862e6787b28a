/*
 * Shows a result held by the host activity, made of two reference points, an intersection and two
 * projected candidate points. It can draw that result on a CAD drawing (XCAD) or on an
 * OpenStreetMap viewer, with only one of the two visible at a time. A tap in either view picks one
 * candidate by setting UseLaserPosition on the host, and the view is then redrawn. OnCreateView
 * must run before Load, which builds the CAD view once per inflated layout and wires all
 * callbacks. CAD regen draws nothing until SetCurrentView sets bCADLoaded. Position updates go
 * through two delegate fields that are switched to the CAD or the map handlers whenever the
 * visible view changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Locations;

using Osmdroid.Util;
using Osmdroid.Views.Overlay;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Cad;
using MIRITIA.Core;
using XPAD.MAP;
using XPAD.Survey;

using Marker = Osmdroid.Views.Overlay.Marker;

namespace XPAD.Survey
{
	public partial class HiddenPointsAlignOff_ResultFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Root of the inflated layout. Load finds the label and the map viewer in it and casts it
		/// to RelativeLayout to add the CAD view, so OnCreateView must have set it first.
		/// </summary>
		public View view;
		/// <summary>
		/// Host activity; it supplies the points, the chosen candidate (UseLaserPosition),
		/// ReferenceOption and the labels that every drawing method reads.
		/// </summary>
		HiddenPointsAlignOff fCAD;
		/// <summary>
		/// Stays true from OnCreateView until Load finishes its setup, so the CAD view is built and
		/// the callbacks are wired once per inflated layout.
		/// </summary>
		bool bFirstLoad;
		/// <summary>
		/// Document of the host, taken in Init. It provides the map settings, the WMS lists and the
		/// survey data that both views draw.
		/// </summary>
		Surveying.CommandLineInvoker fSettings;
		XCAD cCAD;
		internal OsmMapViewer mapView;
		TextView vlblTransf;
	    /// <summary>
	    /// Gates cCAD_RegenCallBack. It is false after Load and true after SetCurrentView, so a CAD
	    /// regen draws nothing until a view rectangle has been set.
	    /// </summary>
	    bool bCADLoaded;
        /// <summary>
        /// Markers added by DrawPoint in drawing order: index 0 is the first result position and
        /// index 1 the second. MapClickCallback relies on this order.
        /// </summary>
        List<Marker> MarkerList;
        /// <summary>
        /// Receives new positions. It points to UpdateCurrentPosition while the CAD view is shown
        /// and to WhenGPSPositionChanged_Map while the map is shown.
        /// </summary>
        internal PositionUpdateHandler positionUpdateHandler;
        internal ClearPositionHandler hidePositionHandler;

        public HiddenPointsAlignOff_ResultFragment()
        {

        }

		public HiddenPointsAlignOff_ResultFragment(HiddenPointsAlignOff activity)
		{
			Init(activity);
		}

		/// <summary>
		/// Load and the callbacks need fCAD and MarkerList; after the parameterless constructor
		/// OnCreateView sets them from the host activity.
		/// </summary>
		private void Init(HiddenPointsAlignOff activity)
		{
			fCAD = activity;
			fSettings = fCAD.Document;
            MarkerList = new List<Marker>();
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Only the parameterless constructor leaves fCAD null; the cast then requires the
			// fragment to be attached to a HiddenPointsAlignOff activity.
			if (fCAD == null)
				Init((HiddenPointsAlignOff)Activity);
			view = inflater.Inflate(Resource.Layout.fragment_cad_man_ol_gm, container, false);
			// Each new layout needs a new CAD view, so the next Load repeats its setup; regen
			// drawing stays off until SetCurrentView.
			bFirstLoad = true;
			bCADLoaded = false;
			return view;
		}


		public override void OnDestroyView()
		{
			base.OnDestroyView();
			// OnCreateView resets bFirstLoad for the next layout, so Load creates a new XCAD in
			// place of the one disposed here.
			if (cCAD != null)
			{
				cCAD.Dispose();
			}

			if (mapView != null)
			{
				mapView.Dispose();
			}
		}


		/// <summary>
		/// Reads view, so it must be called after OnCreateView.
		/// </summary>
		public void Load()
		{
			if (bFirstLoad)
			{
				vlblTransf = view.FindViewById<TextView>(Resource.Id.lblTransf);
				vlblTransf.Text = fCAD.LocalizedStrings[0];
				if (cCAD != null)
				{
					Log.Debug("XPad", "XCAD is not null");
				}
				// The CAD view is created here and added to the root layout; its regen, tap and
				// point-count events are routed to this fragment.
				cCAD = new MIRITIA.Cad.XCAD(fCAD);
				cCAD.SetSymbolsPath(MainActivity.AppDataFolder + Surveying.CommandLineInvoker.DataFolder);
				cCAD.OnRegenDrawing += cCAD_RegenCallBack;
				cCAD.OnClick += cCAD_CADMapClick;
				cCAD.OnCountTopoPoints += cCAD_OnCountPoints;
				cCAD.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
				cCAD.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
				cCAD.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
				cCAD.CloseButton = false;
				cCAD.DisplayPointCode = false;
				cCAD.DisplayPointDescription = false;
				cCAD.AddExternalButton(Resource.Drawable.ic_mapview, MapView_OnClick);

				((RelativeLayout)view).AddView(cCAD);
                // Runs after the fixed settings above, so the document's CAD options overwrite the
                // point code and description display set there.
                SetCADParameters();

                // The map viewer comes from the layout; its events send map-data loads, WMS loads,
                // regens, map changes and taps back to this fragment.
                mapView = view.FindViewById<OsmMapViewer>(Resource.Id.map);
				mapView.OnReturn += cMapView_ReturnButtonPressCallBack;
				mapView.OnLoadData += cMapView_OnLoadMapData;
				mapView.OnLoadWMS += cMapView_LoadWMSCallBack;
				mapView.OnRegenDrawing += cMapView_RegenCallBack;
				mapView.OnChangeMap += CommandOptMap_Click;
				mapView.OnMapClick += cMapView_MapClickCallBack;
				mapView.MarkerClick += cMapView_MarkerClickCallBack;
				mapView.LocatMeButton = false;
				mapView.CloseButton = false;

                // The CAD view is the one shown first, so the CAD handlers are installed to start
                // with.
                positionUpdateHandler = new PositionUpdateHandler(UpdateCurrentPosition);
                hidePositionHandler = new ClearPositionHandler(HideCurrentPosition);
                bFirstLoad = false;
			}

			// Cleared on every call, so after each Load the CAD regen draws nothing until
			// SetCurrentView runs again.
			bCADLoaded = false;
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		public override void OnResume()
		{
			base.OnResume();
		}

		void MapView_OnClick(object sender, EventArgs args)
		{
			// Handler for the button added to the CAD view; it switches the display to the map.
			cCAD.ShowZoomButtons();
			ButtonView_OnClick();
		}

		void ButtonView_OnClick()
		{
			// Runs before the handlers are replaced, so the current view's handler hides its
			// position marker before the switch.
			hidePositionHandler();
			try
			{
                mapView.InitializeMap(fCAD, false);
                cCAD.Visibility = ViewStates.Gone;
                mapView.Visibility = ViewStates.Visible;
                positionUpdateHandler = new PositionUpdateHandler(WhenGPSPositionChanged_Map);
                hidePositionHandler = new ClearPositionHandler(WhenForceHideCurrentPos_Map);
            }
            catch 
			{
				// If map setup throws, the display falls back to the CAD view and its handlers, as
				// if the return button had been pressed.
				cMapView_ReturnButtonPressCallBack(null, null);
			}
		}

		void cMapView_ReturnButtonPressCallBack(object sender, EventArgs evt)
		{
			mapView.Visibility = ViewStates.Gone;
			cCAD.Visibility = ViewStates.Visible;
			cCAD.Regen();
            positionUpdateHandler = new PositionUpdateHandler(UpdateCurrentPosition);
            hidePositionHandler = new ClearPositionHandler(HideCurrentPosition);
        }

        internal void ClearMarkers()
        {
            // Only empties the list kept here; MapClickCallback then ignores taps until DrawPoint
            // adds markers again.
            MarkerList.Clear();
        }

        /// <summary>
        /// Converts local coordinates to latitude and longitude in degrees, because
        /// LocalToGeographic yields radians. The height is dropped, and null is returned when the
        /// conversion fails.
        /// </summary>
        public LatLng CalcGoogleMapPosition(XYZPoint pos)
        {
            double lat, lon, h;

            if (MainActivity.AppActivity.Document.DocumentRefresher.LocalToGeographic(pos.X, pos.Y, pos.Z,
                out lat, out lon, out h))
            {
                return new LatLng(Maths.RadiansToDegrees(lat, true),
                    Maths.RadiansToDegrees(lon, true));
            }
            else
            {
                return null;
            }
        }
        
        void DrawPoint(bool bShowInfo, string sPointCode, GPSPosition pos)
        {
            // The marker is kept only if one was drawn; a point that could not be drawn adds
            // nothing, which shifts the later indices in MarkerList.
            Marker marker = mapView.DrawPoint(sPointCode, pos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
            if (marker != null)
            {
                if (bShowInfo) marker.ShowInfoWindow();
                MarkerList.Add(marker);
            }
        }

        void DrawPoint(bool bShowInfo, string sPointCode, XYZPoint pos)
        {
            GPSPosition gpsPos;
            // A point whose conversion fails is skipped without any notice.
            if (CalcOsmMapPosition(pos, out gpsPos))
            {
                DrawPoint(bShowInfo, sPointCode, gpsPos);
            }
        }


        void DrawLine(XYZPoint lp1, XYZPoint lp2, short lClr, short bmLType)
        {
            // Draws only if both ends convert to geographic positions. lClr is a CAD colour index
            // turned into ARGB, and bmLType goes in as the last line-style argument.
            GPSPosition gpsP1;
            if (CalcOsmMapPosition(lp1, out gpsP1))
            {
                GPSPosition gpsP2;
                if (CalcOsmMapPosition(lp2, out gpsP2))
                {
                    bool result = mapView.DrawLine(gpsP1, gpsP2,
                        XCAD.CADColor2ARGB(lClr),
                        (short)(Settings.LOBM_APP_DEF_LINETYPE | Settings.LOBM_LTYPEINDEX_BYLAYER),
                        bmLType, 1f);
                }
            }
        }


	    void cMapView_OnLoadMapData(OsmMapViewer views, bool onlineMap)
		{
			// Loads the map data: it picks the base map, redraws the topo points, then rebuilds
			// the markers for the two result positions.
			if (onlineMap)
			{
				// When called for an online map, the document's online mode decides between its
				// online map and its offline map.
				if (fSettings.MapSettings.OnlineMode)
				{
					mapView.CurrentMapOnline = fSettings.MapSettings.MapOnline;
				}
				else
				{
					mapView.SetOfflineMap(fSettings.MapSettings.MapOnffline);
				}
			}
			fSettings.Survey.TopoPoints.RegenOsmMap(fSettings, views);

			// Cleared before drawing so that indices 0 and 1 refer to the markers drawn below.
			MarkerList.Clear();
            // Nothing is drawn unless both input points are selected.
            if (fCAD.PointsPage.firstPointInput.PointSelected != null){
                if (fCAD.PointsPage.secondPointInput.PointSelected != null){
                    fCAD.PointsPage.firstPointInput.PointSelected.DrawOnOsmMap(fSettings, mapView, DrawingMode.cdmNormal);
                    fCAD.PointsPage.secondPointInput.PointSelected.DrawOnOsmMap(fSettings, mapView, DrawingMode.cdmNormal);

                    // Point1GPS latitude and longitude are held in radians and converted here; the
                    // height passes through unchanged.
                    GPSPosition gpsPos = new GPSPosition(
                        Maths.RadiansToDegrees(fCAD.Point1GPS.Latitude, true),
                        Maths.RadiansToDegrees(fCAD.Point1GPS.Longitude, true),
                        fCAD.Point1GPS.Height);
                    // The first marker opens its info window when the first candidate is chosen
                    // and the second when it is not, so the open window shows the current choice.
                    DrawPoint(fCAD.UseLaserPosition, fCAD.LocalizedStrings[0], gpsPos);
                    // The second marker exists only when ReferenceOption is above 1. With a single
                    // marker, MapClickCallback always picks the first.
                    if (fCAD.ReferenceOption > 1)
                    {
                        gpsPos = new GPSPosition(
                            Maths.RadiansToDegrees(fCAD.Point2GPS.Latitude, true),
                            Maths.RadiansToDegrees(fCAD.Point2GPS.Longitude, true),
                            fCAD.Point2GPS.Height);
                        DrawPoint(fCAD.UseLaserPosition == false, fCAD.LocalizedStrings[2], gpsPos);
                    }

                }
            }
		}

        /// <summary>
        /// Like CalcGoogleMapPosition, but it keeps the height and reports failure through the
        /// return value, with GPSPos left at its default.
        /// </summary>
        public bool CalcOsmMapPosition(XYZPoint pos, out GPSPosition GPSPos)
        {
            double lat, lon, h;

            if (MainActivity.AppActivity.Document.DocumentRefresher.LocalToGeographic(pos.X, pos.Y, pos.Z,
                out lat, out lon, out h))
            {
                GPSPos = new GPSPosition(Maths.RadiansToDegrees(lat, true),
                    Maths.RadiansToDegrees(lon, true), h);
                return true;
            }
            else
            {
                GPSPos = default(GPSPosition);
                return false;
            }
        }


		void cMapView_LoadWMSCallBack(bool bOnLine)
		{
			// Hands the map the document's online or offline WMS server list, as a new list built
			// by ToList.
			List<TWMSMap_Server> wms = null;
			if (bOnLine) 
			{
				wms = fSettings.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			else
			{
				wms = fSettings.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}

			if (wms != null) 
			{
				mapView.LoadWMSLayer(wms, bOnLine, false);
				
			}
		}


		void cMapView_RegenCallBack(OsmMapViewer views)
		{
			// Redraws the survey on the map, then draws the result lines P1–P2 and P2–intersection
			// and a line from the intersection to each projected point. The line to the chosen
			// candidate uses colour index 1 and the other index 5; the intersection gets height 0.
			fSettings.Survey.RegenOsmMap(views);

            if (fCAD.PointsPage.firstPointInput.PointSelected != null)
            {
                if (fCAD.PointsPage.secondPointInput.PointSelected != null)
                {
                    DrawLine(fCAD.Point1Position, fCAD.Point2Position, 5, 0);
                    DrawLine(fCAD.Point2Position, new XYZPoint(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, false), 5, 0);
                    if (fCAD.UseLaserPosition)
                    {
                        DrawLine(new XYZPoint(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, false), fCAD.Point1Projected, 1, 0);
                        DrawLine(new XYZPoint(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, false), fCAD.Point2Projected, 5, 0);
                    }
                    else
                    {
                        DrawLine(new XYZPoint(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, false), fCAD.Point1Projected, 5, 0);
                        DrawLine(new XYZPoint(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, false), fCAD.Point2Projected, 1, 0);
                    }
                }
            }
		}


		void CommandOptMap_Click()
		{
			// Opens the map selection dialog for this map viewer, passing the host's
			// MapRequestCode.
			dlgSelectMap.SelectMap(fCAD, fCAD.MapRequestCode, mapView);
		}


	    void WhenGPSPositionChanged_Map(GPSPosition pos, bool bCoordsOK, XYZPoint xyz, double dAzimut)
	    {
	        // Handles a position on the map side: the fix goes to the map viewer, and the local
	        // coordinates and the coordinate flag are ignored.
	        mapView.UpdateGPSPosition(true, pos, dAzimut, false);
	    }

    void WhenForceHideCurrentPos_Map()
	    {
	        mapView.HideGPSPosition();
	    }
        bool cMapView_MapClickCallBack(Osmdroid.Util.GeoPoint ptos)
	    {
            // Every map tap is handed to MapClickCallback, and true is returned each time.
            MapClickCallback(ptos);
            return true;
	    }

        void MapClickCallback(Osmdroid.Util.GeoPoint pos)
        {
            // With two markers, the one nearer the tap wins. Marker 0 sets UseLaserPosition true
            // and marker 1 sets it false, and the winner opens its info window; a tie goes to
            // marker 1. With one marker the first candidate is always chosen, and with none
            // nothing changes.
            if (MarkerList.Count == 2)
            {
                double d = CalcDistance(MarkerList[0].Position, pos);
                double d2 = CalcDistance(MarkerList[1].Position, pos);
                if (d < d2)
                {
                    fCAD.UseLaserPosition = true;
                    MarkerList[0].ShowInfoWindow();
                }
                else
                {
                    fCAD.UseLaserPosition = false;
                    MarkerList[1].ShowInfoWindow();
                }
            }
            else if (MarkerList.Count == 1)
            {
                fCAD.UseLaserPosition = true;
                MarkerList[0].ShowInfoWindow();
            }
        }

        double CalcDistance(GeoPoint pos1, GeoPoint pos2)
	    {
	        // Used only to compare distances. The 360/40075000 factor is multiplied back by
	        // 40075000, so the result is 360·sqrt(dLat² + (dLon·cos(meanLat))²). A latitude
	        // difference of 0.001 with equal longitudes gives 0.36.
	        double dLon1 = (pos1.Longitude - pos2.Longitude) * 360.0 / 40075000;
            double dLat1 = (pos1.Latitude - pos2.Latitude) * 360 / 40075000;
            dLon1 *= Math.Cos((pos1.Latitude + pos2.Latitude) / 2);
            return Math.Sqrt(dLat1 * dLat1 + dLon1 * dLon1) * 40075000;
        }

        void cMapView_MarkerClickCallBack(Marker marker)
        {
            // A marker tap counts as a tap at that marker's position, so it selects that marker
            // unless both markers share one place.
            if (marker != null)
            {
                MapClickCallback(marker.Position);
            }
        }


		void CommandOptV_Click()
		{
			// Draws the result over the CAD survey drawing, only when both input points are
			// selected. Lines P1–P2 and P1–intersection use colour 5 and the line to the chosen
			// projected point uses colour 1. Square topo points follow: P1 and P2 in colour 5 with
			// the selected names, and the projected points in colour 1.
			if (fCAD.PointsPage.firstPointInput.PointSelected != null){
                if (fCAD.PointsPage.secondPointInput.PointSelected != null){
                    bool result = cCAD.DrawLine(fCAD.Point1Position.X, fCAD.Point1Position.Y, 0, 
                        fCAD.Point2Position.X, fCAD.Point2Position.Y, 0, 
                        (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                        0, 5, 1f, DrawingMode.cdmNormal);
                    result = cCAD.DrawLine(fCAD.Point1Position.X, fCAD.Point1Position.Y, 0, 
                        fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, 
                        (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                        0, 5, 1f, DrawingMode.cdmNormal);
                    if (fCAD.UseLaserPosition)
                    {
                        result = cCAD.DrawLine(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, 
                            fCAD.Point1Projected.X, fCAD.Point1Projected.Y, 0, 
                            (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                            0, 1, 1f, DrawingMode.cdmNormal);
                    }
                    else
                    {
                        result = cCAD.DrawLine(fCAD.IntersectionPoint.X, fCAD.IntersectionPoint.Y, 0, 
                            fCAD.Point2Projected.X, fCAD.Point2Projected.Y, 0, 
                            (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                            0, 1, 1f, DrawingMode.cdmNormal);
                    }

                    // lColor is passed by ref, so it is set again before each DrawTopoPoint call.
                    short lColor = 5;
                    bool bm = cCAD.DrawTopoPoint(
                        fCAD.Point1Position.X, fCAD.Point1Position.Y, (double)fCAD.Point1Position.Z, 
                        fCAD.LocalizedStrings[0], fCAD.PointsPage.firstPointInput.PointSelected.PointName, fCAD.Point1Position.Z,
                        (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                        0, 1, 
                        5, 
                        DrawingMode.cdmNormal, TopoPointType.cptSquare, false, ref lColor, null);
                    lColor = 5;
                    bm = cCAD.DrawTopoPoint(
                        fCAD.Point2Position.X, fCAD.Point2Position.Y, (double)fCAD.Point2Position.Z, 
                        fCAD.LocalizedStrings[1], fCAD.PointsPage.secondPointInput.PointSelected.PointName, fCAD.Point2Position.Z,
                        (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                        0, 1, 
                        5, 
                        DrawingMode.cdmNormal, TopoPointType.cptSquare, false, ref lColor, null);
                    lColor = 1;
                    // The boolean argument marks the chosen candidate. It marks Point1Projected
                    // when UseLaserPosition is true, and Point2Projected (drawn only for
                    // ReferenceOption above 1) when it is false.
                    bm = cCAD.DrawTopoPoint(
                        fCAD.Point1Projected.X, fCAD.Point1Projected.Y, (double)fCAD.Point1Projected.Z, 
                        fCAD.LocalizedStrings[2], "", fCAD.Point1Projected.Z,
                        (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                        0, 1, 
                        1, 
                        DrawingMode.cdmNormal, TopoPointType.cptSquare, fCAD.UseLaserPosition, ref lColor, null);

                    if (fCAD.ReferenceOption > 1)
                    {
                        lColor = 1;
                        bm = cCAD.DrawTopoPoint(
                            fCAD.Point2Projected.X, fCAD.Point2Projected.Y, (double)fCAD.Point2Projected.Z, 
                            fCAD.LocalizedStrings[3], "", fCAD.Point2Projected.Z,
                            (short)(Settings.LOBM_APP_DEF_LINETYPE|Settings.LOBM_LTYPEINDEX_BYLAYER),
                            0, 1, 
                            1, 
                            DrawingMode.cdmNormal, TopoPointType.cptSquare, fCAD.UseLaserPosition == false, ref lColor, null);
                    }
                }
            }
		}

		public void SetCADParameters()
		{
			// Copies each document CAD option into the CAD view; an option counts as set only when
			// all of its bits are present in CADOptions.
			cCAD.UseUniqueColor = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.UniqueColor) == XPAD.CAD.CADOptions.UniqueColor;
			if (cCAD.UseUniqueColor)
			{
				cCAD.UniqueColor = fCAD.Document.CadConfig.MonoColor;
			}
			cCAD.UseLinetypes = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.LineTypes) == XPAD.CAD.CADOptions.LineTypes;
			cCAD.DisplayPointName = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowPointName) == XPAD.CAD.CADOptions.ShowPointName;
			cCAD.DisplayPointCode = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowCode) == XPAD.CAD.CADOptions.ShowCode;
			cCAD.DisplayPointElev = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowHeight) == XPAD.CAD.CADOptions.ShowHeight;
			cCAD.DisplayPointSymbol = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowSymbol) == XPAD.CAD.CADOptions.ShowSymbol;
			cCAD.DisplayPointDescription = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowDescription) == XPAD.CAD.CADOptions.ShowDescription;

			// The alternate-symbol option scales line width by LINE_WIDTH_FACTOR; without it the
			// width is left unscaled.
			if ((fCAD.Document.CadConfig.CADOptions & Settings.UOPT_SHOW_SYMB_ALT) == Settings.UOPT_SHOW_SYMB_ALT)
			{
				cCAD.LineWidthFactor = Settings.LINE_WIDTH_FACTOR;
			}
			else
			{
				cCAD.LineWidthFactor = 1;
			}
			cCAD.HQDrawing = (fCAD.Document.CadConfig.CADOptions & XPAD.CAD.CADOptions.QualityMode) == XPAD.CAD.CADOptions.QualityMode;
			cCAD.ZoomAllRecalcExtView = true;
		}

		internal void SetCurrentView(RectangleD rect)
		{
			// Set before the view changes, so any regen from here on draws the survey and the
			// result.
			bCADLoaded = true;
			cCAD.SetCurrentView(rect, false, false);
			// The map is regenerated only while it is shown.
			if (mapView.Visibility == ViewStates.Visible)
			{
				mapView.Regen();
			}
			// The label appears when ReferenceOption is above 0; Invisible keeps its layout space.
			if (fCAD.ReferenceOption > 0)
			{
				vlblTransf.Visibility = ViewStates.Visible;
			}
			else
			{
				vlblTransf.Visibility = ViewStates.Invisible;
			}
		}

		void cCAD_RegenCallBack(object sender, EventArgs e)
		{
			if (bCADLoaded)
			{
				// The survey drawing goes first so that the lines and points from
				// CommandOptV_Click are drawn over it.
				fSettings.DrawSurveyDrawing(cCAD);
                CommandOptV_Click();
            }
		}

		void cCAD_OnCountPoints(bool bCurrentView, out int nPoints)
		{
			// Answers the CAD view's point-count request from the document, counting either the
			// points in the current view rectangle or all points.
			if (bCurrentView)
			{
				fSettings.CountTopoPointsInView(cCAD.GetCurrentView(), out nPoints);
			}
			else
			{
				fSettings.CountTopoPoints(out nPoints);
			}
		}


		void cCAD_CADMapClick(double dLeft, double dBottom)
		{
            double dT1 = 0, dT2 = 0, dX = 0, dRSq1 = 0, dRSq2 = 0;
            // With ReferenceOption 1 or less there is no second solution to pick, so taps on the
            // drawing do nothing.
            if (fCAD.ReferenceOption > 1)
            {
                // For the tap and for Point1Projected, the last output of XY2DistSq is taken
                // against line P1–P2 and compared by sign. Equal signs choose the first candidate
                // and different signs the second. Math.Sign(0) is 0, so a result of zero matches
                // only another zero. The regen then redraws with the new choice.
                bool bB1 = MIRITIA.Core.Maths.XY2DistSq(fCAD.Point1Position.X, fCAD.Point1Position.Y, fCAD.Point2Position.X, fCAD.Point2Position.Y, dLeft, dBottom, out dT1, out dT2, out dX, out dRSq1);
                bool b2 = MIRITIA.Core.Maths.XY2DistSq(fCAD.Point1Position.X, fCAD.Point1Position.Y, fCAD.Point2Position.X, fCAD.Point2Position.Y, fCAD.Point1Projected.X, fCAD.Point1Projected.Y, out dT1, out dT2, out dX, out dRSq2);
                fCAD.UseLaserPosition = Math.Sign(dRSq1) == Math.Sign(dRSq2);

                cCAD.Regen();
            }
		}

		internal void UpdateCurrentPosition(GPSPosition gpsPos, bool bCoordsOK, XYZPoint pos, double dAzimut)
		{
			// On the CAD side, shows the marker at local X/Y with the azimuth when the coordinates
			// are valid, and hides it otherwise.
			if (bCoordsOK)
			{
				cCAD.ShowCurrentPosition(pos.X, pos.Y, dAzimut, true, false);
			}
			else
			{
				cCAD.HideCurrentPosition(true);
			}
		}

		internal void HideCurrentPosition()
		{
			cCAD.HideCurrentPosition(true);
		}

		/// <summary>
		/// Signatures shared by the CAD and map handlers, so the two fields can be switched between
		/// them.
		/// </summary>
		internal delegate void PositionUpdateHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
		internal delegate void ClearPositionHandler();
    }
}
