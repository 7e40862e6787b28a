/*
 * Calls the field book page's private report writers by reflection, on a page built without its
 * screen's start. Page sets three LineStore precision values, gives a survey data screen 100 page
 * titles, and hands the document and that screen to the page's fields. Write finds a writer by
 * name and argument types, runs it into a memory stream, and returns the UTF-8 text. The tests
 * check a staked point row, a free station setup block, and that both localization writers fail
 * without a source path.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using MIRITIA.Core;
using Xunit;
using XPAD;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The field book's text and PDF reports (FieldBookFragment's row, setup and localization writers, private).</summary>
    [Collection("LanguageFiles")]
    public class FieldBookReportTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static FieldBookFragment Page(CommandLineInvoker doc)
        {
            // The expected values are formatted by the same document, so the row assertions hold
            // whatever these three precision fields control.
            doc.LineStore.Precision.M11 = 3;
            doc.LineStore.Precision.M12 = 3;
            doc.LineStore.Precision.M13 = 3;
            var screen = new JobSurveyDataActivity();
            // Titles run L0 to L99, so any title index below 100 that a writer reads gives a
            // string.
            typeof(JobSurveyDataActivity).GetField("PageTitles", Any).SetValue(screen, Enumerable.Range(0, 100).Select(i => "L" + i).ToArray());
            var page = new FieldBookFragment();
            typeof(FieldBookFragment).GetField("surveyConfig", Any).SetValue(page, doc);
            typeof(FieldBookFragment).GetField("SurveyActivity", Any).SetValue(page, screen);
            return page;
        }

        static string Write(FieldBookFragment page, string writer, params object[] args)
        {
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream);
            // The overload is chosen by StreamWriter followed by each argument's runtime type,
            // e.g. FieldbookMeasureTPS then TTopoPoint for WritePointRow.
            typeof(FieldBookFragment).GetMethod(writer, Any, null, new[] { typeof(StreamWriter) }.Concat(args.Select(a => a.GetType())).ToArray(), null).Invoke(page, new object[] { sw }.Concat(args).ToArray());
            // StreamWriter buffers, so it is flushed before the stream's bytes are read.
            sw.Flush();
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        [Fact]
        public void StakedPointRow_GivesTheCoordinatesAsCoordinates()
        {
            var doc = JobDocumentSetup.NewDocument();
            var measured = new FieldbookMeasureTPS { PointName = "S1", PointPos = new XYZPoint(1234.567, 5678.912, 10.5) };
            var planned = new TTopoPoint { PointName = "P1", PointPosition = new XYZPoint(1234.5, 5678.9, 10.4) };

            string row = Write(Page(doc), "WritePointRow", measured, planned);

            // Both the easting and the northing of the measured point must appear in the row, in
            // the document's distance format.
            Assert.Contains(doc.LineStore.FormatDistanceAlt(1234.567), row);
            Assert.Contains(doc.LineStore.FormatDistanceAlt(5678.912), row);
        }

        [Fact]
        public void FreeStationSetup_GivesItsStandardDeviations()
        {
            var doc = JobDocumentSetup.NewDocument();
            var setup = new FieldbookTPSSetup { SetupType = XPAD.Document.TPSSetupMode.FreeStation, StationName = "ST1", StationPos = new XYZPoint(100, 200, 30) };
            setup.dFreeStationDevStdX = new XDouble(0.012, true);
            setup.dFreeStationDevStdY = new XDouble(0.034, true);

            string block = Write(Page(doc), "WriteSetupRecord", setup);

            Assert.Contains("0.012", block);
            Assert.Contains("0.034", block);
        }

        [Fact]
        public void LocalizationSection_WithoutSourcePath_FailsToTheCaller()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.LocalizationService.SourcePath = null;
            var page = Page(doc);
            var report = new MIRITIA.Report.XPADReport(Path.Combine(Path.GetTempPath(), "localization.pdf"), "", null);
            report.AddStyle(MIRITIA.Report.ReportStyle_HorizontalAlignment.Left, MIRITIA.Report.ReportStyle_VerticalAlignment.Center);

            // With a null source path, the text writer and the PDF overload both throw, and
            // reflection wraps the exception in TargetInvocationException.
            Assert.Throws<TargetInvocationException>(() => Write(page, "WriteLocalizationReport"));
            Assert.Throws<TargetInvocationException>(() => typeof(FieldBookFragment).GetMethod("WriteLocalizationReport", Any, null, new[] { typeof(MIRITIA.Report.XPADReport) }, null).Invoke(page, new object[] { report }));
        }
    }
}
