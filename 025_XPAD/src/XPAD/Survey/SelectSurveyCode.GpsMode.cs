namespace XPAD.Survey
{
    public partial class SelectSurveyCode
    {
        /// <summary>
        /// The modes that the code selection screen hands to job survey data in its "gpsmode" extra.
        /// </summary>
        internal static class ActivityGPSData
        {
            /// <summary>Job survey data opened straight from a GPS survey's code selection.</summary>
            public const int GPS_DIRECT = 1;
        }
    }
}
