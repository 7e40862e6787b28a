using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The new-site screen with no position fix: Yes to saving without a position ends it.</summary>
    [Collection("AppHost")]
    public class NewSiteTests
    {
        [Fact]
        public void YesToNoPosition_EndsTheScreen()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Document.NewSite));

            host.Do("type site_name SiteA");
            host.Do("tap ic_save");
            host.Do("press positive");

            Assert.True(screen.IsFinishing);
        }
    }
}
