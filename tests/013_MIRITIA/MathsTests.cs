/*
 * Checks the Maths helpers with values that can be worked by hand. They cover angle, distance,
 * volume and station text in both directions, polygon area with arc bulges, line and rectangle
 * clipping, circles, and projection onto a plane or segment. P builds an XYZPoint with z
 * defaulting to 0 and its last constructor flag set true. Angles are in radians and lengths in
 * metres unless a unit is named.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Core
{
    public class MathsTests
    {
        static XYZPoint P(double x, double y, double z = 0) => new XYZPoint(x, y, z, true);

        [Fact]
        public void AngleText_DmsRoundTrip()
        {
            double a = Maths.DegreesToRadians(12.0 + 5.0 / 60 + 3.25 / 3600);
            string s = Maths.AngleToString(a, AngleType.atDegreeDMS, AngleDirection.adNorthClockwise, 2, false, true);
            // Two decimals of seconds give 03.25, and reading the text back recovers the angle to
            // nine places.
            Assert.Equal("12°05'03.25\"", s);
            double back = Maths.StringToAngle(s, AngleType.atDegreeDMS, AngleDirection.adNorthClockwise, false, out bool error);
            Assert.False(error);
            Assert.Equal(a, back, 9);
            // 100 grads reads as a right angle.
            Assert.Equal(Math.PI / 2, Maths.StringToAngle("100", AngleType.atGrades, AngleDirection.adNorthClockwise, false, out error), 12);
        }

        [Fact]
        public void DistanceText_UnitSuffixOverridesType()
        {
            // A unit suffix wins over the given unit: 12.5mm is 0.0125 m and 3ft converts as US
            // feet, while a bare 2 takes the given duFeet.
            Assert.Equal(0.0125, Maths.StringToDistance("12.5mm", DistanceUnits.duMeters, out bool error), 12);
            Assert.False(error);
            Assert.Equal(Maths.USFeetToMeter(3), Maths.StringToDistance("3ft", DistanceUnits.duMeters, out error), 12);
            Assert.Equal(Maths.FeetToMeter(2), Maths.StringToDistance("2", DistanceUnits.duFeet, out error), 12);
        }

        [Fact]
        public void FractionalFeet_FormatAndRead()
        {
            double m = Maths.FeetToMeter(12.5 + 0.5 / 12);
            // 12.5 ft plus half an inch is 12 ft 6½ in, written as feet, a dash, inches and a
            // fraction.
            Assert.Equal("12'-6 1/2\"", Maths.DistanceToString(m, DistanceUnits.duFeetFractional, 3, true));
            Assert.Equal(m, Maths.StringToDistance("12'-6 1/2\"", DistanceUnits.duFeetFractional, out bool error), 9);
            Assert.False(error);
        }

        [Fact]
        public void CalcArea_SquareWithBulgeAndSelfCrossing()
        {
            var square = new List<XYZPoint> { P(0, 0), P(10, 0), P(10, 10), P(0, 10) };
            // The square gives area 100, perimeter 40 and centroid (5,5), and the list keeps its
            // four points.
            Assert.True(Maths.CalcArea(square, null, true, out double area, out double perimeter, out XDouble p3d, out XYZPoint bar));
            Assert.Equal(100, area, 9);
            Assert.Equal(40, perimeter, 9);
            Assert.Equal(4, square.Count);
            Assert.Equal(5, bar.X, 9);
            Assert.Equal(5, bar.Y, 9);

            // A bulge of 1 on the side (10,0)-(10,10) adds a half circle of radius 5 outside the square.
            var bulges = new List<double> { 0, 1, 0, 0 };
            Assert.True(Maths.CalcArea(square, bulges, true, out area, out perimeter, out p3d, out bar));
            Assert.Equal(100 + Math.PI * 25 / 2, area, 6);
            // A half circle of length 5π replaces one side of 10, so the perimeter is 30 + 5π; on
            // flat ground the 3D length equals it.
            Assert.Equal(30 + Math.PI * 5, perimeter, 6);
            Assert.Equal(perimeter, p3d.Value, 6);

            // Rising 10 along the arc, the arc is rebuilt in the tilted plane through its ends and
            // its mid point (chord sqrt(200), sagitta 5, so radius 7.5).
            var rising = new List<XYZPoint> { P(0, 0, 0), P(10, 0, 0), P(10, 10, 10), P(0, 10, 10) };
            Assert.True(Maths.CalcArea(rising, bulges, true, out area, out perimeter, out p3d, out bar));
            // The straight sides are 10, 10 and √200, and the arc is 2 × 7.5 × asin(√50 / 7.5).
            Assert.Equal(20 + Math.Sqrt(200) + 15 * Math.Asin(Math.Sqrt(50) / 7.5), p3d.Value, 6);

            var bowtie = new List<XYZPoint> { P(0, 0), P(10, 10), P(10, 0), P(0, 10) };
            // The bowtie's sides cross, so CalcArea returns false.
            Assert.False(Maths.CalcArea(bowtie, null, true, out area, out perimeter, out p3d, out bar));
        }

        [Fact]
        public void CalcArea_ShallowArcAddsOrCutsItsSegment()
        {
            // A bulge of 0.5 on the 10 long side: included angle 4 atan(0.5), radius 6.25.
            double angle = 4 * Math.Atan(0.5), segment = 6.25 * 6.25 / 2 * (angle - Math.Sin(angle));
            var square = new List<XYZPoint> { P(0, 0), P(10, 0), P(10, 10), P(0, 10) };
            Assert.True(Maths.CalcArea(square, new List<double> { 0, 0.5, 0, 0 }, true, out double area, out _, out _, out _));
            Assert.Equal(100 + segment, area, 6);
            Assert.True(Maths.CalcArea(square, new List<double> { 0, -0.5, 0, 0 }, true, out area, out _, out _, out _));
            // A negative bulge bends the arc inward and subtracts the same segment.
            Assert.Equal(100 - segment, area, 6);
        }

        [Fact]
        public void Volume_FeetShownInCubicYards()
        {
            // One cubic metre is 1.30795 cubic yards.
            Assert.Equal("1.308", Maths.VolumeToString(1, DistanceUnits.duFeet, 3, false));
        }

        [Fact]
        public void Station_NegativeKmReadsBack()
        {
            string s = Maths.StationToString(-1234.5, DistanceUnits.duMeters, StationType.stKm, 2, false);
            // The text has no leading minus, yet reading it back gives -1234.5.
            Assert.Equal("1-234.50", s);
            Assert.Equal(-1234.5, Maths.StringToStation(s, StationType.stKm, out bool error), 9);
            Assert.False(error);
        }

        [Fact]
        public void LineRect_PartialCrossingIsClipped()
        {
            var rect = new RectangleD(0, 0, 10, 10);
            // With the flag false, a segment reaching only partly into the rectangle counts as
            // crossing; with it true, it does not.
            Assert.True(Maths.CheckIntersectionLineRect(false, P(-5, 5), P(5, 5), rect));
            Assert.False(Maths.CheckIntersectionLineRect(true, P(-5, 5), P(5, 5), rect));
            // The line from (-5,4) to (4,-5) is x + y = -1, which passes outside the corner at the
            // origin, so there is no crossing.
            Assert.False(Maths.CheckIntersectionLineRect(false, P(-5, 4), P(4, -5), rect));
        }

        [Fact]
        public void Circles_ThreePointsAndIntersections()
        {
            // (0,5), (5,0) and (0,-5) lie on the circle of radius 5 about the origin.
            Assert.True(Maths.Points2Circle(0, 5, 5, 0, 0, -5, out double xc, out double yc, out double r));
            Assert.Equal(0, xc, 9);
            Assert.Equal(0, yc, 9);
            Assert.Equal(5, r, 9);
            // Circles of radius 5 centred 8 apart meet at (4, ±3); taking the absolute Y lets
            // either point come first.
            Assert.Equal(2, Maths.IntersectCircles(P(0, 0), 5, P(8, 0), 5, out XYZPoint i1, out XYZPoint i2));
            Assert.Equal(4, i1.X, 9);
            Assert.Equal(3, Math.Abs(i1.Y), 9);
        }

        [Fact]
        public void Plane_ProjectionAndSegmentFoot()
        {
            // The plane is given as 0x + 0y + 1z − 2 = 0, so (3,4,5) projects straight down to z =
            // 2.
            Assert.True(Maths.CalcProjectionOnPlane(3, 4, 5, 0, 0, 1, -2, out double x, out double y, out double z));
            Assert.Equal(3, x, 9);
            Assert.Equal(4, y, 9);
            Assert.Equal(2, z, 9);
            // The foot of (4,3,2) on the segment along the x axis is (4,0,0).
            Assert.True(Maths.CalcProjectionPointOnSegment(P(0, 0, 0), P(10, 0, 0), P(4, 3, 2), out XYZPoint foot));
            Assert.Equal(4, foot.X, 9);
            Assert.Equal(0, foot.Y, 9);
            Assert.Equal(0, foot.Z.Value, 9);
        }
    }
}
