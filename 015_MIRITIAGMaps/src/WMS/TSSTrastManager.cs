/*
 * Performs X509 trust checks by forwarding every call to the platform's default trust manager,
 * which is built once in the constructor.
 */
using Android.Runtime;
using Java.Security.Cert;
using Javax.Net.Ssl;

namespace MIRITIA.GMaps.WMS
{
    class TSSTrastManager : Java.Lang.Object, IX509TrustManager
    {
        private readonly IX509TrustManager defaultTrustManager;

        public TSSTrastManager()
        {
            TrustManagerFactory factory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);
            // A null KeyStore makes the factory use the system default trust store. The first
            // manager it returns is taken as the X509 one, and JavaCast throws if that manager has
            // another type.
            factory.Init((Java.Security.KeyStore)null);
            defaultTrustManager = factory.GetTrustManagers()[0].JavaCast<IX509TrustManager>();
        }

        public void CheckClientTrusted(X509Certificate[] chain, string authType)
        {
            defaultTrustManager.CheckClientTrusted(chain, authType);
        }

        public void CheckServerTrusted(X509Certificate[] chain, string authType)
        {
            defaultTrustManager.CheckServerTrusted(chain, authType);
        }

        public X509Certificate[] GetAcceptedIssuers()
        {
            return defaultTrustManager.GetAcceptedIssuers();
        }
    }
}
