/*
 * Checks that the X-Live dialog's bar, after two page turns, shows the chat page's buttons and not
 * those of the page before.
 */
using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The X-Live dialog, not connected, turned from page to page as a swipe does.</summary>
    [Collection("AppHost")]
    public class XLiveTests
    {
        [Fact]
        public void ChatPageBarShowsCameraAndAttachments_NotThePreviousPagesButtons()
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.SetMainState();
            host.Start(typeof(XPAD.dlgXLive));

            // Turning to page 1 and then page 2 means the bar shown last has to replace the one
            // built for the previous page.
            host.Do("page 1");
            host.Do("page 2");

            // Screen returns a text dump of the visible views, so buttons are found by type and
            // icon name.
            string screen = Launcher.AppHost.Screen();
            Assert.Contains("ImageButton ic_camera", screen);
            Assert.Contains("ImageButton ic_AttachFile", screen);
            Assert.DoesNotContain("ImageButton chat", screen);
        }
    }
}
