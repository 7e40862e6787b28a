using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>
        /// The styles that the GPS and TPS sections of the field book report read, by their position in
        /// the report's style list as BuildReportStyles adds them: the plain left style, the plain
        /// centred one, the bold left one and the bold left one with a bottom border.
        /// </summary>
        private enum StyleNames
        {
            ROW_WHITE = 0,
            ROW_GREY = 1,
            ROW_TOTAL = 2,
            H1 = 9
        }

        /// <summary>
        /// The cell width that the GPS section gives each cell; 0 is the report's own width, as
        /// AddCell takes it by default.
        /// </summary>
        private static class Account
        {
            public const int SelectedColorSurvey = 0;
        }

        /// <summary>
        /// The GPS section's labels, by number in the app's string table (hidden, see
        /// Surveying.StringTable).
        /// </summary>
        private static class Languages
        {
            public static string TextL(int id)
            {
                return StringTable.GetString2(id);
            }
        }

        /// <summary>The separators and the dilution-of-precision names of the GPS section.</summary>
        private static class UnicodeSymbols
        {
            public const string SPACE = " ";
            public const string BULLET = "\u2022 ";
            public const string HORIZONTAL_BAR = "\u2015";
            public const string HORIZONTAL_BAR_SPACED = " \u2015 ";
            public const string PDOP = "PDOP";
            public const string HDOP = "HDOP";
            public const string VDOP = "VDOP";
        }
    }
}
