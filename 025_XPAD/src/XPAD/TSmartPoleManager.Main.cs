using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

namespace XPAD.SmartPole
{
    public partial class TSmartPoleManager
    {
        /// <summary>
        /// Where the total station must turn to find the pole's prism, from the pole's GPS
        /// position (MainActivity hands this to the station's OnSmartPole): the horizontal angle
        /// (the azimuth from the station less the setup's correction angle) and the zenith angle
        /// from the instrument to the prism, the GPS position on the grid and its fix, whether the
        /// accuracy is good, whether the position is the device's own GPS (which stays put), whether
        /// the pole is far enough from the station, and the search windows. False without a GPS
        /// position on the grid or without a total station.
        /// </summary>
        public bool DoOnSmartPole(out double dHA, out double dVA, out XYZPoint pos, out GPSFixQuality quality,
                                  out bool bGoodAccuracy, out bool bPositionConstant, out bool bGoodDistance,
                                  out double dSearchWinAngleHA, out double dSearchWinAngleVA)
        {
            dHA = 0;
            dVA = 0;
            quality = GPSFixQuality.fqUnknown;
            bGoodAccuracy = false;
            bPositionConstant = m_bEnabledGPSHardware;
            bGoodDistance = false;
            dSearchWinAngleHA = 0;
            dSearchWinAngleVA = 0;

            GPSReceiver gps = GPSReceiverInUse;
            TPSInstrument tps = (m_tpsMain != null) ? m_tpsMain : MainActivity.AppActivity.TpsInstrument;
            if (gps == null || tps == null)
            {
                pos = new XYZPoint();
                return false;
            }
            if (!gps.GPSData.GetENZPosition(out pos))
                return false;

            XPAD.Document.TPSSetup setup = MainActivity.AppActivity.Document.TpsConfig;
            double dx = pos.X - setup.StationPos.X;
            double dy = pos.Y - setup.StationPos.Y;
            double dHorizDist = System.Math.Sqrt(dx * dx + dy * dy);
            dHA = Maths.AdjustAngle(Maths.Versore2Azimut(dx, dy) - setup.CorrectionAngle, AngleType.atRadians);
            // The prism sits at the target height above the pole's point; the instrument at its
            // height above the station.
            double dz = (pos.Z.Value + tps.TPSProfile.TargetHeight) - (setup.StationPos.Z.Value + setup.InstrumHeight);
            dVA = System.Math.Atan2(dHorizDist, dz);

            quality = gps.GPSData.Quality;
            bGoodAccuracy = GPSHaveGoodAccuracy;
            bGoodDistance = dHorizDist >= GetMinDistanceFromTPS();
            dSearchWinAngleHA = GetSearcWindow();
            dSearchWinAngleVA = dSearchWinAngleHA;
            return true;
        }
    }
}
