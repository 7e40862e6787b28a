namespace XPAD.Roads
{
    /// <summary> Indices of the cross-section screen's strings (LocalizedStrings) that its station page shows; the screen reads entries up to 27 by number. </summary>
    internal static class DocumentPopulate
    {
        internal const int ID_TEXT_DECLIVE = 28;
        internal const int ID_TEXT_GO_DOWN_STATION = 29;
        internal const int ID_TEXT_GO_UP_STATION = 30;
        internal const int ID_TEXT_INTERVAL = 31;
        internal const int ID_TEXT_SELECT_ACTION = 32;
        internal const int ID_TEXT_STATION = 33;
        internal const int ID_TEXT_SURFACE = 34;
    }
}
