using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The screens of a robotic station, on the simulated station (TPS_Manual), which is robotic and motorized with ATR.</summary>
    [Collection("AppHost")]
    public class RoboticStationTests
    {
        static Launcher.AppHost Host()
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.SetMainState();
            var profile = new MIRITIA.Instruments.TPS.InstrumentProfileTPS();
            XPAD.MainActivity.AppActivity.TpsInstrument = new MIRITIA.Instruments.TPS.TPS_Manual(Android.App.Application.Context, profile);
            return host;
        }

        [Fact]
        public void TheRemoteControlGridOpensWithItsTenButtons()
        {
            var host = Host();
            var screen = host.Start(typeof(XPAD.TPS.TPSRoboticSetup));
            try
            {
                // Lock, a spare cell, EDM, ATR, the three power searches, GPS lock, nav light, reticle:
                // the positions that the grid's click handler acts on.
                var grid = screen.FindViewById<MIRITIA.Components.UI.GridButtonView>(XPAD.Resource.Id.gridView);
                Assert.Equal(10, grid.Adapter.Count);
            }
            finally
            {
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }
    }
}
