namespace XPAD.Monitor
{
    /// <summary>
    /// The extras the monitoring results screen sends its exports with: the files go under the key the
    /// share screen takes its files by (ShareFileActivity2.PARAM_SHARE_FILE, as the KML export sends
    /// them); the other keys are their own names and the kinds are numbered in the order named.
    /// </summary>
    public static class ExportConstants
    {
        public const string EXTRA_FILES_PATH = "_file";   // ShareFileActivity2.PARAM_SHARE_FILE
        public const string EXTRA_SHARE_TYPE = "EXTRA_SHARE_TYPE";
        public const string EXTRA_FILE_FORMAT = "EXTRA_FILE_FORMAT";
        public const string EXTRA_EXPORT_REPORT = "EXTRA_EXPORT_REPORT";
        public const string EXTRA_REPORT_SOURCE = "EXTRA_REPORT_SOURCE";
        public const short SHARE_BY_EMAIL = 0;
        public const short FILE_FORMAT_ASCII = 0;
        public const short FILE_FORMAT_SPATIAL = 1;
    }
}
