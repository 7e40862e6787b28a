namespace XPAD.Survey
{
    /// <summary>What the e-sounder sessions screen is opened for: pick a session, set its parameters, show its information, or select several.</summary>
    public enum dlgESounderSessionType
    {
        UNKOWN = 0,
        MODE_GET = 1,
        MODE_PARAM = 2,
        MODE_INFO = 3,
        MULTI_SELECT = 4,
    }
}
