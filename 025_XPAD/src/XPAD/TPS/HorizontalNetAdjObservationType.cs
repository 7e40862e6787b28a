namespace XPAD.TPS
{
    /// <summary>
    /// The kind of an observation of the horizontal network adjustment (NetworkAdjustment adds
    /// distances, angles and bearings).
    /// </summary>
    public enum HorizontalNetAdjObservationType
    {
        Distance,
        Angle,
        Bearing
    }
}
