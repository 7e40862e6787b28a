namespace XPAD.Instruments
{
    /// <summary>Names in the instrument profiles file (MyInstruments.xml): its elements, attributes and the instrument families.</summary>
    internal static class AppConstants
    {
        internal const string FILE_INSTRUMENTS_SETTINGS = "MyInstruments.xml";
        internal const string PROFILES = "Profiles";
        internal const string INSTRUMENTS = "Instrument";
        internal const string TYPE = "Type";
        internal const string NAME = "Name";
        internal const string ID = "ID";
        internal const string ACTIVE = "Active";

        internal const string GPS = "GPS";
        internal const string TPS = "TPS";
        internal const string GPSSIMULATION = "GPSSimulation";
        internal const string LASERDISTO = "LaserDisto";
        internal const string ESOUNDER = "ESounder";
        internal const string LOCATOR = "Locator";

        // Suffixes of the total station's target elements (TargetIR, TargetRL, TargetTape).
        internal const string TARGETIR = "IR";
        internal const string TARGETRL = "RL";
        internal const string TARGETTAPE = "Tape";
    }

    /// <summary>The values of a profile's Active attribute.</summary>
    internal static class AppStringConstants
    {
        internal const string BOOLTRUE = "1";
        internal const string BOOLFALSE = "0";
    }
}
