// Stand-in for the Android platform: URLConnection.ContentLength (the response's Content-Length, or -1).
namespace Java.Net
{
    public abstract partial class URLConnection
    {
        public virtual int ContentLength => -1;
    }

    public partial class HttpURLConnection
    {
        public override int ContentLength => int.TryParse(GetHeaderField("Content-Length"), out var n) ? n : -1;
    }
}
