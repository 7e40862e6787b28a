namespace XPAD.Survey
{
    /// <summary>The kind of a linework line (TLinework.Type), kept as a short in the job.</summary>
    public enum LineworkType
    {
        None = 0,
        LINEWORK = 1,
        EXPANDABLE = 2,
        NOT_EXPANDABLE = 3,
        AXIS = 4,
        PERIMETER = 5,
        ISLAND_OUTER_LIMIT = 6,
        ISLAND_INNER_LIMIT = 7,
        INTERRUPTED = 8,
    }
}
