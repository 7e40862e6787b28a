namespace Surveying
{
    /// <summary>
    /// The job's monitoring session counters that the Monitor screens keep in its settings: the
    /// number of the last session (Header.Version: the settings' header, Report, whose version the
    /// job file keeps; each session of reference points raises it) and the counter the next
    /// session's point names start from (mIniSession.CounterStartPoint, 0-based; the settings
    /// screen shows it 1-based through ExchangeMeasures.PointsCount).
    /// </summary>
    public partial class MeasurementSettings
    {
        public ref ReportHeader Header { get { return ref Report; } }
        public MonitorSessionStart mIniSession = new MonitorSessionStart();
        public MonitorSessionStart ExchangeMeasures { get { return mIniSession; } }

        /// <summary>The document instance (CommandLineInvoker.mCurrentInstanceID) that last changed these settings.</summary>
        public int EditingInstance;

        public void setFieldEditingInstance(int instanceID)
        {
            EditingInstance = instanceID;
        }

        /// <summary>Writes the settings, the session number with them, to the job's file.</summary>
        public void SaveDataLogger(RecordFile file)
        {
            WriteTo(file);
        }
    }

    public class MonitorSessionStart
    {
        public ushort CounterStartPoint;
        public int PointsCount { get { return CounterStartPoint; } }
    }

    public partial class CommandLineInvoker
    {
        private static int instanceCount;

        /// <summary>A number of its own for each document opened while the app runs.</summary>
        public readonly int mCurrentInstanceID = System.Threading.Interlocked.Increment(ref instanceCount);

        /// <summary>The job's file, which the monitoring sessions write their notes and settings to.</summary>
        public RecordFile DataLogger { get { return reader; } }
    }
}
