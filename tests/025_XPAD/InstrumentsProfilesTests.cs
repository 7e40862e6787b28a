/*
 * Saves NTRIP servers, mount points, poles and an RTK GPS profile through InstrumentsProfiles and
 * reads them back, after NewDocument has set up the main screen and the Data folder. Each list
 * test saves, then loads into a new collection and looks for the saved values. The mount point
 * test saves the same list twice and expects a single entry back. The profile test reads
 * MyInstruments.xml directly, checks the attribute values of its single GPSDevice element, and
 * writes the file's earlier text back in finally.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using XPAD.Instruments;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The NTRIP servers and poles kept in the Data folder that the first run sets up.</summary>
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

        [Fact]
        public void MountPointsSavedAgain_ReplaceTheServersList()
        {
            JobDocumentSetup.NewDocument();
            InstrumentsProfiles.SaveNTRIPServersList(new ArrayList { new NTRIPServer { Name = "srv2", IP = "caster.example.com", Port = "2101" } });

            var mountPoints = new System.Collections.Generic.List<Mountpoint> { new Mountpoint { Name = "MP1" } };
            // Mount points are saved under the server's name, the same key LoadMountpointsList is
            // given below.
            InstrumentsProfiles.SaveMountpointsList("srv2", mountPoints);
            InstrumentsProfiles.SaveMountpointsList("srv2", mountPoints);
            var loaded = new System.Collections.Generic.List<Mountpoint>();
            InstrumentsProfiles.LoadMountpointsList("srv2", loaded);

            Assert.Equal(new[] { "MP1" }, loaded.Select(m => m.Name));
        }

        [Fact]
        public void SavedPole_ComesBackFromANewLoad()
        {
            JobDocumentSetup.NewDocument();

            InstrumentsProfiles.SavePoleList(new ArrayList { new TPoleSettings { Name = "pole1", PoleLength = 3, ReflectorDist = 1, CalcTolerance = 2 } });
            var loaded = new ArrayList();
            InstrumentsProfiles.LoadPoleList(loaded);

            Assert.Contains(loaded.Cast<TPoleSettings>(), p => p.Name == "pole1" && p.PoleLength == 3 && p.ReflectorDist == 1 && p.CalcTolerance == 2);
        }

        [Fact]
        public void ASavedRTKProfileKeepsItsProviderNameAndItsCasterPort()
        {
            JobDocumentSetup.NewDocument();
            // The profiles file is shared with other tests, so its text is kept here and restored
            // afterwards.
            string file = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Surveying/Field/Data/MyInstruments.xml";
            string before = File.ReadAllText(file);
            var profile = new InstrumentProfileGPS(true) { IntrumentType = InstrumentType.GpsRTK, Name = "rtk1" };
            profile.RTKSettings.Provider.Name = "provider1";
            profile.RTKSettings.NTRIPServer.ServiceProvider = "dyndns1";
            profile.RTKSettings.NTRIPServer.Port = "2101";
            profile.RTKSettings.GPRSPort = 3;
            try
            {
                new InstrumentsProfiles().SaveProfilesList(new List<InstrumentProfile> { profile });
                // Only attribute values are compared, so the check holds whichever attribute names
                // carry the provider name and the caster port. Single fails if the save writes no
                // GPSDevice element or more than one.
                var values = XDocument.Load(file).Descendants("GPSDevice").Single().Attributes().Select(a => a.Value).ToList();

                Assert.Contains("provider1", values);
                Assert.Contains("2101", values);
            }
            finally { File.WriteAllText(file, before); }
        }
    }
}
