/*
 * Builds job documents and checks how points and drawing entities go in and come out through the
 * survey's External_ entry points. One test writes a one-code library into a temporary folder,
 * adds two points with the same name, and reads back the code's data. Others check an arc's
 * exported bulge, the point order left by the GSI reader feeding External_AddTopoPoint, and the DC
 * reader skipping a record too short for its fields. Every test that writes files uses its own
 * GUID-named temporary folder, so runs never share files.
 */
using System.IO;
using MIRITIA.Core;
using Xunit;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The job document's points: added through the import interface, named, coded from the code library, found again.</summary>
    [Collection("LanguageFiles")]
    public class JobDocumentTests
    {
        [Fact]
        public void AddedPointTakesItsCodeDataAndIsFound_ASecondOfTheSameNameIsRenamed()
        {
            // Format "N" gives 32 hex digits with no dashes, so the folder name is unique for each
            // run and holds no path-breaking characters.
            string dir = Path.Combine(Path.GetTempPath(), "jobdoc" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir + '\\' + SurveyCodes.SURVCODES_PATH);
            File.WriteAllText(dir + '\\' + SurveyCodes.SURVCODES_PATH + "codes.xml",
                "<LIB><CODE NAME=\"FENCE\" DESC=\"Boundary fence\" CODETYPE=\"0\" SYMBOL=\"3\" SYMBOLSIZE=\"2.5\" LAYER=\"\" COLOR=\"5\" LINETYPE=\"\"/></LIB>");
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            // The library is loaded from dir under the name "codes", which matches the codes.xml
            // written above. Without that file, the FENCE code would bring no description or
            // symbol size.
            doc.CodeLibrary = new SurveyCodes(doc, dir, "codes", doc.Layers, doc.LineTypes);

            bool renamed;
            // Only this first point carries the FENCE code and a height. The description is passed
            // as empty, so any description found later must come from the code library.
            doc.Survey.External_AddTopoPoint("P1", "FENCE", "", "", new XYZPoint(10, 20, 5, true), true, new GPSPosition(), "", false, out renamed);
            Assert.False(renamed);
            // A second point with the name "P1" is not refused. It is added under a new name,
            // which renamed reports and the lookup of "P1_2" below confirms.
            doc.Survey.External_AddTopoPoint("P1", "", "", "", new XYZPoint(30, 40, 0, false), true, new GPSPosition(), "", false, out renamed);
            Assert.True(renamed);

            TTopoPoint p1, p2;
            Assert.True(doc.Survey.FindPointByName("P1", true, false, out p1));
            Assert.Equal(10, p1.PointPosition.X);
            Assert.Equal(5, p1.PointPosition.Z.Value);
            // "Boundary fence" and 2.5 exist only in codes.xml, so these two asserts show the
            // code's data was copied onto the point.
            Assert.Equal("Boundary fence", p1.PointDesc);
            Assert.Equal(2.5f, p1.SymbolSize);
            Assert.True(doc.Survey.FindPointByName("P1_2", true, false, out p2));
            Assert.Equal(40, p2.PointPosition.Y);
        }

        [Fact]
        public void ASemicircleOfTheSurveyDrawingGoesOutWithBulgeOne()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            // An arc of radius 10 sweeping from 0 to π is a half circle. With bulge = tan(sweep /
            // 4), this gives tan(π / 4) = 1.
            doc.Survey.SurveyDrawingData.Add(new CadArc { Center = new XYZPoint(0, 0, 0, false), Radius = 10, StartAngle = 0, EndAngle = System.Math.PI, ColorIndex = 1 });

            XYZPoint[] vertexes; double[] bulges;
            Assert.True(doc.Survey.External_GetSurveyDrawingEntity(0, out vertexes, out bulges, out _, out _, out _, out _, out _, out _));
            // The absolute value is taken because the bulge's sign follows the drawing direction,
            // and only its size of 1 is checked, to 9 digits.
            Assert.Equal(1.0, System.Math.Abs(bulges[0]), 9);
        }

        [Fact]
        public void ImportedPointsKeepTheFileOrder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jobdoc" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "points.gsi");
            File.WriteAllText(file, "110001+000000P1 81..00+00001000 82..00+00001000 \r\n110002+000000P2 81..00+00002000 82..00+00001000 \r\n"
                + "110003+000000P3 81..00+00003000 82..00+00001000 \r\n");
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            doc.CodeLibrary = new SurveyCodes(doc, dir, "codes", doc.Layers, doc.LineTypes);

            // As the import screen runs it: BeginImport, then the format's reader adds through the job.
            doc.Survey.BeginImport();
            // The reader receives the job's own External_AddTopoPoint as its add callback, so the
            // points pass through the same path as a manual add.
            Assert.True(new MIRITIA.ImportExport.TImpExpGSI(XPAD.MainActivity.AppActivity, file).ImportPoints(doc.Survey.External_AddTopoPoint, false, out _, out _, out _));
            Assert.Equal(new[] { "P1", "P2", "P3" }, doc.Survey.TopoPoints.ConvertAll(p => ((TTopoPoint)p).PointName));
        }

        [Fact]
        public void DCImport_SkipsAReferenceRecordTooShortForItsFields()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jobdoc" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "points.dc");
            // The first record is 4 + 15 + 15 = 34 characters and holds a name and one value. The
            // second is 4 + 15 × 4 + 11 + 2 = 77 characters and holds all its fields.
            File.WriteAllText(file, "11RE" + "P0".PadRight(15) + "100.000".PadLeft(15) + "\r\n"
                + "11RE" + "P1".PadRight(15) + "100.000".PadLeft(15) + "200.000".PadLeft(15) + "10.000".PadLeft(15) + "CODE".PadRight(11) + "50\r\n");
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");

            Assert.True(new XPAD.ImportExport.TBrimetoDC(XPAD.MainActivity.AppActivity, doc, file).Import(out int added, out _, out _));
            // Only one point is counted, so the short P0 record was skipped without failing the
            // whole import.
            Assert.Equal(1, added);
            Assert.True(doc.Survey.FindPointByName("P1", true, true, out TTopoPoint p1));
            // The second 15-wide value, 200.000, is expected in Y.
            Assert.Equal(200, p1.PointPosition.Y);
        }
    }
}
