namespace XPAD.Survey
{
    /// <summary>
    /// The bottom bar of the pole-cone hidden point screen (HiddenPointsPoleCone): each button's
    /// position, in the order the screen adds them; the click handler and the visibility changes
    /// find the buttons by these positions. CalibrateCompass and GotoPoint follow the buttons the
    /// screen adds, so hiding them touches no button.
    /// </summary>
    public enum ExtraBottomBarButtons
    {
        GPSConfig = 0,
        Record = 1,
        Navigate = 2,
        PrevPart = 3,
        NextPart = 4,
        SelectMap = 5,
        CalibrateCompass = 6,
        GotoPoint = 7
    }
}
