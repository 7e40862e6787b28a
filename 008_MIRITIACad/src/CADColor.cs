namespace MIRITIA.Cad
{
    /// <summary>
    /// The colours of the viewer's palette (XCAD.CADColors) by their index, as XCAD's drawing
    /// methods take them: the palette's first entry, red, is index 0.
    /// </summary>
    public enum CADColor : short
    {
        CAD_RED = 0,
        CAD_YELLOW = 1,
        CAD_GREEN = 2,
        CAD_BLUE = 4,
        CAD_MAGENTA = 5,
        CAD_BLACK = 6,
        CAD_DARKGRAY = 7,
        CAD_DARKGREEN = 93
    }
}
