/*
 * Saves three NTRIP servers, opens the servers screen through the app host, and deletes two of
 * them through the screen's multi delete. The test then reads the names left on the list's rows.
 * The finally block saves an empty list, so other tests in the collection do not inherit these
 * servers.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Android.Widget;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The NTRIP servers' screen: its multi delete removes the rows checked by a row's check box and by a row tap.</summary>
    [Collection("AppHost")]
    public class NTRIPServersTests
    {
        [Fact]
        public void MultiDelete_RemovesBothCheckedServers()
        {
            JobDocumentSetup.NewDocument();
            InstrumentsProfiles.SaveNTRIPServersList(new ArrayList { new NTRIPServer { Name = "srv1" }, new NTRIPServer { Name = "srv2" }, new NTRIPServer { Name = "srv3" } });
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var screen = host.Start(typeof(XPAD.Settings.NTRIPServers));

                // The overflow menu's first entry turns on multi delete. One row is ticked through
                // its check box and srv2 by a tap. The delete icon and the positive button of the
                // confirmation then remove both.
                foreach (var input in new[] { "tap meatballs", "pick 0", "tap chDelete", "tap srv2", "tap icn_delete", "press positive" })
                    host.Do(input);

                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.listView);
                var names = Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(XPAD.Resource.Id.serverNameTextView).Text);
                // srv3 is the only row left, so the two checked rows were srv1 and srv2.
                Assert.Equal(new[] { "srv3" }, names);
            }
            finally
            {
                InstrumentsProfiles.SaveNTRIPServersList(new ArrayList());
            }
        }
    }
}
