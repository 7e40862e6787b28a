namespace XPAD.Settings
{
    public partial class TReportSettings
    {
        /// <summary>
        /// The report page's orientation (a ReportOrientation: 0 portrait), as the field book's
        /// report reads it; nothing in the settings sets it, so the report is portrait.
        /// </summary>
        public int PageOrientation;
    }
}
