/*
 * Tests the target selection grid against a simulated station: clicking the MA_20 cell must store
 * that reflector in the station profile's settings.
 */
using System.IO;
using Android.App;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The target screens of the total station, on the simulated station (TPS_Manual).</summary>
    [Collection("AppHost")]
    public class TPSTargetTests
    {
        [Fact]
        public void TheMA20ItemSetsTheMA20Target()
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.SetMainState();
            var tps = new TPS_Manual(Application.Context, new InstrumentProfileTPS());
            // The screen works on the app's shared instrument, so the assertion reads the same
            // profile.
            XPAD.MainActivity.AppActivity.TpsInstrument = tps;
            var screen = host.Start(typeof(XPAD.TPS.TPSSelectTarget));
            try
            {
                // Position 5 of the grid is the MA_20 item.
                var grid = screen.FindViewById<GridButtonView>(XPAD.Resource.Id.grdOpciones);
                // The click goes to the cell's background view, the part that handles clicks, of
                // grid child 5.
                grid.GetChildAt(5).FindViewById(XPAD.Resource.Id.cellbackground).PerformClick();

                Assert.Equal(TPSReflectorType.MA_20, tps.TPSProfile.TPSSettings.ReflectorType);
            }
            finally
            {
                // Any other open activity is finished, then the screen, and the shared instrument
                // is cleared for later tests.
                if (ActivityHost.Current != screen) ActivityHost.Current?.Finish();
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }
    }
}
