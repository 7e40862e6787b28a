namespace Surveying
{
    // The app's own constants and strings are hidden behind numbers. Their table is not part of
    // this source and is not rebuilt: each getter gives its type's default (see README.md).
    public static class ResourceIds
    {
        public static int GetInt(int id) => 0;
        public static double GetDouble(int id) => 0.0;
        public static float GetSingle(int id) => 0f;
        public static void InitializeArray(int[] array, int id) { }
        public static void FillArray(int[] array, int id) { }
        public static void FillIntArray(int[] array, int id) { }
    }

    // The same hidden constants, under the name that some screens use.
    public static class ConstantTable
    {
        public static int GetInt(int id) => ResourceIds.GetInt(id);
        public static double GetDouble(int id) => ResourceIds.GetDouble(id);
    }

    // The same hidden constants, under the name that the surface dialogs and an exporter use.
    public static partial class ResourceStrings
    {
        public static int GetInt(int id) => ResourceIds.GetInt(id);
    }

    // The same hidden strings, under the name that some screens use.
    public static class StringLookup
    {
        public static string GetString(int id) => StringTable.GetString(id);
        public static string GetString2(int id) => StringTable.GetString2(id);
    }

    // Caches of the key maps that the exporters build from hidden strings on first use.
    public static class ResourceIdMaps
    {
        public static System.Collections.Generic.Dictionary<string, int> StringIdTable7, StringIdTable10, StringIdTable11, StringIdTable12;
    }

    public static class StringTable
    {
        public static string GetString2(int id) => "";
        public static string GetString(int id) => "";
        public static int Gis_StringTable_Menu => 0;

        public enum Indices
        {
            STR_FBM_BASE_POINT_PANEL_HA = 0, STR_FBM_BASE_POINT_PANEL_NAME = 0, STR_FBM_POINT_PANEL_HP = 0, STR_FBM_POINT_PANEL_NAME = 0,
            STR_FBM_STATION_PANEL_HINSTR = 0, STR_FBM_STATION_PANEL_NAME = 0, STR_SHARE_DATE = 0
        }
    }
}
