namespace XPAD
{
    /// <summary>
    /// The extras under which the X-Live chat's choice of attachments comes back (the chat picks
    /// them with the app's file dialog): the chosen file under the file dialog's own key, other
    /// local files (separated by ';') and a network link, which the file dialog does not give.
    /// </summary>
    internal static class DialogAttachBrowser
    {
        public const string ATTACH_FIRST = MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE;
        public const string ATTACH_LAN = "_attachLan";
        public const string ATTACH_NETWORK = "_attachNetwork";
    }
}
