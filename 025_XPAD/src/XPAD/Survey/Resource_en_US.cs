namespace XPAD.Survey
{
    /// <summary>
    /// The captions of the TPS measure modes on the field book's rows. They are texts of the app's
    /// hidden string tables (see Surveying.StringTable), not in the source: each gives the default.
    /// </summary>
    internal static class Resource_en_US
    {
        public static readonly string SURVEY_TPS_SINGLE = "";
        public static readonly string SURVEY_TPS_VERTEXFIRST = "";
        public static readonly string SURVEY_TPS_VERTEXLAST = "";
        public static readonly string SURVEY_TPS_AXISFIRST = "";
        public static readonly string SURVEY_TPS_AXISLAST = "";
        public static readonly string SURVEY_TMEASURE_REMOTEHEIGHTDATA = "";
        public static readonly string INSTRUMENTS_TPS = "";
    }
}
