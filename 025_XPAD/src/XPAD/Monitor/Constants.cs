namespace XPAD.Monitor
{
    /// <summary>Fixed values of the monitoring screens and reports: report cell sizes, the text marks of session notes and results.</summary>
    internal static class Constants
    {
        // Report cells, in the report's units.
        internal const int REPORT_CELL_HEIGHT = 20;
        internal const int REPORT_CELL_WIDTH_NORMAL = 100;
        internal const int REPORT_CELL_WIDTH_LOW = 60;

        // A session's note in the fieldbook holds its ID between these two marks.
        internal const string MIRITIA_FIELDBOOK_SESSION_SESSION = "#SESSION:";
        internal const string MIRITIA_FIELDBOOK_SESSION_END = "#";

        // Heads a displacement column (dE, dN, dZ) and parts a column title.
        internal const string MIRITIA_DISPLACEMENT_PREFIX = "d";
        internal const string MIRITIA_DELIMITER = " ";

        internal const string CHAR_SPACE = " ";
        internal const string CHAR_EMPTY = "";
        // A target height not yet read.
        internal const float INVALID_HEIGHT = -9999f;

        internal const string LNG_MonitorTPSResultActivity = "MonitorTPSResult";

        internal static string Space()
        {
            return CHAR_SPACE;
        }
    }
}

namespace XPAD.Monitor
{
    /// <summary>The line break between the parts of a monitoring report message.</summary>
    internal static class MASConstants
    {
        internal static readonly string nl = MIRITIA.Core.Common.CR;
    }
}
