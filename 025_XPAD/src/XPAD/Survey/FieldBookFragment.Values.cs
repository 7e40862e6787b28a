namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>The width given to the cells of the report's header rows: 0, the report's own width, as AddCell takes it by default.</summary>
        private const int TOPO_REPORT_FIXED_HEIGHT = 0;

        /// <summary>
        /// The job data screen's filters of the field book (tested as bits of its SurveyDataFlags):
        /// the measured points and the GIS files. Bits past the screen's modes, so none sets them.
        /// </summary>
        internal enum SurveyFilter
        {
            SVF_POINTS = 0x20000000,
            SVF_GIS = 0x40000000
        }

        /// <summary>
        /// The entry types the field book list tells apart: the survey's drawing records are the
        /// echo-sounder lines (ESounderLine's 41) that the echo view opens from this list; the
        /// metadata and GPS file records take the types after it.
        /// </summary>
        internal static class RecordType
        {
            public const int SurveyDrawingData = 41;
            public const int SurveyMetaData = 42;
            public const int GPSFile = 43;
        }

        /// <summary>The character that splits a remote image note into its title and its text; a character typed notes do not hold (the unit separator).</summary>
        internal static class Remote
        {
            public const char REMOTE_IMAGE_NOTE_SEPARATOR = '\u001F';
        }

        /// <summary>
        /// The field book tables of the report, between the localization and the entries
        /// (ProcessFieldbook). Nothing in the source says which tables these are, so none are added.
        /// </summary>
        private void FillFieldBookReportTables(MIRITIA.Report.XPADReport report)
        {
        }
    }
}
