namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// The receiver-configuration notes that MainActivity writes to the job when the receiver is
    /// configured at each connection: each member is the position of its text in MainActivity's
    /// language strings. The shipped parts give no values; these are the first positions.
    /// </summary>
    public static class GPSSatellitesGSV
    {
        public enum SatellitesGSVStatus
        {
            gsvsDateRecInGPSINFOList = 0,
            gsvsIconRecInGPSINFOList = 1,
        }
    }
}
