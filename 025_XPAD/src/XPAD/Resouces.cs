namespace XPAD
{
    /// <summary>
    /// The X-Live dialog's language form (its own name) and the places of the captions it reads by
    /// number, after the entries its setup page reads by name (XLiveStrings).
    /// </summary>
    internal static class Resouces
    {
        public const string dlgXLive = "dlgXLive";
        public const int XLIVE = 18, SETTINGS = 19, DISCONNECT = 20, ACTION_SAVE = 21, CONNECT = 22, CHAT = 23;
    }
}
