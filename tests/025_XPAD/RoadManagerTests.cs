using System.IO;
using Android.Views;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The road manager on a job with no axis: it opens on its empty-list label.</summary>
    [Collection("AppHost")]
    public class RoadManagerTests
    {
        [Fact]
        public void OnAJobWithNoAxis_ItOpensOnTheEmptyLabel()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);

            var screen = host.Start(typeof(XPAD.Roads.RoadManager));

            Assert.Equal(ViewStates.Visible, screen.FindViewById(XPAD.Resource.Id.RoadsView_lblEmptyRoads).Visibility);
        }
    }
}
