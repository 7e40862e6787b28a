/*
 * Starts the raw data logging screen with an NMEA receiver profile set on the app, then counts the
 * entries in the raw format combo. With IDInstrument 5, the list must hold exactly one format. The
 * finally block clears the app's Gps, so later tests in the collection start without this
 * receiver.
 */
using System.IO;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The receiver's raw data logging screen (XPAD.Survey.LogGPSDataActivity).</summary>
    [Collection("AppHost")]
    public class LogGPSDataTests
    {
        [Fact]
        public void RawFormatListOfAnotherReceiverHoldsOnlyItsOneFormat()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            // A receiver of none of the series with their own raw formats.
            XPAD.MainActivity.AppActivity.Gps = new GPS_Nmea(Android.App.Application.Context, new InstrumentProfileGPS(true) { IDInstrument = 5 }, new BubblePosition(), false);
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            try
            {
                var screen = host.Start(typeof(XPAD.Survey.LogGPSDataActivity));

                var formats = (PanelComboInput)screen.FindViewById(XPAD.Resource.Id.panelComboRawFFormat);
                Assert.Single(formats.ComboComponent.Items);
            }
            finally { XPAD.MainActivity.AppActivity.Gps = null; }
        }
    }
}
