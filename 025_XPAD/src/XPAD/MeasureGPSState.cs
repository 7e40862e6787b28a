using System;

namespace XPAD
{
    /// <summary>
    /// The state flags of a GPS measure record (FieldbookMeasureGPS and its align-offset and
    /// distance-distance kinds), written as a short in the job file. Properties masks the
    /// validity bits, of which Valid is the valid value; MeasureGPSAlignOffsetMask masks the kind
    /// bits, of which IsMeasureGPSAlignOffset marks an align-offset measure.
    /// </summary>
    [Flags]
    public enum MeasureGPSState : short
    {
        Deleted = 0x0001,
        RTCM31Measure = 0x0002,
        RTKExtraSafe = 0x0004,
        Measurement = 0x0008,
        IsMeasureGPSAlignOffset = 0x0010,
        MeasureGPSAlignOffsetMask = 0x0030,
        Valid = 0x0040,
        Properties = 0x00C0
    }
}
