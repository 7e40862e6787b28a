using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The map choice that a map screen opens (its map's change button needs the Google map, absent here, so it is opened as that button does).</summary>
    [Collection("AppHost")]
    public class SelectMapTests
    {
        [Fact]
        public void AnOnlineMapOpensTheChoiceOnTheOnlineMaps()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Cogo.COGO_DistOffset));
            var map = screen.FindViewById<MIRITIA.GMaps.OsmMapViewer>(XPAD.Resource.Id.DistOffset_Result_Map);

            XPAD.MAP.dlgSelectMap.SelectMap(screen, 1, map);
            Android.OS.Looper.RunPending();

            Assert.True(map.IsOnlineMap);
            Assert.Contains("OpenStreetMap", Launcher.AppHost.Screen());
        }
    }
}
