namespace Surveying
{
    /// <summary>
    /// The localization's direction offset (DirectionOffset: the angle between the receiver's
    /// north and the grid's), its check for a horizontal localization and its RTCM 3.1 switch,
    /// under the names the stakeout screens read them by.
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
        public double GeoidHeightDifference { get { return DirectionOffset; } }
        public double BaseAzimuth { get { return DirectionOffset; } }
        public double ZeroAzimut { get { return DirectionOffset; } }
        public double MagneticDeclination { get { return DirectionOffset; } }

        public bool IsProjectable() { return HasHorizontalLocalization(); }
        public bool IsPositionAvailable() { return HasHorizontalLocalization(); }
        public bool IsProjected() { return HasHorizontalLocalization(); }
        public bool IsAssigned() { return HasHorizontalLocalization(); }
        public bool HasValidLocalization() { return HasHorizontalLocalization(); }
        public bool ValidPrecise() { return HasHorizontalLocalization(); }
        public bool HasValidFix() { return HasHorizontalLocalization(); }

        // Whether the RTCM 3.1 transformation is in use, which a stored base point records (RTCM31Point).
        public bool CurrentBasePoint { get { return Rtcm31Enabled; } }
        public bool MountPointCoordsInfo { get { return Rtcm31Enabled; } }
        public bool BaseLocation { get { return Rtcm31Enabled; } }
    }
}
