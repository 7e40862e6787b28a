/*
 * Tests CoordSystem conversions between geographic and grid coordinates. It covers Transverse
 * Mercator in both directions, and again after the same instance was set up for NAD27. It also
 * covers datum shifts with three and seven parameters, Lambert scale factors, a French grid-shift
 * file applied per point, the Hungarian EOV origin, and bilinear geoid heights from a small grid
 * file. Each system is built through Make, and the binary grid files are written to fresh
 * temporary folders and deleted at the end.
 */
using System;
using System.IO;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using Xunit;

// Every coordinate system shares ProjNet's static datum callback, which the France grid sets
// for one call and each new coordinate system clears, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Surveying.Tests.CoordTransf
{
    public class CoordTransfTests
    {
        /// <summary>
        /// Degrees to radians; CalculateNE and CalculateLL take angles in radians.
        /// </summary>
        static double R(double deg) => deg * Math.PI / 180;

        /// <summary>
        /// Uses the temporary folder as the main path, for systems that read no files from it.
        /// </summary>
        static CoordSystem Make(string projection, double latO, double lonO, double fe, double fn, double k, double sp1 = 0, double sp2 = 0, Action<Datum> datum = null)
        {
            return Make(Path.GetTempPath(), projection, latO, lonO, fe, fn, k, sp1, sp2, datum);
        }

        static CoordSystem Make(string mainPath, string projection, double latO, double lonO, double fe, double fn, double k, double sp1 = 0, double sp2 = 0, Action<Datum> datum = null)
        {
            var cs = new CoordSystem(mainPath);
            cs.Name = "Test";
            cs.ProjectionCodex = projection;
            // Every system starts on the WGS84 ellipsoid; a test that needs another ellipsoid
            // changes it afterwards.
            cs.Ellipsoid.Name = "WGS84";
            cs.Ellipsoid.A = 6378137;
            cs.Ellipsoid.InvF = 298.257223563;
            datum?.Invoke(cs.Datum);
            // Parameter order: latitude and longitude of origin, false easting, false northing,
            // scale, first and second standard parallel; only the angles are converted to radians.
            double[] p = { R(latO), R(lonO), fe, fn, k, R(sp1), R(sp2) };
            Array.Copy(p, cs.Parameters, p.Length);
            cs.ApplyParameters(out string message);
            return cs;
        }

        [Fact]
        public void TransverseMercator_GridBothWays()
        {
            var cs = Make(CoordSystem.PROJECTION_TM, 0, 9, 500000, 0, 0.9996);
            // On the central meridian N is k0 times the WGS84 meridian arc to 45° (4984944.378 m).
            Assert.True(cs.CalculateNE(R(45), R(9), 10, out double e, out double n, out double z));
            // On the central meridian, the easting equals the false easting.
            Assert.Equal(500000, e, 6);
            Assert.Equal(0.9996 * 4984944.378, n, 2);
            // With no datum shift, the height passes through unchanged.
            Assert.Equal(10, z, 9);
            // A point 1.3° off the central meridian must come back to its latitude and longitude
            // to 11 decimals.
            Assert.True(cs.CalculateNE(R(44.5), R(10.3), 0, out e, out n, out z));
            Assert.True(cs.CalculateLL(e, n, new XDouble(z, true), out double lat, out double lon, out double h));
            Assert.Equal(R(44.5), lat, 11);
            Assert.Equal(R(10.3), lon, 11);
        }

        [Fact]
        public void TransverseMercator_AfterANad27SystemOnTheSameInstance()
        {
            // Another ellipsoid and projection are applied first; then the same instance is
            // switched to TM on WGS84 and applied again. The northing must match the fresh TM
            // case, so nothing from the first setup may carry over.
            var cs = Make(CoordSystem.PROJECTION_TM_NAD27, 0, 9, 500000, 0, 0.9996);
            cs.Ellipsoid.A = 6378206.4;
            cs.Ellipsoid.InvF = 294.9786982;
            cs.ApplyParameters(out _);
            cs.ProjectionCodex = CoordSystem.PROJECTION_TM;
            cs.Ellipsoid.A = 6378137;
            cs.Ellipsoid.InvF = 298.257223563;
            cs.ApplyParameters(out _);
            Assert.True(cs.CalculateNE(R(45), R(9), 10, out double e, out double n, out double z));
            Assert.Equal(0.9996 * 4984944.378, n, 2);
            Assert.Equal(10, z, 6);
        }

        [Fact]
        public void DatumShift_ChangesHeightAndInvertsWithAllSevenParameters()
        {
            // A local datum 100 m along X from WGS84: the point (0°, 0°, 0) lies 100 m lower on it.
            var shifted = Make(CoordSystem.PROJECTION_TM, 0, 0, 500000, 0, 1, datum: d => d.ShiftX = 100);
            Assert.True(shifted.CalculateNE(0, 0, 0, out double e, out double n, out double z));
            Assert.Equal(500000, e, 6);
            Assert.Equal(0, n, 6);
            Assert.Equal(-100, z, 6);

            // Three shifts, three rotations and a scale; going to grid and back must return the
            // point to 10 decimals in angle and 3 in height.
            var helmert = Make(CoordSystem.PROJECTION_TM, 0, 9, 500000, 0, 0.9996, datum: d =>
            {
                d.ShiftX = -87; d.ShiftY = -98; d.ShiftZ = -121; d.RotX = 0.5; d.RotY = -0.3; d.RotZ = 1.2; d.Scale = 8;
            });
            Assert.True(helmert.CalculateNE(R(45.2), R(8.7), 250, out e, out n, out z));
            Assert.True(helmert.CalculateLL(e, n, new XDouble(z, true), out double lat, out double lon, out double h));
            Assert.Equal(R(45.2), lat, 10);
            Assert.Equal(R(8.7), lon, 10);
            Assert.Equal(250, h, 3);
        }

        [Fact]
        public void Lambert_ScaleOneOnStandardParallel_OneParallelScaledByK0()
        {
            // Origin at 46.5°N 3°E, with standard parallels at 44° and 49°.
            var twoSP = Make(CoordSystem.PROJECTION_LAMBERT_2SP, 46.5, 3, 700000, 6600000, 1, 44, 49);
            // A point on the 44° parallel has a scale of exactly 1.
            Assert.True(twoSP.CalculateNE(R(44), R(5), 0, out double e, out double n, out _));
            Assert.True(twoSP.CalculateScaleFactor2(e, n, out double scale));
            Assert.Equal(1, scale, 8);
            // At the origin, between the two parallels, the scale drops below 0.9995.
            Assert.True(twoSP.CalculateScaleFactor2(700000, 6600000, out scale));
            Assert.True(scale < 0.9995);

            var unit = Make(CoordSystem.PROJECTION_LAMBERT_1SP, 46.5, 3, 700000, 6600000, 1);
            var scaled = Make(CoordSystem.PROJECTION_LAMBERT_1SP, 46.5, 3, 700000, 6600000, 0.999);
            Assert.True(unit.CalculateNE(R(46.5), R(4), 0, out double e1, out _, out _));
            Assert.True(scaled.CalculateNE(R(46.5), R(4), 0, out double e2, out double n2, out _));
            // The same point lies k0 times as far east of the false easting: if the unit system
            // gives d, the scaled one gives 0.999 × d.
            Assert.Equal(0.999 * (e1 - 700000), e2 - 700000, 6);
            Assert.True(scaled.CalculateLL(e2, n2, new XDouble(0, true), out double lat, out double lon, out _));
            Assert.Equal(R(46.5), lat, 11);
            Assert.Equal(R(4), lon, 11);
        }

        [Fact]
        public void FranceGrid_TakesTheDatumShiftOfTheGridAtThePoint()
        {
            // The trailing separator is needed because the grid file path below is built by
            // appending strings to dir.
            string dir = Path.Combine(Path.GetTempPath(), "gridshift" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir + "CoordSystems");
            // The grid file is placed in CoordSystems under the main path that is passed to Make.
            using (var w = new BinaryWriter(File.Create(dir + "CoordSystems/gr3df97a.gdc")))
            {
                w.Write(new byte[40]);
                w.Write(181); w.Write((short)1);
                w.Write(0.2); w.Write(0.2); w.Write(2); w.Write(2);
                w.Write(0.0); w.Write(0.7); w.Write(0.2); w.Write(0.9);
                w.Write(false); w.Write(false); w.Write((short)0);
                w.Write(new byte[66]); w.Write(false); w.Write(0.0);
                // Two rows of two nodes, rows from the south; only the X shift varies (by column).
                for (int i = 0; i < 4; i++)
                {
                    // Each node is a present flag followed by the X, Y and Z shifts; even indexes
                    // are the west column at -160, odd ones the east column at -170.
                    w.Write(true); w.Write(i % 2 == 0 ? -160.0 : -170.0); w.Write(-60.0); w.Write(320.0);
                }
            }
            // The datum's fixed shift; the test expects the grid's X shift to take its place at
            // the point.
            Action<Datum> ntf = d => { d.ShiftX = -168; d.ShiftY = -60; d.ShiftZ = 320; };
            var grid = Make(dir, CoordSystem.PROJECTION_FRANCE_GRID, 46.8, 2.3372291667, 600000, 2200000, 0.99987742, datum: ntf);
            // At a quarter of the cell from the west the grid gives X = -162.5.
            var fixedShift = Make(CoordSystem.PROJECTION_LAMBERT_1SP, 46.8, 2.3372291667, 600000, 2200000, 0.99987742, datum: d => { ntf(d); d.ShiftX = -162.5; });
            // The point is given in radians, at latitude 0.8 and longitude 0.05.
            Assert.True(grid.CalculateNE(0.8, 0.05, 100, out double e, out double n, out double z));
            Assert.True(fixedShift.CalculateNE(0.8, 0.05, 100, out double e2, out double n2, out double z2));
            Assert.Equal(e2, e, 4);
            Assert.Equal(n2, n, 4);
            Assert.Equal(z2, z, 4);
            Assert.True(grid.CalculateLL(e, n, new XDouble(z, true), out double lat, out double lon, out double h));
            Assert.Equal(0.8, lat, 10);
            Assert.Equal(0.05, lon, 10);
            grid.Reset();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void HungarianEOV_OriginMapsToFalseOrigin()
        {
            var eov = Make(CoordSystem.PROJECTION_HUNGARY_EOV2009, 47.1443937, 19.0485718, 650000, 200000, 0.99993);
            // Latitude 47°10' and longitude 19°02'54.8584"; the longitude equals the origin's
            // 19.0485718°.
            Assert.True(eov.CalculateNE(R(47 + 10 / 60.0), R(19 + 2 / 60.0 + 54.8584 / 3600), 0, out double e, out double n, out _));
            Assert.Equal(650000, e, 3);
            Assert.Equal(200000, n, 3);
        }

        [Fact]
        public void Geoid_BilinearInGrid_FalseOutsideOrOnMissingNode()
        {
            string dir = Path.Combine(Path.GetTempPath(), "geoid" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "GEOIDS"));
            using (var w = new BinaryWriter(File.Create(Path.Combine(dir, "GEOIDS", "T.ggm"))))
            {
                w.Write(new byte[40]);
                w.Write(172); w.Write((short)1);
                w.Write(1.0); w.Write(1.0); w.Write(3); w.Write(3);
                w.Write(10.0); w.Write(40.0); w.Write(12.0); w.Write(42.0);
                w.Write(false); w.Write(false); w.Write((short)0); w.Write((byte)'0'); w.Write((byte)'0');
                w.Write(new byte[64]);
                // Rows from the south; N = 30 + column + 2 * row, with the node at column 0, row 2 missing.
                for (int row = 0; row < 3; row++)
                    for (int col = 0; col < 3; col++)
                    {
                        // Each node is a present flag followed by its value.
                        w.Write(!(col == 0 && row == 2));
                        w.Write(30.0 + col + 2 * row);
                    }
            }
            using (var geoid = new Geoid(dir, "T"))
            {
                Assert.True(geoid.Active());
                // CalcN is given degrees here. N is linear in column and row, so bilinear
                // interpolation reproduces it exactly: column 1.25 and row 0.5 give 30 + 1.25 + 2
                // × 0.5 = 32.25.
                Assert.True(geoid.CalcN(40.5, 11.25, 0, 0, out double dN));
                Assert.Equal(32.25, dN, 9);
                // A point outside the grid gives false.
                Assert.False(geoid.CalcN(39.5, 11, 0, 0, out dN));
                // This point's cell has the missing node at column 0, row 2 as a corner, so no
                // value is given.
                Assert.False(geoid.CalcN(41.5, 10.5, 0, 0, out dN));
            }
            Directory.Delete(dir, true);
        }
    }
}
