/*
 * Bridges a surveying document and a Bluetooth-connected Glass headset: it relays connection and
 * command events from a BluetoothServer outward, and pushes document state to the headset as plain
 * strings. Most outgoing messages are objects serialized with Json.NET, sent only while the server
 * reports a connection, and fixed command constants mark screens to open. GPS status, survey and
 * stake-out screens are first opened with their command, then fed repeated update objects. A full
 * drawing refresh is framed by begin and end commands, between which the extents, points, CAD
 * entities, survey annotations and selected surface triangles are streamed one message each.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Android.Content;
using Android.OS;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Communication;
using static MIRITIA.Communication.BluetoothServer;
using MIRITIA.Instruments.GPS;
using Newtonsoft.Json;
using PubNubMessaging.Core;
using Surveying;
using XPAD.Survey;
using XPAD.Surfaces;

namespace XPAD.Glass
{
    /// <summary>
    /// Owns one BluetoothServer for its whole life and turns the server's callbacks into its own
    /// events, so listeners subscribe here rather than to the server.
    /// </summary>
    public class GoogleGlassManager
    {
        /// <summary>The drawing's entity types, as each kind of entity gives its own (EntityType),
        /// which the drawing stream tells apart.</summary>
        private static class ENTITYTYPE
        {
            /// <summary>
            /// Each value is read once, at type initialization, by building a throwaway entity and
            /// asking for its type, so the numbers always match what real entities report.
            /// </summary>
            public static readonly int ENTITYTYPE_LINE = new CadLine().EntityType();
            public static readonly int ENTITYTYPE_POLYLINE = new PolylineEntity().EntityType();
            public static readonly int ENTITYTYPE_CIRCLE = new CircleEntity().EntityType();
            public static readonly int ENTITYTYPE_TEXT = new TextEntity().EntityType();
            /// <summary>
            /// Surface triangles compare against a constant instead of a constructed instance;
            /// Drawing_Entity casts a match to TSurfaceTriangle.
            /// </summary>
            public static readonly int ENTITYTYPE_3DFACE = ENT.SURF_TRIANGLE;
        }

        /// <summary>
        /// Source of the document name, unit, precision and coordinate settings, and of the points,
        /// entities and surfaces streamed to the headset.
        /// </summary>
        private CommandLineInvoker _Doc = null;
        private BluetoothServer _server = null;
        public event EventHandler_OnConnected OnConnected = null;
        public event EventHandler_OnDisconnected OnDisconnected = null;
        public event EventHandler_OnReceiveCommand OnReceiveCommand = null;

        public GoogleGlassManager(Context context, CommandLineInvoker doc)
        {
            _Doc = doc;
            OnConnected = null;
            OnDisconnected = null;
            OnReceiveCommand = null;
            // The server is created before its handlers are attached, and _server is assigned only
            // here.
            _server = new BluetoothServer(context);
            _server.OnConnected += _server_OnConnected;
            _server.OnDisconnected += _server_OnDisconnected;
            _server.OnReceiveCommand += _server_OnReceiveCommand;
        }

        public bool IsConnected
        {
            get
            {
                if (_server != null)
                    return _server.IsConnected;
                return false;
            }
        }

        /// <summary>
        /// Relays the server's connection id unchanged to subscribers; nothing is raised if no one
        /// subscribed.
        /// </summary>
        void _server_OnConnected(string id)
        {
            if (OnConnected != null)
                OnConnected(id);
        }

        void _server_OnDisconnected(string id)
        {
            // Subscribers hear of the disconnect before the server is reset, so they still see the
            // id of the link that dropped.
            if (OnDisconnected != null)
                OnDisconnected(id);

            // The server is closed only if it still reports itself connected, then listening
            // restarts so the headset can connect again; with the Bluetooth adapter off, no new
            // listen is started.
            if (_server.IsConnected)
                _server.Close();
            if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
                _server.StartConnection();
        }

        /// <summary>
        /// Raw command strings from the headset pass through unparsed; interpreting them is left to
        /// subscribers.
        /// </summary>
        void _server_OnReceiveCommand(string command)
        {
            if (OnReceiveCommand != null)
                OnReceiveCommand(command);
        }

        public void StartConnection()
        {
        }

        public void CloseConnection()
        {
            if (_server != null)
                _server.Close();
        }

        /// <summary>
        /// Unlike the other senders, this writes the given string with no null or connection check.
        /// </summary>
        public void CloseActivity(string command)
        {
            _server.WriteData(command);
        }

        /// <summary>
        /// Builds one settings snapshot for the headset: the file name without folders, the unit
        /// enums narrowed to short, the decimal counts per quantity, and the axis order and names.
        /// Nothing is sent if there is no connection.
        /// </summary>
        public void UpdateDocSettings()
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDocSettings doc = new GlassDocSettings();

                    // Path.GetFileName keeps only the last segment, so a document at a/b/site.xpad
                    // is sent as site.xpad.
                    doc.DocName = System.IO.Path.GetFileName(_Doc.Name);

                    doc.Units.DistanceUnit = (short)_Doc.LineStore.Units.DistanceUnit;
                    doc.Units.AngleDirection = (short)_Doc.LineStore.Units.AngleDirection;
                    doc.Units.AngleType = (short)_Doc.LineStore.Units.AngleType;
                    doc.Units.SlopeType = (short)_Doc.LineStore.Units.SlopeType;

                    doc.Precision.AngleDecs = _Doc.LineStore.Precision.AngleDecs;
                    doc.Precision.AreasDecs = _Doc.LineStore.Precision.AreasDecs;
                    doc.Precision.CoordsDecs = _Doc.LineStore.Precision.CoordsDecs;
                    doc.Precision.DistanceDecs = _Doc.LineStore.Precision.DistanceDecs;
                    doc.Precision.ElevationDecs = _Doc.LineStore.Precision.ElevationDecs;
                    doc.Precision.SlopeDecs = _Doc.LineStore.Precision.SlopeDecs;
                    doc.Precision.StationDecs = _Doc.LineStore.Precision.StationDecs;
                    doc.Precision.VolumeDecs = _Doc.LineStore.Precision.VolumeDecs;

                    doc.Coordinates.CoordOrderXY = _Doc.LineStore.Coordinates.CoordOrderXY;
                    doc.Coordinates.EastName = _Doc.LineStore.Coordinates.EastName;
                    doc.Coordinates.ElevName = _Doc.LineStore.Coordinates.ElevName;
                    doc.Coordinates.NorthName = _Doc.LineStore.Coordinates.NorthName;

                    // The settings file sits in a per-client folder: the external storage root,
                    // then APPDIR, the cloud client id and APPDIR again, with "GlassSetting" as
                    // the file name.
                    string strFileName = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + MainActivity.APPDIR + CommandLineInvoker.CloudClientId + MainActivity.APPDIR, "GlassSetting");
                    StreamReader file;
                    if (System.IO.File.Exists(strFileName))
                    {
                        file = new StreamReader(strFileName);
                        try
                        {
                            // Only the first line is read; the loop exits on its first pass, so an
                            // empty file leaves CompassOffset untouched. A line such as 12.5 gives
                            // 12.5, parsed in the current culture.
                            String line = file.ReadLine();
                            while (line != null)
                            {
                                doc.CompassOffset = Convert.ToDouble(line);
                                break;
                            }
                        }
                        catch { }
                        finally
                        {
                            file.Close();
                        }
                    }

                    string sendMessage = JsonConvert.SerializeObject(doc);

                    _server.WriteData(sendMessage);
                }
            }
        }

        public void OpenGPSStatus()
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    // Sends only the command constant; the data for this screen follows through
                    // UpdateGPSStatus.
                    _server.WriteData(GoogleGlassCommand.XPAD_GOOGLEGLASS_CMD_GPSSTATUS);
                }
            }
        }
        
        public void UpdateGPSStatus(GPS_Data gpsData, bool bCoords)
        {
            // The two-argument form passes Double.NaN as the antenna height.
            UpdateGPSStatus(gpsData, bCoords, Double.NaN);
        }
        
        public void UpdateGPSStatus(GPS_Data gpsData, bool bCoords, double dHAntenna)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                { 
                    GlassGPSData gps = new GlassGPSData();

                    // Accuracy, quality and satellite counts are read from the application's live
                    // receiver data in MainActivity.AppActivity.
                    gps.HRMS = MainActivity.AppActivity.Gps.GPSData.HRMS;
                    gps.VRMS = MainActivity.AppActivity.Gps.GPSData.VRMS;
                    gps.Quality = (int)MainActivity.AppActivity.Gps.GPSData.Quality;
                    gps.ChkQualityStatus = MainActivity.AppActivity.Gps.GPSData.ControlQualityStatus;

                    gps.Coords = bCoords;
                    
                    gps.Satellites.Used = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellites;
                    gps.Satellites.GPS = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellitesGPS;
                    gps.Satellites.GLONASS = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellitesGLONASS;
                    gps.Satellites.SBAS = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellitesSBAS;
                    gps.Satellites.BEIDOU = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellitesBEIDOU;
                    gps.Satellites.ForSolution = MainActivity.AppActivity.Gps.GPSData.Satellites.UsedSatellitesForSolution;

                    GPSPosition position;
                    // If no position is available, the message goes out with quality and satellite
                    // counts only, and both position blocks keep their defaults.
                    if (MainActivity.AppActivity.Gps.GPSData.GetPosition(out position))
                    {
                        gps.GPSPos.Latitude = position.Latitude;
                        gps.GPSPos.Longitude = position.Longitude;
                        gps.GPSPos.Height = position.Height;

                        // Grid coordinates are filled only when the job has a projection and the
                        // conversion succeeds; otherwise only latitude, longitude and height are
                        // sent.
                        if (_Doc.GpsStore.IsProjected())
                        {
                            double dX, dY;
                            XDouble dZ;
                            if (_Doc.GpsStore.GeographicToGrid(position.Latitude, position.Longitude, position.Height, out dX, out dY, out dZ))
                            {
                                gps.Pos.X = dX;
                                gps.Pos.Y = dY;
                                // The antenna height is added to the grid elevation, so a grid Z
                                // of 100.0 with dHAntenna 1.8 is sent as 101.8, while IsValue is
                                // copied from the conversion result unchanged.
                                gps.Pos.Z.Value = dZ.Value + dHAntenna;
                                gps.Pos.Z.IsValue = dZ.IsValue;
                            }
                        }
                    }

                    string sendMessage = JsonConvert.SerializeObject(gps);

                    _server.WriteData(sendMessage);
                }
            }
        }

        public void OpenGPSSurvey()
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    _server.WriteData(GoogleGlassCommand.XPAD_GOOGLEGLASS_CMD_GPSSURVEY);
                }
            }
        }

        public void UpdateGPSSurvey(string pointName, string pointCode, bool isMeasuring)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    // The same message type carries both live survey state and a stored result;
                    // IsLastMeasured false marks this one as the live name, code and measuring
                    // flag.
                    GlassGPSSurveyData survey = new GlassGPSSurveyData();

                    survey.PointName = pointName;
                    survey.PointCode = pointCode;
                    survey.Measuring = isMeasuring;

                    survey.IsLastMeasured = false;

                    string sendMessage = JsonConvert.SerializeObject(survey);

                    _server.WriteData(sendMessage);
                }
            }
        }

        public void UpdateLastMeasuredPoint(string pointName, XYZPoint pos)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    // IsLastMeasured true marks this as the point just stored; name and code are
                    // left at their defaults and only the measured position is filled.
                    GlassGPSSurveyData survey = new GlassGPSSurveyData();

                    survey.PointName = pointName;
                    survey.Pos.X = pos.X;
                    survey.Pos.Y = pos.Y;
                    survey.Pos.Z.Value = pos.Z.Value;
                    survey.Pos.Z.IsValue = pos.Z.IsValue;

                    survey.IsLastMeasured = true;

                    string sendMessage = JsonConvert.SerializeObject(survey);

                    _server.WriteData(sendMessage);
                }
            }
        }

        public void OpenGPSStakeoutPoint()
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    _server.WriteData(GoogleGlassCommand.XPAD_GOOGLEGLASS_CMD_GPSSTKPNT);
                }
            }
        }

        /// <summary>
        /// The stake-out screen receives the target's direction, the current reference direction,
        /// the distance, the current planimetric position and the target's full position. It also
        /// gets the tolerances, the OK flag and the external limit, all copied without change.
        /// </summary>
        public void UpdateGPSStkPnt(string targetName, double targetDir, double referenceDir, double distance, double x, double y,
            XYZPoint targetPos, bool IsMeasuring, double distTolerance, double elevTolerance, bool OKConditions, double ExternalLimit)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassGPSStkPointData param = new GlassGPSStkPointData();
                    param.TargetName = targetName;
                    param.TargetDir = targetDir;
                    param.CurrRefDir = referenceDir;
                    param.Distance = distance;

                    param.IsLastMeasured = false;

                    // Only X and Y are sent for the current position; Pos.Z keeps its default.
                    param.Pos.X = x;
                    param.Pos.Y = y;

                    param.TargetPos.X = targetPos.X;
                    param.TargetPos.Y = targetPos.Y;
                    param.TargetPos.Z.Value = targetPos.Z.Value;
                    param.TargetPos.Z.IsValue = targetPos.Z.IsValue;
                    param.Measuring = IsMeasuring;

                    param.DistTolerance = distTolerance;
                    param.ElevTolerance = elevTolerance;
                    param.OKConditions = OKConditions;
                    param.ExternalLimit = ExternalLimit;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        public void UpdateLastMeasuredStkPoint(string pointName, XYZPoint pos)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    // Reuses the stake-out message with IsLastMeasured true; directions, distance,
                    // tolerances and flags are zeroed, and both the current and target positions
                    // are the stored point.
                    GlassGPSStkPointData param = new GlassGPSStkPointData();
                    param.TargetName = pointName;
                    param.TargetDir = 0.0;
                    param.CurrRefDir = 0.0;

                    param.IsLastMeasured = true;

                    param.Distance = 0.0;
                    
                    param.Pos.X = pos.X;
                    param.Pos.Y = pos.Y;

                    param.TargetPos.Z.Value = pos.Z.Value;
                    param.TargetPos.Z.IsValue = pos.Z.IsValue;
                    param.TargetPos.X = pos.X;
                    param.TargetPos.Y = pos.Y;

                    param.TargetPos.Z.Value = pos.Z.Value;
                    param.TargetPos.Z.IsValue = pos.Z.IsValue;
                    param.Measuring = false;

                    param.DistTolerance = 0.0;
                    param.ElevTolerance = 0.0;
                    param.OKConditions = false;
                    param.ExternalLimit = 0.0;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }
        
        /// <summary>
        /// Sends the two corners of the drawing's 3D extents, the first data message of a drawing
        /// refresh.
        /// </summary>
        public void Drawing_UpdateExtension(Rectangle3D rectangle)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwRectangle3D param = new GlassDrwRectangle3D();
                    param.X1 = rectangle.X1;
                    param.Y1 = rectangle.Y1;
                    param.Z1 = rectangle.Z1;
                    param.X2 = rectangle.X2;
                    param.Y2 = rectangle.Y2;
                    param.Z2 = rectangle.Z2;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        /// <summary>
        /// Z is an XDouble, so both its value and its IsValue flag are copied; a point without
        /// elevation keeps IsValue false on the headset side.
        /// </summary>
        public void Drawing_AddPoint(string name, double X, double Y, XDouble Z)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwPoint param = new GlassDrwPoint();
                    param.Name = name;
                    param.X = X;
                    param.Y = Y;
                    param.Z.Value = Z.Value;
                    param.Z.IsValue = Z.IsValue;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        public void Drawing_AddLine(double X1, double Y1, XDouble Z1, double X2, double Y2, XDouble Z2)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwLine param = new GlassDrwLine();
                    param.X1 = X1;
                    param.Y1 = Y1;
                    param.Z1.Value = Z1.Value;
                    param.Z1.IsValue = Z1.IsValue;
                    param.X2 = X2;
                    param.Y2 = Y2;
                    param.Z2.Value = Z2.Value;
                    param.Z2.IsValue = Z2.IsValue;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        /// <summary>
        /// All vertices go in one message, in list order; an empty list still sends a polyline with
        /// no vertices.
        /// </summary>
        private void Drawing_AddPolyLine(List<PointRecord> vertexes)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwPolyLine param = new GlassDrwPolyLine();
                    GlassDrwVertex vertex;
                    for (var index = 0; index < vertexes.Count; index++)
                    {
                        vertex = new GlassDrwVertex();
                        vertex.X = vertexes[index].Location.X;
                        vertex.Y = vertexes[index].Location.Y;
                        vertex.Z.Value = vertexes[index].Location.Z.Value;
                        vertex.Z.IsValue = vertexes[index].Location.Z.IsValue;
                        param.Vertexes.Add(vertex);
                    }

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        /// <summary>
        /// The circle is sent as center and radius only.
        /// </summary>
        private void Drawing_AddCircle(XYZPoint center, double radius)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwCircle param = new GlassDrwCircle();
                    param.Center.X = center.X;
                    param.Center.Y = center.Y;
                    param.Center.Z.Value = center.Z.Value;
                    param.Center.Z.IsValue = center.Z.IsValue;
                    param.Radius = radius;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        /// <summary>
        /// The color is an ARGB integer already resolved by the caller from the CAD palette or
        /// white.
        /// </summary>
        private void Drawing_AddText(string text, XYZPoint pos, double angle, int color)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrwText param = new GlassDrwText();
                    param.Text = text;
                    param.Point.X = pos.X;
                    param.Point.Y = pos.Y;
                    param.Point.Z.Value = pos.Z.Value;
                    param.Point.Z.IsValue = pos.Z.IsValue;
                    param.Angle = angle;
                    param.TextColor = color;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        /// <summary>
        /// A triangle is three full 3D points, sent as one face per message.
        /// </summary>
        private void Drawing_Add3DFace(XYZPoint p1, XYZPoint p2, XYZPoint p3)
        {
            if (_server != null)
            {
                if (_server.IsConnected)
                {
                    GlassDrw3DFace param = new GlassDrw3DFace();
                    param.Point1.X = p1.X;
                    param.Point1.Y = p1.Y;
                    param.Point1.Z.Value = p1.Z.Value;
                    param.Point1.Z.IsValue = p1.Z.IsValue;
                    param.Point2.X = p2.X;
                    param.Point2.Y = p2.Y;
                    param.Point2.Z.Value = p2.Z.Value;
                    param.Point2.Z.IsValue = p2.Z.IsValue;
                    param.Point3.X = p3.X;
                    param.Point3.Y = p3.Y;
                    param.Point3.Z.Value = p3.Z.Value;
                    param.Point3.Z.IsValue = p3.Z.IsValue;

                    string sendMessage = JsonConvert.SerializeObject(param);
                    _server.WriteData(sendMessage);
                }
            }
        }

        private class DrawingUpdateTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private GoogleGlassManager _glassManager;
            private Rectangle3D _rect;
            public DrawingUpdateTask(GoogleGlassManager glassManager, Rectangle3D rect)
            {
                _glassManager = glassManager;
                _rect = rect;
            }

            protected override void OnPreExecute()
            {
            }
            
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    Looper looper = Looper.MyLooper();
                    if (looper == null)
                    {
                        Looper.Prepare();
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            protected override void OnPostExecute(bool result)
            {
            }
        }

        /// <summary>
        /// Refresh order: begin marker, extents, live survey points, drawing entities, survey
        /// drawing data, text from EMP, triangles of selected surfaces, end marker. Each sender
        /// rechecks the connection, so if the link drops midway the rest of the loop runs without
        /// writing.
        /// </summary>
        public void UpdateMainDrawing(Rectangle3D rectExtension)
        {
            try
            {
                if (_server != null)
                {
                    if (_server.IsConnected)
                    {
                        // The begin marker goes first so the items that follow are read as one new
                        // drawing.
                        _server.WriteData(GoogleGlassCommand.XPAD_GOOGLEGLASS_CMD_DRAWING_BEGINUPDATE);

                        Drawing_UpdateExtension(rectExtension);

                        CadEntity entity;
                        TTopoPoint drawPoint;
                        for (int i = 0; i < _Doc.Survey.TopoPoints.Count; i += 1)
                        {
                            drawPoint = (TTopoPoint)_Doc.Survey.TopoPoints[i];
                            // Points without XYZ data and points flagged Deleted are skipped.
                            if (drawPoint.XYZData)
                            {
                                if (drawPoint.Deleted == false)
                                {
                                    Drawing_AddPoint(drawPoint.PointName, drawPoint.PointPosition.X, drawPoint.PointPosition.Y, drawPoint.PointPosition.Z);
                                }
                            }
                        }

                        for (var i = 0; i < _Doc.Drawing.Entities.Count; i++)
                        {
                            entity = _Doc.Drawing.Entities[i];
                            Drawing_Entity(entity);
                        }

                        for (var i = 0; i < _Doc.Survey.SurveyDrawingData.Count; i++)
                        {
                            entity = _Doc.Survey.SurveyDrawingData[i];
                            Drawing_Entity(entity);
                        }

                        // From EMP only text entities are sent; other entity types in that list
                        // are passed over.
                        for (var i = 0; i < _Doc.Survey.EMP.Count; i++)
                        {
                            entity = _Doc.Survey.EMP[i];

                            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_TEXT)
                            {
                                TextEntity text = (TextEntity)entity;

                                int textColor = System.Drawing.Color.White.ToArgb();
                                // A color index at or below CAD_BLACK is sent as white; higher
                                // indexes are looked up in XCAD.CADColors.
                                if (text.ColorIndex > (int)CADColor.CAD_BLACK)
                                {
                                    textColor = XCAD.CADColors[text.ColorIndex];
                                }

                                Drawing_AddText(text.Text, text.Location, text.Rotation, textColor);
                            }
                        }

                        TSurface surface;
                        TSurfaceTriangle triangle;
                        for (int i = 0; i < _Doc.Surfaces.Count; i += 1)
                        {
                            surface = ((TSurface)_Doc.Surfaces[i]);

                            // Only surfaces marked selected are streamed, one 3D face message per
                            // triangle.
                            if(surface.IsSelected)
                                for (int j = 0; j < surface.Triangles.Count; j++)
                                {
                                        triangle = (TSurfaceTriangle)(surface.Triangles[j]);
                                        Drawing_Add3DFace(triangle.Point1, triangle.Point2, triangle.Point3);
                                }
                        }

                        // The end marker goes only after every step above has run without an
                        // exception.
                        _server.WriteData(GoogleGlassCommand.XPAD_GOOGLEGLASS_CMD_DRAWING_ENDUPDATE);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Sends one entity, chosen by its EntityType against ENTITYTYPE; the first match returns.
        /// Types other than line, polyline, circle, text and surface triangle send nothing.
        /// </summary>
        private void Drawing_Entity(CadEntity entity)
        {
            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_LINE)
            {
                CadLine line = (CadLine)entity;
                // Each line end's elevation is an XDouble, passed through with its IsValue flag.
                Drawing_AddLine(line.Start.X, line.Start.Y, line.Start.Z, line.End.X, line.End.Y, line.End.Z);
                return;
            }

            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_POLYLINE)
            {
                PolylineEntity polyline = (PolylineEntity)entity;
                Drawing_AddPolyLine(polyline.Vertices);
                return;
            }

            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_CIRCLE)
            {
                CircleEntity circle = (CircleEntity)entity;
                Drawing_AddCircle(circle.Center, circle.Radius);
                return;
            }

            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_TEXT)
            {
                TextEntity text = (TextEntity)entity;

                int textColor = System.Drawing.Color.White.ToArgb();
                // Same color rule as in UpdateMainDrawing: indexes above CAD_BLACK use the
                // palette, anything else is white.
                if (text.ColorIndex > (int)CADColor.CAD_BLACK)
                {
                    textColor = XCAD.CADColors[text.ColorIndex];
                }

                Drawing_AddText(text.Text, text.Location, text.Rotation, textColor);
                return;
            }

            if (entity.EntityType() == ENTITYTYPE.ENTITYTYPE_3DFACE)
            {
                // An entity whose type matches ENT.SURF_TRIANGLE is cast to TSurfaceTriangle, so
                // that type must carry this value.
                TSurfaceTriangle triangle = (TSurfaceTriangle)entity;
                Drawing_Add3DFace(triangle.Point1, triangle.Point2, triangle.Point3);
                return;
            }
        }
    }
}
