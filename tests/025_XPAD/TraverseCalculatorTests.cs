using System;
using System.Linq;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The app's TPS point and free-station intersection (Surveying.TraverseCalculator, internal).</summary>
    public class TraverseCalculatorTests
    {
        static object[] Call(string name, params object[] args)
        {
            var m = typeof(AndroidLicense).Assembly.GetType("Surveying.TraverseCalculator").GetMethods()
                .Single(x => x.Name == name && x.GetParameters().Length == args.Length);
            return args.Append(m.Invoke(null, args)).ToArray(); // out values, then the result
        }

        static readonly XDouble None = new XDouble(0, false);

        [Fact]
        public void MeasuredPoint_FromStationAngleAndSlopeDistance()
        {
            // Orientation 30° + reading 60° = due east; slope 50 at zenith asin(0.6): 30 across, 40 up.
            var station = new XYZPoint(1000, 2000, 100, true);
            var r = Call("ComputeCurvePoint", station, 1.6, 1.8, Math.PI / 6, Math.PI / 3, Math.Asin(0.6), 50.0, false, None, None, None, null);
            Assert.True((bool)r[12]);
            var p = (XYZPoint)r[11];
            Assert.Equal(1030, p.X, 6);
            Assert.Equal(2000, p.Y, 6);
            Assert.True(p.Z.IsValue);
            Assert.Equal(100 + 1.6 + 40 - 1.8, p.Z.Value, 6);
            // A station without height gives no height; no distance gives no point.
            r = Call("ComputeCurvePoint", new XYZPoint(1000, 2000, 0, false), 1.6, 1.8, 0.0, 0.0, Math.Asin(0.6), 50.0, false, None, None, None, null);
            Assert.False(((XYZPoint)r[11]).Z.IsValue);
            r = Call("ComputeCurvePoint", station, 1.6, 1.8, 0.0, 0.0, Math.Asin(0.6), 0.0, false, None, None, None, null);
            Assert.False((bool)r[12]);
        }

        [Fact]
        public void FreeStation_IntersectsTwoKnownPoints()
        {
            // Station (100,100); point 1 at 50 m, azimuth atan2(30,40); point 2 at 60 m, azimuth 120°; orientation 0.3.
            double az1 = Math.Atan2(30, 40), az2 = 2 * Math.PI / 3, x2 = 100 + 60 * Math.Sin(az2), y2 = 100 + 60 * Math.Cos(az2);
            var r = Call("SolveIntersectionPoints", 130.0, 140.0, x2, y2, az1 - 0.3, new XDouble(50, true), az2 - 0.3, new XDouble(60, true), 0.0, 0.0);
            Assert.True((bool)r[10]);
            Assert.Equal(100, (double)r[8], 6);
            Assert.Equal(100, (double)r[9], 6);
            // Only the second distance measured: the pair is swapped and the same station found.
            r = Call("SolveIntersectionPoints", 130.0, 140.0, x2, y2, az1 - 0.3, None, az2 - 0.3, new XDouble(60, true), 0.0, 0.0);
            Assert.Equal(100, (double)r[8], 6);
            Assert.Equal(100, (double)r[9], 6);
            // Known points closer than 0.9 m: no station.
            r = Call("SolveIntersectionPoints", 130.0, 140.0, 130.5, 140.0, 0.0, new XDouble(50, true), 1.0, None, 0.0, 0.0);
            Assert.False((bool)r[10]);
        }
    }
}
