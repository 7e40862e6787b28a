/*
 * Records a survey line from successive GPS fixes. Each fix becomes a vertex of CurrentLine, is
 * drawn as a segment in the CAD view, and is added to a depth-profile chart of cumulative
 * horizontal distance against Z. ProcessGpsMeasurement drives each step. It calls AddLineVertex,
 * which increments pointsSinceSave; saves the line header periodically from that counter; updates
 * the chart through UpdateZBounds; then calls SaveMeasurement. When IsReversed is set,
 * SaveMeasurement also stores the fix as a topo point and a GPS fieldbook measure. State shared
 * across calls includes CurrentLine, pointsSinceSave, accumulatedDistance, lastPlottedPoint and
 * the lastBase* cache.
 */
using System;
using MIRITIA.Core;
using MIRITIA.Cad;
using Android.Views;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.Survey
{
    public partial class ESounderSurvey : BaseActivity, IOnBarListener
    {
        /// <summary>
        /// Handles one GPS fix. It reads currentPoint, so currentPoint must already hold the new
        /// position before this is called.
        /// </summary>
        void ProcessGpsMeasurement(bool manual, string source)
        {
            hasFixedPosition = ResourceIds.GetInt(341757) != 0;
            // Snapshots the point's GPS and projected positions into fields, and the new vertex is
            // built from these copies.
            currentGpsPosition = currentPoint.PointGPSPosition;
            currentXYZ = currentPoint.PointPosition;
            // The line is created lazily on the first fix and reused while CurrentLine stays
            // non-null. It takes its name from the name input and is tagged with the survey
            // RecordId. It is added to the drawing data, and the profile panel is bound to it.
            if (CurrentLine == null)
            {
                CurrentLine = new ESounderLine();
                CurrentLine.Name = this.NameInput.EditComponent.Text;
                CurrentLine.SecondaryFlags = project.Survey.RecordId;
                project.Survey.SurveyDrawingData.Add(CurrentLine);
                this.profileInfo.Visibility = (ViewStates)ResourceIds.GetInt(341761);
                this.profileInfo.SetESounderProfile(CurrentLine);
            }
            // The vertex code comes from the vertex count before insertion plus an offset, so
            // codes follow insertion order.
            this.AddLineVertex(CurrentLine, currentXYZ, currentGpsPosition, ResourceIds.GetDouble(341765), (uint)(CurrentLine.Vertices.Count + ResourceIds.GetInt(341773)));
            // pointsSinceSave is incremented by AddLineVertex. Once it reaches the threshold it is
            // reset, and the header is saved only when the survey is not reversed.
            if (pointsSinceSave >= ResourceIds.GetInt(341777))
            {
                pointsSinceSave = ResourceIds.GetInt(341781);
                if (!IsReversed)
                {
                    // AutoReopen is set to one value for the SaveAndRecalcHeader call and then set
                    // again straight afterwards, so the save runs under its own setting.
                    project.Database.AutoReopen = ResourceIds.GetInt(341785) != 0;
                    CurrentLine.SaveAndRecalcHeader(project.Database, ResourceIds.GetInt(341789) != 0);
                    project.Database.AutoReopen = ResourceIds.GetInt(341793) != 0;
                }
            }
            if (cadView != null)
            {
                if (CurrentLine.Vertices.Count > ResourceIds.GetInt(341797))
                {
                    // When the vertex count hits this exact value, the chart is seeded with its
                    // first point instead of a segment being drawn.
                    if (CurrentLine.Vertices.Count == ResourceIds.GetInt(341801))
                    {
                        graphSeries.AppendData(new Com.Jalrevex.Graphview.GraphView.GraphViewData(ResourceIds.GetDouble(341805), CurrentLine.Vertices[CurrentLine.Vertices.Count - ResourceIds.GetInt(341813)].Location.Z.Value), ResourceIds.GetInt(341817) != 0, ResourceIds.GetInt(341821));
                        // lastPlottedPoint holds the location last plotted on the chart, not the
                        // last vertex. Later steps are measured from it.
                        lastPlottedPoint = CurrentLine.Vertices[CurrentLine.Vertices.Count - ResourceIds.GetInt(341825)].Location;
                        CurrentLine.Z_Min = lastPlottedPoint.Z.Value;
                        CurrentLine.Z_Max = lastPlottedPoint.Z.Value;
                    }
                    else
                    {
                        ESounderLineVertex last = (ESounderLineVertex)CurrentLine.Vertices[CurrentLine.Vertices.Count - ResourceIds.GetInt(341829)];
                        ESounderLineVertex previous = (ESounderLineVertex)CurrentLine.Vertices[CurrentLine.Vertices.Count - ResourceIds.GetInt(341833)];
                        // EndDrawSelected is called only when BeginDrawSelected returned true,
                        // which keeps the two calls paired.
                        bool drawSelected = cadView.BeginDrawSelected();
                        cadView.DrawLine(previous.Location.X, previous.Location.Y, previous.Location.Z.Value, last.Location.X, last.Location.Y, last.Location.Z.Value, (short)ResourceIds.GetInt(341837), (short)ResourceIds.GetInt(341841), (short)ResourceIds.GetInt(341845), ResourceIds.GetSingle(341849), (DrawingMode)ResourceIds.GetInt(341853));
                        if (drawSelected)
                        {
                            cadView.EndDrawSelected();
                        }
                        UpdateZBounds(last.Location.Z.Value);
                        // stepFromPlotted keeps its initial value until one of the conditions
                        // below lets it be measured from lastPlottedPoint.
                        double stepFromPlotted = ResourceIds.GetDouble(341857);
                        double segment = Maths.Distance2D(last.Location, previous.Location);
                        // Every segment's 2D length is added to the line's own distance total,
                        // whether or not a chart point is plotted.
                        CurrentLine.AddDistance(segment);
                        // The real step is measured only once accumulatedDistance or the vertex
                        // count passes its threshold.
                        if (accumulatedDistance > ResourceIds.GetDouble(341865) || CurrentLine.Vertices.Count > ResourceIds.GetInt(341873))
                        {
                            stepFromPlotted = Maths.Distance2D(last.Location, lastPlottedPoint);
                        }
                        // Fixes closer than the minimum step to the last plotted point are skipped
                        // on the chart. Their distance is not lost, because the next step is
                        // measured from lastPlottedPoint again.
                        if (stepFromPlotted > ResourceIds.GetDouble(341877))
                        {
                            // The chart's X value is the sum of steps between plotted points, not
                            // the sum of every segment, so it can differ from the total kept by
                            // AddDistance.
                            accumulatedDistance += stepFromPlotted;
                            graphSeries.AppendData(new Com.Jalrevex.Graphview.GraphView.GraphViewData(accumulatedDistance, last.Location.Z.Value), ResourceIds.GetInt(341885) != 0, ResourceIds.GetInt(341889));
                            lastPlottedPoint = last.Location;
                        }
                    }
                }
            }
            if (MapViewer != null)
            {
                if (MapViewer.Visibility == ViewStates.Visible)
                {
                    // The whole line is redrawn on the map, but only while the map is visible.
                    CurrentLine.DrawOnOsmMap(project, MapViewer, (DrawingMode)ResourceIds.GetInt(341893));
                }
            }
            this.profileInfo.Update();
            // SaveMeasurement runs for every fix but does nothing unless IsReversed is set.
            this.SaveMeasurement();
        }
        void SaveMeasurement()
        {
            if (IsReversed)
            {
                // The next point name is assigned to currentPoint first, so the topo point, the
                // fieldbook measure and LineStore.LastPoint all get the same name.
                currentPoint.PointName = project.NextPointName();
                TTopoPoint newPoint = new TTopoPoint();
                newPoint.GPSData = ResourceIds.GetInt(341897) != 0;
                newPoint.PointGPSPosition = currentPoint.PointGPSPosition;
                newPoint.PointName = currentPoint.PointName;
                newPoint.XYZData = currentPoint.XYZData;
                // The projected position is copied only when the source point has XYZ data.
                // Otherwise the new point keeps its default position.
                if (newPoint.XYZData)
                {
                    newPoint.PointPosition = currentPoint.PointPosition;
                }
                // The point type depends on surveyMode.
                if ((int)surveyMode == ResourceIds.GetInt(341901))
                {
                    newPoint.PointType = (TPointType)ResourceIds.GetInt(341905);
                }
                else
                {
                    newPoint.PointType = (TPointType)ResourceIds.GetInt(341909);
                }
                newPoint.PointDesc = currentPoint.PointDesc;
                newPoint.LayerIndex = currentPoint.LayerIndex;
                newPoint.ColorIndex = currentPoint.ColorIndex;
                newPoint.PointSymbol = currentPoint.PointSymbol;
                newPoint.SymbolSize = currentPoint.SymbolSize;
                newPoint.SetRTCM31(project.GpsStore);
                newPoint.Save(project.Database);
                project.Survey.TopoPoints.Insert(ResourceIds.GetInt(341913), newPoint);
                if (cadView != null)
                {
                    cadView.HideCurrentPosition(ResourceIds.GetInt(341917) != 0);
                    newPoint.DrawWithLayer(project, cadView, (DrawingMode)ResourceIds.GetInt(341921));
                    // A full repaint of the CAD view happens only in one survey mode.
                    if ((int)surveyMode == ResourceIds.GetInt(341925))
                    {
                        cadView.Repaint();
                    }
                }
                if (MapViewer != null)
                {
                    if (MapViewer.Visibility == ViewStates.Visible)
                    {
                        newPoint.DrawOnOsmMap(project, MapViewer, (DrawingMode)ResourceIds.GetInt(341929));
                        MapViewer.MapFragment.Map.Invalidate();
                    }
                }
                GPSFixQuality fixQuality;
                int epochs;
                short satsGps, satsGlonass, satsBeidou, satsGalileo;
                float hrms, vrms, xrms, yrms, hdop, pdop, vdop, gdop;
                double unusedValue1, unusedValue2;
                System.DateTime utcBegin, utcEnd;
                // The quality statistics are captured here so that the DOP, RMS, satellite counts,
                // fix quality, epochs and UTC span written to the measure below all come from the
                // same query.
                this.gpsReceiver.GPSData.MeasureQuality(out epochs, out fixQuality, out satsGps, out satsGlonass, out satsBeidou, out satsGalileo, out hrms, out vrms, out xrms, out yrms, out unusedValue1, out unusedValue2, out hdop, out pdop, out vdop, out gdop, out utcBegin, out utcEnd);
                bool hasBase; string baseName; GPSPosition basePosition; this.gpsReceiver.GetBaseData(out baseName, out hasBase, out basePosition);
                FieldbookMeasureGPS measure = new FieldbookMeasureGPS();
                measure.LayerIndex = project.CadConfig.LayerMeasures;
                // This base antenna height is a default. It is replaced by the surface store
                // height or by the cached height when the base matches one of those.
                measure.BaseAntennaHeight = ResourceIds.GetSingle(341933);
                measure.BaseName = baseName;
                if (hasBase)
                {
                    // With an RTK radio link and a valid stored base at the same 2D position, the
                    // stored base height and antenna height replace the height reported by the
                    // receiver.
                    if (this.gpsReceiver.GPSProfile.RTKSettings.IsRadio() && project.SurfaceStore.BasePosition.ValidPosition())
                    {
                        if (project.SurfaceStore.BasePosition.SamePosition2D(basePosition))
                        {
                            basePosition.Height = project.SurfaceStore.BasePosition.Height;
                            measure.BaseAntennaHeight = project.SurfaceStore.BaseAntennaHeight;
                        }
                    }
                    measure.BaseGPSPos = basePosition;
                    bool hasBaseXYZ;
                    // Base XYZ coordinates can only be computed through a horizontal localization.
                    // Without one, hasBaseXYZ comes from a resource value and BasePos is not
                    // filled here.
                    if (project.GpsStore.HasHorizontalLocalization())
                    {
                        hasBaseXYZ = project.GpsStore.Forward(basePosition.Latitude, basePosition.Longitude, basePosition.Height, out measure.BasePos.X, out measure.BasePos.Y, out measure.BasePos.Z);
                    }
                    else
                    {
                        hasBaseXYZ = ResourceIds.GetInt(341937) != 0;
                    }
                    // If the base name and position match the previous fix, the cached base ID and
                    // antenna height are reused and the database lookup is skipped.
                    if (lastBaseName == baseName && lastBasePosition.SamePosition(basePosition))
                    {
                        measure.BaseID = lastBaseId;
                        measure.BaseAntennaHeight = lastBaseAntennaHeight;
                    }
                    else
                    {
                        // The cache is updated before the lookup, so the next fix from the same
                        // base takes the fast path above.
                        lastBaseName = baseName;
                        lastBasePosition = basePosition;
                        TTopoPoint basePoint;
                        // If no point with the base name exists, one is created from the base's
                        // GPS position, drawn, saved and inserted into TopoPoints. After that,
                        // later fixes find it by name.
                        if (!project.Survey.FindPointByName(lastBaseName, ResourceIds.GetInt(341941) != 0, ResourceIds.GetInt(341945) != 0, out basePoint))
                        {
                            basePoint = new TTopoPoint();
                            basePoint.GPSData = ResourceIds.GetInt(341949) != 0;
                            basePoint.PointGPSPosition = basePosition;
                            basePoint.RTCM31Point = project.GpsStore.Rtcm31Enabled;
                            basePoint.PointName = lastBaseName;
                            basePoint.XYZData = hasBaseXYZ;
                            if (hasBaseXYZ)
                            {
                                basePoint.PointPosition = measure.BasePos;
                            }
                            basePoint.PointType = (TPointType)ResourceIds.GetInt(341953);
                            if (cadView != null)
                            {
                                cadView.HideCurrentPosition(ResourceIds.GetInt(341957) != 0);
                                basePoint.DrawWithLayer(project, cadView, (DrawingMode)ResourceIds.GetInt(341961));
                            }
                            basePoint.SaveWithSound(project.Database);
                            project.Survey.TopoPoints.Insert(ResourceIds.GetInt(341965), basePoint);
                        }
                        // DataFlags of the found or newly saved base point serves as the base ID
                        // stored in both the measure and the cache.
                        measure.BaseID = basePoint.DataFlags;
                        lastBaseId = basePoint.DataFlags;
                    }
                }
                measure.PointName = currentPoint.PointName;
                measure.PointDesc = currentPoint.PointDesc;
                measure.PointGPSPos = currentPoint.PointGPSPosition;
                measure.PointPos = currentPoint.PointPosition;
                if (newPoint != null)
                {
                    measure.PointID = newPoint.DataFlags;
                }
                // The covariance factors are written straight into the measure's fields through
                // out parameters.
                measure.RoverAntennaHeight = (float)this.gpsReceiver.GPSData.AntennaHeight;
                this.gpsReceiver.GPSData.MeasureCovarianceFactors(out measure.CovXX, out measure.CovXY, out measure.CovXZ, out measure.CovYY, out measure.CovYZ, out measure.CovZZ);
                measure.HDOP = hdop;
                measure.VDOP = vdop;
                measure.PDOP = pdop;
                measure.GDOP = gdop;
                measure.HRMS = hrms;
                measure.VRMS = vrms;
                measure.XRMS = xrms;
                measure.YRMS = yrms;
                measure.Quality = fixQuality;
                measure.SatCountGPS = satsGps;
                measure.SatCountGLS = satsGlonass;
                measure.SatCountBDU = satsBeidou;
                measure.SatCountGAL = satsGalileo;
                measure.EpochsCount = epochs;
                // State starts from a base value, and flag bits are ORed in below. One bit is
                // added when the point has XYZ data.
                measure.State = (MeasureGPSState)ResourceIds.GetInt(341969);
                measure.SetRTCM31(project.GpsStore);
                measure.RTKExtraSafe = this.gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;
                measure.AntennaTilt = this.gpsReceiver.GPSData.AntennaTilt;
                if (currentPoint.XYZData)
                {
                    measure.State = (MeasureGPSState)((int)measure.State | ResourceIds.GetInt(341973));
                }
                // A second bit is added only when there is a base name and the base latitude or
                // longitude differs from the reference values read from ResourceIds.
                if (measure.BaseName.Length > ResourceIds.GetInt(341977))
                {
                    if (measure.BaseGPSPos.Latitude != ResourceIds.GetDouble(341981) || measure.BaseGPSPos.Longitude != ResourceIds.GetDouble(341989))
                    {
                        measure.State = (MeasureGPSState)((int)measure.State | ResourceIds.GetInt(341997));
                    }
                }
                measure.UTCDateTimeBegin = utcBegin;
                measure.UTCDateTimeEnd = utcEnd;
                measure.GPSModelID = (short)this.gpsReceiver.GPSProfile.IDInstrument;
                measure.AntennaModelID = (short)ResourceIds.GetInt(342001);
                measure.Save(project.Database);
                project.Survey.Fieldbook.Insert(ResourceIds.GetInt(342005), measure);
                if (newPoint != null)
                {
                    project.LineStore.LastPoint.PointName = newPoint.PointName;
                }
                // The description is cleared when the point has no code, so it does not carry over
                // to the next point.
                if (currentPoint.PointCode.Length == 0)
                {
                    currentPoint.PointDesc = "";
                }
            }
        }
        /// <summary>
        /// Builds a vertex and appends it to the line. Each call also stamps dtEnd with the current
        /// UTC time, so dtEnd always reflects the latest vertex.
        /// </summary>
        void AddLineVertex(ESounderLine line, XYZPoint position, GPSPosition gpsPosition, double distance, uint code)
        {
            ESounderLineVertex vertex = new ESounderLineVertex();
            vertex.Location = position;
            vertex.GPSPos = gpsPosition;
            vertex.Distance = distance;
            vertex.Code = code;
            line.AddVertex(vertex);
            line.dtEnd = DateTime.Now.ToUniversalTime();
            // This counter is checked and reset by ProcessGpsMeasurement to decide when the line
            // header is saved.
            this.pointsSinceSave = this.pointsSinceSave + ResourceIds.GetInt(342009);
            // The sound path is the app's sounds root joined with a name from the string table.
            Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(10972));
        }
        /// <summary>
        /// Widens the line's Z bounds to include z and pushes them to the chart axis only when a
        /// bound actually changed.
        /// </summary>
        void UpdateZBounds(double z)
        {
            bool changed = ResourceIds.GetInt(342013) != 0;
            if (z < CurrentLine.Z_Min)
            {
                CurrentLine.Z_Min = z;
                changed = ResourceIds.GetInt(342017) != 0;
            }
            if (z > CurrentLine.Z_Max)
            {
                CurrentLine.Z_Max = z;
                changed = ResourceIds.GetInt(342021) != 0;
            }
            if (changed)
            {
                double range = System.Math.Abs(CurrentLine.Z_Max - CurrentLine.Z_Min);
                // When the Z range is too narrow, the bounds are rebuilt around their middle with
                // fixed offsets, so a flat profile still gets a usable axis height.
                if (range < ResourceIds.GetDouble(342025))
                {
                    double middle = (CurrentLine.Z_Max + CurrentLine.Z_Min) / ResourceIds.GetDouble(342041);
                    CurrentLine.Z_Max = middle + ResourceIds.GetDouble(342049);
                    CurrentLine.Z_Min = middle - ResourceIds.GetDouble(342057);
                }
                // Both bounds are rounded to the project precision, with the maximum passed first.
                // For example, with 2 decimals, Math.Round(12.3456, 2) gives 12.35.
                chartView.GraphView.SetManualYAxisBounds(System.Math.Round(CurrentLine.Z_Max, (int)project.LineStore.Precision.Decimals), System.Math.Round(CurrentLine.Z_Min, (int)project.LineStore.Precision.Decimals));
            }
        }
    }
}
