namespace XPAD.Settings
{
    /// <summary>
    /// Which profiles the instruments settings page lists. The settings main page names the same
    /// choices by the device it disconnects first (instruments, pH-meter/e-sounder, external locator).
    /// </summary>
    public enum InstrumentSettingsType
    {
        InstrumentSettingsTypeAll,
        InstrumentSettingsTypeLaserDisto,
        InstrumentSettingsTypeESounder,
        InstrumentSettingsTypeLocator,
        CompassList,
        INSTRUMENTS = InstrumentSettingsTypeAll,
        PHSOMETER = InstrumentSettingsTypeESounder,
        EXTERNALLOCATOR = InstrumentSettingsTypeLocator
    }
}
