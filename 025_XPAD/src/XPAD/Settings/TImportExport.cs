namespace XPAD.ImportExport
{
    /// <summary>
    /// The coordinate schemes of the job's own export file (ApplicationSettings.ExportDataType), as
    /// the misc settings page sets and reads them; each is its place in that page's scheme list
    /// (the source gives no values).
    /// </summary>
    public static class TImportExport
    {
        public const short VERSION_6 = 0;
        public const short VERSION_7 = 1;
        public const short VERSION_7_1 = 2;
        public const short VERSION_8 = 3;
        public const short MICRODRONES = 4;
    }

    /// <summary>
    /// The export formats the misc settings page tells apart (ApplicationSettings.ExportType, which
    /// holds a TExportFormat.ID, that is a MainExport.EXPORT_* number).
    /// </summary>
    public static class TExportFile
    {
        /// <summary>The job's own file ("RESTORE BIN" in GetExportList).</summary>
        public const short XPAD = MainExport.EXPORT_XPAD_OFFICE;
        public const short ASCII = MainExport.EXPORT_ASCII;
        /// <summary>No format of GetExportList gives it; a number that no EXPORT_* takes.</summary>
        public const short MICRODRONES = 33;
    }
}
