namespace XPAD.Survey
{
    /// <summary>The job file's record type of a topo point (TTopoPoint.EntityType, the type its record is appended with).</summary>
    public enum TEntType : short
    {
        // Past the record types that the job's opening reads (ReadRecord00-40) and those of 41-42.
        EntTopoPoint = 43,
    }
}
