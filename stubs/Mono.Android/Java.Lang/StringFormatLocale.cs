// Stand-in for the Android platform: String.format with a locale. Numbers are written with a dot,
// as the US and root locales write them.
namespace Java.Lang
{
    public partial class String
    {
        public static string Format(Java.Util.Locale l, string format, params Object[] args) => Format(format, args);
    }
}
