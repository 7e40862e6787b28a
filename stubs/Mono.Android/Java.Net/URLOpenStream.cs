// Stand-in for the Android platform: URL.OpenStream (the connection's response body).
namespace Java.Net
{
    public partial class URL
    {
        public System.IO.Stream OpenStream()
        {
            var c = OpenConnection();
            c.Connect();
            return c.InputStream;
        }
    }
}
