using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The one-point localization under the names the point stakeout sets it up with when it
    /// converts to the grid (GPSStakeoutPoint): the station as Input, its geodetic position as
    /// Position and its grid point as Point, and the setting up (Compute) as Convert.
    /// </summary>
    public partial class CoordinateConverter2
    {
        public LocationRecord Input { get { return StationInfo; } }

        public void Convert()
        {
            Compute();
        }
    }

    public partial class LocationRecord
    {
        /// <summary>Whether the station was given by its geodetic position rather than its grid point.</summary>
        public bool IsGeographic;

        public GPSPosition Position { get { return GpsPosition; } set { GpsPosition = value; } }
        public ref XYZPoint Point { get { return ref CartesianPosition; } }
    }
}
