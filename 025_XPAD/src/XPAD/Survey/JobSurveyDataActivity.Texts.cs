namespace XPAD.Survey
{
    public partial class JobSurveyDataActivity
    {
        /// <summary>The names of the positions of the screen's titles and messages in its page titles, loaded from the language file.</summary>
        private enum FieldLabels
        {
            INFO = 0,
            MSG_WARNING_BIG_COLLECTION = 1,
            MSG_WARNING_DELETE = 2,
            MSG_CODELIST_ASSIGNED = 3,
            INF_GIS_FEATURES_EXISTING = 4,
            TXT_IMPORT = 5,
            CODELIST_WINDOW_TITLE = 6,
            MSG_WINDOW_TITLE = 7,
            LBL_XDO_SYSTEM_NAME = 8,
            TXT_WORDING_FILE = 9,
            INF_WORDING_IMPORT_TITLE = 10,
            EXPORT_CONTROLS_TO_XDO_AS_OBSERVATIONS_AUTOSAVE = 11,
            EXPORT_CONTROLS_TO_XDO_AS_OBSERVATIONS_ONLY = 12,
        }

        /// <summary>The separator between an axis' title and the coordinate's name in the invert menu.</summary>
        private static class Sizes
        {
            public const string coordinateSeparator = ": ";
        }
    }
}
