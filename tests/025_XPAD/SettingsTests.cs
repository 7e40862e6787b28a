/*
 * Tests the settings screen by starting it in the app host and feeding it scripted inputs such as
 * "page n", "tap", "pick" and "back", then checking the job document or the app settings. Each
 * test first sets a new job document on MainActivity.AppActivity, because the screen and its pages
 * work on that shared instance. Several tests go through LeavePage, which starts a fresh host and
 * settings screen, turns to one page and calls that page's SaveData by reflection, as leaving the
 * screen does. Tests that change process-wide state (date formats, shared preferences, the menu
 * file) put it back in a finally block.
 */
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
            // The screen edits this document, so the assertion after the inputs reads the same
            // object.
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Settings.SettingsActivity));

            // The inputs turn to page 2, open the "m" control, choose list position 2 and leave
            // with "back"; the expected feet shows that position 2 of that list is feet, and
            // leaving is what saves the choice.
            foreach (var input in new[] { "page 2", "tap m", "pick 2", "back" })
                host.Do(input);

            Assert.Equal(MIRITIA.Core.DistanceUnits.duFeet, doc.DocumentSettings.UnitSettings.DistanceUnit);
        }

        [Fact]
        public void AStoredTPSStakeoutReferenceIsKeptWhenTheStakeoutPageIsLeftUntouched()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            // This value is set before the page loads; if SaveData wrote back a default rather
            // than what the untouched page shows, the assertion below would fail.
            doc.GpsSettings.ReferenceTPS = XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse;

            // Page 8 is the stakeout page, held in the SettingsActivity field named here.
            LeavePage(8, "StakeoutPageFragment");

            Assert.Equal(XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse, doc.GpsSettings.ReferenceTPS);
        }

        [Fact]
        public void AStoredMicrodronesSchemeIsKeptWhenTheMiscPageIsLeftUntouched()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            // AppSettings is shared by the app rather than held by the job, so the page saves into
            // this same object.
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            settings.ExportType = XPAD.ImportExport.TExportFile.XPAD;
            // MICRODRONES is stored together with the XPAD export type; the test checks that
            // saving the untouched misc page does not replace it.
            settings.ExportDataType = XPAD.ImportExport.TImportExport.MICRODRONES;

            LeavePage(9, "MiscPageFragment");

            Assert.Equal(XPAD.ImportExport.TImportExport.MICRODRONES, settings.ExportDataType);
        }

        [Fact]
        public void ALongDateShowsItsTimeInTheChosenHourStyle()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings;
            // dtfi is the static format info that DateToStringLong uses, so changes here reach
            // every later test in the process.
            var dtfi = MIRITIA.Core.Common.nfs.dtfi;
            // All four patterns and both settings are saved, so the finally block can restore the
            // shared formats even if an assertion fails.
            var saved = (dtfi.ShortTimePattern, dtfi.LongTimePattern, dtfi.ShortDatePattern, dtfi.LongDatePattern, settings.TimeFormat, settings.DateFormat);
            try
            {
                var time = new System.DateTime(2024, 3, 5, 14, 5, 9);
                settings.TimeFormat = (int)XPAD.Settings.TimeFormatType.TimeFormat12;
                settings.DateFormat = (int)XPAD.Settings.DateFormatType.DateFormat1;
                // SaveData on the misc page applies the chosen styles to the shared format info;
                // without this call DateToStringLong would still use the previous patterns.
                LeavePage(9, "MiscPageFragment");
                // With DateFormat1 the date shows day, then month, then year, and the 12-hour
                // style shows the afternoon time with PM.
                Assert.Equal("05/03/2024 [02:05:09 PM]", MIRITIA.Core.Common.DateToStringLong(time));

                settings.TimeFormat = (int)XPAD.Settings.TimeFormatType.TimeFormat24;
                settings.DateFormat = (int)XPAD.Settings.DateFormatType.DateFormat2;
                LeavePage(9, "MiscPageFragment");
                // DateFormat2 puts the year first, and the 24-hour style shows the same time as 14
                // with no PM marker.
                Assert.Equal("2024/03/05 [14:05:09]", MIRITIA.Core.Common.DateToStringLong(time));
            }
            finally
            {
                // Time patterns are restored as a short and long pair, then date patterns the same
                // way.
                MIRITIA.Core.Common.nfs.SetTimeFormat(saved.Item1, saved.Item2);
                MIRITIA.Core.Common.nfs.SetDateFormat(saved.Item3, saved.Item4);
                settings.TimeFormat = saved.Item5;
                settings.DateFormat = saved.Item6;
            }
        }

        [Fact]
        public void TheMenuCommandsLockOpensOnlyToItsPasswordOrTheAdministratorsCode()
        {
            // Only the setup that NewDocument performs is needed here; the document it returns is
            // not used.
            JobDocumentSetup.NewDocument();
            var main = XPAD.MainActivity.AppActivity;
            // These are the preferences where Load finds MenuAdminCode, as the second half of the
            // test shows.
            var prefs = main.GetSharedPreferences("XPAD_App_Preferences", Android.Content.FileCreationMode.Private);
            // Built as its constructor builds it, with a machine code of its own: the licence's look-up of the
            // device's code reads hidden values here.
            var menus = (XPAD.Settings.XPADMenuManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(XPAD.Settings.XPADMenuManager));
            // GetUninitializedObject runs no constructor, so the menu list is set by hand; without
            // it the list would be null.
            menus.ApplicationMenu = new System.Collections.Generic.List<XPAD.Settings.XPADMenu>();
            // The private m_sAppID is given a fixed machine code so that saving and loading do not
            // depend on the device's own code.
            typeof(XPAD.Settings.XPADMenuManager).GetField("m_sAppID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menus, "DEVICE1");
            menus.SetPassword("secret");
            // Save writes xpadapplication.dat into the activity's files directory, which the
            // finally block deletes.
            menus.Save(main);
            try
            {
                // No administrator's code set: no other code opens it, and the password stays.
                menus.Load(main);
                // XPADADMIN is refused, and so is an empty code, while no admin code is set in the
                // preferences.
                Assert.False(menus.CheckPassword("XPADADMIN"));
                Assert.False(menus.CheckPassword(""));
                Assert.True(menus.CheckPassword("secret"));

                // Commit writes the key at once, so the Load that follows reads it.
                prefs.Edit().PutString("MenuAdminCode", "site-7").Commit();
                menus.Load(main);
                // Once MenuAdminCode is set, Load accepts that code as well as the password.
                Assert.True(menus.CheckPassword("site-7"));
            }
            finally
            {
                // Removing the key and the file means later tests start with no admin code and no
                // saved menu.
                prefs.Edit().Remove("MenuAdminCode").Commit();
                File.Delete(Path.Combine(main.FilesDir.AbsolutePath, "xpadapplication.dat"));
            }
        }

        /// <summary>The manual and post-processing manual modes can be chosen (position 1, which SaveData stores as the
        /// mode on), and each shows its seconds-on-point input (saving needs an open job file).</summary>
        [Fact]
        public void ManualModesCanBeChosenOnTheGPSSurveyPage()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Settings.SettingsActivity));
            // Page 6 is the GPS survey page, held in the GpsSurveyPageFragment field.
            host.Do("page 6");
            var page = typeof(XPAD.Settings.SettingsActivity).GetField("GpsSurveyPageFragment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
            // Each pair names a mode combo and the seconds panel that must show once the combo is
            // at position 1.
            foreach (var (combo, seconds) in new[] { ("m_pancInputMeasurementManual", "m_pancInputNumericCodes"), ("m_pancInputPPMeasurementManual", "m_pancInputPPIntervalTime") })
            {
                var input = (MIRITIA.Components.UI.PanelComboInput)page.GetType().GetField(combo, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                // PerformClick opens the combo's list, which the "pick 1" input then answers.
                input.ComboComponent.PerformClick();
                host.Do("pick 1");
                Assert.Equal(1, input.ComboComponent.SelectedItemPosition);
                var panel = (Android.Views.View)page.GetType().GetField(seconds, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                // The panel being Visible shows that choosing the manual mode reveals its seconds
                // input.
                Assert.Equal(Android.Views.ViewStates.Visible, panel.Visibility);
            }
        }

        /// <summary>Turns to the page and saves it as leaving the screen does (the pages beside it save the job's survey
        /// settings, which need an open job file).</summary>
        static void LeavePage(int page, string field)
        {
            // Each call makes its own host and screen, so the two calls in the date test each load
            // the page from the current settings.
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Settings.SettingsActivity));
            host.Do("page " + page);
            // dynamic lets one helper call SaveData on page fragments of different types without a
            // shared interface.
            dynamic fragment = typeof(XPAD.Settings.SettingsActivity).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
            // Nothing on the page is touched before this call, so any change in the stored
            // settings comes from SaveData itself.
            fragment.SaveData();
        }
    }
}
