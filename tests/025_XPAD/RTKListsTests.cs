/*
 * Drives the GSM providers screen and the radio frequencies screen through the app host. The
 * providers test empties the saved providers list before and after, adds two providers with the
 * same four inputs each, and reads the saved list back. The frequencies test starts its screen for
 * a result with a pipe-separated list. It then reads the edited list from the result intent the
 * caller gets back.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The lists that an instrument profile's RTK pages open: the GSM providers and the radio frequencies.</summary>
    [Collection("AppHost")]
    public class RTKListsTests
    {
        [Fact]
        public void Providers_ASecondProviderCanBeAddedAfterTheFirst()
        {
            JobDocumentSetup.NewDocument();
            // An empty saved list makes op1 the first provider; the finally block empties it again
            // for the tests that follow.
            InstrumentsProfiles.SaveProvidersList(new ArrayList());
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                host.Start(typeof(XPAD.Settings.Providers));

                // Each name runs the same add sequence: open the item form, type the name and the
                // APN, then accept.
                foreach (var name in new[] { "op1", "op2" })
                    foreach (var input in new[] { "tap share", "type panelItemName " + name, "type panelItemAPN web", "tap tool_bar_item_accept" })
                        host.Do(input);
                // Done ends the screen; the list is then loaded from storage, so the check covers
                // what was saved and in what order.
                host.Do("tap done");

                var list = new ArrayList();
                InstrumentsProfiles.LoadProvidersList(list);
                Assert.Equal(new[] { "op1", "op2" }, list.Cast<GSMProvider>().Select(p => p.Name));
            }
            finally
            {
                InstrumentsProfiles.SaveProvidersList(new ArrayList());
            }
        }

        [Fact]
        public void RadioFrequences_AcceptReturnsTheEditedList()
        {
            JobDocumentSetup.NewDocument();
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var intent = new Intent(caller, typeof(XPAD.Settings.RadioFrequences));
            // Two frequencies joined by |; the edit below changes only the first.
            intent.PutExtra(XPAD.Settings.RadioFrequences.PARAM_FREQ_LIST, "450.5|460.25");
            ActivityHost.Start(caller, intent, 1);

            // Typing into freq replaces the first entry, 450.5 becoming 455.75, while 460.25 is
            // kept.
            host.Do("type freq 455.75");
            host.Do("tap ic_ok");

            // The caller holds the result intent; the list comes back in the same |-joined form
            // and order.
            Assert.Equal("455.75|460.25", caller.Data.GetStringExtra(XPAD.Settings.RadioFrequences.PARAM_FREQ_LIST));
        }
    }
}
