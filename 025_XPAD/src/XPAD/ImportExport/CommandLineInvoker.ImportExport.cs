namespace Surveying
{
    /// <summary>
    /// The job document's members that the import and export screens use under their own names.
    /// </summary>
    public partial class CommandLineInvoker
    {
        // The drawing export's file, beside the job (a plain name of this build: no file of the
        // app held it).
        public const string ExportFileName = "Export.dxf";
        // The ASCII export's file, beside the job (a plain name of this build, as above).
        public const string DefaultExportFile = "Export.txt";
        // The export screen's file, beside the job (a plain name of this build, as above).
        public const string EXPORT_XML_FILENAME = "Export.xml";
        // The folder beside the job that the exports are written to (a plain name of this build).
        public const string StrDefaultExportFolder = "Export";
        // The Google Earth export's file beside the job, which the exporter writes and the share
        // screen renames (a plain name of this build).
        public const string DefaultKMLDir = "Export.kml";
        // The coordinate system file the coordinate systems screen exports, shares and imports, and
        // its extension (the one its file dialogs filter on, CoordSystemsActivity.SYSTEMCOORD_FILTER).
        public const string SYSCOOR2_EXT = ".pcs";
        public const string CoordSystemFileName = "CoordSystem" + SYSCOOR2_EXT;
        // The title that the whole-job export (ExportZipArchive) hands to the share screen (a plain
        // name of this build: no file of the app held it).
        public const string DxfAutocadTitle = "Job";

        /// <summary>The job's record file, which the drawing settings are saved to.</summary>
        public RecordFile ActiveDocumentFile { get { return reader; } }
        /// <summary>The job's record file, which an imported raster and the settings are saved to (as dlgExtDocs saves to ProjFilePath).</summary>
        public RecordFile DirectoryPath { get { return reader; } }
        /// <summary>The job's external documents, which an imported raster joins (dlgExtDocs' ExternalDocuments).</summary>
        public XPAD.Document.SubDocuments Records { get { return ExternalDocuments; } }
        /// <summary>The job's busy flag (IsImporting), set while an importer adds points to the job.</summary>
        public bool IsDuringExport { get { return IsImporting; } set { IsImporting = value; } }

        /// <summary>The exporters' conversion of a geodetic position to the job's grid (E, N, Z).</summary>
        public bool External_CalculateNEZ(double dLat, double dLon, double dHeight, out double dE, out double dN, out MIRITIA.Core.XDouble dZ)
        {
            return GpsStore.GeographicToGrid(dLat, dLon, dHeight, out dE, out dN, out dZ);
        }

        /// <summary>The job's GIS feature library, as the import screen saves it after a shapefile import.</summary>
        public XPAD.GIS.GISFeatures GISFeatures { get { return LibraryGIS; } }

        /// <summary>
        /// The shapefile import's feature: the library's feature of that name, or a new one with the
        /// next free id. Gives the feature's id.
        /// </summary>
        public uint External_AddGISFeature(string sName)
        {
            XPAD.GIS.GISFeature feature;
            if (LibraryGIS.FindFeature(sName, out feature))
                return feature.ID;
            feature = new XPAD.GIS.GISFeature();
            foreach (XPAD.GIS.GISFeature f in LibraryGIS.Features)
                feature.ID = System.Math.Max(feature.ID, f.ID);
            feature.ID++;
            feature.Name = sName;
            LibraryGIS.Features.Add(feature);
            return feature.ID;
        }

        /// <summary>
        /// The shapefile import's attribute of a feature: the feature's attribute of that name, or a
        /// new one of the type given with the next free id. Gives the attribute's id (0 when the
        /// feature is not in the library).
        /// </summary>
        public uint External_AddGISAttribute(uint idFeature, string sName, int iType)
        {
            XPAD.GIS.GISFeature feature;
            if (!LibraryGIS.FindFeature(idFeature, out feature))
                return 0;
            XPAD.GIS.GISAttribute attribute;
            if (feature.FindAttribute(sName, out attribute))
                return attribute.ID;
            attribute = new XPAD.GIS.GISAttribute();
            foreach (XPAD.GIS.GISAttribute a in feature.Attributes)
                attribute.ID = System.Math.Max(attribute.ID, a.ID);
            attribute.ID++;
            attribute.Name = sName;
            attribute.Type = (XPAD.GIS.GISAttributeType)iType;
            feature.Attributes.Add(attribute);
            return attribute.ID;
        }

        /// <summary>The exporters' count of the job's surfaces.</summary>
        public int External_SurfacesCount()
        {
            return Surfaces == null ? 0 : Surfaces.Count;
        }

        /// <summary>The exporters' view of a surface: its faces, its name and its colour.</summary>
        public void External_ExportSurface(int index, out int nFaces, out string sName, out System.Drawing.Color color)
        {
            XPAD.Surfaces.TSurface surface = (XPAD.Surfaces.TSurface)Surfaces[index];
            nFaces = surface.Triangles == null ? 0 : surface.Triangles.Count;
            sName = surface.Label;
            color = System.Drawing.Color.FromArgb(MIRITIA.Cad.XCAD.CADColor2ARGB(surface.SurfaceColor));
        }

        /// <summary>The exporters' view of a face of a surface: its corners as geodetic positions.</summary>
        public void External_ExportSurfaceTriangle(int index, int iFace, out MIRITIA.Core.GPSPosition pt1, out MIRITIA.Core.GPSPosition pt2, out MIRITIA.Core.GPSPosition pt3)
        {
            XPAD.Surfaces.TSurfaceTriangle face = (XPAD.Surfaces.TSurfaceTriangle)((XPAD.Surfaces.TSurface)Surfaces[index]).Triangles[iFace];
            pt1 = ToGeodetic(face.Point1);
            pt2 = ToGeodetic(face.Point2);
            pt3 = ToGeodetic(face.Point3);
        }

        MIRITIA.Core.GPSPosition ToGeodetic(MIRITIA.Core.XYZPoint point)
        {
            double lat, lon, height;
            External_CalculateLLH(point.X, point.Y, point.Z, out lat, out lon, out height);
            return new MIRITIA.Core.GPSPosition(lat, lon, height);
        }

        /// <summary>The job's drawing as the importers add their lines to it (External_AddLine, External_AddPolyLine).</summary>
        public CommandLineInvoker Polylines { get { return this; } }

        /// <summary>An imported line: saved to the job and added to its drawing on the layer of that name (created if new).</summary>
        public void External_AddLine(MIRITIA.Core.XYZPoint startPoint, MIRITIA.Core.XYZPoint endPoint, string sLayer)
        {
            CadLine line = new CadLine();
            line.LayerIndex = Layers.GetOrAdd(Database, sLayer, true, EntityLayer.DefaultColor, LayerList.BaseIndex).Order;
            line.Start = startPoint;
            line.End = endPoint;
            line.Save(Document);
            Drawing.Entities.Add(line);
        }

        /// <summary>An imported plane polyline (easting and northing lists), saved to the job and added to its drawing.</summary>
        public void External_AddPolyLine(System.Collections.ArrayList x, System.Collections.ArrayList y, bool bClosed)
        {
            External_AddPolyLine3D(x, y, null, bClosed);
        }

        /// <summary>An imported polyline with elevations (z may be null), saved to the job and added to its drawing.</summary>
        public void External_AddPolyLine3D(System.Collections.ArrayList x, System.Collections.ArrayList y, System.Collections.ArrayList z, bool bClosed)
        {
            if (x.Count < 2 || x.Count != y.Count)
                return;
            PolylineEntity polyline = new PolylineEntity();
            for (int i = 0; i < x.Count; i++)
            {
                PointRecord vertex = new PointRecord();
                vertex.Location.X = System.Convert.ToDouble(x[i]);
                vertex.Location.Y = System.Convert.ToDouble(y[i]);
                vertex.Location.Z = (z != null && i < z.Count) ? new MIRITIA.Core.XDouble(System.Convert.ToDouble(z[i]), true) : MIRITIA.Core.XDouble.NaN;
                polyline.Vertices.Add(vertex);
            }
            if (bClosed)
                polyline.AppendClosingVertex();
            else
                polyline.UpdateClosedFlag();
            polyline.Save(Document);
            Drawing.Entities.Add(polyline);
        }

        /// <summary>The exporters' conversion of the job's grid coordinates to a geodetic position.</summary>
        public bool External_CalculateLLH(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLon, out double dHeight)
        {
            return GpsStore.LocalToGeographic(dE, dN, dZ, out dLat, out dLon, out dHeight);
        }

        /// <summary>
        /// The job's localization as the survey reports read it (TRTKPolskiSUD): its method as
        /// TLocalizationMethod (the fit to the localization's points in the multi-point and
        /// similarity modes, the coordinate system's projection in the projection and coordinate
        /// system modes, 0 in any other), the points stored in its table, the labels of its
        /// horizontal and vertical modes and its geoid file.
        /// </summary>
        public void External_ExportLocalization(out int iType, out int i2PointsCount, out string sName, out string sTransType, out string sElevType, out string sRms, out string sGeoidFile)
        {
            CoordinateLocalizer localizer = GpsStore;
            XPAD.CoordSystems.LocalizationHorizMode mode = localizer.HorizontalMode;
            if (mode == XPAD.CoordSystems.LocalizationHorizMode.MultiPoints || mode == XPAD.CoordSystems.LocalizationHorizMode.Similarity)
                iType = (int)MIRITIA.ImportExport.TLocalizationMethod.LOC_2POINTS;
            else if (mode == XPAD.CoordSystems.LocalizationHorizMode.Projection || mode == XPAD.CoordSystems.LocalizationHorizMode.CoordinateSystem)
                iType = (int)MIRITIA.ImportExport.TLocalizationMethod.LOC_PROJ;
            else
                iType = 0;
            i2PointsCount = System.Math.Min(System.Math.Max(localizer.Adjustments.Count, 0), localizer.Adjustments.Points.Length);
            // The localization has no name of its own in the job, nor an RMS as text: both empty.
            sName = "";
            sRms = "";
            sTransType = localizer.GetHorizontalLabel(mode);
            sElevType = localizer.GetVerticalLabel(localizer.VerticalMode);
            sGeoidFile = localizer.GeoidFileName;
        }

        /// <summary>
        /// The job's coordinate system as the survey reports read it: its name and description,
        /// its datum's shift, rotation and scale to WGS84, its ellipsoid (name, semi-major axis,
        /// inverse flattening), its datum's name, its projection's code and its parameters (origin
        /// latitude, central meridian, false easting and northing, scale factor, standard
        /// parallels).
        /// </summary>
        public void External_ExportCoordinateSystemData(out string sName, out string sOpDesc, out double dWGS84DeltaX, out double dWGS84DeltaY, out double dWGS84DeltaZ, out double dWGS84RotX, out double dWGS84RotY, out double dWGS84RotZ, out double dWGS84Scale, out string sDatumName, out double dA1Factor, out double dA2Factor, out string sTrfName, out string sGridType, out string sTypeProj, out double dTrueOrigin, out double dMeridian, out double dFalseEasting, out double dFalseNorthing, out double dScaleFactor, out double dStd1, out double dStd2, out int iDimension, out double dFalseElevation, out double dCentralParallel, out double dStdVertical)
        {
            MIRITIA.CoordTransf.CoordSystem system = GpsStore.ActiveCoordSystem;
            sName = system.Name;
            sOpDesc = system.LocalizationDetails(true);
            dWGS84DeltaX = system.Datum.ShiftX;
            dWGS84DeltaY = system.Datum.ShiftY;
            dWGS84DeltaZ = system.Datum.ShiftZ;
            dWGS84RotX = system.Datum.RotX;
            dWGS84RotY = system.Datum.RotY;
            dWGS84RotZ = system.Datum.RotZ;
            dWGS84Scale = system.Datum.Scale;
            // The reports show this name as the ellipsoid's model, beside its semi-major axis.
            sDatumName = system.Ellipsoid.Name;
            dA1Factor = system.Ellipsoid.A;
            dA2Factor = system.Ellipsoid.InvF;
            sTrfName = system.Datum.Name;
            sTypeProj = system.ProjectionCodex;
            double[] p = system.Parameters;
            dTrueOrigin = p[0];
            dMeridian = p[1];
            dFalseEasting = p[2];
            dFalseNorthing = p[3];
            dScaleFactor = p[4];
            dStd1 = p[5];
            dStd2 = p[6];
            // The coordinate system holds no grid type, dimension, false elevation, central
            // parallel or vertical standard: each is empty.
            sGridType = "";
            iDimension = 0;
            dFalseElevation = 0;
            dCentralParallel = 0;
            dStdVertical = 0;
        }

        /// <summary>
        /// The points stored in the multi-point localization's table; dValue gives the scale of
        /// its fit (0 when the fit holds no scale).
        /// </summary>
        public int External_ExportLocalizationMultiPointsCount(out double dValue)
        {
            AdjustmentTable table = GpsStore.Adjustments;
            dValue = table.Scale;
            return System.Math.Min(System.Math.Max(table.Count, 0), table.Points.Length);
        }

        /// <summary>
        /// One point of the localization's table: its code and name, its geodetic position (and
        /// that position earth-centred), its grid position, its planar residual after the fit and
        /// its height residual through the job's localization (0 without both heights), and whether
        /// it is used horizontally and vertically. False past the table's points.
        /// </summary>
        public bool External_ExportLocalizationMultiPointsData(int index, out string sDescription, out MIRITIA.Core.TGPSPositionECEF PositionECEF, out MIRITIA.Core.GPSPosition PositionWGS84, out string sName, out MIRITIA.Core.XYZPoint pLocal, out double dHRMS, out double dVRMS, out bool bCanUseHoriz, out bool bCanUseVert)
        {
            AdjustmentTable table = GpsStore.Adjustments;
            if (index < 0 || index >= External_ExportLocalizationMultiPointsCount(out dHRMS))
            {
                sDescription = "";
                PositionECEF = new MIRITIA.Core.TGPSPositionECEF();
                PositionWGS84 = new MIRITIA.Core.GPSPosition();
                sName = "";
                pLocal = new MIRITIA.Core.XYZPoint();
                dHRMS = 0;
                dVRMS = 0;
                bCanUseHoriz = false;
                bCanUseVert = false;
                return false;
            }
            LocationRecord point = table.Points[index];
            sDescription = point.Code;
            sName = point.Name;
            PositionWGS84 = point.GpsPosition;
            PositionECEF = MIRITIA.Core.MathsTopo.LLH2ECEF(point.GpsPosition);
            pLocal = point.CartesianPosition;
            dHRMS = point.Accuracy;
            dVRMS = 0;
            double north, east;
            MIRITIA.Core.XDouble height;
            if (pLocal.Z.IsValue && GpsStore.TryConvertPoint(point.GpsPosition.Latitude, point.GpsPosition.Longitude, point.GpsPosition.Height, out north, out east, out height) && height.IsValue)
                dVRMS = height.Value - pLocal.Z.Value;
            bCanUseHoriz = point.UseHorizontal;
            bCanUseVert = point.UseVertical;
            return true;
        }

        // The same callbacks under the names the Polish survey report export hands them on by.
        public void ExportLocalization(out int iType, out int i2PointsCount, out string sName, out string sTransType, out string sElevType, out string sRms, out string sGeoidFile)
        {
            External_ExportLocalization(out iType, out i2PointsCount, out sName, out sTransType, out sElevType, out sRms, out sGeoidFile);
        }

        public void ExportCoordinateSystem(out string sName, out string sOpDesc, out double dWGS84DeltaX, out double dWGS84DeltaY, out double dWGS84DeltaZ, out double dWGS84RotX, out double dWGS84RotY, out double dWGS84RotZ, out double dWGS84Scale, out string sDatumName, out double dA1Factor, out double dA2Factor, out string sTrfName, out string sGridType, out string sTypeProj, out double dTrueOrigin, out double dMeridian, out double dFalseEasting, out double dFalseNorthing, out double dScaleFactor, out double dStd1, out double dStd2, out int iDimension, out double dFalseElevation, out double dCentralParallel, out double dStdVertical)
        {
            External_ExportCoordinateSystemData(out sName, out sOpDesc, out dWGS84DeltaX, out dWGS84DeltaY, out dWGS84DeltaZ, out dWGS84RotX, out dWGS84RotY, out dWGS84RotZ, out dWGS84Scale, out sDatumName, out dA1Factor, out dA2Factor, out sTrfName, out sGridType, out sTypeProj, out dTrueOrigin, out dMeridian, out dFalseEasting, out dFalseNorthing, out dScaleFactor, out dStd1, out dStd2, out iDimension, out dFalseElevation, out dCentralParallel, out dStdVertical);
        }

        public int ExportLocalizationMultiPointsCount(out double dValue)
        {
            return External_ExportLocalizationMultiPointsCount(out dValue);
        }

        public bool ExportLocalizationMultiPointsData(int index, out string sDescription, out MIRITIA.Core.TGPSPositionECEF PositionECEF, out MIRITIA.Core.GPSPosition PositionWGS84, out string sName, out MIRITIA.Core.XYZPoint pLocal, out double dHRMS, out double dVRMS, out bool bCanUseHoriz, out bool bCanUseVert)
        {
            return External_ExportLocalizationMultiPointsData(index, out sDescription, out PositionECEF, out PositionWGS84, out sName, out pLocal, out dHRMS, out dVRMS, out bCanUseHoriz, out bCanUseVert);
        }
    }
}
