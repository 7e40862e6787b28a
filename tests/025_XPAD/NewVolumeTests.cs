using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>A volume made through the new-volume pages: its description and the surface chosen in the surface list.</summary>
    [Collection("AppHost")]
    public class NewVolumeTests
    {
        [Fact]
        public void TheCheckOpensTheSurfaceList_TheTappedSurfaceGivesTheVolume()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            // S1 as the LandXML import makes it, through the surfaces' own import callbacks.
            doc.ListSurfaces.AddSurfaceExternal("S1", out uint s1);
            doc.ListSurfaces.AddSurfaceTriangleExternal(s1, 0, 0, 10, 0, 10, 12, 10, 10, 14);
            doc.ListSurfaces.SaveSurfaceExternal(s1);
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Surfaces.dlgNewVolume));

            foreach (var line in new[] { "tap ic_next", "tap ic_next", "type panel_type_calculation VolA", "tap ic_ok", "tap S1" })
                host.Do(line);
            // The volume is worked out in the background; its end runs on the host's loop.
            for (int i = 0; i < 500 && doc.mSelectedVolumes == null; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }

            var volume = Assert.Single(doc.mSelectedVolumes);
            Assert.Equal(("VolA", s1), (volume.Label, volume.ReferenceSurface));
        }

        [Fact]
        public void TheLevelMode_ShowsTheHeightItIsWorkedOutFrom()
        {
            XPAD.MainActivity.AppActivity.Document = JobDocumentSetup.NewDocument();
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Surfaces.dlgNewVolume));

            // The first mode, Level, is chosen when the page opens.
            host.Do("tap ic_next");

            Assert.Equal(Android.Views.ViewStates.Visible, screen.FindViewById(XPAD.Resource.Id.panel_pointZ).Visibility);
        }
    }
}
