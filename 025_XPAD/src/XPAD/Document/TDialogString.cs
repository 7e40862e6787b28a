namespace XPAD.Document
{
    /// <summary>
    /// The places of the point import list's texts in its screen's strings (dlgImpPointsGFD.labels),
    /// after the entries that the screen reads by number.
    /// </summary>
    internal enum TDialogString
    {
        SEARCH_REFPOINTS = 1876,
        SEARCH_POINTS,
        EXPORT_FILE,
        REFERENCE_2_TOPOGRAPHIC,
        IMPORT_POINTS,
        REF_POINTS,
        POINTS
    }
}
