namespace XPAD
{
    /// <summary>The extra under which the save dialog hands back the chosen path (SaveFileActivity's own).</summary>
    internal static class DialogSavePath
    {
        public const string PARAM_PATH = MIRITIA.FileDialogs.SaveFileActivity.PARAM_SELECTED_FILE;
    }
}
