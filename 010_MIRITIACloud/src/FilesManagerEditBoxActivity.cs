namespace MIRITIA.Cloud
{
    /// <summary>
    /// The extras of the cloud file browser (CloudJob) under the names that the jobs screen uses:
    /// the folder it starts in is CloudJob's PARAM_WORK_PATH; the kind of selection (files or a
    /// folder) CloudJob does not read.
    /// </summary>
    public static class FilesManagerEditBoxActivity
    {
        public const string EXTRA_STARTDIRECTORY = CloudJob.PARAM_WORK_PATH;
        public const string EXTRA_TYPE_SELECTION = "_typeSelection";

        public enum SelectionTypes { FILE, FOLDER }
    }
}
