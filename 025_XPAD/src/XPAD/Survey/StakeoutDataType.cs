namespace XPAD.Survey
{
    /// <summary>The kind of a stakeout report entry (StakeoutData.ReportDataType).</summary>
    public enum StakeoutDataType
    {
        PointStake = 0,
        ProfileStake = 1,
        RoadStake = 2,
        ElevationOnTrackingStake = 3,
        ElevationOnSideTrackingStake = 4,
        DATA_STAKEOUT = 5,
        StakoutPointData = 6,
        sdtStakeoutTPS = 7,
        Cartesian = 8,
    }
}
