using System.Collections;
using System.IO;
using System.Linq;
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
            InstrumentsProfiles.SaveProvidersList(new ArrayList());
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                host.Start(typeof(XPAD.Settings.Providers));

                foreach (var name in new[] { "op1", "op2" })
                    foreach (var input in new[] { "tap share", "type panelItemName " + name, "type panelItemAPN web", "tap tool_bar_item_accept" })
                        host.Do(input);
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
    }
}
