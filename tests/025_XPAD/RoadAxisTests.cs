using MIRITIA.Core;
using Xunit;
using XPAD.Roads;

namespace Surveying.Tests.App
{
    /// <summary>A road axis built as the road import builds it (TAxisList.AddHALElementExt), and a point at a chainage and offset on it.</summary>
    [Collection("LanguageFiles")]
    public class RoadAxisTests
    {
        [Fact]
        public void ChainageAndOffset_GiveThePoint_AndBack()
        {
            var doc = JobDocumentSetup.NewDocument();
            var axis = new TAxis(doc, "A1");
            axis.RecordId = 7;
            axis.StartStation = 1000;
            doc.Axis.Add(axis);
            double deviation;
            // North 50 m from (100, 200), then east 40 m: chainages 1000-1050 and 1050-1090.
            doc.Axis.AddHALElementExt(7, new XDouble(), 100, 200, 0, 50, 0, 0, 0, out deviation);
            doc.Axis.AddHALElementExt(7, new XDouble(), 100, 250, System.Math.PI / 2, 40, 0, 0, 0, out deviation);

            XYPoint p; double azimuth, radius;
            Assert.True(axis.StationOffset2Position(1020, 2, out p, out azimuth, out radius));
            Assert.Equal(102, p.X, 6);   // 2 m right of a north-going line is east
            Assert.Equal(220, p.Y, 6);
            Assert.True(axis.StationOffset2Position(1060, 2, out p, out azimuth, out radius));
            Assert.Equal(110, p.X, 6);   // 2 m right of an east-going line is south
            Assert.Equal(248, p.Y, 6);

            double station, offset; XYPoint onAxis; THALElement element;
            Assert.True(axis.Position2StationOffset(p, out station, out offset, out onAxis, out element));
            Assert.Equal(1060, station, 6);
            Assert.Equal(2, offset, 6);
            Assert.False(axis.StationOffset2Position(1100, 0, out p, out azimuth, out radius));
        }

        [Fact]
        public void ClothoidPoints_LieOnTheFresnelCurve()
        {
            // From (100, 200) north, radius infinite to 21.7 m on the right, A = 100.
            var spiral = new THALClothoid(0) { StartRadius = 0, EndRadius = 10000.0 / 460, AParameter = 100, Length = 460 };
            spiral.StartPoint = new XYPoint(100, 200);
            XYPoint p; double azimuth, radius;
            // 100 m in (the series) and 450 m in (the asymptotic form): √2·A times the Fresnel integrals.
            Assert.True(spiral.StationOffset2Position(100, 0, out p, out azimuth, out radius));
            Assert.Equal(116.3714, p.X, 0.01);
            Assert.Equal(297.5288, p.Y, 0.01);
            Assert.True(spiral.StationOffset2Position(450, 0, out p, out azimuth, out radius));
            Assert.Equal(206.1848, p.X, 0.01);
            Assert.Equal(275.2124, p.Y, 0.01);
        }

        [Fact]
        public void ParabolicVerticalCurve_SagsByGradeChangeTimesXSquaredOver2L()
        {
            var doc = JobDocumentSetup.NewDocument();
            var axis = new TAxis(doc, "A1");
            axis.RecordId = 7;
            doc.Axis.Add(axis);
            // From 10.00 m at chainage 1000, +2 % in and -1 % out over 100 m.
            doc.Axis.AddVALElementExt(7, 1000, 10, 0.02, -0.01, 100, true);

            double z; TVALElement element;
            Assert.True(axis.Station2Elevation(1025, out z, out element));
            Assert.Equal(10.40625, z, 6);   // 10.5 - 0.03 * 25² / 200
            Assert.True(axis.Station2Elevation(1050, out z, out element));
            Assert.Equal(10.625, z, 6);     // the tangents' vertex 11.0 less 0.03 * 100 / 8
        }
    }
}
