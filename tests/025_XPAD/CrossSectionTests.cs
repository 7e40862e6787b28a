using XPAD.Roads;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>A road cross section's elevation and grade at an offset (TCrossSection), as road stakeout reads them.</summary>
    public class CrossSectionTests
    {
        static TCrossSectionSurface Surface(params float[] xz)
        {
            var s = new TCrossSectionSurface(1, 1);
            for (int i = 0; i < xz.Length; i += 2)
                s.Vertexes.Add(new TCrossSectionSurfaceVertex(1, 1) { X = xz[i], Y = xz[i + 1] });
            return s;
        }

        [Fact]
        public void ElevationAtOffset_FromFirstSurfaceSpanningIt()
        {
            var road = Surface(-5, -0.1f, 0, 0, 3, -0.06f, 5, 0.94f);
            var ground = Surface(8, 1, -8, -1); // offsets running right to left
            var xs = new TCrossSection(1);
            xs.Surfaces.Add(road);
            xs.Surfaces.Add(ground);
            Assert.True(xs.CalculateVertOffset(-2.5, null, out double z));
            Assert.Equal(-0.05, z, 6);
            Assert.True(xs.CalculateVertOffset(-6, null, out z));
            Assert.Equal(-0.75, z, 6);
            Assert.True(xs.CalculateVertOffset(-2.5, ground, out z));
            Assert.Equal(-0.3125, z, 6);
            Assert.False(xs.CalculateVertOffset(9, null, out _));
        }

        [Fact]
        public void GradeAtVertex_MeasuredOutwardFromAxis()
        {
            var xs = new TCrossSection(1);
            xs.Surfaces.Add(Surface(-5, -0.1f, 0, 0, 3, -0.06f, 5, 0.94f));
            // The first vertex counts as the axis vertex: toward the previous one, -0.1 over 5.
            Assert.True(xs.GetSlopeVertex(0, null, out double g));
            Assert.Equal(-0.02, g, 6);
            // Right of the axis, toward the next one: 1.0 over 2; the last vertex as the one before.
            Assert.True(xs.GetSlopeVertex(2, null, out g));
            Assert.Equal(0.5, g, 6);
            Assert.True(xs.GetSlopeVertex(3, null, out g));
            Assert.Equal(0.5, g, 6);
        }
    }
}
