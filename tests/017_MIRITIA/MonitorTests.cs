using System;
using System.IO;
using Android.App;
using MIRITIA.Monitor;
using Xunit;

namespace Surveying.Tests.Monitor
{
    public class MonitorTests
    {
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "h008-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void AnHourlyTPSMonitorRunsItsNextSessionOnTheHourOfItsReferenceTime()
        {
            string folder = NewFolder();
            var monitor = new MonitorTPS(new Activity(), folder, folder);
            monitor.MonitorSettings.TPSSettings.MeasureRate = 3;
            monitor.MonitorSettings.TPSSettings.MeasureRefTime = DateTime.Today;
            monitor.StartMonitor(null);
            double ms = monitor.GetNextTime();
            monitor.StopMonitor();
            Directory.Delete(folder, true);

            // The next session falls on the next full hour after midnight.
            double hours = (DateTime.Now.AddMilliseconds(ms) - DateTime.Today).TotalHours;
            Assert.InRange(ms, 0, 3600000);
            Assert.Equal(Math.Round(hours), hours, 3);
        }

        [Fact]
        public void SettingsAreSavedAndReadBackWithTheirPasswords()
        {
            string folder = NewFolder();
            var settings = new MonitorSettings(folder);
            settings.TPSSettings.MeasureRate = 8;
            settings.TPSSettings.DistanceTolerance = 0.005;
            settings.TPSSettings.FTP1_Psw = "s3cret";
            settings.Save();

            var reread = new MonitorSettings(folder);
            reread.Load();
            Assert.Equal(8, reread.TPSSettings.MeasureRate);
            Assert.Equal(0.005, reread.TPSSettings.DistanceTolerance);
            Assert.Equal("s3cret", reread.TPSSettings.FTP1_Psw);
            Assert.DoesNotContain("s3cret", File.ReadAllText(Directory.GetFiles(folder)[0]));
            Directory.Delete(folder, true);
        }
    }
}
