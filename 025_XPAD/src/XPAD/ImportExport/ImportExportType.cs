namespace XPAD.ImportExport
{
    /// <summary>
    /// The kind of import or export a screen runs or reports on (ExportRep reads it as a short
    /// intent extra; the import and export screens pass it with their messages).
    /// </summary>
    public enum ImportExportType : short
    {
        Export_FieldBook_Y2012 = 0,
        Export_FieldBook_Y2007,
        Export_GeoBook_Y2012,
        Export_GeoBook_Y2007,
        Import_FieldBook,
        Import_StandardTextFile,
        Export_TheBook,
        Export_OsservatoreEST20,
        ExportToMicroStation,
        ImportGSI,
        ImportXPADXML,
        ImportShapeESRI,
        ImportCADNET,
        ImportTHEOTACHY,
        ImportKOF,
    }
}
