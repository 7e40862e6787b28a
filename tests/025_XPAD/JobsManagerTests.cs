/*
 * Drives the jobs manager, the new-job screen and its coordinate-system page through the app host,
 * each on a fresh document set as the app's document. Tests that change the site's folders create
 * a job file or an empty site, then remove it in a finally block, restoring the current site too,
 * so later tests in the shared collection find the folders as they were. Host builds a fresh host
 * on the app's assembly for each test, and the screens are then driven by text inputs such as tap,
 * page and back.
 */
using System.IO;
using Android.Widget;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The jobs manager behind the main screen, listing the jobs of the site's jobs folder that the settings create.</summary>
    [Collection("AppHost")]
    public class JobsManagerTests
    {
        [Fact]
        public void TheJobsManagerShowsAJobOfTheSitesJobsFolderByName()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            // The path is built from the same settings the manager reads: the current site's Jobs
            // folder under SitesPath.
            string job = Path.Combine(settings.SitesPath, settings.CurrentSite, "Jobs", "listed" + CommandLineInvoker.DirectorySeparator);
            File.WriteAllText(job, "");
            try
            {
                // Started only after the file exists, so the job is there when the screen lists
                // the folder.
                var screen = Host().Start(typeof(XPAD.Document.JobsManager));

                // The list's row and the gallery's item.
                Assert.Equal("listed", screen.FindViewById<TextView>(XPAD.Resource.Id.jmlFName)?.Text);
                // The ?. turns a missing view into null, so a missing row or item fails the
                // assertion instead of throwing.
                Assert.Equal("listed", screen.FindViewById<TextView>(XPAD.Resource.Id.ji_title)?.Text);
            }
            finally
            {
                File.Delete(job);
            }
        }

        [Fact]
        public void ASiteWithNoJobOpensTheListOnItsMessageRow()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            // The current site is kept so the finally block can restore it; NoJob gets an empty
            // Jobs folder, so it has no job.
            string site = settings.CurrentSite, empty = Path.Combine(settings.SitesPath, "NoJob");
            Directory.CreateDirectory(Path.Combine(empty, "Jobs"));
            settings.CurrentSite = "NoJob";
            try
            {
                var host = Host();
                var screen = host.Start(typeof(XPAD.Document.JobsManager));
                // Switches the manager to its list view, the one the check below reads.
                host.Do("tap ic_list");

                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.jmListView);
                // On a site with no job, the list's first child should be the message row, the one
                // holding the first-group string view.
                Assert.NotNull(list.GetChildAt(0)?.FindViewById(XPAD.Resource.Id.jmlFirstGroupString));
            }
            finally
            {
                settings.CurrentSite = site;
                // The recursive delete removes the empty Jobs folder with the site.
                Directory.Delete(empty, true);
            }
        }

        [Fact]
        public void TheGISLibraryPickedForANewJobShowsInItsGISField()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            File.WriteAllText(XPAD.MainActivity.AppDataFolder + "mylib.pbf", ""); // the folder the picker opens on
            JobDocumentSetup.InStorageRoot(() =>
            {
                var host = Host();
                var screen = host.Start(typeof(XPAD.Document.NewJob));
                var gis = screen.FindViewById<MIRITIA.Components.UI.PanelTextButtonInput>(XPAD.Resource.Id.LibGISRerenceComponent);
                // Clicking the GIS field's edit part opens the file picker, which becomes the
                // host's current activity, read on the next line.
                gis.EditComponent.PerformClick();
                var files = ((MIRITIA.FileDialogs.OpenFileActivity)Android.App.ActivityHost.Current).m_lwFiles;
                // The picker fills its list in the background: up to 500 rounds of running the
                // looper's pending work and sleeping 10 ms, about 5 s, until the list has an
                // adapter.
                for (int i = 0; i < 500 && files.Adapter == null; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }
                host.Do("tap mylib");

                // The field shows the picked file's name without its .pbf extension.
                Assert.Equal("mylib", gis.EditComponent.Text);
            });
        }

        [Fact]
        public void ANewJobsCoordinateSystemPageRecreatedByAndroidShowsItsFields()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = Host();
            var screen = host.Start(typeof(XPAD.Document.NewJob));
            // As Android gives the page back after a rotation: built through its parameterless constructor.
            var page = new XPAD.Document.NewJobCoordSysFragment();
            // The new page takes the place of the screen's own CoordSysFragment, so the page shown
            // later is the one built without arguments.
            typeof(XPAD.Document.NewJob).GetField("CoordSysFragment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(screen, page);

            // Moving to page 3 makes the screen show the replaced page, whose view must then be
            // built and hold the EPSG field.
            host.Do("page 3");

            Assert.NotNull(page.View?.FindViewById(XPAD.Resource.Id.TI_EPSGValue));
        }

        static Launcher.AppHost Host()
        {
            // Output is discarded, and each call makes a new host that loads the app's assembly.
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            return host;
        }
    }
}
