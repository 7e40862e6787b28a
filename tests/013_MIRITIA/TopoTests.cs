/*
 * Tests geodetic helpers in MathsTopo: the ECEF conversion in both directions, the parsing of GSI
 * data words into metres or radians, and the atmospheric distance correction, which needs both
 * temperature and pressure.
 */
using System;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Core
{
    public class TopoTests
    {
        [Fact]
        public void Ecef_RoundTripAndEquator()
        {
            var equator = MathsTopo.LLH2ECEF(new GPSPosition(0, 0, 0));
            // At latitude and longitude zero the point lies on the X axis, at the ellipsoid's
            // semi-major axis.
            Assert.Equal(6378137.0, equator.X, 6);
            Assert.Equal(0, equator.Z, 6);

            var pos = new GPSPosition(Maths.DegreesToRadians(45.5), Maths.DegreesToRadians(9.2), 250);
            var back = MathsTopo.ECEF2LLH(MathsTopo.LLH2ECEF(pos));
            Assert.Equal(pos.Latitude, back.Latitude, 9);
            Assert.Equal(pos.Longitude, back.Longitude, 12);
            Assert.Equal(pos.Height, back.Height, 3);
        }

        [Fact]
        public void GsiWords_UnitsAndSign()
        {
            // The eight digits 00012345 come out as 12.345, and the character before them sets the
            // sign.
            Assert.Equal(12.345, MathsTopo.ReadGSIValue("31..00+00012345"), 9);
            Assert.Equal(-12.345, MathsTopo.ReadGSIValue("31..00-00012345"), 9);
            // The digits 12330450 are read as 123°30'45.0", which is 123 + 0.5 + 0.0125 =
            // 123.5125°.
            Assert.Equal(Maths.DegreesToRadians(123.5125), MathsTopo.ReadGSIValue("21.324+12330450"), 12);
            Assert.Equal(Maths.GradsToRadians(100), MathsTopo.ReadGSIValue("21.022+0000000010000000"), 12);
            // A word with only four digits gives 0.
            Assert.Equal(0, MathsTopo.ReadGSIValue("21.022+1234"));
        }

        [Fact]
        public void GsiWords_DmsInSixteenDigitsAndNegative()
        {
            Assert.Equal(Maths.DegreesToRadians(123.5125), MathsTopo.ReadGSIValue("21.324+0000000012330450"), 12);
            Assert.Equal(Maths.DegreesToRadians(-123.5125), MathsTopo.ReadGSIValue("21.324-12330450"), 12);
        }

        [Fact]
        public void AtmosphereCorrection_NeedsBothValues()
        {
            Assert.Equal(7.37e-6, MathsTopo.CalcAtmosphereCorrection(20, 1013.25), 7);
            var missing = new XDouble();
            var t = new XDouble { Value = 20, IsValue = true };
            Assert.Equal(0, MathsTopo.CalcAtmosphereCorrection(t, missing));
        }
    }
}
