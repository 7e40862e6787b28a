/*
 * Checks 3D segment and line intersection, and the singular value decomposition of the matrix
 * library. All cases are small enough to work by hand.
 */
using System;
using MIRITIA.Core.Matrix;
using MIRITIA.Geometry;
using Xunit;

namespace Surveying.Tests.Core
{
    public class GeometryTests
    {
        [Fact]
        public void Segments_CrossingSharedEndAndParallel()
        {
            var a = new Segment3D(new Point3D(0, 0, 0), new Point3D(10, 0, 0));
            var b = new Segment3D(new Point3D(5, -5, 0), new Point3D(5, 5, 0));
            // The segments cross at (5,0,0), halfway along each, so both parameters are 0.5.
            Assert.True(Segment3D.Intersection(a, b, false, out Point3D onA, out Point3D onB, out double ta, out double tb));
            Assert.Equal(5, onA.X, 9);
            Assert.Equal(0.5, ta, 9);
            Assert.Equal(0.5, tb, 9);

            var c = new Segment3D(new Point3D(5, 1, 0), new Point3D(5, 5, 0));
            // c stops at y = 1, short of a. Only with the flag true does the intersection come
            // out, at (5,0) on c, beyond its end.
            Assert.False(Segment3D.Intersection(a, c, false, out onA, out onB));
            Assert.True(Segment3D.Intersection(a, c, true, out onA, out onB));
            Assert.Equal(5, onB.X, 9);
            Assert.Equal(0, onB.Y, 9);

            var d = new Segment3D(new Point3D(10, 0, 0), new Point3D(10, 7, 3));
            // A shared end point counts as an intersection: ta 1 is the end of a and tb 0 is the
            // start of d.
            Assert.True(Segment3D.Intersection(a, d, false, out onA, out onB, out ta, out tb));
            Assert.Equal(1, ta);
            Assert.Equal(0, tb);

            var e = new Segment3D(new Point3D(0, 1, 0), new Point3D(10, 1, 0));
            // e is parallel to a, so even with the flag true there is no intersection.
            Assert.False(Segment3D.Intersection(a, e, true, out onA, out onB));
            // Project gives the parameter of the foot along the segment: 12 over length 10 is 1.2,
            // past the end.
            Assert.Equal(1.2, new Segment3D(new Point3D(0, 0, 0), new Point3D(10, 0, 0)).Project(new Point3D(12, 3, 0)), 9);
        }

        [Fact]
        public void Lines3D_IntersectOrParallel()
        {
            // Returns 0 when the lines meet: (0,0,0)+s(1,0,0) and (1,1,0)+t(0,1,0) meet at (1,0,0)
            // with s = 1 and t = -1.
            Assert.Equal(0, Utility.Intersect3DLines(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Point3D(1, 1, 0), new Vector3D(0, 1, 0), out double s, out double t, out Point3D i));
            Assert.Equal(1, s, 12);
            Assert.Equal(-1, t, 12);
            Assert.Equal(1, i.X, 12);
            // Parallel directions return 1 and leave the point null.
            Assert.Equal(1, Utility.Intersect3DLines(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Point3D(0, 1, 0), new Vector3D(2, 0, 0), out s, out t, out i));
            Assert.Null(i);
        }

        [Fact]
        public void Svd_SingularValuesRankAndCondition()
        {
            var m = new GeneralMatrix(new[] { new double[] { 3, 0 }, new double[] { 0, -4 }, new double[] { 0, 0 } }, 3, 2);
            var svd = new SingularValueDecomposition(m);
            // The singular values are 4 and 3, so the 2-norm is 4 and the condition number is 4/3;
            // the sign of -4 is absorbed into U or V.
            Assert.Equal(4, svd.Norm2(), 12);
            Assert.Equal(4.0 / 3.0, svd.Condition(), 12);
            Assert.Equal(2, svd.Rank());
            // U*S*V' gives the matrix back.
            var back = svd.GetU().Multiply(svd.S).Multiply(svd.GetV().Transpose());
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 2; c++)
                    Assert.Equal(m.GetElement(r, c), back.GetElement(r, c), 12);

            var rankOne = new GeneralMatrix(new[] { new double[] { 1, 2 }, new double[] { 2, 4 }, new double[] { 3, 6 } }, 3, 2);
            // The second column is twice the first, so only one singular value is non-zero.
            Assert.Equal(1, new SingularValueDecomposition(rankOne).Rank());
        }
    }
}
