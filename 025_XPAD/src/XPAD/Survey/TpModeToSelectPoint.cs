namespace XPAD.Survey
{
    /// <summary>Which points the drawing screen offers for selection.</summary>
    public enum TpModeToSelectPoint : short
    {
        mspAllpoint = 0,
        mspTopoPoint = 1,
        mspDatum = 2,
    }
}
