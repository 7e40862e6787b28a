namespace XPAD.Survey
{
    /// <summary>
    /// Which position or direction a TPS stakeout is referred to. Stored in the survey settings as
    /// a short; the settings page shows the first three as none, current and coarse average.
    /// </summary>
    public enum TTPSStakeoutReference
    {
        ptRecNoOption = 0,
        ptRecTPSCurrent = 1,
        ptRecTPSCurrentAvgCoarse = 2,
        RefTPS = 3,
        ReferenceTPS_TPSPosition = 4,
        ReferenceTPS_Central = 5,
        ReferenceTPS_Approx = 6,
        ReferenceTPS_TopPoint = 7,
        StakeOutPt = 8,
        HorizontalAngleZero = 9,
        SurfaceAxresLinearDeflection = 10,
        SurfaceAxresAngularDeflection = 11,
        CurrentDirection = 12,
        poJack = 13,
        poCadRefLine = 14,
    }
}
