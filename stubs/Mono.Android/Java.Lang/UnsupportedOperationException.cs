// Stand-in for the Android platform: java.lang.UnsupportedOperationException.
namespace Java.Lang
{
    public partial class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException() { }
        public UnsupportedOperationException(string message) : base(message) { }
    }
}
