namespace MIRITIA.ReportExport
{
    /// <summary>
    /// Measurement-book record types as the type callback reports them; the values are the
    /// record codes of <see cref="MIRITIA.ImportExport.ImportExport"/>.
    /// </summary>
    internal enum TMeasType
    {
        typeGPS = 302,
        typeTPSMeasure = 306
    }
}
