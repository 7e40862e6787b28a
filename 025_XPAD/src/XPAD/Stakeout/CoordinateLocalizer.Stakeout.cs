namespace Surveying
{
    /// <summary>
    /// The localization's direction offset (DirectionOffset: the angle between the receiver's
    /// north and the grid's) and its check for a horizontal localization, under the names the
    /// stakeout screens read them by.
    /// </summary>
    public partial class CoordinateLocalizer
    {
        public double AzimuthOffset { get { return DirectionOffset; } }
        public double Heading { get { return DirectionOffset; } }
        public double Azimuth { get { return DirectionOffset; } }
        public double MapViewNorthDirection { get { return DirectionOffset; } }
        public double RotationDegree { get { return DirectionOffset; } }
        public double GyroVerticalOffsetAngle { get { return DirectionOffset; } }
        public double Declination { get { return DirectionOffset; } }

        public bool IsProjectable() { return HasHorizontalLocalization(); }
        public bool IsPositionAvailable() { return HasHorizontalLocalization(); }
        public bool IsProjected() { return HasHorizontalLocalization(); }
        public bool IsAssigned() { return HasHorizontalLocalization(); }
        public bool HasValidLocalization() { return HasHorizontalLocalization(); }
    }
}
