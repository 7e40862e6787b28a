/*
 * Wraps another SSLSocketFactory. Every CreateSocket overload delegates to the wrapped factory and
 * then passes the new socket through one helper, which narrows the enabled TLS protocols when it
 * can. Cipher suite queries are forwarded unchanged, so the only difference from the wrapped
 * factory is the protocol list.
 */
using Android.OS;
using Java.Net;
using Javax.Net.Ssl;

namespace MIRITIA.GMaps.WMS
{
    class TLSSocketFactory : SSLSocketFactory {

        private SSLSocketFactory internalSSLSocketFactory;

        public TLSSocketFactory(SSLSocketFactory another)
        {
            this.internalSSLSocketFactory = another;
        }

        public override string[] GetDefaultCipherSuites() {
            return internalSSLSocketFactory.GetDefaultCipherSuites();
        }

        public override string[] GetSupportedCipherSuites() {
            return internalSSLSocketFactory.GetSupportedCipherSuites();
        }

        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) {
            return enableTLSOnSocket(internalSSLSocketFactory.CreateSocket(s, host, port, autoClose));
        }

        public override Socket CreateSocket(string host, int port) {
            return enableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) {
            return enableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port, localHost, localPort));
        }

        public override Socket CreateSocket(InetAddress host, int port) {
            return enableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) {
            return enableTLSOnSocket(internalSSLSocketFactory.CreateSocket(address, port, localAddress, localPort));
        }

        /// <summary>
        /// Null results, non-SSL sockets and SSL sockets supporting neither version are returned as
        /// they are. Otherwise the enabled list is replaced, so protocols other than TLSv1.1 and
        /// TLSv1.2, such as TLSv1, are no longer enabled on that socket.
        /// </summary>
        private static Socket enableTLSOnSocket(Socket socket) {
            if (socket != null && (socket is SSLSocket) && isTLSServerEnabled((SSLSocket)socket)) {
                ((SSLSocket)socket).SetEnabledProtocols(new string[] {"TLSv1.1", "TLSv1.2"});
            }
            return socket;
        }

        private static bool isTLSServerEnabled(SSLSocket sslSocket) {
            // Returns true on the first match, so support for either of the two versions is
            // enough.
            foreach (string protocol in sslSocket.GetSupportedProtocols()) {
                if (protocol.Equals("TLSv1.1") || protocol.Equals("TLSv1.2")) {
                    return true;
                }
            }
            return false;
        }
    }
}
