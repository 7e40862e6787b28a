/*
 * Opens the stakeout point selection screen on a job with two stakeout points, turns to the list
 * tab and presses its move-down button without selecting a row. The job's list must keep its
 * order, P1 then P2.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The stakeout point list's move-down button (the list tab's third bar button) with no row selected.</summary>
    [Collection("AppHost")]
    public class StakeoutPointListTests
    {
        [Fact]
        public void MoveDownWithNoRowSelectedLeavesTheListAsItIs()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.Survey = new SurveyDocument(doc, "job");
            doc.Survey.StakeoutPointsList = new List<TTopoPoint> { new TTopoPoint { PointName = "P1" }, new TTopoPoint { PointName = "P2" } };
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Stakeout.SelectStakeoutPointActivity));

            // Page 2 is the list tab, and "#3" is its third bar button, the move-down button.
            foreach (var input in new[] { "page 2", "tap #3" })
                host.Do(input);

            Assert.Equal(new[] { "P1", "P2" }, doc.Survey.StakeoutPointsList.Select(p => p.PointName));
        }
    }
}
