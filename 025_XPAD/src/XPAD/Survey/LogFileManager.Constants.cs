namespace XPAD.Survey
{
    public partial class LogFileManager
    {
        /// <summary>
        /// The app-wide values that the log file screen reads under XPad: its intent's keys, the
        /// share screen's, the list options and the zip that it shares. No file of the app holds
        /// them; the keys of the share screen are its own, the others plain names of this build.
        /// </summary>
        private static class XPad
        {
            /// <summary>No list position (nothing picked).</summary>
            public const int NoParameter = -1;

            /// <summary>The key of the log source (LogFileType) that the screen is opened with.</summary>
            public const string INTENTPARAM_SELECTEDPARAM = "_selectedparam";

            /// <summary>The zip of the downloaded log files, in the app's data folder, that the share screen sends.</summary>
            public const string SHARING_FILENAME = "LogFiles.zip";

            /// <summary>The share screen's list of files to send.</summary>
            public const string INTENTPARAM_FILENAMETOSHARE = XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_FILE;
            public const string INTENTPARAM_DEFAULTFILENAMETOSHARE = "_defaultfilename";
            public const string INTENTPARAM_PREFERRED_MAIL = "_preferredmail";

            /// <summary>The list options, as the app's other lists set them (swipe and multi-delete on).</summary>
            public static class AppOptions
            {
                public const int SwipeRightToDelete = 1;
                public const int DefaultMultiDelete = 1;
            }
        }

        /// <summary>The tags of the selection menu's entries: their positions, which OnSelectionMenu reads.</summary>
        private static class COMMANDS_MENU
        {
            public const long SELECTALL = MENUITEM_SELECTALL;
            public const long DESELECTALL = MENUITEM_DESELECTALL;
            public const long TRASH = MENUITEM_MULTIDELETE;
        }
    }
}
