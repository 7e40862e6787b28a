namespace Surveying
{
    /// <summary>
    /// The job document's members that the import and export screens use under their own names.
    /// </summary>
    public partial class CommandLineInvoker
    {
        // The drawing export's file, beside the job (a plain name of this build: no file of the
        // app held it).
        public const string ExportFileName = "Export.dxf";

        /// <summary>The job's record file, which the drawing settings are saved to.</summary>
        public RecordFile ActiveDocumentFile { get { return reader; } }
    }
}
