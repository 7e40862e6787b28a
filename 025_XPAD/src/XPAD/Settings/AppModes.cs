namespace XPAD.Settings
{
    /// <summary>
    /// The mode SettingsActivity is opened in (SettingsActivity.Mode, passed as PARAM_MODE): it
    /// decides which panels of the settings main page show.
    /// </summary>
    public enum AppModes
    {
        Full,
        Collaborative,
        Simple,
        NoCollimation,
        Demo,
        Navigation
    }
}
