namespace XPAD.Survey
{
    /// <summary>
    /// Which position a GPS stakeout is referred to. Stored in the survey settings as a short; the
    /// settings page shows the first three as none, current and coarse average.
    /// </summary>
    public enum TGPSStakeoutReference
    {
        gprNoOption = 0,
        gprUseGpsCurrent = 1,
        gprUseGpsCurrentCoarseAverage = 2,
        None = gprNoOption,
        GstRefTopod = 3,
        DXF = 4,
    }
}
