namespace XPAD.Survey
{
    /// <summary>
    /// The logging rates of the GPS base start screen (GPSStartBase_NameFragment), as the same
    /// codes: seconds between epochs below 1 Hz and at 1 Hz, the drivers' 1000 to 1002 for 5, 10
    /// and 20 Hz; 100 Hz gets a code of its own, which the drivers log at 1 Hz.
    /// </summary>
    internal static partial class GPSLoggingRate
    {
        public const short Log01Hz = 10;
        public const short Log02Hz = IGPSLR_SEC5;
        public const short Log05Hz = IGPSLR_SEC2;
        public const short Log1Hz = IGPSLR_SEC1;
        public const short Log2Hz = IGPSLR_2HZ;
        public const short Log5Hz = IGPSLR_5HZ;
        public const short Log10Hz = 1001;
        public const short Log20Hz = 1002;
        public const short Log100Hz = 1005;
    }
}
