namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        // The GPS quality page's bands (GpsQualityFragment): the thresholds it checks in ascending
        // order and the maximum of the bar it draws for each band. No file gives their values;
        // these are plain choices (see README).

        // Satellites used: up to 3 no fix, 4 a bare fix, up to 6 weak, up to 9 good, beyond good.
        public const short GPS_QUALITY_LEVEL_1 = 3;
        public const short GPS_QUALITY_LEVEL_2 = 4;
        public const short GPS_QUALITY_LEVEL_3 = 6;
        public const short GPS_QUALITY_LEVEL_4 = 9;
        public const short GPS_QUALITY_LEVEL_5 = 99;
        public const int GPS_MAX_SATS_LEVEL_1 = 12;
        public const int GPS_MAX_SATS_LEVEL_2 = 12;
        public const int GPS_MAX_SATS_LEVEL_3 = 12;
        public const int GPS_MAX_SATS_LEVEL_4 = 12;
        public const int GPS_MAX_SATS_LEVEL_5 = 12;

        // Dilution of precision: 0 (none yet), then the usual bands 1, 2, 5, 10 and 20.
        public const float GPS_DOP_LEVEL_1 = 0f;
        public const float GPS_DOP_LEVEL_2 = 1f;
        public const float GPS_DOP_LEVEL_3 = 2f;
        public const float GPS_DOP_LEVEL_4 = 5f;
        public const float GPS_DOP_LEVEL_5 = 10f;
        public const float GPS_DOP_LEVEL_6 = 20f;
        public const int GPS_QUALITY_DOP_LEVEL_1 = 20;
        public const int GPS_QUALITY_DOP_LEVEL_2 = 20;
        public const int GPS_QUALITY_DOP_LEVEL_3 = 20;
        public const int GPS_QUALITY_DOP_LEVEL_4 = 20;
        public const int GPS_QUALITY_DOP_LEVEL_5 = 20;
        public const int GPS_QUALITY_DOP_LEVEL_6 = 20;

        // The modem's signal level (0 to 4 bars).
        public const int GPS_SIGNAL_LEVEL_1 = 0;
        public const int GPS_SIGNAL_LEVEL_2 = 1;
        public const int GPS_SIGNAL_LEVEL_3 = 2;
        public const int GPS_SIGNAL_LEVEL_4 = 3;
        public const int GPS_SIGNAL_LEVEL_5 = 4;
    }
}
