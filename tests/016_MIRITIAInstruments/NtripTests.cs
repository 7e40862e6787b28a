/*
 * Runs the NTRIP client of a GPS receiver against a small caster on the loopback interface, and
 * feeds an RTCM 1023 frame straight into a receiver's correction handler. Caster accepts exactly
 * two connections: a source-table request and a mountpoint request. It records each request under
 * a lock. PortedReceiver replaces the receiver's port with CountingPort, so the test can see
 * corrections arrive as bytes written to the instrument. Put packs bit fields most significant bit
 * first to build the 1023 frame by hand.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.Instruments
{
    public class NtripTests
    {
        /// <summary>The receiver on a port that counts the bytes it is sent.</summary>
        class PortedReceiver : GPS_HITargetQBox
        {
            /// <summary>
            /// Writes go nowhere; each call only adds its length to Sent.
            /// </summary>
            public class CountingPort : FileSimulation
            {
                public int Sent;
                public CountingPort() : base(Android.App.Application.Context) { }
                public override void WriteData(byte[] sendData, bool bWaitResponse) { Sent += sendData.Length; }
            }
            public readonly CountingPort Port = new CountingPort();
            /// <summary>
            /// m_Port is replaced after the base constructor has run.
            /// </summary>
            public PortedReceiver(InstrumentProfileGPS profile) : base(Android.App.Application.Context, profile, null, false) { m_Port = Port; }
        }

        /// <summary>A caster on this machine: the source table for "/", a correction stream for a mountpoint.</summary>
        static (int port, List<string> requests) Caster()
        {
            // Port 0 lets the system pick a free port; the chosen port is read back from
            // LocalEndpoint on return.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var requests = new List<string>();
            Task.Run(() =>
            {
                // Two connections in order: the first is the source table, the second the
                // correction stream. Then the listener stops.
                for (int n = 0; n < 2; n++)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        var request = new StringBuilder();
                        var buffer = new byte[1024];
                        // Reads until the blank line that ends the request headers.
                        while (!request.ToString().Contains("\r\n\r\n"))
                            request.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                        // Locked because the test thread reads the list while this task may still
                        // be adding to it.
                        lock (requests) requests.Add(request.ToString());
                        // A request for "/" gets the source table; any other path gets a stream
                        // reply followed by data.
                        string answer = request.ToString().StartsWith("GET / ")
                            ? "SOURCETABLE 200 OK\r\nContent-Type: text/plain\r\n\r\n" +
                              "CAS;caster;2101;X;X;0;ITA;0;0;http://x\r\n" +
                              "STR;MP1;Milano;RTCM 3.2;1004(1);2;GPS+GLO;NET;ITA;45.46;9.19;1;1;sNTRIP;none;B;N;9600;\r\n" +
                              "STR;MP2;Roma;RTCM 3.0;1004(1);2;GPS;NET;ITA;41.9;12.5;0;0;sNTRIP;none;B;N;9600;\r\n" +
                              "ENDSOURCETABLE\r\n"
                            : "ICY 200 OK\r\n\r\n";
                        byte[] a = Encoding.ASCII.GetBytes(answer);
                        stream.Write(a, 0, a.Length);
                        if (!request.ToString().StartsWith("GET / "))
                        {
                            // Sends up to 20 three-byte chunks, 100 ms apart, and stops early if
                            // the client has gone.
                            for (int i = 0; i < 20 && client.Connected; i++)
                            {
                                stream.Write(new byte[] { 0xD3, 0, 0 }, 0, 3);
                                Thread.Sleep(100);
                            }
                        }
                    }
                }
                listener.Stop();
            });
            // Returns at once; the listener is already started, so the client's connect is queued
            // until the task accepts it.
            return (((IPEndPoint)listener.LocalEndpoint).Port, requests);
        }

        [Fact]
        public void MountpointsAndCorrectionsFromTheCaster()
        {
            var caster = Caster();
            var profile = new InstrumentProfileGPS(true);
            profile.RTKSettings.RTKDevice = RTKDevice.rtkGPRSExternal;
            profile.RTKSettings.NTRIPServer.IP = "127.0.0.1";
            profile.RTKSettings.NTRIPServer.Port = caster.port.ToString();
            profile.RTKSettings.NTRIPServer.UserID = "user";
            profile.RTKSettings.NTRIPServer.Password = "pass";
            profile.RTKSettings.CurrentMountpoint = "MP1";
            var gps = new PortedReceiver(profile);

            var list = new List<Mountpoint>();
            Assert.True(gps.GetMountpointList(false, list, false));
            // The names come from the STR lines in the order the caster sent them.
            Assert.Equal(new[] { "MP1", "MP2" }, list.ConvertAll(m => m.Name));
            // The format and navigation system are the 4th and 7th fields of the MP1 line.
            Assert.Equal("RTCM 3.2", list[0].DataFormat);
            Assert.Equal("GPS+GLO", list[0].NavSystem);

            Assert.True(gps.ConnectGPRS());
            Assert.True(gps.IsConnectedGPRS());
            // The caster's corrections reach the receiver, though the list was asked first.
            for (int i = 0; i < 30 && gps.Port.Sent == 0; i++)
                Thread.Sleep(100);
            // Up to 30 waits of 100 ms, so up to about 3 s, for the first bytes to reach the port.
            Assert.True(gps.Port.Sent > 0);
            gps.DisconnectGPRS();
            Assert.False(gps.IsConnectedGPRS());
            lock (caster.requests)
            {
                // requests[1] is the second connection, the HTTP/1.0 request for the configured
                // mountpoint.
                Assert.StartsWith("GET /MP1 HTTP/1.0\r\n", caster.requests[1]);
                // The Basic credentials are the Base64 of "user:pass".
                Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("user:pass")), caster.requests[1]);
            }
        }

        class Zenith : GPS_Zenith1020
        {
            public Zenith(InstrumentProfileGPS profile) : base(Android.App.Application.Context, profile, null, false) { }
            /// <summary>
            /// Exposes the protected handler so that frames can be passed in without a caster.
            /// </summary>
            public void Corrections(byte[] data) { ntrip_OnCorrections(data); }
        }

        /// <summary>
        /// Writes the low n bits of v, highest first, starting at bit pos and moving pos past them.
        /// Bits are only ever set, so the buffer must start zeroed. A negative v contributes its
        /// two's-complement low bits; for example, -1 in 3 bits writes 111.
        /// </summary>
        static void Put(byte[] b, ref int pos, long v, int n)
        {
            for (int i = n - 1; i >= 0; i--, pos++)
                if (((v >> i) & 1) != 0) b[pos / 8] |= (byte)(0x80 >> (pos % 8));
        }

        [Fact]
        public void Rtcm1023GridOriginSouthAndWestStaysNegative()
        {
            // One 1023 frame: 73 payload bytes, horizontal adjustment, origin -45/-70 degrees in 0.5" units.
            var frame = new byte[3 + 73 + 3];
            int pos = 0;
            // Preamble, 6 zero bits, the length 73 and the message number 1023.
            Put(frame, ref pos, 0xD3, 8); Put(frame, ref pos, 0, 6); Put(frame, ref pos, 73, 10); Put(frame, ref pos, 1023, 12);
            Put(frame, ref pos, 0, 8); Put(frame, ref pos, 1, 1); Put(frame, ref pos, 0, 1);
            // -45 * 7200 = -324000 in 21 bits and -70 * 7200 = -504000 in 22 bits, both written as
            // two's complement. 7200 half-seconds make a degree.
            Put(frame, ref pos, -45 * 7200, 21); Put(frame, ref pos, -70 * 7200, 22);
            // 720 half-seconds is 0.1 degree.
            Put(frame, ref pos, 720, 12); Put(frame, ref pos, 720, 12);
            var profile = new InstrumentProfileGPS(true);
            // RTCM31 is switched on in the profile before the frame is fed in.
            profile.RTKSettings.RTCM31 = true;
            var gps = new Zenith(profile);
            var grids = new List<MIRITIA.Core.RTCM1023>();
            gps.OnGPSRTCM1023 += grids.Add;
            gps.Corrections(frame);

            Assert.Single(grids);
            // The origin comes back as -45 and -70 degrees, so the signed fields keep their sign.
            Assert.Equal(-45, grids[0].Phi0, 9);
            Assert.Equal(-70, grids[0].Lam0, 9);
        }
    }
}
