/*
 * Puts one GPS point into a new job and opens dlgSavePF. The test checks that the coordinates list
 * has an adapter with exactly that one row and that the list is visible.
 */
using System.IO;
using Android.Widget;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The sheet points screen (dlgSavePF): the job's GPS points named by the sheet code standard are listed.</summary>
    [Collection("AppHost")]
    public class SheetPointsTests
    {
        [Fact]
        public void GpsPointNamedBySheetCode_IsListed()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");
            var point = new XPAD.Survey.TTopoPoint { PointName = "001.0.084", GPSData = true };
            // The point is added to TopoPoints directly rather than through the job's add path.
            // Its name and GPSData flag are the only inputs the screen needs here.
            doc.Survey.TopoPoints.Add(point);
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);

            var screen = host.Start(typeof(XPAD.Catasto.dlgSavePF));

            var list = screen.FindViewById<ListView>(XPAD.Resource.Id.lvCoords);
            Assert.Equal(1, list.Adapter.Count);
            Assert.Equal(Android.Views.ViewStates.Visible, list.Visibility);
        }
    }
}
