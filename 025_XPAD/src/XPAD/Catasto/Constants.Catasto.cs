namespace MIRITIA
{
    /// <summary>
    /// The symbols of a fiducial point's attribute column as ProvinceActivity stores it: the one that
    /// marks a geodetic point (the file's flag '7' kept as it is) and the one it is padded with.
    /// </summary>
    public static partial class Constants
    {
        public const char C_SYMBOL_GEODETIC = '7';
        public const char C_FILL_SYMBOL = ' ';

        /// <summary>
        /// The measured-points screen's texts: its messages' title and the code fields' hint, keyed
        /// texts of the cadastral screens (XPAD.Catasto.Language), and the code caption, which shows
        /// the next progressive number.
        /// </summary>
        public static string MEASURES { get { return XPAD.Catasto.Language.Get("MEASURES"); } }
        public static string MISURATE_DEFAULT { get { return XPAD.Catasto.Language.Get("MISURATE_DEFAULT"); } }
        public const string MISURATE_INPUT_CAPTION = "{0}";

        /// <summary>
        /// The extra by which the fiducial save screen tells the job list what to offer (the list's
        /// own type extra, JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE), and its request code of
        /// the keyboard entry.
        /// </summary>
        public const string CV_INPUT_PARM_1 = "_type";
        public const int CV_DATA_ENTRY = 1;
    }
}
