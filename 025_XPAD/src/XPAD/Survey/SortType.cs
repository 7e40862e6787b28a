namespace XPAD.Survey
{
    /// <summary>The order the job survey data lists are sorted in.</summary>
    public enum SortType
    {
        Index = 0,
        Number = 1,
        NameAsc = 2,
        NameDesc = 3,
        Date = 4,
        DateAsc = 5,
        DateDesc = 6,
        Descr = 7,
    }
}
