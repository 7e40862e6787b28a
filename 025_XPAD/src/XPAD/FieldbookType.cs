namespace XPAD
{
    /// <summary>
    /// The record type of a fieldbook entry (FieldbookBase.RecordType), written as a short.
    /// </summary>
    public enum FieldbookType : short
    {
        ftNone = 0,
        ftMeasureTPS
    }
}
