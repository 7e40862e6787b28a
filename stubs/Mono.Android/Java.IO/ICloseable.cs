// Stand-in for the Android platform: java.io.Closeable.
namespace Java.IO
{
    public partial interface ICloseable : Android.Runtime.IJavaObject
    {
        void Close();
    }
}
