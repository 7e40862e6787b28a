namespace XPAD.Settings
{
    /// <summary>
    /// The positions of the NTRIP servers screen's texts in its language form; they also serve as its bar button ids.
    /// </summary>
    public static class AppResource
    {
        public const int SETTINGS_NTRIPSETTINGS = 0;
        public const int COMMON_BACK = 1;
        public const int COMMON_MENU = 2;
        public const int COMMON_DELETE = 3;
        public const int COMMON_ADD = 4;
        public const int SETTINGS_EMPTYNTRIPSERVERPROFILES = 5;
        public const int COMMON_EDIT = 6;
        public const int COMMON_SELECTALL_DOTTED = 7;
        public const int COMMON_DESELECTALL_DOTTED = 8;
        public const int SETTINGS_ACTIONS = 9;
        public const int COMMON_SELECT_DOTTED = 10;
        public const int COMMON_CONFIRMATION = 11;
        public const int SETTINGS_CONFIRM_DELETE_ITEM = 12;
        public const int SETTINGS_IP = 13;
        public const int SETTINGS_PORT = 14;
    }
}
