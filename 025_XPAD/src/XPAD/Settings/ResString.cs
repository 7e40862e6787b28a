namespace MIRITIA
{
    /// <summary>
    /// The positions of the total station profile pages' texts in their language form
    /// (NewInstrumentProfileTPS.Labels, and TabTitles for the instrument name).
    /// </summary>
    public static class ResString
    {
        public const int Profile_InstrumentName = 1;
        public const int Profile_Port = 6;
        public const int Profile_Btn_BTFind = 7;
        public const int Profile_TPS_TiltAxisOffset = 8;
        public const int Profile_UpdateFrequency = 9;
        public const int Profile_UNITS_1000 = 10;
        public const int Profile_UNITS_3000 = 11;
        public const int Profile_UNITS_6000 = 12;
    }
}
