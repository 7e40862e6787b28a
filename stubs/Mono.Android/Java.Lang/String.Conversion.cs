// Stand-in for the Android platform: a .NET string converts to java.lang.String where one is expected
// (e.g. the arguments of AsyncTask<Java.Lang.String, ...>.Execute).
namespace Java.Lang
{
    public sealed partial class String
    {
        public static implicit operator String(string value) => value == null ? null : new String(value);
    }
}
