/*
 * Checks hostnames by forwarding each call to HttpsURLConnection's default hostname verifier.
 */
using Android.Runtime;
using Javax.Net.Ssl;

namespace MIRITIA.GMaps.WMS
{
    class TSSVerify : Java.Lang.Object, IHostnameVerifier
    {
        public bool Verify(string hostname, ISSLSession session)
        {
            return HttpsURLConnection.DefaultHostnameVerifier.Verify(hostname, session);
        }
    }
}
