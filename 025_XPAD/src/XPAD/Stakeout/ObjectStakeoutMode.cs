namespace XPAD.Stakeout
{
    /// <summary>
    /// What an object stakeout does. The menu starts the selection screen with one of the three
    /// object modes (reference line, horizontal offset, side slopes), which travels as an int in
    /// the intent; the stakeout screens name the same modes as line, offset and slope objects.
    /// </summary>
    public enum ObjectStakeoutMode
    {
        StakeoutRefLine = 0,
        StakeoutHorizontalOffset = 1,
        StakeoutSideSlopes = 2,
        LineObject = StakeoutRefLine,
        OffsetObject = StakeoutHorizontalOffset,
        SlopeObject = StakeoutSideSlopes,
        BanquetObject = 3,
        PointObject = 4,
        Stakeout_Points = PointObject,
        stPoint = PointObject,
        OSM_NEW = 5,
        Polar = 6,
        DxDy = 7,
        DirectionDistance = 8,
        XYZDimsCoordinates = 9,
        ByElevationOnTracking = 10,
        ByElevationOnSideTracking = 11,
        Total_Stations = 12,
    }
}
