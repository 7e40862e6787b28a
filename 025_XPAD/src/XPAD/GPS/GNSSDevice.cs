namespace XPAD.GPS
{
    /// <summary>
    /// The receivers that the location page (GPSLocationFragment) treats as RTK devices, compared
    /// with the profile's RTKSettings.RTKDevice. This build supports no such receiver: RTKDevice
    /// names none, so both values lie past RTKDevice's members and match no device.
    /// </summary>
    public enum GNSSDevice
    {
        EMLID_REACH_RTK_ROVER = 100,
        EMLID_REACH_RTK_BASE,
    }
}
