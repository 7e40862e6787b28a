namespace XPAD.Survey
{
    /// <summary>The flag bits of a topographic point (TTopoPoint.PointFlags), kept as a short in the job.</summary>
    [System.Flags]
    public enum TTopoPointFlags : ushort
    {
        None = 0,
        tpOffSOPoint = 0x1,
        tpPointStaked = 0x2,
        FFixedPoint = 0x4,
        UsedSouthCCW = 0x8,
        XYZ_DATA = 0x10,
        DELETED = 0x20,
        MARKED = 0x40,
        REFLECTORLESS = 0x80,
        EXTERNAL_REFERENCE_POINT = 0x100,
        USED = 0x200,
        GPS_DATA = 0x400,
        RTCM31 = 0x800,
        AUTOMEASURING_USE_TARGET_TYPE = 0x1000,
        AUTOMEASURING_USE_TOLERANCE = 0x2000,
        // A point whose coordinates were not computed, which the stakeout's point search skips.
        ptfNoComputed = 0x4000,
        // A GPS point that is a survey's first GPS position (the DAT export lists it with the
        // standard points).
        ppFirstGPSPos = 0x8000,
    }
}
