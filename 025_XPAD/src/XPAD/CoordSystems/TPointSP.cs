using MIRITIA.Core;

namespace XPAD.CoordSystems
{
    /// <summary>A named point of a calibration (the cross-hair or the reference point of a TCalibrationPoint).</summary>
    public class TPointSP
    {
        public string PointName = "";
        public XYZPoint Point = new XYZPoint();
    }
}
