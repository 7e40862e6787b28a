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
        public void TheJobsManagerListsAJobOfTheSitesJobsFolder()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            string job = Path.Combine(settings.SitesPath, settings.CurrentSite, "Jobs", "listed" + CommandLineInvoker.DirectorySeparator);
            File.WriteAllText(job, "");
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);

                var screen = host.Start(typeof(XPAD.Document.JobsManager));

                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.jmListView);
                var row = (XPAD.Document.JobData)list.Adapter.GetItem(0);
                Assert.Equal(Path.GetFullPath(job), row.Info?.FullName);
            }
            finally
            {
                File.Delete(job);
            }
        }
    }
}
