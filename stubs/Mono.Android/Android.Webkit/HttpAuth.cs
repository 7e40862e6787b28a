// Stand-in for the Android platform: the web view's HTTP authentication request and download
// callbacks. No page is loaded here, so no request or download is ever raised.
namespace Android.Webkit
{
    public partial class HttpAuthHandler : Java.Lang.Object
    {
        public bool Proceeded { get; private set; }
        public bool Cancelled { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        public virtual void Proceed(string username, string password)
        {
            UserName = username;
            Password = password;
            Proceeded = true;
        }

        public virtual void Cancel() { Cancelled = true; }
    }

    public partial class WebViewClient
    {
        /// <summary>As on Android, a request that the client does not answer is cancelled.</summary>
        public virtual void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm) => handler.Cancel();
    }

    public interface IDownloadListener
    {
        void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
    }
}
