namespace XPAD.Settings
{
    /// <summary>The serial line settings of ComSettingsActivity.</summary>
    public static class XPADTypes
    {
        /// <summary>Parity, stored as the position in the screen's parity list.</summary>
        public enum ComParity : short
        {
            NONE = 0,
            ODD = 1,
            EVEN = 2,
        }
    }
}
