namespace XPAD.Settings
{
    /// <summary>
    /// The mode SettingsActivity is opened in (its MODE_ constants, passed as PARAM_MODE).
    /// </summary>
    public enum SettingsMode
    {
        GPS = 0,
        GPSTPS = 1,
        TPS = 2,
        Laser = 3
    }
}
