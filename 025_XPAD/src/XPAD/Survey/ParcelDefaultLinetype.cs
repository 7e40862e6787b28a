namespace XPAD.Survey
{
    /// <summary>
    /// The line type of a parcel line as its code gives it (ParcelActivity): the values are the
    /// positions of the line-type list on the parcel screen, UNKNOWN when the code holds none.
    /// </summary>
    public enum ParcelDefaultLinetype : short
    {
        UNKNOWN = -1,
        TYPE_USER = 0,
        TYPE_VIGNETI = 1,
        TYPE_CORRIDOIO = 2,
    }
}
