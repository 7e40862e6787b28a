// Stand-in for the Android platform: javax.net.ssl over .NET's SslStream. An SSL socket runs TLS
// over a java.net socket (so it reaches this machine only, see Java.Net/Socket.cs) with the
// protocols enabled on it, and asks its trust manager about the server's certificates; the default
// trust manager and host name verifier are .NET's chain and name checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Java.Net;
using Java.Security;
using Java.Security.Cert;
using X509Certificate = Java.Security.Cert.X509Certificate;

namespace Javax.Net.Ssl
{
    public partial interface ISSLSession : Android.Runtime.IJavaObject
    {
        string PeerHost { get; }
        string Protocol { get; }
        X509Certificate[] GetPeerCertificates();
    }

    public partial interface IHostnameVerifier : Android.Runtime.IJavaObject
    {
        bool Verify(string hostname, ISSLSession session);
    }

    public partial interface ITrustManager : Android.Runtime.IJavaObject { }

    public partial interface IKeyManager : Android.Runtime.IJavaObject { }

    public partial interface IX509TrustManager : ITrustManager
    {
        void CheckClientTrusted(X509Certificate[] chain, string authType);
        void CheckServerTrusted(X509Certificate[] chain, string authType);
        X509Certificate[] GetAcceptedIssuers();
    }

    public partial class SSLException : Java.IO.IOException
    {
        public SSLException(string message) : base(message) { }
    }

    /// <summary>The platform's trust: the chain must build to a root this machine trusts.</summary>
    sealed class DefaultTrustManager : Java.Lang.Object, IX509TrustManager
    {
        public void CheckClientTrusted(X509Certificate[] chain, string authType) => Check(chain);
        public void CheckServerTrusted(X509Certificate[] chain, string authType) => Check(chain);
        /// <summary>
        /// Java's default trust manager lists the trusted CA certificates here; this one always
        /// gives an empty array.
        /// </summary>
        public X509Certificate[] GetAcceptedIssuers() => new X509Certificate[0];

        static void Check(X509Certificate[] chain)
        {
            if (chain == null || chain.Length == 0) throw new CertificateException("empty certificate chain");
            using (var build = new X509Chain())
            {
                foreach (X509Certificate c in chain.Skip(1)) build.ChainPolicy.ExtraStore.Add(c.Certificate);
                if (!build.Build(chain[0].Certificate)) throw new CertificateException("certificate chain not trusted");
            }
        }
    }

    public partial class TrustManagerFactory : Java.Lang.Object
    {
        TrustManagerFactory(string algorithm) { Algorithm = algorithm; }
        public string Algorithm { get; }
        public static string DefaultAlgorithm => "PKIX";
        public static TrustManagerFactory GetInstance(string algorithm) => new TrustManagerFactory(algorithm);
        /// <summary>
        /// The KeyStore is ignored, as is the algorithm name given to GetInstance, so the trust
        /// managers always check against the machine's trusted roots rather than the store's
        /// certificates.
        /// </summary>
        public void Init(KeyStore ks) { }
        public ITrustManager[] GetTrustManagers() => new ITrustManager[] { new DefaultTrustManager() };
    }

    public partial class SSLContext : Java.Lang.Object
    {
        IX509TrustManager trustManager = new DefaultTrustManager();

        SSLContext(string protocol) { Protocol = protocol; }
        public string Protocol { get; }
        public static SSLContext GetInstance(string protocol) => new SSLContext(protocol);

        public void Init(IKeyManager[] km, ITrustManager[] tm, SecureRandom random)
        {
            // Key managers and the random source are ignored, so no client certificate is ever
            // offered; GetInstance also accepts any protocol name, where Java throws
            // NoSuchAlgorithmException for an unknown one.
            IX509TrustManager x509 = tm?.OfType<IX509TrustManager>().FirstOrDefault();
            if (x509 != null) trustManager = x509;
        }

        public SSLSocketFactory SocketFactory => new ContextSocketFactory(trustManager);
    }

    public abstract partial class SSLSocketFactory : SocketFactory
    {
        public static SocketFactory Default => new ContextSocketFactory(new DefaultTrustManager());
        public abstract string[] GetDefaultCipherSuites();
        public abstract string[] GetSupportedCipherSuites();
        public abstract Socket CreateSocket(Socket s, string host, int port, bool autoClose);
    }

    sealed class ContextSocketFactory : SSLSocketFactory
    {
        readonly IX509TrustManager trustManager;
        public ContextSocketFactory(IX509TrustManager trustManager) { this.trustManager = trustManager; }

        /// <summary>
        /// No cipher suites are listed, where Java lists the platform's suites.
        /// </summary>
        public override string[] GetDefaultCipherSuites() => new string[0];
        public override string[] GetSupportedCipherSuites() => new string[0];
        /// <summary>
        /// The port and autoClose are ignored, and the new socket wraps s as it is.
        /// </summary>
        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) => new SSLSocket(s, host, trustManager);
        public override Socket CreateSocket(string host, int port) => new SSLSocket(new Socket(host, port), host, trustManager);
        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) => CreateSocket(host, port);
        public override Socket CreateSocket(InetAddress host, int port) => CreateSocket(host.HostName, port);
        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) => CreateSocket(address.HostName, port);
    }

    /// <summary>TLS over a socket; the handshake runs on first use of its streams.</summary>
    public partial class SSLSocket : Socket, ISSLSession
    {
        static readonly Dictionary<string, SslProtocols> protocols = new Dictionary<string, SslProtocols>
        {
            ["TLSv1.2"] = SslProtocols.Tls12,
            ["TLSv1.3"] = SslProtocols.Tls13,
#pragma warning disable SYSLIB0039
            ["TLSv1"] = SslProtocols.Tls,
            ["TLSv1.1"] = SslProtocols.Tls11,
#pragma warning restore SYSLIB0039
        };

        readonly string host;
        readonly IX509TrustManager trustManager;
        string[] enabled = { "TLSv1.2", "TLSv1.3" };
        SslStream ssl;
        X509Certificate[] peer = new X509Certificate[0];

        internal SSLSocket(Socket inner, string host, IX509TrustManager trustManager) : base(inner)
        {
            this.host = host;
            this.trustManager = trustManager;
        }

        public string[] GetSupportedProtocols() => protocols.Keys.ToArray();
        public string[] GetEnabledProtocols() => enabled;
        /// <summary>
        /// Names not in the table are dropped silently when the handshake builds its protocol set,
        /// where Java throws IllegalArgumentException here.
        /// </summary>
        public void SetEnabledProtocols(string[] protocols) { enabled = protocols; }
        public ISSLSession Session { get { StartHandshake(); return this; } }
        public string PeerHost => host;
        /// <summary>
        /// This gives .NET's enum name, such as Tls12, where Java gives TLSv1.2.
        /// </summary>
        public string Protocol => ssl?.SslProtocol.ToString();
        public X509Certificate[] GetPeerCertificates() => peer;

        public void StartHandshake()
        {
            if (ssl != null) return;
            ssl = new SslStream(RawStream, false, Validate);
            SslProtocols wanted = enabled.Where(protocols.ContainsKey).Aggregate(SslProtocols.None, (a, p) => a | protocols[p]);
            try
            {
                ssl.AuthenticateAsClient(host, null, wanted, false);
            }
            catch (AuthenticationException e)
            {
                throw new SSLException(e.Message);
            }
            RawStream = ssl;
        }

        bool Validate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            List<X509Certificate> certs = chain.ChainElements.Cast<X509ChainElement>().Select(e => new X509Certificate(new X509Certificate2(e.Certificate))).ToList();
            if (certs.Count == 0 && certificate != null) certs.Add(new X509Certificate(new X509Certificate2(certificate)));
            peer = certs.ToArray();
            try
            {
                // The key-exchange type passed is always RSA, whatever the handshake used.
                trustManager.CheckServerTrusted(peer, "RSA");
                return true;
            }
            catch (CertificateException)
            {
                return false;
            }
        }

        public override Stream InputStream { get { StartHandshake(); return base.InputStream; } }
        public override Stream OutputStream { get { StartHandshake(); return base.OutputStream; } }
    }

    /// <summary>The name check: the server's certificate must be for the host asked for.</summary>
    sealed class DefaultHostnameVerifier : Java.Lang.Object, IHostnameVerifier
    {
        public bool Verify(string hostname, ISSLSession session)
        {
            X509Certificate[] peer = session.GetPeerCertificates();
            return peer.Length > 0 && peer[0].Certificate.MatchesHostname(hostname);
        }
    }

    public partial class HttpsURLConnection : HttpURLConnection
    {
        public HttpsURLConnection(URL url) : base(url)
        {
            SSLSocketFactory = DefaultSSLSocketFactory;
            HostnameVerifier = DefaultHostnameVerifier;
        }

        public static SSLSocketFactory DefaultSSLSocketFactory { get; set; } = new ContextSocketFactory(new DefaultTrustManager());
        public static IHostnameVerifier DefaultHostnameVerifier { get; set; } = new Javax.Net.Ssl.DefaultHostnameVerifier();
        public SSLSocketFactory SSLSocketFactory { get; set; }
        public IHostnameVerifier HostnameVerifier { get; set; }

        /// <summary>The factory's socket to the host; a host the certificate is not for is refused.</summary>
        protected override Socket OpenSocket(string host, int port)
        {
            Socket socket = SSLSocketFactory.CreateSocket(host, port);
            if (socket is SSLSocket ssl && !HostnameVerifier.Verify(Url.Host, ssl.Session))
            {
                socket.Close();
                throw new SSLException("Hostname " + Url.Host + " not verified");
            }
            return socket;
        }
    }
}
