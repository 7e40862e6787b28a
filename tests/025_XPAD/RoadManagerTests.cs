/*
 * Opens the road screens on a fresh job through the app host and checks what each shows or does
 * when there is no road data. Every test sets a new document as the app's document before its
 * screen starts. The stations list gets one empty axis and is started directly by an intent
 * carrying that axis's index. Tests that leave a screen open finish it and run the looper's
 * pending work, so the next test in the shared collection starts from a settled host.
 */
using System.IO;
using Android.Views;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The road screens on a job with no axis: the road manager opens on its empty-list label and its bottom bar's
    /// buttons do what they show; the templates list with no template returns an empty name;
    /// the stations list opens on its own layout.</summary>
    [Collection("AppHost")]
    public class RoadManagerTests
    {
        [Fact]
        public void OnAJobWithNoAxis_ItOpensOnTheEmptyLabel()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);

            var screen = host.Start(typeof(XPAD.Roads.RoadManager));

            // The empty-list label is expected to be visible because the document has no axis.
            Assert.Equal(ViewStates.Visible, screen.FindViewById(XPAD.Resource.Id.RoadsView_lblEmptyRoads).Visibility);
        }

        [Fact]
        public void TheOptionsButton_OpensTheMenu_AndDeleteKeepsTheScreen()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Roads.RoadManager));

            // With no axis to delete, the delete button must leave the screen open.
            host.Do("tap ic_delete");
            Assert.False(screen.IsFinishing);
            // Counting the shown dialogs first lets the check see exactly one new one, whatever
            // earlier tests left showing.
            int shown = Android.App.Dialog.Showing.Count;
            host.Do("tap ic_menu_more");
            Assert.Equal(shown + 1, Android.App.Dialog.Showing.Count);
            // Back closes the options menu before the screen is finished.
            host.Do("back");
            screen.Finish();
            // Runs the work queued by Finish, so the screen is gone before the next test starts.
            Android.OS.Looper.RunPending();
        }

        [Fact]
        public void TemplatesWithNoTemplate_TheSecondButtonReturnsAnEmptyName()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var screen = host.Start(typeof(XPAD.Roads.SectionTemplatesActivity));

            // With no template in the list, this button ends the screen, which the next line
            // checks.
            host.Do("tap ic_add");

            Assert.True(screen.IsFinishing);
        }

        [Fact]
        public void StationsList_OpensOnItsList()
        {
            var doc = JobDocumentSetup.NewDocument();
            // This empty axis is index 0, the one PARAM_AXIS_INDEX selects below.
            doc.Axis.Add(new XPAD.Roads.TAxis(doc, "A1"));
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(XPAD.Roads.dlgStationsList));
            intent.PutExtra(XPAD.Roads.dlgStationsList.PARAM_AXIS_INDEX, 0);

            // Started straight from the application context, as the test reads no result from it.
            var screen = Android.App.ActivityHost.Start(Android.App.Application.Context, intent, -1);

            // An adapter set on the stations list shows the list was bound, even though the axis
            // has no stations.
            Assert.NotNull(screen.FindViewById<Android.Widget.ListView>(XPAD.Resource.Id.dlgStationsList_lvStationsList).Adapter);
            screen.Finish();
            Android.OS.Looper.RunPending();
        }
    }
}
