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

        [Fact]
        public void AStoredTPSStakeoutReferenceIsKeptWhenTheStakeoutPageIsLeftUntouched()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.GpsSettings.ReferenceTPS = XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse;

            LeavePage(8, "StakeoutPageFragment");

            Assert.Equal(XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse, doc.GpsSettings.ReferenceTPS);
        }

        [Fact]
        public void AStoredMicrodronesSchemeIsKeptWhenTheMiscPageIsLeftUntouched()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            settings.ExportType = XPAD.ImportExport.TExportFile.XPAD;
            settings.ExportDataType = XPAD.ImportExport.TImportExport.MICRODRONES;

            LeavePage(9, "MiscPageFragment");

            Assert.Equal(XPAD.ImportExport.TImportExport.MICRODRONES, settings.ExportDataType);
        }

        [Fact]
        public void TheMenuCommandsLockOpensOnlyToItsPasswordOrTheAdministratorsCode()
        {
            JobDocumentSetup.NewDocument();
            var main = XPAD.MainActivity.AppActivity;
            var prefs = main.GetSharedPreferences("XPAD_App_Preferences", Android.Content.FileCreationMode.Private);
            // Built as its constructor builds it, with a machine code of its own: the licence's look-up of the
            // device's code reads hidden values here.
            var menus = (XPAD.Settings.XPADMenuManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(XPAD.Settings.XPADMenuManager));
            menus.ApplicationMenu = new System.Collections.Generic.List<XPAD.Settings.XPADMenu>();
            typeof(XPAD.Settings.XPADMenuManager).GetField("m_sAppID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menus, "DEVICE1");
            menus.SetPassword("secret");
            menus.Save(main);
            try
            {
                // No administrator's code set: no other code opens it, and the password stays.
                menus.Load(main);
                Assert.False(menus.CheckPassword("XPADADMIN"));
                Assert.False(menus.CheckPassword(""));
                Assert.True(menus.CheckPassword("secret"));

                prefs.Edit().PutString("MenuAdminCode", "site-7").Commit();
                menus.Load(main);
                Assert.True(menus.CheckPassword("site-7"));
            }
            finally
            {
                prefs.Edit().Remove("MenuAdminCode").Commit();
                File.Delete(Path.Combine(main.FilesDir.AbsolutePath, "xpadapplication.dat"));
            }
        }

        /// <summary>Turns to the page and saves it as leaving the screen does (the pages beside it save the job's survey
        /// settings, which need an open job file).</summary>
        static void LeavePage(int page, string field)
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Settings.SettingsActivity));
            host.Do("page " + page);
            dynamic fragment = typeof(XPAD.Settings.SettingsActivity).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
            fragment.SaveData();
        }
    }
}
