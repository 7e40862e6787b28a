namespace XPAD
{
    /// <summary>
    /// The numbers the Google Earth export screen takes from the main screen: its export result
    /// (ok, 0) and the request code of the share screen it opens.
    /// </summary>
    public partial class MainActivity
    {
        public const int ET_EXPORT_RESULT_OK = 0;

        // Whether the progress dialogs of the survey report exports can be cancelled (their
        // cancelable flag): nothing in the app sets a debug mode, so it stays off.
        public static bool DebugMode;

        public enum MainActivityReturnCode
        {
            ShareFile = 1
        }
    }
}
