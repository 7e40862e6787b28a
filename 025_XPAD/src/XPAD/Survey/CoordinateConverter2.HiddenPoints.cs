using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The one-point localization under the names that the hidden-point screens set up their
    /// local frame with (HiddenPointsAlignOff, HiddenPointsDistDist): the station as Origin or
    /// Source, its setting up (Calculate with no rotation) as Compute or savePoint, and the
    /// conversions to and from the local frame.
    /// </summary>
    public partial class CoordinateConverter2
    {
        public LocationRecord Origin { get { return StationInfo; } }
        public LocationRecord Source { get { return StationInfo; } }

        public void Compute()
        {
            Calculate(StationInfo, false, 0);
        }

        public void savePoint()
        {
            Compute();
        }

        public bool LatLon2XYZ(double latitude, double longitude, double height, out double x, out double y, out double z)
        {
            return ToProjected(latitude, longitude, height, out x, out y, out z);
        }

        public bool calculateSourceXY(double latitude, double longitude, double height, out double x, out double y, out double z)
        {
            return ToProjected(latitude, longitude, height, out x, out y, out z);
        }

        public bool XYZ2LatLon(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return ToGeographic(x, y, z, out latitude, out longitude, out height);
        }

        public bool calculateGNSXYZ(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            return ToGeographic(x, y, z, out latitude, out longitude, out height);
        }
    }
}
