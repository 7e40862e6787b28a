namespace Surveying
{
    /// <summary>
    /// The job's busy flag under the name the monitoring points list raises while it deletes
    /// points in the background (as IsDuringExport and SessionStarting).
    /// </summary>
    public partial class CommandLineInvoker
    {
        public bool BulkUpdate { get { return IsImporting; } set { IsImporting = value; } }
    }
}
