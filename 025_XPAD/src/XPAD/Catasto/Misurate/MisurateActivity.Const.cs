namespace XPAD.Catasto.Misurate
{
    public partial class MisurateActivity
    {
        /// <summary>The request code of the verify screen's export of its check file (a value of this screen's own numbering).</summary>
        public const short ACTIVITY_EXPORT_VERIFICA = 101;

        /// <summary>
        /// The check's tolerances as its list shows them (in TypeTollerance's order), and the start
        /// of the measured points' names (hidden like StringTable's strings: the default, empty,
        /// so only the name's second and third characters are checked).
        /// </summary>
        static class Const
        {
            internal const string xMisure_3CM = "3 cm", xMisure_5CM = "5 cm", xMisure_10CM = "10 cm";
            internal static readonly string pfi_START = "";
        }
    }
}
