using MIRITIA.Report;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity
    {
        /// <summary>
        /// The report's styles by the place BuildReport gives them in the style list: the bold
        /// title, the bold grey header, the coloured value and the plain cell styles.
        /// </summary>
        private enum ReportStyleName
        {
            Title = 0,
            Header = 1,
            Value = 2,
            Cell = 3
        }

        /// <summary>The text of a value that cannot be given (a height without both heights): a hidden string.</summary>
        private static class XPADApp
        {
            public const int M_STR_APPLICATION_NOT_AVAILABLE = 0;
        }

        private static class Helpers
        {
            public static string res_get_string(int id) { return Surveying.StringTable.GetString(id); }
        }
    }

    /// <summary>
    /// The report calls in the form the stakeout report's tables make them: a cell named by its
    /// place (the name is not kept) and a style named on creation.
    /// </summary>
    internal static class StakeoutReportCalls
    {
        public static void AddCell(this XPADReport report, ReportCellDataType dataType, string value, ReportStyle style,
            string cellName, uint rowspan, uint colspan, ReportCellBorder border)
        {
            report.AddCell(dataType, value, style, 0, rowspan, colspan, border);
        }

        public static ReportStyle AddStyle(this XPADReport report, ReportStyle_HorizontalAlignment horizontalAlignment,
            ReportStyle_VerticalAlignment verticalAlignment, string styleName)
        {
            return report.AddStyle(horizontalAlignment, verticalAlignment);
        }
    }
}
