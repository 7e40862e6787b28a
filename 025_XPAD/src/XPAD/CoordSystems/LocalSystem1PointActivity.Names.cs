namespace XPAD.CoordSystems
{
    public partial class LocalSystem1PointActivity
    {
        /// <summary>The request code the localization mode screen opens this screen with.</summary>
        public const int CODE_LOCALSYSTEM_1POINT = 101;
        /// <summary>The extra that tells the GPS measure screen it measures a localization point (the measure screen reads no such key).</summary>
        const string PARAM_LOCAL_SYSTEM = "_localsystem";

        /// <summary>
        /// The screen's language form (its class name) and the places of its texts in it, after
        /// the entries 26 and 28 that its coordinate page reads by number; and the localization
        /// the GPS position of the point is measured in (the job's coordinate system, without a
        /// local fit).
        /// </summary>
        static class A
        {
            internal static class Settings
            {
                internal const LocalizationHorizMode DefaultLocalizationHoriz = LocalizationHorizMode.CoordinateSystem;
            }

            internal static class LocalSystem
            {
                internal const string STR_CATALAN = "LocalSystem1PointActivity";
                internal const int STR_CATALAN_TITLE = 29, STR_LS_1POINTS = 30, STR_CATALAN_GPS = 31, STR_INIT_GPS = 32,
                    STR_INIT_COORD_LOCAL = 33, STR_INVALID_PARAMETERS = 34, STR_INVALID_POINT_NAME = 35, STR_INVALID_COORD_GPS = 36;
            }
        }
    }
}
