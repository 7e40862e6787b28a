namespace XPAD.Survey
{
    public partial class GPSStartBase_NameFragment
    {
        /// <summary>
        /// The limits of the base's inputs that the page reads (as XPAD.Constants.GPS, which no file
        /// of the app holds): the number input's range covers the widest of the ranges the page
        /// shows (0...99999), the text ID is padded to four characters with '0', and the receivers'
        /// log file names take eight characters. Plain values of this build.
        /// </summary>
        private static class GPSBaseConst
        {
            public const int CHECK_MIN_VALUE = 0;
            public const int CHECK_MAX_VALUE = 99999;
            public const int BASE_ID_LENGHT = 4;
            public const char BASE_ID_PAD_CHARACTER = '0';
            public const int PREXISO_BASE_FILE_NAME_LENGHT = 8;
            public const int ZENITH25_BASE_FILE_NAME_LENGHT = 8;
        }
    }
}
