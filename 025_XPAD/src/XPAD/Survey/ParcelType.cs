namespace XPAD.Survey
{
    /// <summary>The kind of a parcel line (ParcelLine.ParcelType), kept as a short in the job.</summary>
    public enum ParcelType
    {
        PARCEL_LINE = 0,
        EMP = 1,
    }
}
