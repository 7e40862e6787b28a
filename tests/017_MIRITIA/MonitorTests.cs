/*
 * Tests the monitoring module. It uploads a result file over FTP to a one-session server run on a
 * loopback socket. It checks the time until an hourly total-station session. It saves monitor
 * settings and reads them back, keeping passwords out of the plain file and preserving the old-log
 * delete rate.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using MIRITIA.Monitor;
using Xunit;

namespace Surveying.Tests.Monitor
{
    public class MonitorTests
    {
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "monitor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>An FTP server on this machine for one session: a file put is stored under its folder, and
        /// the reply is 226, as servers give it.</summary>
        static int FtpServer(string root)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    // The passive-mode data listener, created on PASV and used by the next STOR.
                    TcpListener data = null;
                    writer.WriteLine("220 ready");
                    // Commands are handled until QUIT arrives or the client closes the connection.
                    for (string line; (line = reader.ReadLine()) != null && line != "QUIT";)
                    {
                        string command = line.Split(' ')[0];
                        if (command == "PASV")
                        {
                            data = new TcpListener(IPAddress.Loopback, 0);
                            data.Start();
                            int port = ((IPEndPoint)data.LocalEndpoint).Port;
                            // The port is sent as its high and low bytes: port 50000 is 195,80,
                            // since 195 × 256 + 80 = 50000.
                            writer.WriteLine($"227 Entering Passive Mode (127,0,0,1,{port / 256},{port % 256})");
                        }
                        else if (command == "STOR")
                        {
                            writer.WriteLine("150 open");
                            // The file name is the text after "STOR ", joined to the root, so the
                            // path the client sends decides the sub-folder.
                            using (TcpClient c = data.AcceptTcpClient())
                            using (FileStream f = File.Create(Path.Combine(root, line.Substring(5))))
                                c.GetStream().CopyTo(f);
                            data.Stop();
                            writer.WriteLine("226 stored");
                        }
                        else
                            writer.WriteLine(command == "USER" ? "331 password" : command == "PASS" ? "230 in" : command == "PWD" ? "257 \"/\"" : "200 ok");
                    }
                    writer.WriteLine("221 bye");
                }
                listener.Stop();
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void AFileTheServerStoredIsReportedSent()
        {
            // The local file sits in a folder of its own, apart from the server's root.
            string server = NewFolder(), file = Path.Combine(NewFolder(), "session.txt");
            // The server never creates folders, so results must exist before the upload.
            Directory.CreateDirectory(Path.Combine(server, "results"));
            File.WriteAllText(file, "P1 10.000 20.000");

            string error;
            // The address carries the host, the port and the remote folder in one string.
            Assert.True(MIRITIA.Monitor.Monitor.UploadFileToFTP("127.0.0.1:" + FtpServer(server) + "/results", "user", "pass", file, out error));
            Assert.Equal("P1 10.000 20.000", File.ReadAllText(Path.Combine(server, "results", "session.txt")));
        }

        [Fact]
        public void AnHourlyTPSMonitorRunsItsNextSessionOnTheHourOfItsReferenceTime()
        {
            string folder = NewFolder();
            var monitor = new MonitorTPS(new Activity(), folder, folder);
            // Rate 3 is the rate this test treats as hourly; the reference time is today's
            // midnight.
            monitor.MonitorSettings.TPSSettings.MeasureRate = 3;
            monitor.MonitorSettings.TPSSettings.MeasureRefTime = DateTime.Today;
            monitor.StartMonitor(null);
            double ms = monitor.GetNextTime();
            // The monitor is stopped and its folder removed before the asserts, so a failed assert
            // leaves nothing running.
            monitor.StopMonitor();
            Directory.Delete(folder, true);

            // The next session falls on the next full hour after midnight.
            double hours = (DateTime.Now.AddMilliseconds(ms) - DateTime.Today).TotalHours;
            // The wait is less than an hour from now.
            Assert.InRange(ms, 0, 3600000);
            // The hours since midnight must be a whole number to three decimals, which is within
            // about two seconds.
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
            // The only file written to the folder must not hold the password as plain text.
            Assert.DoesNotContain("s3cret", File.ReadAllText(Directory.GetFiles(folder)[0]));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheOldLogsDeleteRateIsReadBack()
        {
            string folder = NewFolder();
            var settings = new MonitorSettings(folder);
            settings.GPSSettings.DelLoggingRate = DeleteOldLoggingRate.OneMonth;
            settings.Save();

            var reread = new MonitorSettings(folder);
            reread.Load();
            Assert.Equal(DeleteOldLoggingRate.OneMonth, reread.GPSSettings.DelLoggingRate);
            Directory.Delete(folder, true);
        }
    }
}
