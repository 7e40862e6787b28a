namespace MIRITIA.Cad
{
    /// <summary>
    /// The line widths that XCAD's drawing methods take as their width (iWidth), which SetPen
    /// multiplies by the device's base width: the thinnest line (0, a hairline) and the next one.
    /// </summary>
    public enum CADLineWidth : short
    {
        CAD_LT_0 = 0,
        CAD_LT_05 = 1
    }
}
