namespace MIRITIA.FileDialogs
{
    /// <summary>
    /// What a caller lets the file dialogs do with the app's files: the coordinate systems screen
    /// passes ACTAPPUSESFILE_DELETE as the dialogs' show-delete-button extra.
    /// </summary>
    public static class AppUsesFiles
    {
        public const bool ACTAPPUSESFILE_DELETE = true;
    }
}
