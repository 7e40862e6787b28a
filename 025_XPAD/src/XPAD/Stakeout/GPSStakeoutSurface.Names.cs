namespace XPAD.Stakeout
{
    public partial class GPSStakeoutSurface
    {
        // The request codes of the tilted-pole calibration and of the external calibration
        // application, each a number of its own; and the suffix of the name a staked surface
        // point is stored under (none: the surface's name).
        private const int REQ_CALIBRATE = 7301;
        private const int GPS4CALIBRATION_REQUEST_CODE = 7302;
        private const string POINT_SUFFIX = "";
    }
}
