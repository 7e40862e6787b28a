namespace XPAD.Document
{
    /// <summary>The factors between the radians the angle panels hold and the degrees of a map location.</summary>
    public static class GlobCoord
    {
        public const double RAD_TO_DEG = 180.0 / System.Math.PI;
        public const double DEG_TO_RAD = System.Math.PI / 180.0;
    }
}
