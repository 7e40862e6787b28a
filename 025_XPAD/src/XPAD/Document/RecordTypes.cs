namespace XPAD.Document
{
    /// <summary>
    /// The record types that the jobs list looks for in a job file: MIRITIA_GPSP is the job's
    /// position record (PositionRecord), the type the job's reader hands to ReadRecord00.
    /// </summary>
    internal static class RecordTypes
    {
        public static int MIRITIA_GPSP { get { return Surveying.ResourceIds.GetInt(101742) + 9; } }
    }
}
