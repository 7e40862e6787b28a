using System.IO;
using System.Linq;
using Android.App;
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
            profile.TPSSettings.UpdateFrequency = 10;
            XPAD.MainActivity.AppActivity.TpsInstrument = new MIRITIA.Instruments.TPS.TPS_Manual(Application.Context, profile);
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

        [Fact]
        public void TheRotatePageIsItsOwnViewInThePager()
        {
            var host = Host();
            var screen = (XPAD.TPS.TPSRoboticSetup)host.Start(typeof(XPAD.TPS.TPSRoboticSetup));
            try
            {
                // The fragment manager adds a page's view to the pager; a page that returns the pager itself can't be added.
                var pager = screen.FindViewById(XPAD.Resource.Id.viewPager);
                var rotate = screen.SupportFragmentManager.Fragments.OfType<XPAD.TPS.RotateFragment>().Single();
                Assert.Same(pager, rotate.View.Parent);
            }
            finally
            {
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }

        [Fact]
        public void WithAtrOffAndThePrismUnlockedTheAtrButtonAsksToLock()
        {
            var host = Host();
            var screen = host.Start(typeof(XPAD.TPS.TPSStatus));
            try
            {
                // A timer tick reads the lock status (none: the prism is not locked).
                System.Threading.Thread.Sleep(200);
                Android.OS.Looper.RunPending();
                host.Do("tap btnATR");

                // The lock task asks first; the setup screen is not opened.
                Assert.Same(screen, ActivityHost.Current);
                lock (Dialog.Showing) Assert.Contains(Dialog.Showing, d => d.Context == screen);
                host.Do("press negative");
            }
            finally
            {
                if (ActivityHost.Current != screen) ActivityHost.Current?.Finish();
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }

        [Fact]
        public void TheMonitorScreenTakesTheSetupScreensOkWithoutAHeightEditor()
        {
            var host = Host();
            var screen = host.Start(typeof(XPAD.Monitor.MonitorTPSManual));
            try
            {
                // The panel's settings button opens the robotic setup; its first bottom-bar button ends it with Ok.
                host.Do("tap btMeasure");
                var setup = (XPAD.TPS.TPSRoboticSetup)ActivityHost.Current;
                setup.OnBarItemClicked(setup.BottomBar, 0);
                Android.OS.Looper.RunPending();

                Assert.Same(screen, ActivityHost.Current);
            }
            finally
            {
                if (ActivityHost.Current != screen) ActivityHost.Current?.Finish();
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }
    }
}
