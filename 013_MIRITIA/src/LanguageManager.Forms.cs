namespace MIRITIA
{
    /// <summary>
    /// The forms of the language files that the app's screens load by name, and the places of the
    /// strings they read in them (numbered after the entries each screen reads, in the order it
    /// reads them; an entry read with "+ 1" or "+ 2" takes the places after it).
    /// </summary>
    public static partial class LanguageManager
    {
        public const string MIRITIA_ACTIVITIES = "MIRITIA_ACTIVITIES";
        public const string BG_SURFACES = "BG_SURFACES";
        public const string STAKEOUTOBJECT_ARRAY = "STAKEOUTOBJECT_ARRAY";

        // The coordinate systems screen (form MIRITIA_ACTIVITIES).
        public const int COORDSYSSET_TITLE = 0;
        public const int COORDSYSSET_MENU_COORD_SYSTEM_ITEM = 1;
        public const int COORDSYSSET_MENU_PARAMETERS_CARTOGRAPHIC_ITEM = 2;
        public const int COORDSYSSET_MENU_BASE_SHIFTING_FOR_GPS_POSITION_ITEM = 3;
        public const int COORDSYSSET_MENU_TPS_COEFF_ITEM = 4;
        public const int COORDSYSSET_MENU_PARAMETERS_CARTOGRAPHIC_DESCRIPTION = 5;
        public const int COORDSYSSET_GRID_AVERAGE_ELEVATION = 6;
        public const int COORDSYSSET_GRID_SCALE_FACTOR = 7;
        public const int COORDSYSSET_MENU_TPS_COEFF_DESCRIPTION = 8;
        public const int COORDSYSSET_NOZERO_SYSTEM = 9;
        public const int COORDSYSSET_SELECT_SYSTEM = 10;
        public const int XPORE_IMPORT_FROM_FILE_SYSTEM_COORD = 11;
        public const int XPORE_EXPORT_TO_FILE_SYSTEM_COORD = 12;
        public const int XPORE_LATTHEX_EXPORT_TO_FILE_SYSTEM_COORD = 13;
        public const int XPORE_OGEDGRID_EXPORT_TO_FILE_SYSTEM_COORD = 14;
        public const int XPORE_SEND_TO_COORD_BOOK = 15;
        public const int XPORE_SHARE_CART_SYSTEM_DATUM = 16;
        public const int XPORE_PARAMETERS_DESCRIPTION = 17;
        public const int COORDSYSSET_NO_CLOUD_SERVER = 18;
        public const int COORDSYSSET_TASK_MESSAGE = 21;
        public const int COORDSYSSET_UPLOAD_MESSAGE = 23;
        public const int COORDSYSSET_SHARE_DONE = 25;
        public const int COORDSYSSET_SHARE_FAILED = 27;
        public const int COORDSYSSET_ACTIVATE_BASE_ERROR = 29;

        // The instrument profile list's title in the communication strings.
        public const int sTILTEXTINSTPROFILE = 0;

        // The line-work tools dialog: its form, and its title and tools in it.
        public static class language
        {
            public const string DialogLineworkTools = "DialogLineworkTools";
        }

        public static class AppBar
        {
            public const int Title = 0;
        }

        // The bottom bars' shared texts (form LanguageStrings): the help button's.
        public static class LanguageStrings
        {
            public static string BarHelp { get { return FormText("LanguageStrings", 0); } }
        }

        public static class DialogLineworkTools
        {
            public const int IdCloseMenu = 1, IdFreeLine = 2, IdOrthogonalLine = 3, IdAlignedLine = 4,
                IdPolylineByChainages = 5, IdPolylineByOffsets = 6, IdPolylineByDistances = 7,
                IdPolylineByBearings = 8, IdPolylineByCoordinates = 9, IdRotatePolyline = 10,
                IdPolylineFromPhoto = 11, IdPolylineByIntersections = 12, IdVertices = 13, IdArcs = 14,
                IdInflectionPoints = 15;
        }
    }
}
