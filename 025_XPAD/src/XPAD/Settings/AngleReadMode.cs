namespace MIRITIA.Core
{
    /// <summary>
    /// The job's angle read mode, read by the precision settings page (only STANDARD is named in
    /// the source; it is the default).
    /// </summary>
    public enum AngleReadMode
    {
        STANDARD
    }
}
