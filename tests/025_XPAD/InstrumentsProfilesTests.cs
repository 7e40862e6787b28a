using System.Collections;
using System.Linq;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The NTRIP servers kept in the Data folder that the first run sets up.</summary>
    [Collection("AppHost")]
    public class InstrumentsProfilesTests
    {
        [Fact]
        public void SavedNTRIPServers_ComeBackFromANewLoad()
        {
            JobDocumentSetup.NewDocument();

            InstrumentsProfiles.SaveNTRIPServersList(new ArrayList { new NTRIPServer { Name = "srv1", IP = "caster.example.com", Port = "2101" } });
            var loaded = new ArrayList();
            InstrumentsProfiles.LoadNTRIPServersList(loaded);

            Assert.Contains(loaded.Cast<NTRIPServer>(), s => s.Name == "srv1" && s.Port == "2101");
        }
    }
}
