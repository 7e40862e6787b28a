// Stand-in for the Android platform: Java.Lang.String made from bytes (decoded as UTF-8, Java's
// default charset on Android).
namespace Java.Lang
{
    public sealed partial class String
    {
        public String(byte[] data) : this(System.Text.Encoding.UTF8.GetString(data)) { }
        public String(byte[] data, int offset, int byteCount) : this(System.Text.Encoding.UTF8.GetString(data, offset, byteCount)) { }
    }
}
