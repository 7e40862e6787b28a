using Javax.Net.Ssl;

namespace MIRITIA.GMaps.WMS
{
    /// <summary>
    /// The https connections of the WMS downloads: the default trust manager and host name check
    /// (TSSTrastManager, TSSVerify) over a socket factory that turns on TLS 1.1 and 1.2.
    /// </summary>
    internal static class TWMSManger
    {
        public static SSLSocketFactory DisableSSLCertificateChecking()
        {
            SSLContext context = SSLContext.GetInstance("TLS");
            context.Init(null, new ITrustManager[] { new TSSTrastManager() }, null);
            HttpsURLConnection.DefaultHostnameVerifier = new TSSVerify();
            return new TLSSocketFactory(context.SocketFactory);
        }
    }
}
