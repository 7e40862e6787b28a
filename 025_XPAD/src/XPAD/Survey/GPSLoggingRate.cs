namespace XPAD.Survey
{
    /// <summary>
    /// The logging rates of the GPS data logging screen (SurveySettings.LoggingRate), as the codes
    /// the receiver drivers' SetLoggingRate take: seconds for the rates of a second or more, 1000
    /// for 5 Hz. The drivers have no code for 1 Hz and 2 Hz; those get codes of their own that the
    /// drivers log at 1 Hz, as they do any code they do not know.
    /// </summary>
    internal static partial class GPSLoggingRate
    {
        public const short IGPSLR_1HZ = 1003;
        public const short IGPSLR_2HZ = 1004;
        public const short IGPSLR_5HZ = 1000;
        public const short IGPSLR_SEC1 = 1;
        public const short IGPSLR_SEC2 = 2;
        public const short IGPSLR_SEC5 = 5;
        public const short IGPSLR_SEC15 = 15;
        public const short IGPSLR_MIN1 = 60;
        public const short IGPSLR_MIN5 = 300;
        public const short IGPSLR_MIN15 = 900;
    }
}
