/*
 * Tests AutoUpdate against a loopback HTTP server. The server serves the update version "2.1.0",
 * the major version "3.0" and a zip whose body is "APK". The test sets the process environment
 * variable ANDROID_NET_HOST, and CheckUpdate is expected to report nothing until it is set. The
 * variable, the listener and the temporary folder are restored or removed in finally, even when an
 * assertion fails.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.App;
using MIRITIA.Update;
using Xunit;

namespace Surveying.Tests.Update
{
    /// <summary>Tests that change the process's settings (environment) run alone.</summary>
    [CollectionDefinition("Settings", DisableParallelization = true)]
    public class SettingsCollection { }

    [Collection("Settings")]
    public class UpdateTests
    {
        [Fact]
        public void CheckUpdate_FindsNewerVersionOnServerAndDownloadsItsApk()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext c;
                    try { c = http.GetContext(); } catch (HttpListenerException) { return; }
                    string path = c.Request.Url.AbsolutePath;
                    // The zip's name is built from the package name and the version with dots
                    // turned into underscores: com.test with 2.1.0 gives com.test_2_1_0.zip. Any
                    // other path gets an empty body.
                    byte[] b = Encoding.ASCII.GetBytes(path == "/Release/updatever.txt" ? "2.1.0" : path == "/Release/majorver.txt" ? "3.0" : path == "/Release/com.test_2_1_0.zip" ? "APK" : "");
                    // An empty body means the path is unknown, and it is answered with 404.
                    if (b.Length == 0) c.Response.StatusCode = 404;
                    c.Response.ContentLength64 = b.Length;
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // A unique temporary folder, ending in a slash, holds the download, so runs do not
            // share files.
            string dir = Path.Combine(Path.GetTempPath(), "update" + System.Guid.NewGuid().ToString("N")) + "/";
            // The old value is kept so that finally can put it back.
            string old = System.Environment.GetEnvironmentVariable("ANDROID_NET_HOST");
            try
            {
                // The installed version is 2.0.0, so 2.1.0 on the server counts as newer.
                AutoUpdate.Initialization(new Activity(), "com.test", "Test", url, "EN", "2.0.0", dir);
                Assert.False(AutoUpdate.CheckUpdate());   // no network: no check
                System.Environment.SetEnvironmentVariable("ANDROID_NET_HOST", "127.0.0.1");
                Assert.True(AutoUpdate.CheckUpdate());
                Assert.Equal("2.1.0", AutoUpdate.UpdateVer);
                Assert.True(AutoUpdate.CheckNewMajorVer());
                Assert.Equal("3.0", AutoUpdate.UpgradeMajorVer);

                int progress = 0;
                // The callback keeps only the last progress value, which must be 100 once the
                // download ends.
                Assert.True(AutoUpdate.DownloadUpdate(p => progress = p));
                Assert.Equal(100, progress);
                // The file named by UpdateApkName must hold the bytes served for the zip path.
                Assert.Equal("APK", File.ReadAllText(AutoUpdate.UpdateApkName));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("ANDROID_NET_HOST", old);
                // Closing the listener makes the pending GetContext throw, which ends the server
                // thread.
                http.Close();
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
