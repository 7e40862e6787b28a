/*
 * Starts the GPS mock-location provider twice in a row and expects both starts to succeed. The
 * static LocationManager.MockLocationAppSelected flag is switched on for the test and switched off
 * again in the finally block, after StopMockLocation, so the flag does not carry over to other
 * tests.
 */
using Android.Locations;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.Communication
{
    public class MockLocationTests
    {
        [Fact]
        public void MapPositionStartedAgainResetsTheTestProvider()
        {
            LocationManager.MockLocationAppSelected = true;
            // A GPS_Nmea on the application context with a fresh GPS profile.
            var gps = new GPS_Nmea(Android.App.Application.Context, new InstrumentProfileGPS(true), null, true);
            try
            {
                Assert.True(gps.StartMockLocation());
                // The second start resets the provider the first one added.
                Assert.True(gps.StartMockLocation());
            }
            finally
            {
                // The provider is stopped before the static flag is cleared, even when an
                // assertion fails.
                gps.StopMockLocation();
                LocationManager.MockLocationAppSelected = false;
            }
        }
    }
}
