using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using Android.App;
using Google.KML;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using Xunit;

namespace Surveying.Tests.ImportExport
{
    /// <summary>The points of a job, read and written through the formats' callbacks.</summary>
    class Job
    {
        /// <summary>
        /// The index in this list is the index the exporters pass to Export and the id that Type
        /// reports, less one.
        /// </summary>
        public readonly List<(string Name, string Code, XYZPoint Pos, GPSPosition Gps)> Points = new List<(string, string, XYZPoint, GPSPosition)>();

        public Job Add(string name, string code, double x, double y, double z, double latDeg = 0, double lonDeg = 0)
        {
            // Degrees are turned into radians, and the GPS height reuses z; returning this lets
            // calls be chained.
            Points.Add((name, code, new XYZPoint(x, y, z, true), new GPSPosition(Maths.DegreesToRadians(latDeg), Maths.DegreesToRadians(lonDeg), z)));
            return this;
        }

        public uint AddPoint(string name, string code, string desc, string layer, XYZPoint pos, bool xyz, GPSPosition gps, string gis, bool overwrite, out bool renamed)
        {
            // AddPoint keeps only name, code, position and GPS, never reports a rename, and
            // returns the new count as the id, so ids start at 1.
            renamed = false;
            Points.Add((name, code, pos, gps));
            return (uint)Points.Count;
        }

        /// <summary>
        /// Every point counts as non-datum: asking for datum points gives 0.
        /// </summary>
        public int Count(bool datum) => datum ? 0 : Points.Count;

        public void Export(int i, out string name, out string code, out string desc, out XYZPoint pos, out GPSPosition gps, out bool xyz, out bool hasGps, out string gis, out bool deleted, out bool error)
        {
            (name, code, pos, gps) = Points[i];
            desc = gis = "";
            xyz = true;
            // A point counts as having GPS only when its latitude is not 0, so points added
            // without latitude export with no GPS.
            hasGps = gps.Latitude != 0;
            deleted = error = false;
        }

        public void Type(bool datum, int i, out int type, out uint id, out bool used, out DateTime dt)
        {
            type = 0;
            // The id is index plus one, which the (id, datum) => (int)id - 1 lambdas in the tests
            // turn back into an index.
            id = (uint)i + 1;
            used = true;
            dt = DateTime.Now;
        }

        /// <summary>
        /// No drawing entities, so the entity callbacks passed as Never are not reached.
        /// </summary>
        public int NoEntities() => 0;

        /// <summary>A callback that must not be called: it throws.</summary>
        public static T Never<T>() where T : Delegate
        {
            var invoke = typeof(T).GetMethod("Invoke");
            // One parameter expression is built for each parameter of the delegate's Invoke, with
            // the same types and names.
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            // The throw is given the delegate's return type, so the lambda compiles for void and
            // non-void delegates alike.
            return Expression.Lambda<T>(Expression.Throw(Expression.New(typeof(InvalidOperationException)), invoke.ReturnType), ps).Compile();
        }

        /// <summary>A callback that gives the named outputs these values and every other output its default.</summary>
        public static T Gives<T>(params (string Name, object Value)[] outs) where T : Delegate
        {
            var invoke = typeof(T).GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            // Every by-ref parameter is assigned: a named value becomes a constant of the
            // parameter's type, and Expression.Constant throws if the value is not of that type;
            // each unnamed one gets its default.
            var body = ps.Where(p => p.IsByRef).Select(p => (Expression)Expression.Assign(p, outs.Any(o => o.Name == p.Name)
                ? Expression.Constant(outs.First(o => o.Name == p.Name).Value, p.Type) : Expression.Default(p.Type))).ToList();
            // The block ends with the return type's default, which becomes the callback's result.
            body.Add(Expression.Default(invoke.ReturnType));
            return Expression.Lambda<T>(Expression.Block(body), ps).Compile();
        }

        /// <summary>The rows of a report that an exporter keeps in its m_Report field, as lists of cell texts.</summary>
        public static List<List<string>> Rows(object exporter) =>
            ((MIRITIA.Report.XPADReport)exporter.GetType().GetField("m_Report", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(exporter))
                .Data.Pages.SelectMany(pg => pg.Rows).Select(r => r.Cells.Select(c => c.Value?.ToString()).ToList()).ToList();

        public (string Name, XYZPoint Pos) Find(string name)
        {
            // A name that is not found yields the default tuple, with a null name, which the name
            // check in AssertSamePoints then fails on.
            var p = Points.Find(q => q.Name == name);
            return (p.Name, p.Pos);
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a fresh directory and its own
    /// Activity context.
    /// </summary>
    public class ImportExportTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "importexport-" + Guid.NewGuid().ToString("N"));
        readonly Activity context = new Activity();

        public ImportExportTests() => Directory.CreateDirectory(dir);

        /// <summary>
        /// Deleting recursively removes whatever files and subfolders a test's export created.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Both points carry latitude and longitude, so they export with GPS as well as grid
        /// coordinates.
        /// </summary>
        static Job TwoPoints() => new Job().Add("P1", "TREE", 1000.123, 2000.456, 10.5, 45.5, 9.25).Add("P2", "WALL", 1010.5, 1990.25, 11.75, 45.6, 9.3);

        static void AssertSamePoints(Job expected, Job actual, int digits = 3)
        {
            // Counts must match, then each expected point is found by name and X, Y and Z are
            // compared to the given number of decimals, 3 by default.
            Assert.Equal(expected.Points.Count, actual.Points.Count);
            foreach (var p in expected.Points)
            {
                var q = actual.Find(p.Name);
                Assert.Equal(p.Name, q.Name);
                Assert.Equal(p.Pos.X, q.Pos.X, digits);
                Assert.Equal(p.Pos.Y, q.Pos.Y, digits);
                Assert.Equal(p.Pos.Z.Value, q.Pos.Z.Value, digits);
            }
        }

        [Fact]
        public void Ascii_PointsRoundTrip_RowWithoutCoordinatesIsIgnored()
        {
            var job = TwoPoints();
            var io = new TImpExpASCII(context, dir + "/");
            // The same field list is used for export and import, so the columns line up in both
            // directions.
            var fields = new ArrayList { TImpExpASCII.FIELD_POINT_NAME, TImpExpASCII.FIELD_POINT_EAST, TImpExpASCII.FIELD_POINT_NORTH, TImpExpASCII.FIELD_POINT_ELEV, TImpExpASCII.FIELD_POINT_CODE };
            string file = Path.Combine(dir, "points.csv");
            io.ExportPoints(job.Count, job.Export, job.Type, false, file, DistanceUnits.duMeters, AngleType.atDegree, 3, 3, 8, ',', false, fields, false, out int exported);
            // The appended row has a name and no coordinates, so the import should count it as
            // ignored.
            File.AppendAllText(file, "P3\r\n");

            var back = new Job();
            io.ImportPoints(back.AddPoint, DistanceUnits.duMeters, false, file, ',', 0, false, fields, out int added, out int ignored, out int renamed);

            Assert.Equal(2, exported);
            // Two points come back, and the extra row is counted as ignored.
            Assert.Equal((2, 1), (added, ignored));
            AssertSamePoints(job, back);
            Assert.Equal("TREE", back.Points.Find(p => p.Name == "P1").Code);
        }

        [Fact]
        public void Gsi_PointsRoundTrip_LineWithoutCoordinatesIsIgnored()
        {
            var job = TwoPoints();
            string file = Path.Combine(dir, "points.gsi");
            var io = new TImpExpGSI(context, file);
            Assert.True(io.ExportPoints(job.Count, job.Export, job.Type, null, false, false, false, false, false, "", TImportExportASCIIData.ExportPointsGSI16, out int exported));
            // The extra line is one that import has to count as ignored, as the assertion below
            // expects.
            File.AppendAllText(file, "*110003+00000000000000P3 \r\n");

            var back = new Job();
            Assert.True(io.ImportPoints(back.AddPoint, false, out int added, out int ignored, out int renamed));

            Assert.Equal((2, 1), (added, ignored));
            AssertSamePoints(job, back);
        }

        [Fact]
        public void Kof_PointsRoundTrip_ShortPointLineIsIgnored()
        {
            var job = TwoPoints();
            string file = Path.Combine(dir, "points.kof");
            var io = new TImpExpKOF(context, file);
            // The lambda maps a point id back to its list index, the reverse of Job.Type.
            Assert.True(io.Export(job.Count, job.Export, false, job.NoEntities, Job.Never<TExternal_GetSurveyDrawingEntity>(), job.Type, (id, datum) => (int)id - 1));
            File.AppendAllText(file, " 05 P3\r\n");

            var back = new Job();
            // The second callback ignores anything the import passes for codes.
            Assert.True(io.ImportPoints(back.AddPoint, (pts, ids, code) => { }, out int added, out int ignored, out int renamed));

            Assert.Equal((2, 1), (added, ignored));
            AssertSamePoints(job, back);
        }

        [Fact]
        public void Kof_ShortLineOfNoRecordCodeIsSkipped()
        {
            var job = TwoPoints();
            string file = Path.Combine(dir, "points.kof");
            var io = new TImpExpKOF(context, file);
            Assert.True(io.Export(job.Count, job.Export, false, job.NoEntities, Job.Never<TExternal_GetSurveyDrawingEntity>(), job.Type, (id, datum) => (int)id - 1));
            // The extra line goes before the file's own content, so the import meets it first and
            // must go on to read both points.
            File.WriteAllText(file, " 00\r\n" + File.ReadAllText(file));

            var back = new Job();
            Assert.True(io.ImportPoints(back.AddPoint, (pts, ids, code) => { }, out int added, out int ignored, out int renamed));

            AssertSamePoints(job, back);
        }

        [Fact]
        public void LandXml_PointsRoundTrip()
        {
            var job = TwoPoints();
            string file = Path.Combine(dir, "points.xml");
            var io = new TLandXML(context, file);
            Assert.True(io.Export(job.Count, job.Export, job.Export, job.NoEntities, Job.Never<TExternal_GetSurveyDrawingEntity>(), out int exported));

            var back = new Job();
            // The same AddPoint serves both point callbacks.
            Assert.True(io.Import(back.AddPoint, back.AddPoint, (a, b, layer) => { }, out int added, out int ignored, out int renamed));

            Assert.Equal(2, added);
            AssertSamePoints(job, back);
        }

        [Fact]
        public void LandXml_LatLongInDecimalDegreesUnit()
        {
            string file = Path.Combine(dir, "geo.xml");
            // angularUnit "decimal degrees" means latitude 45.5 is read as degrees and stored in
            // radians; the assertions convert it back.
            File.WriteAllText(file, "<LandXML><Units><Metric linearUnit=\"meter\" angularUnit=\"decimal degrees\"/></Units><CgPoints>" +
                "<CgPoint name=\"G1\" latitude=\"45.5\" longitude=\"9.25\">100 200 10</CgPoint></CgPoints></LandXML>");

            var back = new Job();
            Assert.True(new TLandXML(context, file).Import(back.AddPoint, back.AddPoint, (a, b, layer) => { }, out int added, out int ignored, out int renamed));

            Assert.Equal(45.5, Maths.RadiansToDegrees(back.Points.Single().Gps.Latitude), 9);
            Assert.Equal(9.25, Maths.RadiansToDegrees(back.Points.Single().Gps.Longitude), 9);
        }

        [Fact]
        public void LandXml_SurfaceFacesFindVerticesById_FaceWithUnknownIdIsDropped()
        {
            string file = Path.Combine(dir, "tin.xml");
            // The vertex ids are out of order, and face "1 2 9" refers to id 9, which is not
            // defined.
            File.WriteAllText(file, "<LandXML><Units><Metric linearUnit=\"meter\"/></Units><Surfaces><Surface name=\"S1\"><Definition><Pnts>" +
                "<P id=\"3\">20 10 5</P><P id=\"1\">0 0 1</P><P id=\"2\">10 0 2</P></Pnts>" +
                "<Faces><F>3 1 2</F><F>1 2 9</F></Faces></Definition></Surface></Surfaces></LandXML>");
            var triangles = new List<double[]>();
            uint saved = 0;

            // The surface callback hands out id 7, which should come back through the final
            // callback.
            Assert.True(new TLandXML(context, file).ImportSurfaces((string name, out uint id) => id = 7,
                (id, x1, y1, z1, x2, y2, z2, x3, y3, z3) => triangles.Add(new[] { x1, y1, z1, x2, y2, z2, x3, y3, z3 }), id => saved = id));

            // Only face "3 1 2" is kept; vertex 3 written "20 10 5" arrives as x 10 and y 20, so
            // the first value in the file is taken as Y.
            Assert.Equal(new[] { new double[] { 10, 20, 5, 0, 0, 1, 0, 10, 2 } }, triangles);
            Assert.Equal(7u, saved);
        }

        [Fact]
        public void LandXml_AlignmentWithLineAndPolylineReference()
        {
            string file = Path.Combine(dir, "road.xml");
            // staStart 5 gives "A1@5"; the line from "20 10" to "120 10" arrives swapped as x 10,
            // y 20 with length 100, and the edge property names polyline PL1.
            File.WriteAllText(file, "<LandXML><Units><Metric linearUnit=\"meter\"/></Units><Alignments><Alignment name=\"A1\" staStart=\"5\">" +
                "<CoordGeom><Line><Start>20 10</Start><End>120 10</End></Line></CoordGeom>" +
                "<Feature><Property label=\"edge\" value=\"PL1\"/></Feature></Alignment></Alignments></LandXML>");
            var calls = new List<string>();

            // The value 3 returned by the alignment callback is the axis id that the line and
            // reference callbacks then receive; the unused callbacks are null.
            new TLandXML(context, file).ImportAlignments((name, start) => { calls.Add($"{name}@{start}"); return 3; }, null,
                (uint a, XDouble st, double x, double y, double az, double len, double r1, double r2, double p, out double dev) => { dev = 0; calls.Add($"{a}:{x},{y} {len}"); },
                null, null, null, null, null, null, (axis, pl) => calls.Add($"{axis}>{pl}"));

            Assert.Equal(new[] { "A1@5", "3:10,20 100", "A1>PL1" }, calls);
        }

        [Fact]
        public void Kml_PointsBecomePlacemarksInDegrees()
        {
            var job = TwoPoints();
            string file = Path.Combine(dir, "job.kml");
            var io = new TGoogleEarthKML(context, Path.Combine(dir, "job.xpd"), file, "job", geAltitudeModeEnum.Absolute, "", dir, false, false, TGoogleEarthKML.TImageType.Original);
            // Callbacks that count return 0, so none of the measurement callbacks passed as Never
            // is called.
            Assert.True(io.Export(job.Count, job.Export, job.Export, () => 0, Job.Never<TExternal_MeasBookType>(),
                Job.Never<TExternal_ExportMeasBookGPS>(), null, null, () => 0, null, null, () => 0, null, job.NoEntities, Job.Never<TExternal_GetSurveyDrawingEntity>(), out int exported));

            var kml = new XmlDocument();
            kml.Load(file);
            var ns = new XmlNamespaceManager(kml.NameTable);
            ns.AddNamespace("k", "http://www.opengis.net/kml/2.2");
            var p1 = kml.SelectSingleNode("//k:Placemark[k:name='P1']", ns);
            Assert.Equal(2, exported);
            // KML writes longitude, latitude and height in that order, so P1 becomes
            // "9.25,45.5,10.5".
            Assert.Equal("9.25,45.5,10.5", p1.SelectSingleNode("k:Point/k:coordinates", ns).InnerText);
            Assert.Equal("absolute", p1.SelectSingleNode("k:Point/k:altitudeMode", ns).InnerText);
        }

        [Fact]
        public void Shapefile_PointsRoundTripWithNamesFromAttributes()
        {
            var job = TwoPoints();
            var io = new TEsriShape(context, Path.Combine(dir, "job.shp"));
            // The path used for reading shows that the export writes the points to Points.shp
            // inside a folder named after the file.
            Assert.True(io.Export(job.Count, (id, datum) => (int)id - 1, job.Export, null, null, null, null, null, job.NoEntities, Job.Never<TExternal_GetSurveyDrawingEntity>(), true, out int exported));

            var back = new Job();
            var read = new TEsriShape(context, Path.Combine(dir, "job", "Points.shp"));
            // With the GIS callbacks supplied, point names are taken from the attributes, so
            // AssertSamePoints can find each point by name.
            Assert.True(read.Import(back.AddPoint, (x, y, closed) => { }, (x, y, z, closed) => { }, name => 1, (f, name, type) => 1, null, true,
                out int added, out int ignored, out int renamed, out bool gis));

            Assert.Equal(2, added);
            AssertSamePoints(job, back);

            // Without the GIS callbacks the records are read plainly: unnamed points, heights from Z.
            var plain = new Job();
            Assert.True(read.Import(plain.AddPoint, (x, y, closed) => { }, (x, y, z, closed) => { }, null, null, null, true,
                out added, out ignored, out renamed, out gis));
            // Only the coordinates are compared, and the plain read returns the records in reverse
            // order.
            Assert.Equal(job.Points.Select(p => (p.Pos.X, p.Pos.Y, p.Pos.Z.Value)).Reverse(), plain.Points.Select(p => (p.Pos.X, p.Pos.Y, p.Pos.Z.Value)));
        }

        [Fact]
        public void SokkiaSdr_HeaderOnceThenOneRecordAPoint_NoHeightLeftBlank()
        {
            var job = TwoPoints();
            // P3 has an invalid height and no GPS.
            job.Points.Add(("P3", "PEG", new XYZPoint(1020, 1980, 0, false), new GPSPosition()));
            string file = Path.Combine(dir, "job.sdr");
            Assert.True(new SokkiaSdr(file, "job.xpd").Export(() => 0, Job.Never<TExternal_MeasBookType>(), Job.Never<TExternal_ExportMeasBookTPS>(), job.Count, job.Export, job.Type));

            var lines = File.ReadAllText(file).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The first four characters give two header lines, followed by one record for each of
            // the three points.
            Assert.Equal(new[] { "00NM", "10NM", "08TP", "08TP", "08TP" }, lines.Select(l => l.Substring(0, 4)));
            Assert.Equal("P3", lines[2].Substring(4, 16).Trim());
            // In the first point record, P3's name is in characters 4 to 19, and characters 52 to
            // 67 are blank because P3 has no height.
            Assert.Equal("", lines[2].Substring(52, 16).Trim());
        }

        [Fact]
        public void MeridianaCst_TpsRowCarriesTheMeasuredPointInEcef()
        {
            string file = Path.Combine(dir, "job.cst");
            var gps = new GPSPosition(Maths.DegreesToRadians(45.5), Maths.DegreesToRadians(9.25), 10);
            // One measurement record is reported with a fixed type and a point T1 at E 1000, N
            // 2000; the conversion callback gives the test position only for those coordinates.
            Assert.True(new TMeridianaCST(context, file).Export(() => 1, Job.Gives<TExternal_MeasBookType>(("iTypeMeas", 306)),
                Job.Never<TExternal_ExportMeasBookGPS>(), Job.Gives<TExternal_ExportMeasBookTPS>(("sPointName", "T1"), ("PointPos", new XYZPoint(1000, 2000, 10, true))),
                Job.Never<TExternal_ExportMeasBookHIDE>(),
                (double e, double n, XDouble z, out double lat, out double lon, out double h) => { (lat, lon, h) = e == 1000 && n == 2000 ? (gps.Latitude, gps.Longitude, gps.Height) : (0, 0, 0); return true; }));

            var ecef = MathsTopo.LLH2ECEF(gps);
            var row = File.ReadAllText(file).Split('\r', '\n').Single(l => l.StartsWith("2|T1|")).Split('|');
            // The fields after the first seven in the "2|T1|" row must be the ECEF X, Y and Z of
            // that position, with four decimals in the app's number format.
            Assert.Equal(new[] { ecef.X, ecef.Y, ecef.Z }.Select(v => v.ToString("F4", Common.nfs.nfi)), row.Skip(7).Take(3));
        }

        [Fact]
        public void RtkPolski_EachControlPointRowStartsItsOwnRow()
        {
            var job = TwoPoints();
            // The catalogue points have no latitude, so they export with no GPS.
            var catalogue = new Job().Add("P1", "", 1000.1, 2000.4, 10.5).Add("P2", "", 1010.5, 1990.2, 11.7);
            var rtk = new TRTKPolski("report.txt", true, "E", "N", "H", Path.Combine(dir, "job.xpd"), null, "", "");
            Assert.True(rtk.Export("job", "", "", datum => 2, job.Export, catalogue.Export, job.Type, () => 0,
                Job.Never<TExternal_MeasBookType>(), Job.Never<TExternal_ExportMeasBookGPS>(), Job.Never<TExternal_ExportGetMeasBookGPSExtraData>(), null));

            // The rows that follow the "Nr" header are taken, skipping empty rows, and the first
            // four are kept.
            var named = Job.Rows(rtk).SkipWhile(r => r.FirstOrDefault() != "Nr").Skip(1).Where(r => r.Count > 0).Take(4);
            // Each point gets a row of 5 cells and then a row of 7 cells, with P2 before P1.
            Assert.Equal(new[] { "P2:5", "P2:7", "P1:5", "P1:7" }, named.Select(r => r[0] + ":" + r.Count));
        }

        [Fact]
        public void RtkPolskiSud_OffsetPointLeftOfLineAB()
        {
            var sud = new TRTKPolskiSUD("report.txt", true, "E", "N", "H", Path.Combine(dir, "job.xpd"), null, "", "");
            Assert.True(sud.Export("job", DateTime.Now, "", "", "", "", "", "", 0, null, null, null, null, () => 1, Job.Gives<TExternal_MeasBookType>(("iTypeMeas", 304)),
                Job.Never<TExternal_ExportMeasBookGPS>(), Job.Never<TExternal_ExportGetMeasBookGPSExtraData>(), (id, check) => new ArrayList(),
                Job.Gives<TExternal_ExportMeasBookHIDE>(("sPointName", "H1"), ("iPosToLineAB", -1), ("PointPos", new XYZPoint(1, 2, 3, true))),
                Job.Gives<TExportLocalizationExternal>(("sGeoidFile", "")), Job.Gives<TExportCoordinateSystemExternal>(), Job.Gives<TReportStakeoutCountExternal>(),
                Job.Never<TReportStakeoutDataExternal>(), Job.Never<TExportLocalizationMultiPointsCount>(), Job.Never<TExportLocalizationMultiPointsData>()));

            // iPosToLineAB -1 on record H1 puts the text "Lewo od AB" in cell 6 of that point's
            // row.
            Assert.Equal("Lewo od AB", Job.Rows(sud).Single(r => r.FirstOrDefault() == "H1")[6]);
        }

        [Fact]
        public void RtkReport_RecordThatCannotBeReadFailsTheExport()
        {
            var export = new XPADImpExp.RTKExport(Path.Combine(dir, "job.xpd"), new MIRITIA.Report.XPADReport(Path.Combine(dir, "rtk.pdf"), "RTK", null), false);
            // The one record's type leads the export to the GPS callback, which throws here, and
            // Export then returns false.
            Assert.False(export.Export(() => 1, Job.Gives<TExternal_MeasBookType>(("iTypeMeas", 302)), Job.Never<TExternal_ExportMeasBookGPS>(), "E", "N", "H"));
        }
    }
}
