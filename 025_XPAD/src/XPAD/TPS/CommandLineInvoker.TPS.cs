namespace Surveying
{
    /// <summary>Members of the job that the TPS, GPS and Monitor screens use.</summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The name of the reports written beside the job (station setup, field book); the report
        /// gives it the extension of the format it is saved in.
        /// </summary>
        public const string ReportFileName = "Report.xml";

        /// <summary>The name of the monitoring results report written in the app's data folder (each export replaces it).</summary>
        public const string REPORT_EXPORTED_FILENAME = "MonitorReport.xml";

        /// <summary>
        /// The station setup's backsight options: the backsight given as a point (DoubleStation) and
        /// a backsight point required and checked, with the angle mode free to change
        /// (SmartTargetType). Both are off until a setup turns them on: the backsight is then an azimuth.
        /// </summary>
        public class TStationBacksightOptions
        {
            public bool DoubleStation;
            public bool SmartTargetType;
        }

        public TStationBacksightOptions tps = new TStationBacksightOptions();
    }
}
