namespace Surveying
{
    /// <summary>
    /// The checks that a job file's reader attaches to its RecordFile (the job's compaction, an
    /// external drawing's import, the jobs list's last-record probe).
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>A record header is valid when it starts inside the file and spans at least its own header.</summary>
        public static bool IsValidRecordHeader(ushort version, DeviceSettings record)
        {
            return record != null && record.StartTicks >= 0 && record.BufferSize >= (uint)record.Limit;
        }

        /// <summary>A record's type is valid when it is set, not the type that a reset header holds.</summary>
        public static bool IsValidRecordType(ushort version, DeviceSettings record)
        {
            return record != null && record.IntervalMs != DeviceSettings.DefaultInterval;
        }
    }
}
