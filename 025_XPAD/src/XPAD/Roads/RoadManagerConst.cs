namespace XPAD.Roads
{
    /// <summary> The road manager's constants: the indices of its strings (RoadManager.strings), the name of its section in the language files, and the ellipsis and space its texts are joined with. </summary>
    internal static class RoadManagerConst
    {
        internal const int STRING_ADDING = 0;
        internal const int STRING_IMPORTING_BUT_CANT_CANCEL = 1;
        internal const int STRING_IMPORTING_FILE = 2;
        internal const int STRING_IMPORT_FILE_ERROR = 3;
        internal const int STRING_IMPORT_FILE_OK = 4;
        internal const int STRING_IMPORT_VP_FILE = 5;
        internal const int STRING_LOADING_BUT_CAN_CANCEL = 6;
        internal const int STRING_MAXWIDTH_DEFAULT_NAME = 7;
        internal const int STRING_MENU_IMPORT_AXIS_DXF = 8;
        internal const int STRING_MENU_IMPORT_AXIS_FIKSU = 9;
        internal const int STRING_MENU_IMPORT_AXIS_TXT = 10;
        internal const int STRING_MENU_IMPORT_AXIS_XML = 11;
        internal const int STRING_MENU_IMPORT_AXIS_XROAD = 12;
        internal const int STRING_POINTS_ADDED = 13;
        internal const int STRING_POLYLINE_PLAN = 14;
        internal const int STRING_ROADS_LIST_EMPTY = 15;
        internal const int STRING_ROAD_DELETE_BUTTON = 16;
        internal const int STRING_ROAD_DELETE_QUESTION = 17;
        internal const int STRING_SELECT_IMPORT_TYPE_CAPTION = 18;
        internal const int STRING_SETTINGS_CAPTION = 19;
        internal const int STRING_SETTINGS_VIEW_PROFILE = 20;
        internal const string ROAD_MANAGER_MODULE_NAME = "RoadManager";
        internal const string ELLIPSES = "...";
        internal const string SPACE = " ";
    }
}
