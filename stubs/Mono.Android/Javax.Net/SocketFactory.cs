// Stand-in for the Android platform: javax.net's SocketFactory (plain sockets, see Java.Net).
using Java.Net;

namespace Javax.Net
{
    public abstract partial class SocketFactory : Java.Lang.Object
    {
        public abstract Socket CreateSocket(string host, int port);
        public abstract Socket CreateSocket(string host, int port, InetAddress localHost, int localPort);
        public abstract Socket CreateSocket(InetAddress host, int port);
        public abstract Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort);
    }
}
