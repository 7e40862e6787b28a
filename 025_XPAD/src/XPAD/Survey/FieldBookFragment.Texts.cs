namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>
        /// The positions of the surface, setup and report texts in the hosting screen's strings
        /// (JobSurveyDataActivity.PageTitles), after the positions its pieces read by number.
        /// </summary>
        private static class IDB
        {
            public const int IDB_SURFACE = 164;
            public const int IDB_SURFACE_NAME = 165;
            public const int IDB_POINT_NOT_FOUND = 166;
            public const int IDB_ESOUNDER_SURFACE_BUILD = 167;
            public const int IDB_TPS_SETUP_KNOWN_POINT = 168;
            public const int IDB_TPS_SETUP_KNOWN_AZIMUTH = 169;
            public const int IDB_TPS_SETUP_RESECTION = 170;
            public const int IDB_TPS_SETUP_LOCAL_RESECTION = 171;
            public const int IDB_TPS_SETUP_HEIGHT_TRANSFER = 172;
            public const int IDB_TPS_SETUP_MULTIPLE_POINTS = 173;
            public const int IDB_TPS_SETUP_QUICK = 174;
            public const int IDB_REPORT_TITLE = 175;
            public const int IDB_OFFSET_RIGHT = 176;
        }

        /// <summary>The width, in characters, of the text report's header lines.</summary>
        private const int PDFLineWidth = 80;
    }
}
