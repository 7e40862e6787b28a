namespace XPAD.Settings
{
    /// <summary>The positions of the parameters page's update rates (1, 5, 10 and 20 Hz), which the editor also stores.</summary>
    internal static class _GPSUpdateFrequency
    {
        public const short _FREQ_1 = 0, _FREQ_5 = 1, _FREQ_10 = 2, _FREQ_20 = 3;
    }
}
