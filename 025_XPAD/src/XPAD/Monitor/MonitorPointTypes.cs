using Surveying;
using XPAD.Survey;

namespace XPAD.Monitor
{
    /// <summary>
    /// The point types the monitoring result report takes: plain points, stations, and the type the
    /// monitoring points screen gives a point measured in reference mode (MonitorTPSPoints).
    /// </summary>
    public static class TOPOPOINT_TYPE
    {
        public static readonly TPointType topoPoint = TPointType.Point;
        public static readonly TPointType topoStation = TPointType.Station;
        public static readonly TPointType topoMonitorPoint = (TPointType)ResourceIds.GetInt(321249);
    }

    /// <summary>
    /// The four point types of a monitoring session, the same four the monitoring points list keeps
    /// (MonitorTPSPoints.LoadPoints), in that order.
    /// </summary>
    public static class EPointType
    {
        public static readonly int R = ResourceIds.GetInt(321333);
        public static readonly int SR = ResourceIds.GetInt(321337);
        public static readonly int InRo = ResourceIds.GetInt(321341);
        public static readonly int OutRo = ResourceIds.GetInt(321345);
    }
}
