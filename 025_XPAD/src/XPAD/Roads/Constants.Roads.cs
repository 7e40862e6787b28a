namespace MIRITIA
{
    /// <summary>
    /// The numbers the road axis builder (TAxisList) works with: a right angle, the length under
    /// which a segment counts as none, and the height that marks a vertical vertex without curve.
    /// </summary>
    public static partial class Constants
    {
        public const double PI_05 = System.Math.PI / 2.0;
        public const double ZERO = 0.0;
        public const double INFINITO = double.PositiveInfinity;
    }
}

namespace XPAD.Roads
{
    /// <summary>
    /// The smallest step in X between two vertices of a cross-section surface that tells which way
    /// the surface runs (TAxisList); shorter steps are passed over.
    /// </summary>
    public static class XKeyData
    {
        public const double NORD_OVEST_TOLLERANCE = 0.001;
    }
}

namespace XPAD.Roads
{
    /// <summary>The bottom padding (pixels) of the offset page's "+" labels (OffsetFragment).</summary>
    public static class NXPad
    {
        public const int iFDP = 0;
    }

    /// <summary>The request code under which the offset page opens the cross-section screen.</summary>
    public static class StaticValues
    {
        public const int REQUEST_ACTIVITY_SHOW_CROSSSECTIONSCREEN = 7010;
    }
}
