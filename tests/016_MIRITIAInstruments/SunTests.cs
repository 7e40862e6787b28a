using System;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.Instruments
{
    public class SunTests
    {
        [Fact]
        public void SunElevationAtNoonInMay()
        {
            // 1 May 2020, 12:00 UT, latitude 45° N on the Greenwich meridian: declination about
            // 15.3°, so the sun stands about 60.3° high.
            double azimuth, elevation;
            Sun.SunPosition(new DateTime(2020, 5, 1, 12, 0, 0), 45 * Math.PI / 180, 0, out azimuth, out elevation);
            Assert.Equal(60.30, elevation * 180 / Math.PI, 1);
        }
    }
}
