namespace XPAD
{
    /// <summary>
    /// The extra that the information screen sets (true) when it opens a licence screen, so that
    /// screen knows it was not opened at start-up. Only this member is called.
    /// </summary>
    public static partial class InstrumentActivity
    {
        public const string OPENFROMINFO = "OPENFROMINFO";
    }
}
