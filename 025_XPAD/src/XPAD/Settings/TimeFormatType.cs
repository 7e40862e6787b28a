namespace XPAD.Settings
{
    /// <summary>The time formats of the misc settings page, by their position in its list (ApplicationSettings.TimeFormat).</summary>
    public enum TimeFormatType
    {
        TimeFormat24 = 0,
        TimeFormat12 = 1,
    }

    /// <summary>The date formats of the misc settings page, by their position in its list (ApplicationSettings.DateFormat): day first, then year first.</summary>
    public enum DateFormatType
    {
        DateFormat1 = 0,
        DateFormat2 = 1,
    }
}
