/*
 * Drives the point import from another job and the two instrument profile editors' OK button
 * through their private members, reached by reflection, and checks what the caller and the user
 * see. Host sets a fresh job document on the main screen and loads the app into the launcher host.
 * Import fills the import screen's source document, labels and points page by hand, selects every
 * point, and runs the private SavePoints. It pumps the looper until the screen finishes while a
 * toast handler records any message. The two import tests differ only in whether the target job
 * has a survey loaded.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using XPAD.Document;
using XPAD.Settings;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The point import from another job and the instrument profile editors' save: their outcome as the caller and the user meet it.</summary>
    [Collection("AppHost")]
    public class ErrorReportingTests
    {
        /// <summary>
        /// Covers public and private instance members, since every field and the SavePoints method
        /// used here are reached by reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static CommandLineInvoker Host()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            new Launcher.AppHost(TextWriter.Null).Load(typeof(XPAD.MainActivity).Assembly.Location);
            return doc;
        }

        /// <summary>
        /// Looks the field up on the object's runtime type; a name it does not find gives null, so
        /// the SetValue call then throws.
        /// </summary>
        static void Set(object o, string name, object value) => o.GetType().GetField(name, Any).SetValue(o, value);

        /// <summary>Imports point P1 of another job into the open job as the import screen's OK does; gives the toast shown, if any.</summary>
        static string Import(dlgImpPointsGFD screen)
        {
            var source = new CommandLineInvoker();
            source.Survey = new SurveyDocument(source, "source");
            source.Survey.TopoPoints.Add(new TTopoPoint { PointName = "P1" });
            // The screen's Document is pointed at the source job, so SavePoints reads P1 from
            // there and writes into the main screen's document.
            Set(screen, "Document", source);
            Set(screen, "labels", new string[2000]);
            var page = new PointsFragment(screen, false);
            var list = new PointsFragment.TopoPointsAdapter(screen, page, source.Survey.TopoPoints, new Android.Widget.ListView(screen), false);
            Set(page, "PointsAdapter", list);
            list.SetMultiSelectMode();
            // Multi-select mode is set before SelectAll, so P1, the only point, is selected when
            // SavePoints runs.
            list.SelectAll();
            string toast = null;
            System.Action<string> shown = t => toast = t;
            Android.Widget.Toast.Shown += shown;
            try
            {
                typeof(PointsFragment).GetMethod("SavePoints", Any).Invoke(page, null);
                // Pumps the looper up to 500 times, 10 ms apart (about 5 s), and stops once the
                // screen is finishing, so work posted by SavePoints can run and show its toast.
                for (int i = 0; i < 500 && !screen.IsFinishing; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }
            }
            finally { Android.Widget.Toast.Shown -= shown; }
            return toast;
        }

        [Fact]
        public void PointImport_IntoAFreshJob_EndsOk()
        {
            var doc = Host();
            doc.Survey = new SurveyDocument(doc, "job");
            var screen = new dlgImpPointsGFD();

            Import(screen);

            Assert.Equal("P1", ((TTopoPoint)doc.Survey.TopoPoints[0]).PointName);
            // The result code is read from the base Activity's field, which holds what the import
            // set.
            Assert.Equal(Result.Ok, typeof(Activity).GetField("ResultCode", Any).GetValue(screen));
        }

        [Fact]
        public void PointImport_WhenItFails_TurnsBackupsBackOnAndSaysWhy()
        {
            var doc = Host(); // no job's survey loaded, so looking up the point's name throws
            var screen = new dlgImpPointsGFD();

            string toast = Import(screen);

            Assert.True(screen.IsFinishing);
            Assert.True(doc.BackupEnabled);
            Assert.NotNull(toast);
        }

        [Fact]
        public void ProfileSave_WhenAPageFails_WarnsAndKeepsTheEditorOpen()
        {
            Host();
            var editor = new NewInstrumentProfile();
            Set(editor, "CurrentProfile", new MIRITIA.Instruments.GPS.InstrumentProfileGPS(true));
            // The count is taken before OK, so the warning shows as exactly one new dialog.
            int dialogs = Dialog.Showing.Count;

            editor.OnBarItemClicked(editor.BottomBar, 3); // OK, with a page whose fields throw (its profile page was never made)

            Assert.False(editor.IsFinishing);
            Assert.Equal(dialogs + 1, Dialog.Showing.Count);
            // Dismissed so the dialog does not stay among the showing ones for the next check or
            // test.
            Dialog.Showing.Last().Dismiss();

            // The echo sounder editor is checked the same way: with only a bare profile set, its
            // OK must also leave the editor open with a warning.
            var sounder = new NewInstrumentProfileESounder();
            Set(sounder, "Profile", new MIRITIA.Instruments.ESounder.InstrumentProfileESounder());
            sounder.OnBarItemClicked(sounder.BottomBar, 3);
            Assert.False(sounder.IsFinishing);
            Dialog.Showing.Last().Dismiss();
        }
    }
}
