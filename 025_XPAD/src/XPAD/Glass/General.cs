namespace XPAD
{
    /// <summary>
    /// The smart-glasses data's shared values: the marker of a value not set (not a number, so
    /// no stray read passes for a real zero), false as a number, and the default names of the
    /// coordinate axes.
    /// </summary>
    public static class General
    {
        public const double XPAD_NOVALUE = double.NaN;
        public const int XPAD_FALSE = 0;
        public const string XPAD_COORDINATES_NAME_EAST = "East";
        public const string XPAD_COORDINATES_NAME_NORTH = "North";
        public const string XPAD_COORDINATES_NAME_ELEVATION = "Elevation";
    }

    /// <summary>The default coordinate order: north before east (0), so X does not come first.</summary>
    public static class Default
    {
        public const int XPAD_DEFAULTCOORDORDER_NE = 0;
    }
}
