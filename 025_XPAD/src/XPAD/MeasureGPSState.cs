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
        Properties = 0x00C0,
        // The point's and the base's positions localized in the job's coordinates, and the two
        // align points' (SurveyDocument's relocalization); 0x100 and 0x200 are the linework bits
        // and 0x800 the coordinates bit that the formats of 026 read.
        StationOK = 0x0400,
        PointOK = 0x0800,
        GPSAlign12OK = 0x1000,
        // The same flags as the remote-point, GPS and position surveys name them (set when the
        // point has grid coordinates, and when the base has a position).
        GPS_XY_AVAILABLE = PointOK, MGPSSTATE_3D = PointOK, PositionXYZ = PointOK,
        GPS_BASE_XYZ_AVAILABLE = StationOK, MGPSSTATE_BASERELATIVE = StationOK, Differential = StationOK,
        // The states the hidden-point screens save their records with: the align-offset and the
        // distance-distance kinds, and with them PointOK | GPSAlign12OK when the three positions
        // are stored in the job's coordinates (EDIT, Direct) rather than only as GPS (INSERT, Hiding).
        GPS_STATE_INSERT = IsMeasureGPSAlignOffset | Valid, GPS_STATE_EDIT = GPS_STATE_INSERT | PointOK | GPSAlign12OK,
        Hiding = Valid | Measurement, Direct = Hiding | PointOK | GPSAlign12OK
    }
}
