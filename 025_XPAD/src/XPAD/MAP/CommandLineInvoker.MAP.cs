namespace Surveying
{
    /// <summary>The job's map settings and record file under the names the map screens use.</summary>
    public partial class CommandLineInvoker
    {
        public XPAD.MAP.TMapsManager Legend { get { return MapSettings; } }
        public RecordFile DB { get { return reader; } }
        public RecordFile cRepository { get { return reader; } }
    }
}
