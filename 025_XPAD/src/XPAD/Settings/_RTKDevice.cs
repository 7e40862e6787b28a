namespace XPAD.Settings
{
    /// <summary>The positions of the RTK page's device list: none first, then the devices in the order named.</summary>
    internal static class _RTKDevice
    {
        public const int _NONE = 0, _QBOX8 = 1, _QBOX8SMARTBASE = 2, _QBOX8_DUAL = 3, _SMARTBASE = 4;
    }
}
