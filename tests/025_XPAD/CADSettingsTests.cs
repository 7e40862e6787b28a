/*
 * Starts the drawing settings screen for a result from a test caller activity, adds the points
 * page made through its empty constructor, and checks that the page built a view. The job document
 * and the loaded app host must be in place before the screen starts.
 */
using System.IO;
using Android.App;
using Android.Content;
using XPAD.CAD;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The drawing settings screen's points page, as the system makes it again (after a rotation) through its empty constructor.</summary>
    [Collection("AppHost")]
    public class CADSettingsTests
    {
        [Fact]
        public void PointsPageMadeAgainByTheSystem_ShowsItsSwitches()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var screen = (CADSettingsActivity)ActivityHost.Start(caller, new Intent(caller, typeof(CADSettingsActivity)), 1);
            var page = new CADSettingsPagePointsFragment();

            // The assertion right after Commit relies on the add running the page's view creation
            // at once.
            screen.SupportFragmentManager.BeginTransaction().Add(page, "points").Commit();

            Assert.NotNull(page.View);
            // Finishing the screen and running the pending looper work lets its close finish
            // before the next test in the collection.
            screen.Finish();
            Android.OS.Looper.RunPending();
        }
    }
}
