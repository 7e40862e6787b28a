namespace XPAD
{
    /// <summary>Limits of the total-station setup.</summary>
    public static class XPADenums
    {
        /// <summary>The shortest plan distance from the station to a backsight point that gives a usable azimuth (m).</summary>
        public const double OrientationStationMinLen = 0.001;
    }
}
