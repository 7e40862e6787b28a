namespace MIRITIA.Core
{
    /// <summary>
    /// The keyed texts as the cadastral statistics screen reads them (MIRITIA.Core.Catalog): the
    /// same lookup as XPAD.Catasto.Language, whose texts the language files do not hold.
    /// </summary>
    public static class Catalog
    {
        public static string GetString(string key)
        {
            return XPAD.Catasto.Language.Get(key);
        }
    }
}
