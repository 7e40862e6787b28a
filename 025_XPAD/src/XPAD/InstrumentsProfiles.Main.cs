namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// The kind of an instrument as its type names it, without the "it" prefix
        /// (itLaserDisto: LaserDisto), as MainActivity shows it after the brand and model.
        /// </summary>
        public static string GetInstrumentIntTypeText(MIRITIA.Instruments.InstrumentType type)
        {
            string name = type.ToString();
            return name.StartsWith("it") ? name.Substring(2) : name;
        }
    }
}
