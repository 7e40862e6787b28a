namespace Surveying
{
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// Whether the job's backup copy is kept while it is written; the point import turns it off
        /// while it writes many points and on again when it is done.
        /// </summary>
        public bool BackupEnabled { get; set; } = true;

        /// <summary>
        /// The job's details that the new job screen shows when it edits the open job: its
        /// reference file, note, GIS library and address. They last as long as the open job.
        /// </summary>
        public JobProperties DocumentProperties = new JobProperties();

        public class JobProperties
        {
            public string filePath = "";
            public string annotation = "";
            public string inputGISLibReference = "";
            public string Address1 = "";
            public string Address2 = "";
        }
    }
}
