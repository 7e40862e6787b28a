/*
 * Drives total-station drivers through their public measuring calls and checks the parsed angles,
 * distances and the commands sent. Sokkia and Topcon stations read replies from a file simulator
 * built from a string. Brimeto replaces OpenPort with a ReplyingPort that records every command
 * sent. When a write waits for a response, the port answers 50 ms later on a pool thread. The
 * angles are returned in radians.
 */
using System;
using System.Threading;
using MIRITIA.Communication;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using Surveying.Tests.Communication;
using Xunit;

namespace Surveying.Tests.Instruments
{
    public class TpsTests
    {
        /// <summary>A Sokkia station whose replies ("SD VA HA", mm and gon x 10000) come from a replayed file.</summary>
        static TPS_SokkiaBasic Station(string reply)
        {
            var profile = new InstrumentProfileTPS();
            profile.ComSettings.PortType = PortType.File;
            profile.ComSettings.FileSimulator = FileSimulationTests.Asset(reply);
            var tps = new TPS_SokkiaBasic(Android.App.Application.Context, profile);
            // The device is connected before each read; every test disconnects it afterwards.
            tps.ConnectDevice(false);
            return tps;
        }

        [Fact]
        public void MeasureReadsAnglesAndDistanceFromTheReply()
        {
            // 12345 mm is 12.345 m, 1000000 is 100 gon, and 1234567 is 123.4567 gon.
            var tps = Station("0012345 1000000 1234567");
            double ha, va;
            XDouble sd;
            bool ok = tps.ReadTPSData(true, false, out ha, out va, out sd);
            tps.DisconnectDevice();

            Assert.True(ok);
            // Gon converts to radians by π/200, so 100 gon of VA is π/2.
            Assert.Equal(123.4567 * Math.PI / 200, ha, 9);
            Assert.Equal(Math.PI / 2, va, 9);
            Assert.True(sd.IsValue);
            Assert.Equal(12.345, sd.Value, 9);
            // A standard (single-shot) measure is over once it returns.
            Assert.False(tps.IsMeasuring);
        }

        [Fact]
        public void EdmErrorGivesNoDistance()
        {
            // An "E" in the distance field makes the read fail and leaves the distance without a
            // value.
            var tps = Station("E 1000000 1234567");
            double ha, va;
            XDouble sd;
            bool ok = tps.ReadTPSData(true, false, out ha, out va, out sd);
            tps.DisconnectDevice();

            Assert.False(ok);
            Assert.False(sd.IsValue);
        }

        [Fact]
        public void TopconPreciseFrameReadsTenthsOfSecondsInDegrees()
        {
            // The longer '(' frame: distance x 10000 and its unit at 11, then VA and HA as DDDMMSSs
            // (tenths of seconds) and the angle unit at 29. Every frame sent is this one.
            var profile = new InstrumentProfileTPS();
            profile.ComSettings.PortType = PortType.File;
            profile.ComSettings.FileSimulator = FileSimulationTests.Asset("(+001234567m09030365+12345123d".PadRight(49, '0') + "\x03");
            var tps = new TPS_TopconGTS(Android.App.Application.Context, profile);
            tps.ConnectDevice(false);
            double ha, va;
            XDouble sd;
            bool ok = tps.ReadTPSData(true, false, out ha, out va, out sd);
            tps.DisconnectDevice();

            Assert.True(ok);
            // 001234567 / 10000 gives 123.4567.
            Assert.Equal(123.4567, sd.Value, 9);
            // 09030365 reads as 090°30'36.5".
            Assert.Equal(Maths.DegreesToRadians(90 + 30 / 60.0 + 36.5 / 3600), va, 9);
            // 12345123 reads as 123°45'12.3".
            Assert.Equal(Maths.DegreesToRadians(123 + 45 / 60.0 + 12.3 / 3600), ha, 9);
        }

        [Fact]
        public void TopconSetsTheHorizontalAngleAfterTheAcknowledgedAngleFrame()
        {
            // Each reply is the acknowledge frame, then an angle frame whose unit letter is at 21.
            var profile = new InstrumentProfileTPS();
            profile.ComSettings.PortType = PortType.File;
            // The reply is an acknowledge byte and a short frame ending in 0x03, then the angle
            // frame.
            profile.ComSettings.FileSimulator = FileSimulationTests.Asset("\x06" + "006\x03<" + "0".PadRight(20, '0') + "g0000\x03");
            var tps = new TPS_TopconGTS(Android.App.Application.Context, profile);
            tps.ConnectDevice(false);
            bool ok = tps.SetHorizontalAngle(1.0);
            tps.DisconnectDevice();

            Assert.True(ok);
        }

        /// <summary>A port whose instrument sends the given reply a moment after each command that waits for one.</summary>
        class ReplyingPort : Serial
        {
            readonly byte[] reply;
            public string Sent = "";
            /// <summary>
            /// Connected is set at once, so no open is needed.
            /// </summary>
            public ReplyingPort(string reply) : base(Android.App.Application.Context) { this.reply = Common.StringToByteArray(reply); Connected = true; }
            public override bool Open(CommSettings comm) => true;
            public override void Close() { }
            public override PortType Port => PortType.Serial;
            public override bool IsOpen => true;
            public override void WriteData(byte[] sendData, bool bWaitResponse)
            {
                Sent += System.Text.Encoding.ASCII.GetString(sendData);
                // Only writes that wait for a response get a reply, 50 ms later on a pool thread,
                // so the reply arrives after the write has returned.
                if (bWaitResponse)
                    ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(50); ProcessDataReceived(reply, reply.Length); });
            }
        }

        /// <summary>A Brimeto 5600 whose RG reply gives HA 100 gon and VA 50 gon.</summary>
        class Brimeto : TPS_Brimeto5600
        {
            public ReplyingPort Sent;
            public Brimeto(InstrumentProfileTPS profile) : base(Android.App.Application.Context, profile) { }
            protected override bool OpenPort()
            {
                // The reply carries 7=100.0000 and 8=50.0000, the HA and VA named in the summary
                // above.
                m_port = Sent = new ReplyingPort("0" + Common.CR + "7=100.0000" + Common.CR + "8=50.0000" + Common.CR + ">");
                // Because OpenPort is replaced, the end-of-reply check must be hooked to the new
                // port here.
                m_port.OnCheckEndReceive += m_port_OnCheckEndReceive;
                return true;
            }
        }

        [Fact]
        public void BrimetoPollingRefreshesTheAngles()
        {
            var profile = new InstrumentProfileTPS();
            profile.TPSSettings.UpdateFrequency = 300;
            var tps = new Brimeto(profile);
            tps.ConnectDevice(false);
            // Polls until HA has a value, for up to 50 waits of 100 ms.
            tps.StartPolling();
            XDouble ha = tps.CurrentHA;
            for (int i = 0; i < 50 && !ha.IsValue; i++)
            {
                Thread.Sleep(100);
                ha = tps.CurrentHA;
            }
            tps.DisconnectDevice();

            Assert.True(ha.IsValue);
            // 100 gon is π/2 radians.
            Assert.Equal(Math.PI / 2, ha.Value, 9);
        }

        [Fact]
        public void BrimetoChangeFaceMirrorsTheZenithAngle()
        {
            var tps = new Brimeto(new InstrumentProfileTPS());
            tps.ConnectDevice(false);
            tps.ChangeFace();
            // The sent commands are read before the device is disconnected.
            string sent = tps.Sent.Sent;
            tps.DisconnectDevice();

            // HA 100 gon turns to 300, VA 50 gon to 400 - 50.
            Assert.Contains("WG,27=300.0000\r", sent);
            Assert.Contains("WG,26=350.0000\r", sent);
        }
    }
}
