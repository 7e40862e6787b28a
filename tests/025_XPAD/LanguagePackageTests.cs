/*
 * Builds a zip package in the storage root and drives the settings screen's language page to
 * install it. The test then checks that a file nested two folders deep comes out under the app's
 * data folder. The screen lists and unpacks the package asynchronously, so the test polls first
 * for the package's name on screen and then for the installed file. The finally block deletes both
 * the package and the unpacked folder.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The settings' language package install: a package in the storage root, chosen from its list, is unpacked into the app's folder.</summary>
    [Collection("AppHost")]
    public class LanguagePackageTests
    {
        [Fact]
        public void APackageInTheStorageRootIsListedAndItsNestedFilesInstalled()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            string package = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "pk.zip");
            string installed = Path.Combine(XPAD.MainActivity.AppDataFolder, "Pk", "sub", "a.txt");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create)) // no folder entries
            using (var w = new StreamWriter(zip.CreateEntry("Pk/sub/a.txt").Open())) w.Write("a");
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                host.Start(typeof(XPAD.Settings.SettingsActivity));
                // Page 9 of the settings and its first tappable item lead to the list of packages
                // found in the storage root.
                host.Do("page 9");
                host.Do("tap #1");
                // Polls up to 100 × 50 ms = 5 s until the screen text contains "pk", running
                // pending looper work so the list can fill.
                for (int i = 0; i < 100 && !Launcher.AppHost.Screen().Contains("pk"); i++) { System.Threading.Thread.Sleep(50); Android.OS.Looper.RunPending(); }
                host.Do("tap pk");
                // The unpacking is waited on the same way, for up to 5 s, until the nested file
                // exists.
                for (int i = 0; i < 100 && !File.Exists(installed); i++) { System.Threading.Thread.Sleep(50); Android.OS.Looper.RunPending(); }

                Assert.Equal("a", File.ReadAllText(installed));
            }
            finally
            {
                File.Delete(package);
                if (Directory.Exists(Path.Combine(XPAD.MainActivity.AppDataFolder, "Pk")))
                    Directory.Delete(Path.Combine(XPAD.MainActivity.AppDataFolder, "Pk"), true);
            }
        }
    }
}
