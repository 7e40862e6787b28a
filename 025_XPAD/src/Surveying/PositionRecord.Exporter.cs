namespace Surveying
{
    /// <summary>
    /// The job details that the job's text file carries beside the record's texts: its
    /// description (the header's first text, written before the notes) and the language and
    /// sensibility that its header's reader (SurveyExporter.ReadHeader) sets. The record's
    /// file layout (Read, Write) holds no place for them, so they are kept in memory.
    /// </summary>
    public partial class PositionRecord
    {
        public string Description = "";
        public string c_StrLanguage = "";
        public string c_sensibility = "";
    }
}
