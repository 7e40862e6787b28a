/*
 * Tests the survey screen's distance-meter mode list against a simulated total station installed
 * as the app's instrument. It checks that the third list entry sets the Standard mode.
 */
using System.IO;
using Android.App;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The total-station survey screen, on the simulated station (TPS_Manual).</summary>
    [Collection("AppHost")]
    public class TPSSurveyTests
    {
        [Fact]
        public void TheThirdDistanceMeterModeIsTheStandardOne()
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            // SetMainState prepares the main activity state that the TPS screens run under.
            host.SetMainState();
            var tps = new MIRITIA.Instruments.TPS.TPS_Manual(Application.Context, new MIRITIA.Instruments.TPS.InstrumentProfileTPS());
            // The station is installed on the shared app activity before the screen starts, and
            // the finally block clears it again.
            XPAD.MainActivity.AppActivity.TpsInstrument = tps;
            var screen = host.Start(typeof(XPAD.Survey.TPSSurvey));
            try
            {
                // The list offers APITBL, API and, for any other mode, a third entry.
                tps.SetEDMMode(MIRITIA.Instruments.TPS.TPSEDMMode.APITBL);
                // Tapping the button opens the mode list while the station is in APITBL mode;
                // "pick 2" chooses its third entry.
                host.Do("tap btEDMMode");
                host.Do("pick 2");

                Assert.Equal(MIRITIA.Instruments.TPS.TPSEDMMode.Standard, tps.GetEDMMode());
            }
            finally
            {
                // Any other activity still open, such as the list, is finished first, then the
                // screen itself, so later tests in the collection start clean.
                if (ActivityHost.Current != screen) ActivityHost.Current?.Finish();
                screen.Finish();
                XPAD.MainActivity.AppActivity.TpsInstrument = null;
            }
        }
    }
}
