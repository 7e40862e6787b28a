namespace XPAD.Survey
{
    /// <summary>Where the survey code list search looks: codes and descriptions, codes only, or descriptions only.</summary>
    public enum SearchMode
    {
        BOTH = 0,
        CODES = 1,
        DESC = 2,
    }
}
