using System;
using System.Linq;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The station setup's resection from three known points (TraverseCalculator.ComputeProjectedOffset).</summary>
    public class ResectionTests
    {
        [Fact]
        public void ThreeKnownPoints_AnglesOnly_GiveTheStation()
        {
            // Station (100,100) sees A (100,200), B (200,100), C (100,50): A to B 90°, B to C 90°.
            // By hand: angle at A 45°, at C atan(100/50) = 63.43° (sum 360 - 180 - 71.57 at B), so
            // AP = AB·sin(90° + 45°)/sin(90°) = 141.42·0.7071 = 100 on azimuth 135° + 45° from A.
            var m = typeof(AndroidLicense).Assembly.GetType("Surveying.TraverseCalculator").GetMethod("ComputeProjectedOffset");
            object[] a = { 100.0, 200.0, 200.0, 100.0, 100.0, 50.0, Math.PI / 2, Math.PI / 2, 0.0, 0.0 };
            Assert.True((bool)m.Invoke(null, a));
            Assert.Equal(100, (double)a[8], 6);
            Assert.Equal(100, (double)a[9], 6);
        }
    }
}
