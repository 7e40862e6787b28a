namespace XPAD.Survey
{
    /// <summary>
    /// The messages of the pole-target list (PolePointsAdapter): the pole-top label and the note shown
    /// for a reading with no delta. Their texts are among the app's hidden strings, which are not in
    /// the source: each gives the empty text, as StringTable does.
    /// </summary>
    internal static class GPAStrings
    {
        public static readonly string MESS001 = string.Empty;
        public static readonly string MESS002 = string.Empty;
    }
}
