namespace XPAD.Roads
{
    /// <summary> Indices of the template screen's strings (TemplateActivity.Strings) that its vertex page shows; the screen reads entries up to 12 by number. </summary>
    internal static class Label
    {
        internal const int delete = 13;
        internal const int edit = 14;
        internal const int message_warning_confirm_delete = 15;
        internal const int templateListEmpty = 16;
        internal const int doubleVerticalAxisOffset = 17;
    }
}
