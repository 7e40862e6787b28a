namespace XPAD.Document
{
    /// <summary>
    /// The intent extras that hand a file's name between the jobs screens: the jobs manager puts
    /// the site under EXTRA_FILENAME when it opens the new job screen, which reads it back, and the
    /// pickers it starts hand their chosen file back the same way. No file held the keys; these
    /// are plain names of this build.
    /// </summary>
    public static class FileUriHandler
    {
        public const string EXTRA_FILENAME = "_filename";
        public const string EXTRA_DOTEXTENSIONTOFIND = "_dotextensiontofind";
    }
}
