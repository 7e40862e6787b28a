/*
 * Computes candidate positions by intersecting circles (Maths.IntersectCircles) around two or
 * three measured points, then shows them in a CAD view and an OSM map view that replace each other
 * on screen. CalculateSolution fills solutionPoint1, solutionPoint2 and nPointsCone from the
 * parent activity's measurement inputs. cad_OnRegenDrawing and the map handlers read those fields,
 * together with isFirstSolutionSelected, to draw circles, points and markers. The selection flag
 * changes on CAD taps, map or marker taps, and GPS updates, and the GPS callbacks go through two
 * delegates that are retargeted whenever the visible view changes. OnCreateView must run before
 * the other methods, because it creates cad, MapViewer and both delegates.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.GMaps;
using Osmdroid.Views.Overlay;
using Osmdroid.Util;
using Android.Support.V4.App;
using System.Linq;
using Surveying;

namespace XPAD.Survey {
    /// <summary>
    /// Result page of the parent HiddenPointsPoleCone activity; it reads the measured points, radii
    /// and draw flags from ParentActivity.measureFragment and keeps the computed solutions itself.
    /// </summary>
    public class HiddenPointsPoleCone_ResultFragment : Android.Support.V4.App.Fragment {
        /// <summary>
        /// Root view inflated in OnCreateView; all child controls are looked up from it.
        /// </summary>
        public Android.Views.View view;
        /// <summary>
        /// Set only by the activity constructor; with the parameterless constructor this and the
        /// fields filled from it stay null.
        /// </summary>
        internal HiddenPointsPoleCone ParentActivity;
        /// <summary>
        /// Document taken from the parent activity; gives the map settings, GPS direction offset,
        /// line formatting and topo points used below.
        /// </summary>
        CommandLineInvoker doc;
        /// <summary>
        /// Shared GPS receiver taken from MainActivity; UpdatePosition polls it.
        /// </summary>
        GPSReceiver gps;
        /// <summary>
        /// CAD control found in OnCreateView and disposed in OnDestroy; every drawing call in this
        /// class goes through it.
        /// </summary>
        XCAD cad;
        TextView txtResult;
        /// <summary>
        /// Map control that stands in for the CAD view after the zoom button is pressed;
        /// mapViewer_Click switches back.
        /// </summary>
        internal OsmMapViewer MapViewer;
        /// <summary>
        /// Map markers for the two solutions, created in mapViewer_OnLoadData; they can stay null
        /// when the coordinate conversion fails, so each use is null-checked.
        /// </summary>
        Marker pointMarker1;
        Marker pointMarker2;
        /// <summary>
        /// When true, UpdatePosition may change the selected solution to the one nearest the GPS
        /// position; CalculateSolution and cad_OnClick reset it from resource values.
        /// </summary>
        bool bSwitchable;
        /// <summary>
        /// Number of intersection points returned by IntersectCircles, or a resource value after
        /// the three-point solve; the drawing code compares it with resource thresholds to decide
        /// whether a second solution is shown.
        /// </summary>
        int nPointsCone;
        internal bool isFirstSolutionSelected; //Flag that indicates which of the two solutions is selected
        internal MIRITIA.Core.XYZPoint solutionPoint1;         //First calculated solution from common points
        internal MIRITIA.Core.XYZPoint solutionPoint2;         //Second calculated solution from common points
        /// <summary>
        /// Receives each GPS fix from UpdatePosition: OnGpsPosition while the CAD view shows,
        /// cad_ZoomToCurrentLocation while the map shows.
        /// </summary>
        internal HiddenPointsPoleCone.PositionReceivedHandler gpsPositionHandler;
        /// <summary>
        /// Called by UpdatePosition when no fix is available; it moves between OnGpsLost and
        /// cad_DontZoomToCurrentLocation together with gpsPositionHandler.
        /// </summary>
        internal HiddenPointsPoleCone.VoidAction gpsLostHandler;

        //Constructor
        public HiddenPointsPoleCone_ResultFragment() { }

        //Constructor
        public HiddenPointsPoleCone_ResultFragment(HiddenPointsPoleCone activity)
        {
            // Captures the activity, its document and the shared GPS receiver; views are not
            // touched here because they exist only after OnCreateView.
            this.ParentActivity = activity;
            this.doc = ParentActivity.Document;
            this.gps = MainActivity.AppActivity.Gps;
            // Both the auto-switch flag and the starting selection come from resource values, so
            // neither depends on any earlier calculation.
            this.bSwitchable = ResourceIds.GetInt(59500) != 0;
            this.pointMarker1 = null;
            this.pointMarker2 = null;
            this.isFirstSolutionSelected = ResourceIds.GetInt(59504) != 0;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Releases the two controls created in OnCreateView; the null checks cover a fragment that
        /// is destroyed before its view was ever built.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (cad != null) cad.Dispose();
            if (MapViewer != null) MapViewer.Dispose();
        }

        // Called to have the fragment instantiate its user interface view
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //CAD Control - http://developer.android.com/reference/android/app/Activity.html#SavingPersonalState
            view = inflater.Inflate(ResourceIds.GetInt(58492), container, ResourceIds.GetInt(58496) != 0);//Fragment activity  http://developer.android.com/guide/components/fragments.html
            // Lookups depend on the layout inflated on the line above; txtResult starts with a
            // localized text that CalculateSolution replaces.
            txtResult = view.FindViewById<TextView>(ResourceIds.GetInt(58500));
            txtResult.Text = ParentActivity.localizedStrings[ResourceIds.GetInt(58504)];
            // The CAD control gets its symbol path, event handlers and display settings from the
            // app and document settings before it is first drawn.
            cad = view.FindViewById<XCAD>(ResourceIds.GetInt(58508));
            cad.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            // These three handlers are attached only here, so redraw overlays, tap selection and
            // point counting work only after OnCreateView.
            cad.OnRegenDrawing += new EventHandler(cad_OnRegenDrawing);
            cad.OnClick += new MIRITIA.Cad.EventOnClick(cad_OnClick);
            cad.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(cad_OnCountTopoPoints);
            cad.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cad.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cad.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // The flags set on the next lines come from resource values; DisplayPointCode is set
            // twice and both values are then replaced by SetCADParameters below.
            cad.CloseButton = ResourceIds.GetInt(58512) != 0;
            cad.DisplayPointCode = ResourceIds.GetInt(58516) != 0;
            cad.DisplayPointCode = ResourceIds.GetInt(58520) != 0;
            // Adds an extra button to the CAD control whose click runs MyClick_Zoom, which shows
            // zoom buttons and switches to the map view.
            ImageView myImv = cad.AddExternalButton(ResourceIds.GetInt(58524), new EventHandler(MyClick_Zoom));
            myImv.Id = ResourceIds.GetInt(58528);
            // Runs after the assignments above, so the document's CAD options have the last word
            // for the display flags it sets.
            SetCADParameters();
            //MAP Control
            MapViewer = view.FindViewById<OsmMapViewer>(ResourceIds.GetInt(58532));
            // Map events: OnReturn goes back to the CAD view, OnLoadData and OnRegenDrawing place
            // the solution markers and circles, and the click events change the selection.
            MapViewer.OnReturn += new EventHandler(mapViewer_Click);
            MapViewer.OnLoadData += new EventOnLoadMapData(mapViewer_OnLoadData);
            MapViewer.OnLoadWMS += new EventOnLoadWMS(mapViewer_OnLoadWMS);
            MapViewer.OnRegenDrawing += new EventOnRegenMap(mapViewer_OnRegenDrawing);
            MapViewer.OnChangeMap += new EventOnChangeMapClick(mapViewer_OnChangeMap);
            MapViewer.OnMapClick += new EventOnMapClick(mapViewer_OnMapClick);
            MapViewer.MarkerClick += new EventOnMarkerClick(mapViewer_MarkerClick);
            MapViewer.LocatMeButton = ResourceIds.GetInt(58536) != 0;
            MapViewer.CloseButton = ResourceIds.GetInt(58540) != 0;
            // GPS output starts aimed at the CAD view; because the delegates are created only
            // here, calling UpdatePosition before OnCreateView would invoke a null delegate and
            // throw.
            gpsPositionHandler = new HiddenPointsPoleCone.PositionReceivedHandler(OnGpsPosition);
            gpsLostHandler = new HiddenPointsPoleCone.VoidAction(OnGpsLost);
            return view;
        }

        /// <summary>
        /// Polls the GPS once, forwards a fix to gpsPositionHandler or reports loss via
        /// gpsLostHandler, and may switch the selected solution to the one nearer the current
        /// position.
        /// </summary>
        internal void UpdatePosition()
        {
            // These starting values are replaced by the out parameters of GetPosition, which
            // always assigns them.
            bool bCurrentPositionExists = ResourceIds.GetInt(58544) != 0;
            XYZPoint currentPosition;
            MIRITIA.Core.GPSPosition localPosition = default(MIRITIA.Core.GPSPosition);
            currentPosition = new XYZPoint(ResourceIds.GetDouble(58548), ResourceIds.GetDouble(58556), ResourceIds.GetDouble(58564),
                                               ResourceIds.GetInt(58572) != 0);
            // A true return means a usable fix; false sends control to the lost-position handler
            // in the else branch.
            if (gps.GPSData.GetPosition(out localPosition, out bCurrentPositionExists, out currentPosition))
            {
                // Heading passed on is the receiver direction plus the document's direction
                // offset, for example 30 plus 2 gives 32.
                double dAzimutGPS = gps.GPSData.Direction + doc.GpsStore.DirectionOffset;

                gpsPositionHandler(localPosition, bCurrentPositionExists, currentPosition, dAzimutGPS);
                // Auto-switch compares plain 2D distances; for example 5 to solutionPoint1 and 12
                // to solutionPoint2 selects the first solution.
                if (bSwitchable)
                {
                    //Compare distance between current position and the two solutions
                    double dDistPos1 = Maths.Distance2D(solutionPoint1, currentPosition);
                    double dDistPos2 = Maths.Distance2D(solutionPoint2, currentPosition);
                    bool bSolutionIsPoint1a = (dDistPos1 < dDistPos2);
                    // Redraw only when the choice actually changes, so a steady fix does not
                    // regenerate the drawing on every update.
                    if (isFirstSolutionSelected != bSolutionIsPoint1a)
                    {
                        isFirstSolutionSelected = bSolutionIsPoint1a;
                        cad.Regen();
                    }
                }
            }
            else
            {
                //Locator is not working
                gpsLostHandler();
            }
        }

        /// <summary>
        /// Turns the document's CAD option bits into display settings: each test masks CADOptions
        /// with one resource value and compares the result with another, so with illustrative
        /// options 1010 and mask 0010 a required 0010 gives true.
        /// </summary>
        public void SetCADParameters()
        {
            cad.UseUniqueColor = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58576)) == ResourceIds.GetInt(58580));
            // The single colour is copied only in monochrome mode; otherwise the control keeps
            // whatever colour it already had.
            if (cad.UseUniqueColor)
            {
                cad.UniqueColor = ParentActivity.Document.CadConfig.MonoColor;
            }

            cad.UseLinetypes = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58584)) == ResourceIds.GetInt(58588));
            cad.DisplayPointName = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58592)) == ResourceIds.GetInt(58596));
            cad.DisplayPointCode = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58600)) == ResourceIds.GetInt(58604));
            cad.DisplayPointElev = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58608)) == ResourceIds.GetInt(58612));
            cad.DisplayPointSymbol = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58616)) == ResourceIds.GetInt(58620));
            cad.DisplayPointDescription = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58624)) == ResourceIds.GetInt(58628));
            // Line width factor is one of two resource values picked by a single option bit, not a
            // scaled number.
            if (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58632)) == ResourceIds.GetInt(58636))
            {
                cad.LineWidthFactor = ResourceIds.GetInt(58640);
            }
            else
            {
                cad.LineWidthFactor = ResourceIds.GetInt(58644);
            }
            cad.HQDrawing = (((int)ParentActivity.Document.CadConfig.CADOptions & ResourceIds.GetInt(58648)) == ResourceIds.GetInt(58652));
            // Fixed from a resource value and not from the document options, unlike the settings
            // above.
            cad.ZoomAllRecalcExtView = ResourceIds.GetInt(58656) != 0;
        }

        /// <summary>
        /// Redraw hook of the CAD control: it saves the current draw settings, then overlays
        /// measurement circles, measured points and the computed solutions on top of the
        /// regenerated drawing.
        /// </summary>
        void cad_OnRegenDrawing(object sender, EventArgs e)
        {
            ParentActivity.Document.SaveLastDrawSettings(cad);
            // Nothing is overlaid until both first measured points exist; Point3 is only read
            // under DrawPoint3, so that flag must imply Point3 is set.
            if (ParentActivity.measureFragment.Point1 != null && ParentActivity.measureFragment.Point2 != null)
            {
                //Point 1
                if (ParentActivity.measureFragment.DrawPoint1)
                {
                    //Draw circle
                    cad.DrawCircle(ParentActivity.measureFragment.Point1.PointPosition.X, ParentActivity.measureFragment.Point1.PointPosition.Y, ResourceIds.GetDouble(58660),
                        ParentActivity.measureFragment.Radius1, (short)ResourceIds.GetInt(58668), (short)ResourceIds.GetInt(58672),
                        (short)ResourceIds.GetInt(58676), (short)ResourceIds.GetInt(58680), ResourceIds.GetSingle(58684), (DrawingMode)ResourceIds.GetInt(58688));
                }
                //Point 2
                if (ParentActivity.measureFragment.DrawPoint2)
                {
                    //Draw circle
                    cad.DrawCircle(
                        ParentActivity.measureFragment.Point2.PointPosition.X, ParentActivity.measureFragment.Point2.PointPosition.Y, ResourceIds.GetDouble(58692),
                        ParentActivity.measureFragment.Radius2, (short)ResourceIds.GetInt(58700), (short)ResourceIds.GetInt(58704),
                        (short)ResourceIds.GetInt(58708), (short)ResourceIds.GetInt(58712), ResourceIds.GetSingle(58716), (DrawingMode)ResourceIds.GetInt(58720));
                }
                //Point 3
                if (ParentActivity.measureFragment.DrawPoint3)
                {
                    // Each circle is centred on a measured point with that point's measured
                    // radius, so the solutions lie where the circles cross.
                    cad.DrawCircle(
                        ParentActivity.measureFragment.Point3.PointPosition.X, ParentActivity.measureFragment.Point3.PointPosition.Y, ResourceIds.GetDouble(58724),
                        ParentActivity.measureFragment.Radius3, (short)ResourceIds.GetInt(58732), (short)ResourceIds.GetInt(58736),
                        (short)ResourceIds.GetInt(58740), (short)ResourceIds.GetInt(58744), ResourceIds.GetSingle(58748), (DrawingMode)ResourceIds.GetInt(58752));
                }

                //Final Draw
                string pointName1 = "";
                // With a third point, solutionPoint1's code and solutionPoint2's name share one
                // localized string; without one they use two different strings.
                string pointCode1 = "";
                // pointCode1 labels solutionPoint1 and pointName1 labels solutionPoint2 in the
                // calls further down.
                if (ParentActivity.measureFragment.DrawPoint3) {
                    pointName1 = ParentActivity.localizedStrings[ResourceIds.GetInt(58764)];
                    pointCode1 = pointName1;
                } else {
                    pointName1 = ParentActivity.localizedStrings[ResourceIds.GetInt(58768)];
                    pointCode1 = ParentActivity.localizedStrings[ResourceIds.GetInt(58772)];
                }
                // nNumIndex goes to DrawTopoPoint by ref and may be changed by it, so it is reset
                // from a resource value before every call.
                short nNumIndex = (short)ResourceIds.GetInt(58776);
                if (ParentActivity.measureFragment.DrawPoint1)
                {
                    cad.DrawTopoPoint(ParentActivity.measureFragment.Point1.PointPosition.X, ParentActivity.measureFragment.Point1.PointPosition.Y, ResourceIds.GetDouble(58780),
                        StringTable.GetString2(10989), "", new XDouble(ResourceIds.GetDouble(58788), ResourceIds.GetInt(58796) != 0),
                        (short)ResourceIds.GetInt(58800), (short)ResourceIds.GetInt(58804), (short)ResourceIds.GetInt(58808), (short)ResourceIds.GetInt(58812),
                        (DrawingMode)ResourceIds.GetInt(58816), (TopoPointType)ResourceIds.GetInt(58820), ResourceIds.GetInt(58824) != 0, ref nNumIndex, (string)null);
                }
                // Reset again so the second point does not inherit a value written back by the
                // first call.
                nNumIndex = (short)ResourceIds.GetInt(58828);
                if (ParentActivity.measureFragment.DrawPoint2)
                {
                    cad.DrawTopoPoint(ParentActivity.measureFragment.Point2.PointPosition.X, ParentActivity.measureFragment.Point2.PointPosition.Y, ResourceIds.GetDouble(58832),
                        StringTable.GetString2(10996), "", new XDouble(ResourceIds.GetDouble(58840), ResourceIds.GetInt(58848) != 0),
                        (short)ResourceIds.GetInt(58852), (short)ResourceIds.GetInt(58856), (short)ResourceIds.GetInt(58860), (short)ResourceIds.GetInt(58864),
                        (DrawingMode)ResourceIds.GetInt(58868), (TopoPointType)ResourceIds.GetInt(58872), ResourceIds.GetInt(58876) != 0, ref nNumIndex, (string)null);
                }
                // Same reset for the third measured point.
                nNumIndex = (short)ResourceIds.GetInt(58880);
                if (ParentActivity.measureFragment.DrawPoint3)
                {
                    cad.DrawTopoPoint(ParentActivity.measureFragment.Point3.PointPosition.X, ParentActivity.measureFragment.Point3.PointPosition.Y, ResourceIds.GetDouble(58884),
                        StringTable.GetString2(11003), "", new XDouble(ResourceIds.GetDouble(58892), ResourceIds.GetInt(58900) != 0),
                        (short)ResourceIds.GetInt(58904), (short)ResourceIds.GetInt(58908), (short)ResourceIds.GetInt(58912), (short)ResourceIds.GetInt(58916),
                        (DrawingMode)ResourceIds.GetInt(58920), (TopoPointType)ResourceIds.GetInt(58924), ResourceIds.GetInt(58928) != 0, ref nNumIndex, (string)null);
                }
                // Solutions are drawn only when nPointsCone reaches a resource threshold, so a
                // failed intersection leaves only circles and measured points on screen.
                if (nPointsCone >= ResourceIds.GetInt(58932))
                {
                    nNumIndex = (short)ResourceIds.GetInt(58936);
                    // Both branches draw solutionPoint1 with its own Z as elevation; they differ
                    // only in the style values read from resources, with the selection flag passed
                    // as the boolean argument.
                    if (isFirstSolutionSelected)
                    {
                        //Calculated center is point 1
                        cad.DrawTopoPoint(solutionPoint1.X, solutionPoint1.Y, solutionPoint1.Z.Value, pointCode1, "", solutionPoint1.Z,
                            (short)ResourceIds.GetInt(58940), (short)ResourceIds.GetInt(58944), (short)ResourceIds.GetInt(58948), (short)ResourceIds.GetInt(58952),
                            (DrawingMode)ResourceIds.GetInt(58956), (TopoPointType)ResourceIds.GetInt(58960), isFirstSolutionSelected, ref nNumIndex, (string)null);
                    }
                    else
                    {
                        //Calculated center is point 2
                        cad.DrawTopoPoint(solutionPoint1.X, solutionPoint1.Y, solutionPoint1.Z.Value, pointCode1, "", solutionPoint1.Z,
                            (short)ResourceIds.GetInt(58964), (short)ResourceIds.GetInt(58968), (short)ResourceIds.GetInt(58972), (short)ResourceIds.GetInt(58976),
                            (DrawingMode)ResourceIds.GetInt(58980), (TopoPointType)ResourceIds.GetInt(58984), isFirstSolutionSelected, ref nNumIndex, (string)null);
                    }
                    // The second solution appears only when nPointsCone equals a resource value;
                    // after a three-point solve CalculateSolution overwrites nPointsCone, which
                    // decides whether this still runs.
                    if (nPointsCone == ResourceIds.GetInt(58988))
                    {
                        nNumIndex = (short)ResourceIds.GetInt(58992);
                        // The boolean passed here comes from comparing the selection flag, as 0 or
                        // 1, with a resource value, so its meaning follows the selection.
                        if (!isFirstSolutionSelected)
                        {
                            cad.DrawTopoPoint(solutionPoint2.X, solutionPoint2.Y, solutionPoint2.Z.Value, pointName1, "", solutionPoint2.Z,
                                (short)ResourceIds.GetInt(58996), (short)ResourceIds.GetInt(59000), (short)ResourceIds.GetInt(59004), (short)ResourceIds.GetInt(59008),
                                (DrawingMode)ResourceIds.GetInt(59012), (TopoPointType)ResourceIds.GetInt(59016),
                                (isFirstSolutionSelected ? 1 : 0) == ResourceIds.GetInt(59020), ref nNumIndex, (string)null);
                        }
                        else
                        {
                            cad.DrawTopoPoint(solutionPoint2.X, solutionPoint2.Y, solutionPoint2.Z.Value, pointName1, "", solutionPoint2.Z,
                                (short)ResourceIds.GetInt(59024), (short)ResourceIds.GetInt(59028), (short)ResourceIds.GetInt(59032), (short)ResourceIds.GetInt(59036),
                                (DrawingMode)ResourceIds.GetInt(59040), (TopoPointType)ResourceIds.GetInt(59044),
                                (isFirstSolutionSelected ? 1 : 0) == ResourceIds.GetInt(59048), ref nNumIndex, (string)null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Answers the control's count request through the out parameter: a true bTempID counts
        /// only points inside the current view, otherwise every topo point of the document.
        /// </summary>
        void cad_OnCountTopoPoints(Boolean bTempID, out int nCount)
        {
            if (bTempID)
            {
                ParentActivity.Document.CountTopoPointsInView(cad.GetCurrentView(), out nCount);
            }
            else
            {
                ParentActivity.Document.CountTopoPoints(out nCount);
            }
        }

        //Gestiona los clicks sobre le CAD
        void cad_OnClick(double X, double Y)
        {
            // Tap handler: it reacts only near a solution, then picks a solution by comparing the
            // sign of values computed by XY2DistSq for the tap and for solutionPoint1.
            double V1P11PX = 0, V1P11PY = 0, V1P11PZ = 0, V1P12PZ = 0, V2P21PZ = 0;
            //Calculate distances
            double dDistPC1 = Maths.Distance2D(solutionPoint1.X, solutionPoint1.Y, X, Y);
            double dDistPC2 = Maths.Distance2D(solutionPoint2.X, solutionPoint2.Y, X, Y);
            // Both distances are checked against resource tolerances in drawing units; a tap
            // farther than both leaves the selection and bSwitchable unchanged.
            if (Math.Abs(dDistPC1) <= ResourceIds.GetDouble(59052) ||
                Math.Abs(dDistPC2) <= ResourceIds.GetDouble(59060))
            {
                // A manual pick near a solution sets the GPS auto-switch flag from a resource
                // value, which controls whether later fixes can override this choice.
                bSwitchable = ResourceIds.GetInt(59068) != 0;
                //Compare distances
                Maths.XY2DistSq(ParentActivity.measureFragment.Point1.PointPosition.X, ParentActivity.measureFragment.Point1.PointPosition.Y, ParentActivity.measureFragment.Point2.PointPosition.X, ParentActivity.measureFragment.Point2.PointPosition.Y,
                                        X, Y, out V1P11PX, out V1P11PY, out V1P11PZ, out V1P12PZ);
                // Both calls use the same Point1 to Point2 pair; only the last out value of each
                // call (V1P12PZ for the tap, V2P21PZ for solutionPoint1) is compared, and the
                // returned bool is not used.
                bool bSolution = Maths.XY2DistSq(ParentActivity.measureFragment.Point1.PointPosition.X, ParentActivity.measureFragment.Point1.PointPosition.Y, ParentActivity.measureFragment.Point2.PointPosition.X, ParentActivity.measureFragment.Point2.PointPosition.Y,
                                        solutionPoint1.X, solutionPoint1.Y, out V1P11PX, out V1P11PY, out V1P11PZ, out V2P21PZ);
                // Matching signs select the first solution, for example -3.2 and -1.1; +0.5
                // against -1.1 selects the second. Math.Sign gives 0 for zero, so a zero on one
                // side and a nonzero value on the other counts as different.
                isFirstSolutionSelected = (Math.Sign(V1P12PZ) == Math.Sign(V2P21PZ));
                // Regenerates so cad_OnRegenDrawing draws the new selection.
                cad.Regen();
            }
        }

        /// <summary>
        /// Zooms to the box covering the circles around Point1 and Point2 only; Point3 and its
        /// radius are not included.
        /// </summary>
        internal void ZoomToPoints()
        {
            // Example: Point1 (100,200) radius 10 and Point2 (130,190) radius 5 give X from 90 to
            // 135.
            double dx1 = Math.Min((ParentActivity.measureFragment.Point1.PointPosition.X - ParentActivity.measureFragment.Radius1), (ParentActivity.measureFragment.Point2.PointPosition.X - ParentActivity.measureFragment.Radius2));
            double dx2 = Math.Max((ParentActivity.measureFragment.Point1.PointPosition.X + ParentActivity.measureFragment.Radius1), (ParentActivity.measureFragment.Point2.PointPosition.X + ParentActivity.measureFragment.Radius2));

            // Same example gives Y from min(190,185)=185 to max(210,195)=210.
            double dy1 = Math.Min((ParentActivity.measureFragment.Point1.PointPosition.Y - ParentActivity.measureFragment.Radius1), (ParentActivity.measureFragment.Point2.PointPosition.Y - ParentActivity.measureFragment.Radius2));
            double dy2 = Math.Max((ParentActivity.measureFragment.Point1.PointPosition.Y + ParentActivity.measureFragment.Radius1), (ParentActivity.measureFragment.Point2.PointPosition.Y + ParentActivity.measureFragment.Radius2));

            RectangleD viewExt2 = new RectangleD();
            viewExt2.X1 = dx1;
            viewExt2.X2 = dx2;
            viewExt2.Y1 = dy1;
            viewExt2.Y2 = dy2;
            // Both flags for the view change are read from resource values.
            cad.SetCurrentView(viewExt2, ResourceIds.GetInt(59072) != 0, ResourceIds.GetInt(59076) != 0);
        }

        /// <summary>
        /// CAD target of gpsPositionHandler: draws the position symbol with the heading when a
        /// current position exists and hides it otherwise.
        /// </summary>
        internal void OnGpsPosition(MIRITIA.Core.GPSPosition gpsLocal, bool bCurrentPositionExists, MIRITIA.Core.XYZPoint currentPosition, double dAzimutGPS)
        {
            if (bCurrentPositionExists)
            {
                cad.ShowCurrentPosition(currentPosition.X, currentPosition.Y, dAzimutGPS,
                    ResourceIds.GetInt(59080) != 0,
                    ResourceIds.GetInt(59084) != 0);
            }
            else
            {
                cad.HideCurrentPosition(ResourceIds.GetInt(59088) != 0);
            }
        }

        /// <summary>
        /// CAD target of gpsLostHandler; hides the position symbol until the next fix.
        /// </summary>
        internal void OnGpsLost()
        {
            cad.HideCurrentPosition(ResourceIds.GetInt(59092) != 0);
        }

        /// <summary>
        /// Shows the CAD zoom buttons, then switches to the map view.
        /// </summary>
        void MyClick_Zoom(Object sender, EventArgs e) {
            cad.ShowZoomButtons();
            ZoomButtonFuncions();
        }

        /// <summary>
        /// Switches to the map view: the current lost handler runs first so the CAD position symbol
        /// is hidden, then the map is initialized, visibilities are swapped and GPS output is
        /// retargeted to the map.
        /// </summary>
        void ZoomButtonFuncions() {
            gpsLostHandler();
            try
            {
                // If initialization or any later step throws, the catch below restores the CAD
                // view and the CAD GPS handlers through mapViewer_Click.
                MapViewer.InitializeMap((BaseActivity)ParentActivity, ResourceIds.GetInt(59096) != 0);
                cad.Visibility = (ViewStates)ResourceIds.GetInt(59100);
                MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(59104);
                // Delegates change only after the map is ready, so GPS output still goes to the
                // CAD view if the map fails.
                gpsPositionHandler = new HiddenPointsPoleCone.PositionReceivedHandler(cad_ZoomToCurrentLocation);
                gpsLostHandler = new HiddenPointsPoleCone.VoidAction(cad_DontZoomToCurrentLocation);
            }
            catch
            {
                // Passes nulls because mapViewer_Click ignores its arguments.
                mapViewer_Click(null, null);
            }
        }

        /// <summary>
        /// Return from the map: restores CAD visibility and CAD GPS handlers, then regenerates so
        /// any selection made on the map is drawn.
        /// </summary>
        void mapViewer_Click(object sender, EventArgs e) {
            MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(59108);
            cad.Visibility = (ViewStates)ResourceIds.GetInt(59112);
            gpsPositionHandler = new HiddenPointsPoleCone.PositionReceivedHandler(OnGpsPosition);
            gpsLostHandler = new HiddenPointsPoleCone.VoidAction(OnGpsLost);
            // SelectPole does not redraw, so this regen is where a map selection first shows in
            // the CAD view.
            cad.Regen();
        }

        /// <summary>
        /// Map target of gpsPositionHandler: sends the geographic fix and heading to the map;
        /// currentPosition is not used here.
        /// </summary>
        void cad_ZoomToCurrentLocation(MIRITIA.Core.GPSPosition gpsLocal, bool bCurrentPositionExists, MIRITIA.Core.XYZPoint currentPosition, double dAzimutGPS) {
            MapViewer.UpdateGPSPosition(ResourceIds.GetInt(59116) != 0,
                gpsLocal, dAzimutGPS, ResourceIds.GetInt(59120) != 0);
        }

        /// <summary>
        /// Map target of gpsLostHandler.
        /// </summary>
        void cad_DontZoomToCurrentLocation() {
            MapViewer.HideGPSPosition();
        }

        /// <summary>
        /// Places a topo point marker at a geographic position; the info window opens only when
        /// bCenter is true, and a null marker is returned unchanged to the caller.
        /// </summary>
        Marker MyAddPoint(bool bCenter, string sName, MIRITIA.Core.GPSPosition GPSPos) {
            Marker m = MapViewer.DrawPoint(sName, GPSPos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
            if (m != null) {
                if (bCenter) m.ShowInfoWindow();
            }
            return m;
        }

        /// <summary>
        /// Converts project coordinates with CalcOsmMapPosition first; a failed conversion returns
        /// null without drawing, so callers must null-check the marker.
        /// </summary>
        Marker MyAddPoint(bool bCenter, string sName, MIRITIA.Core.XYZPoint P) {
            MIRITIA.Core.GPSPosition GPSPos;
            if (CalcOsmMapPosition(P, out GPSPos)) {
                return MyAddPoint(bCenter, sName, GPSPos);
            }
            return null;
        }

        /// <summary>
        /// Draws a filled circle on the map around a project point; the outline colour is converted
        /// with the given transparency and the fill colour without it. A failed conversion draws
        /// nothing.
        /// </summary>
        void MyAddCircle(XYZPoint Pos, double dradius, short nColor, short nFillColor, short nUnitsIndex, byte bTransparency) {
            MIRITIA.Core.GPSPosition GPSPos;
            if (CalcOsmMapPosition(Pos, out GPSPos)) {
                bool bisradiusvalid = MapViewer.DrawFillCircle(GPSPos, dradius, MIRITIA.Cad.XCAD.CADColor2ARGB((int)nFillColor), MIRITIA.Cad.XCAD.CADColor2ARGB((int)nColor, bTransparency), (short)ResourceIds.GetInt(59124), nUnitsIndex, ResourceIds.GetSingle(59128));
            }
        }

        /// <summary>
        /// Map load hook: for a CAD-based load it picks the online or offline base map from
        /// document settings, then adds topo points, the solution markers, and centres on the first
        /// marker.
        /// </summary>
        void mapViewer_OnLoadData(OsmMapViewer sender, bool IsCad) {
            if (IsCad) { //If cad calculate transformation
                if (doc.MapSettings.OnlineMode) {
                    MapViewer.CurrentMapOnline = doc.MapSettings.MapOnline;
                } else {
                    MapViewer.SetOfflineMap(doc.MapSettings.MapOnffline);
                }
            }
            //load topo points
            doc.Survey.TopoPoints.RegenOsmMap(doc, sender);
            //draw center1
            if (isFirstSolutionSelected)
            {
                // With the first solution selected, the second marker is added only above a
                // resource threshold on nPointsCone.
                pointMarker1 = MyAddPoint(ResourceIds.GetInt(59132) != 0, ParentActivity.localizedStrings[ResourceIds.GetInt(59136)], solutionPoint1);
                if (nPointsCone > ResourceIds.GetInt(59140))
                {
                    pointMarker2 = MyAddPoint(ResourceIds.GetInt(59144) != 0, ParentActivity.localizedStrings[ResourceIds.GetInt(59148)], solutionPoint2);
                }
            }
            else
            {
                // With the second solution selected, both markers are added without checking
                // nPointsCone.
                pointMarker1 = MyAddPoint(ResourceIds.GetInt(59152) != 0, ParentActivity.localizedStrings[ResourceIds.GetInt(59156)], solutionPoint1);
                pointMarker2 = MyAddPoint(ResourceIds.GetInt(59160) != 0, ParentActivity.localizedStrings[ResourceIds.GetInt(59164)], solutionPoint2);
            }
            // The zoom and pan run only when the first marker exists, that is when its coordinate
            // conversion succeeded.
            if (pointMarker1 != null)
            {
                MapViewer.MapFragment.Map.Controller.SetZoom(ResourceIds.GetInt(59168));
                MapViewer.MapFragment.Map.Controller.AnimateTo(pointMarker1.Position);
            }
        }

        /// <summary>
        /// Loads WMS layers from the document's online or offline server list, chosen by the online
        /// flag.
        /// </summary>
        void mapViewer_OnLoadWMS(bool online) {
            System.Collections.Generic.List<MIRITIA.GMaps.WMS.TWMSMap_Server> wmslist = null;
            if (online) {
                wmslist = doc.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            } else {
                wmslist = doc.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            if (wmslist != null) {
                MapViewer.LoadWMSLayer(wmslist, online, ResourceIds.GetInt(59172) != 0);//Add Views to the map
            }
        }

        /// <summary>
        /// Map redraw hook: external documents first, then a circle around solutionPoint1 with
        /// Radius1 and, above a resource threshold on nPointsCone, around solutionPoint2 with
        /// Radius2.
        /// </summary>
        void mapViewer_OnRegenDrawing(MIRITIA.GMaps.OsmMapViewer sender) {
            doc.ExternalDocuments.RegenOsmMap(sender);
            MyAddCircle(solutionPoint1, ParentActivity.measureFragment.Radius1, (short)ResourceIds.GetInt(59176), (short)ResourceIds.GetInt(59180), (short)ResourceIds.GetInt(59184), (byte)ResourceIds.GetInt(59188));
            if (nPointsCone > ResourceIds.GetInt(59192))
            {
                MyAddCircle(solutionPoint2, ParentActivity.measureFragment.Radius2, (short)ResourceIds.GetInt(59196), (short)ResourceIds.GetInt(59200), (short)ResourceIds.GetInt(59204), (byte)ResourceIds.GetInt(59208));
            }
        }

        /// <summary>
        /// Opens the map selection dialog with the parent activity, its mapRequestCode and this map
        /// viewer.
        /// </summary>
        void mapViewer_OnChangeMap() {
            XPAD.MAP.dlgSelectMap.SelectMap(ParentActivity, ParentActivity.mapRequestCode, MapViewer);
        }

        /// <summary>
        /// A tap on the map selects the nearest solution; the handler's result is a resource value
        /// returned to the map viewer.
        /// </summary>
        bool mapViewer_OnMapClick(GeoPoint point) {
            SelectPole(point);
            return ResourceIds.GetInt(59212) != 0;
        }

        /// <summary>
        /// Marker taps use the marker position, so tapping a solution marker selects that solution.
        /// </summary>
        void mapViewer_MarkerClick(Marker marker) {
            if (marker != null) {
                SelectPole(marker.Position);
            }
        }

        /// <summary>
        /// Converts project X, Y, Z to latitude and longitude in degrees plus a height via
        /// DocumentRefresher.Inverse; on failure GPSPos is default, and callers use the returned
        /// bool as the success flag.
        /// </summary>
        public bool CalcOsmMapPosition(MIRITIA.Core.XYZPoint pos, out MIRITIA.Core.GPSPosition GPSPos) {
            double Lat, Lon, Hag;
            if (MainActivity.AppActivity.Document.DocumentRefresher.Inverse(pos.X, pos.Y, pos.Z, out Lat, out Lon, out Hag)) {
                // Inverse returns angles that RadiansToDegrees converts before they go into the
                // GPS position.
                GPSPos = new MIRITIA.Core.GPSPosition(MIRITIA.Core.Maths.RadiansToDegrees(Lat, ResourceIds.GetInt(59216) != 0),
                                                  MIRITIA.Core.Maths.RadiansToDegrees(Lon, ResourceIds.GetInt(59220) != 0), Hag);
                return ResourceIds.GetInt(59224) != 0;
            }
            GPSPos = default(MIRITIA.Core.GPSPosition);
            return ResourceIds.GetInt(59228) != 0;
        }

        /// <summary>
        /// Map selection: when nPointsCone is above a resource threshold, the solution nearer the
        /// tapped point wins and its marker info window opens; otherwise only the first marker's
        /// window opens.
        /// </summary>
        void SelectPole(GeoPoint point) {
            if (nPointsCone > ResourceIds.GetInt(59232)) {
                //Select the solution nearest to the touched point
                MIRITIA.Core.GPSPosition GPSPos1;
                // Both solutions are turned into geographic points so they can be compared with
                // the tapped GeoPoint.
                bool bOK = CalcOsmMapPosition(solutionPoint1, out GPSPos1);
                MIRITIA.Core.GPSPosition GPSPos2;
                CalcOsmMapPosition(solutionPoint2, out GPSPos2);
                GeoPoint pc1 = new GeoPoint(GPSPos1.Latitude, GPSPos1.Longitude);
                GeoPoint pc2 = new GeoPoint(GPSPos2.Latitude, GPSPos2.Longitude);
                double d1 = distFrom(pc1, point);
                double d2 = distFrom(pc2, point);
                // A tie goes to the second solution, because only a strictly smaller d1 selects
                // the first.
                if (d1 < d2) {
                    isFirstSolutionSelected = ResourceIds.GetInt(59236) != 0;
                    if (pointMarker1 != null) {
                        pointMarker1.ShowInfoWindow();
                    }
                } else {
                    isFirstSolutionSelected = ResourceIds.GetInt(59240) != 0;
                    if (pointMarker2 != null) {
                        pointMarker2.ShowInfoWindow();
                    }
                }
            } else {
                if (pointMarker1 != null) {
                    pointMarker1.ShowInfoWindow();
                }
            }
        }

        /// <summary>
        /// Approximate ground distance between two geographic points: degree differences are scaled
        /// by resource factors, the longitude part is shrunk by a cosine of the summed latitudes,
        /// and the Euclidean length is scaled once more. SelectPole only compares two results, so
        /// their order is what matters there.
        /// </summary>
        double distFrom(GeoPoint p1, GeoPoint p2) {
            double latDistance = (p1.Latitude - p2.Latitude) * ResourceIds.GetDouble(59244) / ResourceIds.GetDouble(59252);
            double lonDistance = (p1.Longitude - p2.Longitude) * ResourceIds.GetDouble(59260) / ResourceIds.GetDouble(59268);
            // The cosine term makes equal longitude differences count less as the latitude of the
            // two points grows.
            lonDistance *= Math.Cos((p1.Latitude + p2.Latitude) / ResourceIds.GetDouble(59276));
            return Math.Sqrt(lonDistance * lonDistance + latDistance * latDistance) * ResourceIds.GetDouble(59284);
        }
        //Calcula la solucion entre 2 puntos con su distancia, mira si existe 3º punto y extrae el punto comun para 3 puntos
        public bool CalculateSolution(MIRITIA.Core.XYZPoint Point1, double dRadius1, double dDZ1, MIRITIA.Core.XYZPoint Point2, double dRadius2, double dDZ2, bool bPoint3, MIRITIA.Core.XYZPoint Point3, double dRadius3, double dDZ3) {
            // Solve entry point: it resets the result text and flags, intersects the first two
            // circles, optionally refines with the third point, and returns baok as the success
            // flag.
            txtResult.Text = ParentActivity.localizedStrings[ResourceIds.GetInt(59292)];//Results:
            bSwitchable = ResourceIds.GetInt(59296) != 0;
            // baok starts from a resource value and is only replaced on the paths below, so
            // coincident centres return this starting value.
            bool baok = ResourceIds.GetInt(59300) != 0;
            // When the two centres are within a resource tolerance of each other nothing is
            // computed, and the solution fields and nPointsCone keep their previous values.
            double dDist = Maths.Distance2D(Point1, Point2);
            if (dDist > ResourceIds.GetDouble(59304))
            {//Only calculate if centers are not the same
                //Calculate height with Center OBJECT as incidence and NOT the MERID point. BETTER: cone distances to ground
                double dzAdjust = (Point1.Z.Value + Point2.Z.Value) / ResourceIds.GetDouble(59312);
                double dDiffz = (dDZ1 + dDZ2) / ResourceIds.GetDouble(59320);
                dzAdjust -= dDiffz;
                // IntersectCircles returns the number of crossing points and writes both
                // candidates through out parameters.
                nPointsCone = Maths.IntersectCircles(Point1, dRadius1, Point2, dRadius2, out solutionPoint1, out solutionPoint2);
                // Heights are assigned only when the count reaches a resource threshold;
                // solutionPoint2 gets one only when the count equals a second resource value.
                if (nPointsCone >= ResourceIds.GetInt(59328))
                {
                    solutionPoint1.Z.Value = dzAdjust;
                    solutionPoint1.Z.IsValue = ResourceIds.GetInt(59332) != 0;
                    if (nPointsCone == ResourceIds.GetInt(59336))
                    {
                        solutionPoint2.Z.Value = dzAdjust;
                        solutionPoint2.Z.IsValue = ResourceIds.GetInt(59340) != 0;
                    }
                    baok = ResourceIds.GetInt(59344) != 0;
                }
                // The third point is used only when the first two circles crossed.
                if (nPointsCone >= ResourceIds.GetInt(59348))
                {
                    if (bPoint3)
                    {
                        //Calculate Second center
                        //Common point for both versions
                        XYZPoint PC23P1, PC23P2;
                        // Intersects circle 2 with circle 3 and circle 1 with circle 3; if either
                        // fails, baok is set from a resource value and the two-circle result
                        // stays.
                        int nPointsC23 = Maths.IntersectCircles(Point2, dRadius2, Point3, dRadius3, out PC23P1, out PC23P2);
                        if (nPointsC23 >= ResourceIds.GetInt(59352))
                        {
                            XYZPoint PC13P1, PC13P2;
                            int nPointsC13 = Maths.IntersectCircles(Point1, dRadius1, Point3, dRadius3, out PC13P1, out PC13P2);
                            if (nPointsC13 >= ResourceIds.GetInt(59356))
                            {
                                // From the 1 to 2 pair, keeps the candidate whose distance to
                                // Point3 is closest to Radius3. Example: distances 52 and 80 with
                                // radius 50 give 2 and 30, so solutionPoint1 is kept.
                                double dDist13Mast = Math.Abs(Maths.Distance2D(solutionPoint1, Point3) - dRadius3);
                                double dDist13Obj = Math.Abs(Maths.Distance2D(solutionPoint2, Point3) - dRadius3);
                                XYZPoint nearPoint13;
                                // On equal misfits Math.Min equals the first value, so the first
                                // candidate wins the tie; the two checks below follow the same
                                // rule.
                                if (Math.Min(dDist13Mast, dDist13Obj) == dDist13Mast)
                                {
                                    nearPoint13 = solutionPoint1;
                                }
                                else
                                {
                                    nearPoint13 = solutionPoint2;
                                }

                                // Same rule for the 2 to 3 pair tested against circle 1; the two
                                // distance variables are reused under their earlier names.
                                dDist13Mast = Math.Abs(Maths.Distance2D(PC23P1, Point1) - dRadius1);
                                dDist13Obj = Math.Abs(Maths.Distance2D(PC23P2, Point1) - dRadius1);
                                XYZPoint nearPoint13v;
                                if (Math.Min(dDist13Mast, dDist13Obj) == dDist13Mast)
                                {
                                    nearPoint13v = PC23P1;
                                }
                                else
                                {
                                    nearPoint13v = PC23P2;
                                }
                                //Calculate Z
                                dzAdjust = (Point2.Z.Value + Point3.Z.Value) / ResourceIds.GetDouble(59360);
                                // Height of the 2 to 3 candidate uses Point2 and Point3 heights
                                // and their offsets, in the same form as for the first pair.
                                dDiffz = (dDZ2 + dDZ3) / ResourceIds.GetDouble(59368);
                                dzAdjust -= dDiffz;
                                nearPoint13v.Z.Value = dzAdjust;
                                nearPoint13v.Z.IsValue = ResourceIds.GetInt(59376) != 0;

                                // Same rule for the 1 to 3 pair tested against circle 2.
                                dDist13Mast = Math.Abs(Maths.Distance2D(PC13P1, Point2) - dRadius2);
                                dDist13Obj = Math.Abs(Maths.Distance2D(PC13P2, Point2) - dRadius2);
                                XYZPoint nearPoint12;
                                if (Math.Min(dDist13Mast, dDist13Obj) == dDist13Mast)
                                {
                                    nearPoint12 = PC13P1;
                                }
                                else
                                {
                                    nearPoint12 = PC13P2;
                                }
                                //Calculate Z
                                dzAdjust = (Point1.Z.Value + Point3.Z.Value) / ResourceIds.GetDouble(59380);
                                // Height of the 1 to 3 candidate uses Point1 and Point3 heights
                                // and their offsets.
                                dDiffz = (dDZ1 + dDZ3) / ResourceIds.GetDouble(59388);
                                dzAdjust -= dDiffz;
                                nearPoint12.Z.Value = dzAdjust;
                                nearPoint12.Z.IsValue = ResourceIds.GetInt(59396) != 0;
                                //Calculate baricenter with the 3 points
                                solutionPoint1.Reset();
                                // X, Y and Z of the result are each the sum of the three chosen
                                // candidates divided by a resource value.
                                solutionPoint1.X = (nearPoint13.X + nearPoint13v.X + nearPoint12.X) / ResourceIds.GetDouble(59400);
                                solutionPoint1.Y = (nearPoint13.Y + nearPoint13v.Y + nearPoint12.Y) / ResourceIds.GetDouble(59408);
                                solutionPoint1.Z.Value = (nearPoint13.Z.Value + nearPoint13v.Z.Value + nearPoint12.Z.Value) / ResourceIds.GetDouble(59416);
                                solutionPoint1.Z.IsValue = ResourceIds.GetInt(59424) != 0;
                                // Spread of the three candidates around the result, in 2D and in
                                // 3D, each sum divided by a resource value; both are shown in
                                // txtResult with the document's distance formatting.
                                double dist13 = (Maths.Distance2D(nearPoint13, solutionPoint1) +
                                                Maths.Distance2D(nearPoint13v, solutionPoint1) +
                                                Maths.Distance2D(nearPoint12, solutionPoint1)) / ResourceIds.GetDouble(59428);
                                double dist133 = (Maths.Distance3D(nearPoint13, solutionPoint1) +
                                                 Maths.Distance3D(nearPoint13v, solutionPoint1) +
                                                 Maths.Distance3D(nearPoint12, solutionPoint1)) / ResourceIds.GetDouble(59436);
                                txtResult.Text = ParentActivity.localizedStrings[ResourceIds.GetInt(59452)] + Common.CR +
                                                 StringTable.GetString2(11010) + doc.LineStore.FormatName(dist13) +
                                                 StringTable.GetString2(11017) + doc.LineStore.FormatName(dist133);

                                //Reset values so they cannot switch
                                nPointsCone = ResourceIds.GetInt(59476);
                                // These resource values replace the two-circle state;
                                // cad_OnRegenDrawing, UpdatePosition and the map code read them,
                                // so they decide what is drawn and whether GPS can switch the
                                // choice.
                                isFirstSolutionSelected = ResourceIds.GetInt(59480) != 0;
                                bSwitchable = ResourceIds.GetInt(59484) != 0;
                                baok = ResourceIds.GetInt(59488) != 0;
                            }
                            else
                            {//There is no cross point
                                // Circles 1 and 3 do not cross, so baok is set from a resource
                                // value and solutionPoint1 keeps the two-circle result.
                                baok = ResourceIds.GetInt(59492) != 0;
                            }
                        }
                        else
                        {//There is no cross point
                            // Circles 2 and 3 do not cross; handled the same way as the case
                            // above.
                            baok = ResourceIds.GetInt(59496) != 0;
                        }
                    }
                }
            }
            // Result flag for the caller; the computed points stay in the solution fields for
            // drawing.
            return baok;
        }
    }
}
