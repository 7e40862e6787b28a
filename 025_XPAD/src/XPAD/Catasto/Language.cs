namespace XPAD.Catasto
{
    /// <summary>
    /// The cadastral screens' texts looked up by their key (the statistics page's qualifications,
    /// the check's messages and report headings). The app's language files hold their texts by
    /// form and place, not by key, and none of these keys: like StringTable's hidden strings,
    /// each text is empty.
    /// </summary>
    public static class Language
    {
        public static string Get(string key)
        {
            return "";
        }

        public static string _(string key)
        {
            return Get(key);
        }
    }
}
