namespace XPAD.Settings
{
    public partial class TReportSettings
    {
        /// <summary>
        /// Whether the report's cells get a margin (non-zero: yes), as the stakeout and field
        /// book reports read it; nothing in the settings sets it, so the reports have none.
        /// </summary>
        public int UseCellMargin;
    }
}
