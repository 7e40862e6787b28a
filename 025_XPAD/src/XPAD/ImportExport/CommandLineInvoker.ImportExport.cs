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

        /// <summary>The exporters' conversion of the job's grid coordinates to a geodetic position.</summary>
        public bool External_CalculateLLH(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLon, out double dHeight)
        {
            return GpsStore.LocalToGeographic(dE, dN, dZ, out dLat, out dLon, out dHeight);
        }
    }
}
