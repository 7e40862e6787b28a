/*
 * Exercises the drawing screen's private report tasks and camera-view callbacks by reflection. The
 * screen is created without being started, and its survey context and button labels are set
 * directly. Nested task types are then created with the screen as their constructor argument.
 * Every label is "L" plus its index, so a report line is found by the label number it starts with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MIRITIA.Core;
using Xunit;
using XPAD.CAD;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The drawing screen's reports and its points handed to the camera view (XCad4DActivity's tasks, private).</summary>
    [Collection("LanguageFiles")]
    public class DrawingReportTests
    {
        /// <summary>
        /// Reaches private and public instance members alike.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static XCad4DActivity Screen(CommandLineInvoker doc)
        {
            var screen = new XCad4DActivity();
            typeof(XCad4DActivity).GetField("surveyContext", Any).SetValue(screen, doc);
            // A hundred labels, so any label index the reports use maps to a known text.
            typeof(XCad4DActivity).GetField("buttonLabels", Any).SetValue(screen, Enumerable.Range(0, 100).Select(i => "L" + i).ToArray());
            return screen;
        }

        static object Task(string name, XCad4DActivity screen)
        {
            // The task type is nested and non-public. Activator passes the screen to its
            // constructor.
            return Activator.CreateInstance(typeof(XCad4DActivity).GetNestedType(name, BindingFlags.NonPublic), screen);
        }

        [Fact]
        public void TwoPointInfo_LevelPoints_ZenithIsAQuarterTurn()
        {
            var doc = JobDocumentSetup.NewDocument();
            var task = Task("TwoPointInfoTask", Screen(doc));
            // Both points stand at height 10, so the line between them is level and the zenith is
            // a right angle. The horizontal distance here is 50, from offsets of 30 and 40.
            var lines = (List<string>)task.GetType().GetMethod("BuildPointReport", Any)
                .Invoke(task, new object[] { new XYZPoint(0, 0, 10, true), null, new XYZPoint(30, 40, 10, true), null });
            // The expected text uses the document's own angle unit, decimals and north-clockwise
            // direction, so the test holds whatever those settings are.
            string zenith = Maths.AngleToString(Math.PI / 2, doc.LineStore.Units.AngleUnit, AngleDirection.adNorthClockwise,
                (int)doc.LineStore.Precision.AngleDecimals, false, false);
            // The zenith line is label 52, followed by padding spaces, then the formatted angle.
            Assert.Equal("L52     " + zenith, lines.Single(l => l.StartsWith("L52")));
        }

        [Fact]
        public void AreaReport_CombinedScaleFactor_ListsGroundAreaAndPerimeter()
        {
            var doc = JobDocumentSetup.NewDocument();
            // A valid scale factor of 0.5. The expected values pass through GridToGround the same
            // way, instead of being written as literals.
            doc.SurveyConfig.ScaleFactor = new XDouble(0.5, true);
            var task = Task("AreaCalcTask", Screen(doc));
            // Fills the task's private point list directly, in place of points picked on the
            // drawing.
            var points = (List<XYZPoint>)task.GetType().GetField("points", Any).GetValue(task);
            points.AddRange(new[] { new XYZPoint(0, 0, 0, false), new XYZPoint(10, 0, 0, false), new XYZPoint(10, 10, 0, false), new XYZPoint(0, 10, 0, false) });
            var lines = (List<string>)task.GetType().GetMethod("BuildReportLines", Any).Invoke(task, null);
            // A 10 by 10 square: area 100 and perimeter 40 on the grid.
            Assert.EndsWith(": " + doc.LineStore.FormatName(doc.SurveyConfig.GridToGround(100)), lines.Single(l => l.StartsWith("L32")));
            // The perimeter line is checked whole, including the label and the separator.
            Assert.Equal("L33: " + doc.LineStore.FormatName(doc.SurveyConfig.GridToGround(40)), lines.Single(l => l.StartsWith("L33")));
        }

        [Fact]
        public void CameraView_DatumPointsOnly_ExportsTheDatumPoints()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            doc.CodeLibrary = new SurveyCodes(doc, System.IO.Path.GetTempPath(), "codes", doc.Layers, doc.LineTypes);
            bool renamed;
            doc.Survey.External_AddTopoPoint("T1", "", "", "", new XYZPoint(10, 20, 5, true), true, new GPSPosition(), "", false, out renamed);
            doc.Survey.External_AddTopoPoint("T2", "", "", "", new XYZPoint(30, 40, 5, true), true, new GPSPosition(), "", false, out renamed);
            // Two topo points and one datum point. With the datum-only flag set, only D1 may be
            // counted and exported.
            doc.Survey.External_AddDatumPoint("D1", "", "", "", new XYZPoint(50, 60, 5, true), true, new GPSPosition(), "", false, out renamed);
            var screen = Screen(doc);

            // As the camera view asks: the count of the points it wants, then each point by index.
            Assert.Equal(1, (int)typeof(XCad4DActivity).GetMethod("CallBackarameterCount", Any).Invoke(screen, new object[] { true }));
            // Index 0 and three slots. Reflection copies by-reference results back into this
            // array, which is how args[1] receives the point name.
            object[] args = { 0, null, false, null };
            Assert.True((bool)typeof(XCad4DActivity).GetMethod("CallBackarameterExportPoint", Any).Invoke(screen, args));
            Assert.Equal("D1", args[1]);
        }
    }
}
