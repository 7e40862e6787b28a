namespace XPAD.Catasto
{
    /// <summary>
    /// The DAT export's kinds of data (page one's list, in its order: a new parcel, a DOCFA
    /// variation whose measures are picked from the job).
    /// </summary>
    public static class ExportDAT
    {
        public enum DataType
        {
            NEW = 0,
            DOCFA = 1,
        }
    }

    /// <summary>The place of the DAT export's caption among the wizard's page titles (the first).</summary>
    public static class Translations
    {
        public const int oftsBtn_ExportDAT = 0;
    }
}
