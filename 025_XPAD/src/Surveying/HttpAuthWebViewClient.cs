/*
 * WebView client that answers HTTP authentication challenges with a fixed user and password,
 * limited to one host when a host is given.
 */
using System;
using Android.Webkit;

namespace Surveying
{
    internal class HttpAuthWebViewClient : WebViewClient
    {
        private string _userId;
        private string _psw;
        private string _host;

        public HttpAuthWebViewClient(string userId, string psw) : this(userId, psw, null)
        {
        }

        public HttpAuthWebViewClient(string userId, string psw, string host) : base()
        {
            _userId = userId;
            _psw = psw;
            _host = host;
        }

        public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm)
        {
            // Host matching ignores case, so Server.local matches server.local. A null or empty
            // stored host accepts a challenge from any host. Other hosts fall back to the base
            // class handling.
            if (string.IsNullOrEmpty(_host) || string.Equals(host, _host, StringComparison.OrdinalIgnoreCase))
                handler.Proceed(_userId, _psw);
            else
                base.OnReceivedHttpAuthRequest(view, handler, host, realm);
        }
    }
}
