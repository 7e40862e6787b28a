// Stand-in for the Android platform: WebView, WebViewClient and WebSettings. No page is fetched or
// rendered: loading a URL keeps it as the view's Url and runs the client's page-started and
// page-finished callbacks.
using System;
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
    public partial class WebView : Android.Widget.FrameLayout
    {
        WebViewClient client = new WebViewClient();
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected WebView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Title { get; private set; }
        public void SetWebViewClient(WebViewClient c) => client = c ?? new WebViewClient();
        // No page is fetched, so no download ever starts; the listener is only kept.
        public IDownloadListener DownloadListener { get; private set; }
        public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;
        public virtual void LoadUrl(string url)
        {
            Url = url;
            client.OnPageStarted(this, url, null);
            client.OnPageFinished(this, url);
        }
        public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType + "," + data);
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => LoadUrl(baseUrl ?? "about:blank");
        public void Reload() { if (Url != null) LoadUrl(Url); }
        public bool CanGoBack() => false;
        public void GoBack() { }
        public void StopLoading() { }
        // No page is fetched, so there is no cache to clear.
        public void ClearCache(bool includeDiskFiles) { }
        public void Destroy() { }
    }

    public partial class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public partial class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool AllowFileAccess { get; set; } = true;
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool DomStorageEnabled { get; set; }
    }
}
