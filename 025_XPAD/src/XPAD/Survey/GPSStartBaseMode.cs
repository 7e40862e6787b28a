namespace XPAD.Survey
{
    /// <summary>The mode the GPS start-base screen is opened in (an intent extra kept as a short); the screen compares it by value.</summary>
    public enum GPSStartBaseMode
    {
        gbmROVER = 0,
        // Opened from a running survey.
        ACTIVE_SURVEY = 1,
    }
}
