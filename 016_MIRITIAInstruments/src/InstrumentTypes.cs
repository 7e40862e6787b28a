namespace MIRITIA.Instruments
{
    /// <summary>
    /// Role of an instrument profile (the app also keeps echo sounder and locator profiles). Stored
    /// as a short by InstrumentProfile.
    /// </summary>
    public enum InstrumentType
    {
        itGPSRover = 0,
        itGPSBase,
        itTotalStation,
        itLaserDisto,
        itESounder,
        itLocator,
        // Kinds the app tells apart when it lists, saves and filters profiles.
        GpsNmeaSimulation,
        GpsRTK,
        GpsRTK_ST,
        PackPole,
        CircleReflector,
        Robot,
        DistoX,
        Lite,
        All,
        NONE,
        // Laser rangefinders kept as profiles of their own: an EDM (edited as a total station)
        // and a Disto on a serial line.
        InstrumentTypeLaserEDM,
        InstrumentTypeLaserDistoRS232,
        // Drilling rigs, penetrometers and the XDO button, which the profile pages list too.
        Drilling,
        Penetrometers,
        _XDO,
        // The receiver models whose profiles the job's export reads the GPS data of.
        itGpsHiper,
        itGpsHiperV
    }

    /// <summary>
    /// Pole carrying the antenna or prism; a SmartPole adds InstrumentProfile.OFFSET_SMARTPOLE.
    /// </summary>
    public enum TPoleType
    {
        Default = 0,
        SmartPole
    }

    /// <summary>
    /// Called by UpdateProfile when a profile's settings were modified, to store the profile.
    /// </summary>
    public delegate void TProcUpdateProfile(InstrumentProfile profile);
}
