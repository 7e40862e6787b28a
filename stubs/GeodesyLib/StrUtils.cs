// Stand-in for the GeodesyLib library: its language texts looked up by key (StrUtils.LangGet).
namespace GeodesyLib
{
    /// <summary>
    /// The library's texts by key (the receiver's SBAS searching notes). The library and its
    /// language table are not to be had, and the app's language files hold texts by form and
    /// place, not by key: like the app's hidden strings, each text is empty.
    /// </summary>
    public static class StrUtils
    {
        public static string LangGet(string key)
        {
            return "";
        }
    }
}
