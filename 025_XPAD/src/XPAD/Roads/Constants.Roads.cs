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
