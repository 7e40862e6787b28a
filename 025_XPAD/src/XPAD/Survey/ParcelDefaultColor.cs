namespace XPAD.Survey
{
    /// <summary>
    /// The colour of a parcel line as its code gives it (ParcelActivity): the values are the
    /// positions of the colour list on the parcel screen, UNKNOWN when the code holds none.
    /// </summary>
    public enum ParcelDefaultColor : short
    {
        UNKNOWN = -1,
        COLOR_RED = 0,
        COLOR_BLACK = 1,
    }
}
