// Stand-in for the Android platform: java.net sockets and addresses, over .NET's. This machine's
// network is its own: a connection goes to a loopback host, or to the host:port that the setting
// ANDROID_NET_HOST names on this machine; any other host is unknown (UnknownHostException).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Java.Net
{
    public partial class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string host) : base(host) { }
    }

    public partial class SocketException : Java.IO.IOException
    {
        public SocketException(string message) : base(message) { }
    }

    /// <summary>Where a connection to host:port goes on this machine.</summary>
    public static class NetworkRoute
    {
        public static string Setting => System.Environment.GetEnvironmentVariable("ANDROID_NET_HOST");

        public static void Resolve(ref string host, ref int port)
        {
            string setting = Setting;
            if (!string.IsNullOrEmpty(setting))
            {
                int colon = setting.LastIndexOf(':');
                if (colon > 0 && int.TryParse(setting.Substring(colon + 1), out int p)) { host = setting.Substring(0, colon); port = p; }
                else host = setting;
                return;
            }
            if (!IsLoopback(host)) throw new UnknownHostException(host);
        }

        static bool IsLoopback(string host)
        {
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
            return IPAddress.TryParse(host.Trim('[', ']'), out IPAddress a) && IPAddress.IsLoopback(a);
        }
    }

    public partial class InetAddress : Java.Lang.Object
    {
        InetAddress(string host) { HostName = host; }
        public string HostName { get; }
        public string HostAddress => HostName;
        public static InetAddress GetByName(string host) => new InetAddress(host);
    }

    /// <summary>A TCP connection; its streams are .NET streams, as the binding gives them.</summary>
    public partial class Socket : Java.Lang.Object
    {
        TcpClient client;
        Stream stream;

        public Socket() { }
        public Socket(string host, int port) { Connect(host, port); }
        public Socket(InetAddress address, int port) : this(address.HostName, port) { }
        public Socket(string host, int port, InetAddress localAddr, int localPort) : this(host, port) { }
        public Socket(InetAddress address, int port, InetAddress localAddr, int localPort) : this(address.HostName, port) { }

        protected Socket(Socket wrapped) { client = wrapped.client; stream = wrapped.stream; }

        void Connect(string host, int port)
        {
            NetworkRoute.Resolve(ref host, ref port);
            try
            {
                client = new TcpClient(host, port);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                throw new Java.Net.SocketException(e.Message);
            }
            stream = client.GetStream();
        }

        protected Stream RawStream { get => stream; set => stream = value; }
        public virtual bool IsConnected => client != null && client.Connected;
        public virtual Stream InputStream => stream;
        public virtual Stream OutputStream => stream;
        public virtual void Close() { stream?.Dispose(); client?.Dispose(); }
    }
}
