namespace XPAD.Survey
{
    /// <summary>The mode a GPS survey screen is started in (MainActivity.GPSSurvey).</summary>
    public enum GPSSurveyMode
    {
        None = 0,
        Unknown = 1,
        Manual = 2,
        Istant = 3,
        BestFit = 4,
        Base = 5,
        GPSMODE_NORMAL = 6,
        GPSMODE_PINVENTORY = 7,
    }
}
