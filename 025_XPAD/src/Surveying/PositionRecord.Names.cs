namespace Surveying
{
    /// <summary>
    /// The job details under the names that the job's opening (CommandLineInvoker.RunTask) sets
    /// them by (the first, the second and the last of the record's texts), and the GPUID screen's.
    /// </summary>
    public partial class PositionRecord
    {
        public string FirstText { get { return Source; } set { Source = value; } }
        public string SecondText { get { return Target; } set { Target = value; } }
        public string LastText { get { return Notes; } set { Notes = value; } }

        // The job and user ids that the receiver's GPUID screen keeps with the job: the record's
        // two texts that nothing else names (which text holds which is not given; README says so).
        public string JobID { get { return Body; } set { Body = value; } }
        public string UserID { get { return Category; } set { Category = value; } }

        /// <summary>Writes the record to the job file at that path.</summary>
        public void Save(string path)
        {
            RecordFile file = new RecordFile(CommandLineInvoker.CodePage);
            if (file.Open(path, false))
            {
                try { Write(file); }
                finally { file.CloseFiles(); }
            }
        }
    }
}
