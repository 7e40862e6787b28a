namespace XPAD.Surfaces
{
    /// <summary>
    /// The colour modes of a surface's faces as the drawing code compares them with the
    /// surface's colour style: the surface's own colour, or the face's elevation colour
    /// (without or with contours). They follow the colour-style spinner order of dlgSurfaceProp.
    /// </summary>
    public static class SYM
    {
        public const short BYLAYER = (short)TColorStyle.cUsed;
        public const short BYELEV = (short)TColorStyle.cMapPhase;
        public const short BYELEVCONT = (short)TColorStyle.cMapRealColor;
    }
}
