// Stand-in for the Android platform: the request body of an HttpURLConnection (written before
// Connect, sent with the request).
namespace Java.Net
{
    public partial class HttpURLConnection
    {
        System.IO.MemoryStream requestBody;
        public virtual System.IO.Stream OutputStream => requestBody ??= new System.IO.MemoryStream();
    }
}
