namespace XPAD.ImportExport
{
    /// <summary>
    /// The names the Google Earth export's files take: the KML file's extension (the exporter's
    /// own), the zipped forms, and the folder of its pictures, which the exporter writes beside the
    /// KML file as the file's name followed by "_kml" (TGoogleEarthKML), so the share screen's
    /// renaming (ExportKMLActivity.RefreshKmlSketches) finds it by the same join.
    /// </summary>
    internal static class MIRITIARoot
    {
        internal const string DefaultKMLExtension = MIRITIA.ImportExport.TGoogleEarthKML.DEFAULT_EXT;
        internal const string DefaultKMZExtension = ".kmz";
        internal const string DefaultZipExtension = ".zip";
        internal const string DefaultKMLDir = "/";
        internal const string DefaultKMLSketchExtension = "_kml";
    }

    /// <summary>The item the Google Earth export's lists open on: the first.</summary>
    internal enum ECollectionType { cmCollection = 0 }
}
