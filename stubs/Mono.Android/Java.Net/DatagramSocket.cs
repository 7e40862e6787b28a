// Stand-in for the Android platform: UDP datagrams over .NET sockets. As for Socket, a packet
// goes only where NetworkRoute lets it (this machine, or the ANDROID_NET_HOST setting); a
// receive past SoTimeout throws SocketTimeoutException.
using System;
using System.Net;
using System.Net.Sockets;

namespace Java.Net
{
    public partial class SocketAddress : Java.Lang.Object { }

    public partial class InetSocketAddress : SocketAddress
    {
        public InetSocketAddress(string hostname, int port) { HostString = hostname; Port = port; }
        public string HostString { get; }
        public int Port { get; }
    }

    public partial class DatagramPacket : Java.Lang.Object
    {
        byte[] data;
        public DatagramPacket(byte[] buf, int length) { data = buf; Length = length; }
        public DatagramPacket(byte[] buf, int length, SocketAddress address) : this(buf, length) { SocketAddress = address; }
        public byte[] GetData() => data;
        public int Length { get; set; }
        public SocketAddress SocketAddress { get; set; }
    }

    public partial class DatagramSocket : Java.Lang.Object
    {
        readonly UdpClient udp = new UdpClient(0);
        public int SoTimeout { get => udp.Client.ReceiveTimeout; set => udp.Client.ReceiveTimeout = value; }
        public bool IsClosed { get; private set; }

        public void Send(DatagramPacket p)
        {
            var a = p.SocketAddress as InetSocketAddress ?? throw new Java.Lang.IllegalArgumentException("No destination address");
            string host = a.HostString; int port = a.Port;
            NetworkRoute.Resolve(ref host, ref port);
            try { udp.Send(p.GetData(), p.Length, host, port); }
            catch (System.Net.Sockets.SocketException e) { throw new SocketException(e.Message); }
        }

        public void Receive(DatagramPacket p)
        {
            IPEndPoint from = null;
            try
            {
                byte[] got = udp.Receive(ref from);
                // The copy fills the whole buffer of p and ignores the length p was given, where
                // Java receives at most that length and truncates the rest.
                int n = Math.Min(got.Length, p.GetData().Length);
                Array.Copy(got, p.GetData(), n);
                p.Length = n;
                p.SocketAddress = new InetSocketAddress(from.Address.ToString(), from.Port);
            }
            catch (System.Net.Sockets.SocketException e) when (e.SocketErrorCode == SocketError.TimedOut) { throw new SocketTimeoutException(e.Message); }
            catch (System.Net.Sockets.SocketException e) { throw new SocketException(e.Message); }
        }

        public void Close() { IsClosed = true; udp.Dispose(); }
    }

    public partial class SocketTimeoutException : Java.IO.InterruptedIOException
    {
        public SocketTimeoutException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public partial class InterruptedIOException : IOException
    {
        public InterruptedIOException() { }
        public InterruptedIOException(string message) : base(message) { }
    }
}
