/*
 * Tests the stakeout points in two ways: one runs the selection screen in the app host against a
 * prepared point list, and one calls SurveyDocument.GetNextPointToStakeout directly on a survey
 * built in code. The list test checks that move-down with nothing selected leaves the list as it
 * is. The other test gives the points distinct numbers and positions so that the nearest point and
 * the next point can be told apart.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The stakeout point list's move-down button (the list tab's third bar button) with no row selected; the next point to stake.</summary>
    [Collection("AppHost")]
    public class StakeoutPointListTests
    {
        [Fact]
        public void MoveDownWithNoRowSelectedLeavesTheListAsItIs()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.Survey = new SurveyDocument(doc, "job");
            // The list order P1, P2 is what the assertion expects to find unchanged.
            doc.Survey.StakeoutPointsList = new List<TTopoPoint> { new TTopoPoint { PointName = "P1" }, new TTopoPoint { PointName = "P2" } };
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Stakeout.SelectStakeoutPointActivity));

            // Page 2 is the list tab, and "#3" taps its third bar button with no row selected.
            foreach (var input in new[] { "page 2", "tap #3" })
                host.Do(input);

            Assert.Equal(new[] { "P1", "P2" }, doc.Survey.StakeoutPointsList.Select(p => p.PointName));
        }

        [Fact]
        public void NextAfterAReferencePoint_IsTheNearestOrFollowingReferencePoint()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            // Each point gets its own value in the private DataFlags field of CadEntity, set by
            // reflection.
            var id = typeof(Surveying.CadEntity).GetField("DataFlags", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            System.Func<string, uint, double, TTopoPoint> point = (name, n, x) =>
            {
                // X and Y both take x, so T1 lies at (10,10), D1 at the origin and D2 at (50,50),
                // all at height 5.
                var p = new TTopoPoint { PointName = name, XYZData = true, PointPosition = new MIRITIA.Core.XYZPoint(x, x, 5, true) };
                id.SetValue(p, n);
                return p;
            };
            doc.Survey.TopoPoints.Add(point("T1", 1, 10));
            var current = point("D1", 2, 0);
            doc.Survey.DatumPoints.Add(current);
            doc.Survey.DatumPoints.Add(point("D2", 3, 50));
            TTopoPoint next;

            // T1 is about 14.1 from the origin and D2 about 70.7, yet D2 is expected, so in this
            // call only the other reference point counts as a candidate.
            Assert.True(doc.Survey.GetNextPointToStakeout(true, StakeoutNextPointMode.spmNearest, current, true, new MIRITIA.Core.XYZPoint(0, 0, 0, true), out next));
            Assert.Equal("D2", next.PointName);
            // The next mode gives D2 as well, as the reference point after D1, with no position
            // supplied.
            Assert.True(doc.Survey.GetNextPointToStakeout(true, StakeoutNextPointMode.spmNext, current, true, new MIRITIA.Core.XYZPoint(), out next));
            Assert.Equal("D2", next.PointName);
        }
    }
}
