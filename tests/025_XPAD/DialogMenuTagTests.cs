using System.IO;
using Android.App;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>A dialog menu hands its callback the chosen item's tag: the GIS features' (tagged by hand) and the
    /// surfaces' (tags set on the items) first choices reach their import branches.</summary>
    [Collection("AppHost")]
    public class DialogMenuTagTests
    {
        [Fact]
        public void TheImportChoiceOpensTheFileDialog()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);

            // GIS features' import and the surfaces' REB import open the file dialog.
            JobDocumentSetup.InStorageRoot(() =>
            {
                foreach (var (screen, menu) in new[] { (typeof(XPAD.GIS.dlgGISFeatures), "ic_menu_more"), (typeof(XPAD.Surfaces.dlgSurfaces), "#1") })
                {
                    host.Start(screen);
                    host.Do("tap " + menu);
                    host.Do("pick 0");
                    Assert.IsType<MIRITIA.FileDialogs.OpenFileActivity>(ActivityHost.Current);
                }
            });
        }
    }
}
