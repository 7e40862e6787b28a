namespace XPAD.Survey
{
    /// <summary>The survey's fixed names, as the GPS survey reads them.</summary>
    public static class XPADEngine
    {
        public static class uDefinitions_XPAD
        {
            /// <summary>The prefix of the points that the rover's measure book names; a point measured under such a name turns logging on.</summary>
            public const string MEASuR_BOOK_ROVER_NAME = "ROVER";
        }
    }

    /// <summary>The survey option bits (SurveySettings.Options) that the GPS survey reads beside TSurveyOptions' own.</summary>
    public static class XPADOptions
    {
        /// <summary>Line work with averaging: a fixed measurement opens the averaging screen. The bit after FieldBookMeasActivity's 0x40000.</summary>
        public const TSurveyOptions OPTION_LINEWORK_AND_AVERAGE = (TSurveyOptions)0x80000;
    }
}
