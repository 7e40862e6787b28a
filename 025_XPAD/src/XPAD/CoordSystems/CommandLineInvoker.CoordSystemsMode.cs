using XPAD.CoordSystems;
using XPAD.Survey;

namespace Surveying
{
    /// <summary>
    /// The job's localization steps under the names the coordinate systems screens call them by.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>The job's horizontal localization mode (the localization's SurveyMode).</summary>
        public LocalizationHorizMode PointLocalizationMode { get { return GpsStore.SurveyMode; } }

        /// <summary>
        /// Recomputes, from the localization just set, the WGS84 position of the points that keep
        /// their grid coordinates (those CalculateGPSPoints leaves as they are: topo points with
        /// XYZ, and points with no GPS data) and stores them; RTCM 3.1 points are left as they are.
        /// </summary>
        public void UpdateGlobalCoords()
        {
            for (int i = 0; i < Survey.TopoPoints.Count; i++)
            {
                TTopoPoint point = (TTopoPoint)Survey.TopoPoints[i];
                if (point.Deleted || !point.XYZData || point.RTCM31Point)
                    continue;
                if (point.GPSData && point.PointType != TPointType.TOPOPOINT)
                    continue;
                point.GPSData = GpsStore.TryInverse(point.PointPosition.Y, point.PointPosition.X, point.PointPosition.Z,
                    out point.PointGPSPosition.Latitude, out point.PointGPSPosition.Longitude, out point.PointGPSPosition.Height);
                point.Save(Storage);
            }
        }
    }
}
