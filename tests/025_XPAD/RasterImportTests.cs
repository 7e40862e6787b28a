using System.IO;
using System.Linq;
using Android.App;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The import screen's raster entry: the picked file opens the raster dialog, whose origin and scale reach the job.</summary>
    [Collection("AppHost")]
    public class RasterImportTests
    {
        [Fact]
        public void TheRasterDialogOpensOnThePickedFileAndItsOriginAndScaleReachTheJob()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            string file = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "plan.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<raster/>");

            JobDocumentSetup.InStorageRoot(() =>
            {
                // The menu's rows have hidden texts: the XML entry is the row tagged IMPORT_XPAD_XML (5).
                var menu = host.Start(typeof(XPAD.ImportExport.MainImport)).FindViewById<Android.Widget.LinearLayout>(XPAD.Resource.Id.menuLayout);
                for (int i = 0; i < menu.ChildCount; i++)
                    if ((int)menu.GetChildAt(i).Tag == 5) menu.GetChildAt(i).PerformClick();
                // The file dialog lists the folder in the background.
                for (int i = 0; i < 100 && !Launcher.AppHost.Screen().Contains("plan"); i++) { System.Threading.Thread.Sleep(50); Android.OS.Looper.RunPending(); }
                host.Do("tap plan");
                Assert.IsType<XPAD.ImportExport.dlgImportRaster>(ActivityHost.Current);
                // The image's dpi is read through hidden values, so it is typed into the dialog's dpi field.
                foreach (var input in new[] { "type panelDpi 300", "type panelScala 2", "type panelEast 100", "type panelNord 200", "tap ic_ok" })
                    host.Do(input);
            });

            var raster = Assert.IsType<RasterOverlay>(Assert.Single(doc.Records));
            Assert.Equal(file, raster.Label);
            Assert.Equal(new[] { 100.0, 200.0 }, new[] { raster.Origin.X, raster.Origin.Y }.OrderBy(v => v));
            Assert.Equal(MIRITIA.Core.Common.INCH2METER / 300 * 2, raster.PixelSize, 12);
        }
    }
}
