/*
 * Checks that the point tools' invert-sign menu titles its rows with the job's north and east
 * names and tags them in north-east order. The screen is built with new, and its document and page
 * titles are set by reflection. The menu's rows are then read from the adapter of the last shown
 * dialog's list.
 */
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Widget;
using MIRITIA.Components.UI;
using Xunit;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The job's point tools (JobSurveyDataActivity): the invert-sign menu.</summary>
    [Collection("AppHost")]
    public class JobPointToolsTests
    {
        /// <summary>
        /// Matches both public and non-public instance members, so the private fields set below are
        /// found whatever their access.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Fact]
        public void InvertSignMenu_InNorthEastOrder_TheNorthRowFlipsY()
        {
            var doc = JobDocumentSetup.NewDocument();
            // False selects north-east order, the case under test; the distinct names N and E let
            // each row's title be told apart by its last letter.
            doc.LineStore.Coordinates.CoordOrderXY = false;
            doc.LineStore.Coordinates.NorthName = "N";
            doc.LineStore.Coordinates.EastName = "E";
            var screen = new JobSurveyDataActivity();
            // The screen is made with new and not started by a host, so the fields the menu reads
            // are filled here by reflection before it is asked for.
            typeof(JobSurveyDataActivity).GetField("SurveyData", Any).SetValue(screen, doc);
            typeof(JobSurveyDataActivity).GetField("PageTitles", Any).SetValue(screen, new[] { "X", "Y" });

            screen.ShowMenuInvertSignCoords_TopoPoint();

            // The adapter is taken before Dismiss, because afterwards the last showing dialog may
            // no longer be this menu.
            var rows = (BaseAdapter<QuickAction>)((ListView)Dialog.Showing.Last().ContentView).Adapter;
            Dialog.Showing.Last().Dismiss();
            // The handler flips Y for flag 2 (Vertical) and X for flag 1 (Horizontal).
            Assert.EndsWith("N", rows[0].Title);
            // In north-east order the north row comes first and carries flag 2, so it flips Y.
            Assert.Equal(2, rows[0].Tag);
            Assert.EndsWith("E", rows[1].Title);
            Assert.Equal(1, rows[1].Tag);
        }
    }
}
