/*
 * Checks AdjustmentTable's horizontal localization fit on a transverse Mercator system. Rec turns
 * a latitude and longitude into a local point by a known rotation, scale and shift. Calibrate then
 * fits those records, and the fitted table must map a further point to local coordinates and back.
 */
using System;
using System.IO;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The GPS localization fit (AdjustmentTable) on the job's coordinate system.</summary>
    public class LocalizationFitTests
    {
        /// <summary>
        /// Converts degrees to radians, for example R(9) = 9π / 180 ≈ 0.15708.
        /// </summary>
        static double R(double deg) => deg * Math.PI / 180;

        static CoordSystem Tm()
        {
            var cs = new CoordSystem(Path.GetTempPath()) { Name = "TM", ProjectionCodex = CoordSystem.PROJECTION_TM };
            cs.Ellipsoid.Name = "WGS84";
            cs.Ellipsoid.A = 6378137;
            cs.Ellipsoid.InvF = 298.257223563;
            // Five projection parameters are copied into the first slots of cs.Parameters.
            // ApplyParameters then puts them into effect, and its message is discarded.
            Array.Copy(new[] { 0, R(9), 500000, 0, 0.9996 }, cs.Parameters, 5);
            cs.ApplyParameters(out string _);
            return cs;
        }

        // Local = grid turned by (a, b) about the first point, times k, shifted by (10, -20).
        static LocationRecord Rec(CoordSystem cs, double lat, double lon, double a, double b, double k)
        {
            // e0 and n0 are the grid coordinates of the fixed origin at 45°, 9°. A point at the
            // origin always maps to (e0 + 10, n0 − 20), whatever a, b and k are.
            cs.CalculateNE(R(45), R(9), 0, out double e0, out double n0, out _);
            cs.CalculateNE(R(lat), R(lon), 0, out double e, out double n, out _);
            return new LocationRecord
            {
                IsValid = true, IsActive = true, GpsPosition = new GPSPosition(R(lat), R(lon), 0),
                CartesianPosition = new XYZPoint(e0 + 10 + k * (a * (e - e0) - b * (n - n0)), n0 - 20 + k * (b * (e - e0) + a * (n - n0)), 0),
            };
        }

        [Fact]
        public void TwoPoints_FitRotationAndShift_MapThirdPointBothWays()
        {
            var cs = Tm();
            var fit = new AdjustmentTable();
            // With a = 0.6 and b = 0.8, a² + b² = 1, so the local frame is a pure rotation with
            // scale 1 plus the shift. This is why Scale is expected to be 1.
            fit.Calibrate(new[] { Rec(cs, 45, 9, 0.6, 0.8, 1), Rec(cs, 45.01, 9.01, 0.6, 0.8, 1) }, cs);
            Assert.True(fit.IsValid);
            Assert.Equal(1, fit.Scale, 6);
            var p = Rec(cs, 44.995, 9.02, 0.6, 0.8, 1);
            // The third point was never used in the fit, so matching its local coordinates to 3
            // decimals shows the fit generalizes beyond its own records.
            Assert.True(fit.TryToLocal(R(44.995), R(9.02), out double e, out double n));
            Assert.Equal(p.CartesianPosition.X, e, 3);
            Assert.Equal(p.CartesianPosition.Y, n, 3);
            // Mapping back must return the starting latitude and longitude to 9 decimals in
            // radians, so the two directions must invert each other.
            Assert.True(fit.TryToGeographic(e, n, out double lat, out double lon));
            Assert.Equal(R(44.995), lat, 9);
            Assert.Equal(R(9.02), lon, 9);
        }

        [Fact]
        public void RigidFit_DropsTheScale_OnePointOnlyShifts()
        {
            var cs = Tm();
            var fit = new AdjustmentTable { UseLongitudeFirst = false };
            // The records are made with a = 0, b = 1 and k = 2, a quarter turn with scale 2. The
            // asserts below expect the reported scale to be 0 and (a, b) to be the unit pair (0,
            // 1).
            fit.Calibrate(new[] { Rec(cs, 45, 9, 0, 1, 2), Rec(cs, 45.01, 9.01, 0, 1, 2) }, cs);
            fit.GetTransformParameters(out _, out _, out double a, out double b, out double scale, out _, out _);
            Assert.Equal(0, scale);
            Assert.Equal(0, a, 9);
            Assert.Equal(1, b, 9);

            var one = Rec(cs, 45, 9, 1, 0, 1);
            // Recalibrating with the single origin point, made with a = 1, b = 0 and k = 1,
            // replaces the earlier fit.
            fit.Calibrate(new[] { one }, cs);
            Assert.True(fit.TryToLocal(R(45.01), R(9), out double e, out double n));
            cs.CalculateNE(R(45.01), R(9), 0, out double ge, out double gn, out _);
            // A point at 45.01°, 9° is expected at its grid coordinates plus (10, −20), so only
            // the shift remains.
            Assert.Equal(ge + 10, e, 6);
            Assert.Equal(gn - 20, n, 6);
        }
    }
}
