namespace XPAD.GPS
{
    /// <summary>Indices of the GPS status screen's labels (GPSStatus.Labels) that name each satellite system and the totals.</summary>
    internal enum GNSSystem
    {
        GNSS_SYSTEM_GPS = 20,
        GNSS_SYSTEM_GLONASS,
        GNSS_SYSTEM_SBAS,
        GNSS_SYSTEM_BEIDOU,
        GNSS_SYSTEM_UNKNOWN,
        GNSS_SYSTEM_GNSS,
    }
}

namespace XPAD.GPS
{
    /// <summary>Texts of the GPS quality page that are no label: what stands for Galileo until a sample counts it.</summary>
    internal static class GnssSystems
    {
        public const string GNSS_SYSTEM_GALILEO_UNAVAILABLE = "-";
    }
}
