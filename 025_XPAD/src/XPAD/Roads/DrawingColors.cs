namespace XPAD.Roads
{
    /// <summary>The CAD colour indices (the index into XCAD.CADColors) that the axis drawings use.</summary>
    public enum DrawingColors : short
    {
        Red = 1,
        Cyan = 4,
        White = 7,
        DarkRed = 14,
        DarkBlue = 174,
    }
}
