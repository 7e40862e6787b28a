using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The settings screen: a unit chosen on its units page is in the job's settings once the screen is left.</summary>
    [Collection("AppHost")]
    public class SettingsTests
    {
        [Fact]
        public void AUnitChosenOnTheUnitsPageIsKeptWhenTheScreenIsLeft()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Settings.SettingsActivity));

            foreach (var input in new[] { "page 2", "tap m", "pick 2", "back" })
                host.Do(input);

            Assert.Equal(MIRITIA.Core.DistanceUnits.duFeet, doc.DocumentSettings.UnitSettings.DistanceUnit);
        }
    }
}
