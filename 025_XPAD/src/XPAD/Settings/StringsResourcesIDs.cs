/*
 * Gives each settings page text a named integer position as explicit const int values rather than
 * an enum, so callers index arrays without a cast, and each value is copied into the using code at
 * compile time.
 */
namespace XPAD.Settings
{
    /// <summary>
    /// The positions of the settings pages' texts in SettingsActivity's language form.
    /// </summary>
    public static class StringsResourcesIDs
    {
        /// <summary>
        /// Values run from 0 to 30 with no gaps, so an array indexed by every constant needs at
        /// least 31 entries. Nothing here enforces uniqueness, so a repeated number would make two
        /// names show the same text.
        /// </summary>
        public const int STR_XPAD_6x = 0;
        public const int STR_XPAD_7x = 1;
        public const int STR_XPAD_7_1x = 2;
        public const int STR_XPAD_8x = 3;
        public const int STR_LICENSE_EXTRAS_MENU_ITEM = 4;
        public const int STR_KEYBOARD_APPEARS = 5;
        public const int STR_METEOINFODEVICE = 6;
        public const int STR_BLUETOOTH_DEVICE_WARNING = 7;
        public const int STR_TIME_FORMAT_12H = 8;
        public const int STR_END_TIME_FORMAT_12H = 9;
        public const int STR_LANGUAGE = 10;
        public const int STR_RESET_LANGUAGES = 11;
        public const int STR_RESET = 12;
        public const int STR_SKETCH_INFO_IN_FOOTER = 13;
        public const int STR_CONFIGURE_RECEIVER_ALWAYS = 14;
        public const int STR_XPAD_MISC = 15;
        public const int STR_CAD_FILE = 16;
        public const int STR_CAD_FILE_COORDINATES = 17;
        public const int STR_CAD_FILE_ASCII = 18;
        public const int STR_GPS_SYMBOL = 19;
        public const int STR_DATE_FORMAT = 20;
        public const int STR_TIME_FORMAT = 21;
        public const int STR_GPS_SYMBOL_DYNAMICCENTRE = 22;
        public const int STR_GPS_SYMBOL_STATIC = 23;
        public const int STR_GPS_SYMBOL_NONE = 24;
        public const int STR_TIME_DATE_FORMATS = 25;
        public const int STR_THE_APP_NEEDS_RESTART = 26;
        public const int STR_OPEN_QUESTION = 27;
        public const int STR_XPORTATION_ASCII_FORMAT_LOAD = 28;
        public const int STR_XPORTATION_ASCII_FORMAT_DELETE = 29;
        public const int STR_MICRODRONES = 30;
    }
}
