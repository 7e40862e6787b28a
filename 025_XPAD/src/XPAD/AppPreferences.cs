namespace XPAD
{
    /// <summary>
    /// The states of the app's settings that MainActivity tests.
    /// </summary>
    public static class AppPreferences
    {
        /// <summary>Whether the RTCM 3.1 corrections' mount point has given its transformation data.</summary>
        public enum RTCM31MountPointStatus
        {
            STNoDefined,
            STDefined
        }
    }
}
