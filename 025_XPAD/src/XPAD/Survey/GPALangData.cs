namespace XPAD.Survey
{
    /// <summary>The section of the language file that holds the point-average screen's strings.</summary>
    internal static class GPALangData
    {
        public const string GPA_STRINGS = "GPA_STRINGS";
    }
}
