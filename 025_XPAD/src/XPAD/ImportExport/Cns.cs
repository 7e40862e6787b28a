namespace XPAD.ImportExport
{
    // The report screen's (ImportReport) language form, its extras (the class's own keys) and the
    // positions of its texts in that form, and the positions of the export screen's progress and
    // error texts in its messages, after those it uses by number. The forms' files hold none yet.
    internal static class Cns
    {
        internal const string Intro_Strings = "ImportReport";
        internal const string Intro_FormatName = ImportReport.PARAM_REPORT_FORMAT;
        internal const string Intro_Type = ImportReport.PARAM_REPORT_TYPE;
        internal const int Intro_Activity_Import_Report = 0, Intro_Activity_Export_Report = 1, Intro_Export_Format = 2,
            Intro_Export_Report_Count = 3, Intro_Export_Report_Ignored = 4, Intro_Export_Report_Renamed = 5,
            Intro_Export_Report_Rewrites = 6;
        internal const int Intro_Progress_Export = 31, Intro_Export_ExportError = 32;
    }

    internal static class XpadConsts
    {
        // Between the report's name and the format's name in its title.
        internal const string TITLE_DELIMITER = " - ";
    }
}
