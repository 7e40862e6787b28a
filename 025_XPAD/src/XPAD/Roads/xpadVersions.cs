namespace XPAD.Roads
{
    /// <summary>Job record versions at which the axis record gained fields.</summary>
    internal static class xpadVersions
    {
        /// <summary>From this version on the axis record holds its type.</summary>
        public const ushort kVersion302 = 302;
    }
}
