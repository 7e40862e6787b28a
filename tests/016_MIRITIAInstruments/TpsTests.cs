/*
 * Tests TPS_SokkiaBasic reading a measurement from a replayed reply: angles and slope distance
 * from a good reply, and no distance when the reply holds an error code in place of the distance.
 */
using System;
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
            tps.ConnectDevice(false);
            return tps;
        }

        [Fact]
        public void MeasureReadsAnglesAndDistanceFromTheReply()
        {
            // 0012345 mm is 12.345 m, 1000000 is 100 gon or π/2, and 1234567 is 123.4567 gon.
            var tps = Station("0012345 1000000 1234567");
            double ha, va;
            XDouble sd;
            bool ok = tps.ReadTPSData(true, false, out ha, out va, out sd);
            tps.DisconnectDevice();

            Assert.True(ok);
            // Gon are converted to radians by multiplying by π/200.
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
            // An E in place of the distance fails the read and leaves the distance without a
            // value.
            var tps = Station("E 1000000 1234567");
            double ha, va;
            XDouble sd;
            bool ok = tps.ReadTPSData(true, false, out ha, out va, out sd);
            tps.DisconnectDevice();

            Assert.False(ok);
            Assert.False(sd.IsValue);
        }
    }
}
