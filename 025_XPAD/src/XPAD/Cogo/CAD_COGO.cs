namespace XPAD.Cogo
{
    /// <summary>
    /// The fixed values of the subdivision screen's geometry (COGO_SubDivision), as its code uses
    /// them: a zero and an empty index, the halving of a sum, the start of a minimum search, the
    /// length a dividing line is extended by each way to cross the whole parcel, and the
    /// degree-to-metre conversion of the map's nearness test. No file of the app held them; these
    /// are the plainest values that do that work.
    /// </summary>
    internal static class CAD_COGO
    {
        internal const double NULL_VALUE = 0.0;
        internal const int NULL_INT = -1;
        internal const double MEAN_VALUE = 2.0;
        internal const double DEFAULT_X_VALUE = double.MaxValue;
        internal const double DEFAULT_Y_VALUE = double.MaxValue;
        internal const double CADTOLERANCE_DEFAULT_VALUE = 100000.0;
        // Degrees to radians: value * RADCONVERT_DEFAULT_VALUE / VECROT_DEFAULT_VALUE.
        internal const double RADCONVERT_DEFAULT_VALUE = System.Math.PI;
        internal const double VECROT_DEFAULT_VALUE = 180.0;
        // The sum of two latitudes in degrees divided by this is their mean in radians.
        internal const double MEANCOORDS_DEFAULT_VALUE = 360.0 / System.Math.PI;
        // Metres a radian on the earth's surface.
        internal const double DEFAULT_OSM_TO_M = MIRITIA.Core.MathsTopo.EARTH_RADIUS;
        // The ellipsoid height a tapped map position is projected with.
        internal const double UTMZONEDEFAULT = 0.0;
    }

    /// <summary>
    /// The line type and line-type scale the subdivision draws its parcel, dividing line and
    /// points with: the continuous line (0, as the CAD view draws line type 0) at scale one.
    /// </summary>
    internal static class CADAux
    {
        internal const short LT_CONTINUOUS = 0;
        internal const float POINT_DEF_SIZE = 1f;
    }
}
