/*
 * Tests the program's start in two ways: by running the launcher as a separate dotnet process and
 * reading its output for the order in which activities appear, and by calling the splash
 * activity's OnCreate by reflection with a saved-state bundle, as when Android creates it again.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The program's start as the README gives it: the launcher starts the app's MainLauncher activity.</summary>
    [Collection("LanguageFiles")]
    public class StartTests
    {
        [Fact]
        public void WithNoLicence_TheSplashLeadsToTheLicenceScreen()
        {
            string bin = AppContext.BaseDirectory;
            // The launcher is loaded from the test output directory and is given that same
            // directory as the app to start.
            var start = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(bin, "Launcher.dll") + "\" --app \"" + bin + "\"")
            { RedirectStandardOutput = true, RedirectStandardInput = true, UseShellExecute = false };
            using (Process launcher = Process.Start(start))
            {
                // Closing standard input gives the launcher end of input at once, with no commands
                // to run.
                launcher.StandardInput.Close();
                // Reading all output before WaitForExit keeps a full output pipe from blocking the
                // child process.
                string output = launcher.StandardOutput.ReadToEnd();
                Assert.True(launcher.WaitForExit(60000));
                Assert.Contains("== SplashActivity", output);
                Assert.Contains("== LicenseActivity", output);
                // The splash must come before the licence screen, and the main activity must never
                // appear.
                Assert.True(output.IndexOf("== SplashActivity") < output.IndexOf("== LicenseActivity"));
                Assert.DoesNotContain("== MainActivity", output);
            }
        }

        [Fact]
        public void TheSplashRecreatedFromSavedStateShowsItsTexts()
        {
            // As Android creates it again after a rotation: OnCreate is given the saved state.
            var splash = new XPAD.SplashActivity();
            // OnCreate is protected on Activity, so it is invoked by reflection with a non-null
            // bundle.
            typeof(Android.App.Activity).GetMethod("OnCreate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(splash, new object[] { new Android.OS.Bundle() });

            Assert.NotNull(splash.FindViewById(XPAD.Resource.Id.tvWait));
        }
    }
}
