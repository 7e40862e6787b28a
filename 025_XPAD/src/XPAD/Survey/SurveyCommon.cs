namespace XPAD.Survey
{
    /// <summary>The files that the line-work screen (dlgLineWork) offers to load its line templates from.</summary>
    public static class SurveyCommon
    {
        /// <summary>The line templates' file beside the job, as the template screen (dlgLineWorkSaveTemplate) writes them.</summary>
        public const string FILE_COMMENTS = "Lineworks.tpl";

        /// <summary>The file chooser's filter that shows every file.</summary>
        public const string FILE_ALL_EXT = "*.*";
    }
}
