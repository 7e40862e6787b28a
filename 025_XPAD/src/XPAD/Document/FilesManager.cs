namespace XPAD.Document
{
    /// <summary>The search pattern of the jobs list: any name, the job extension added by the caller.</summary>
    internal static class FilesManager
    {
        public const string FolSearchPattern = "*";
    }
}
