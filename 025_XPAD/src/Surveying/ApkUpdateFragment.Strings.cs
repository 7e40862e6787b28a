namespace Surveying
{
    /// <summary>
    /// The positions of the update page's texts in its language strings (the about screen's
    /// LocalStrings, after its tab and button texts). The language files hold none yet, so the
    /// numbers are this build's own.
    /// </summary>
    public static class JsonToken
    {
        public const int apkversions = 3;
        public const int documents = 4;
        public const int loadingapkversions = 5;
        public const int noapkversionsfound = 6;
        public const int versionof = 7;
    }
}
