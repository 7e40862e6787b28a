/*
 * Tests the point entry screen by starting it from a test caller activity, clicking one of its
 * bottom-bar buttons and reading the result the caller gets back. The test opens a job with a file
 * path first, because the screen needs an open job.
 */
using System.IO;
using System.Reflection;
using Android.App;
using Android.Content;
using Xunit;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The point entry (StorePoint) as a survey screen opens it: its bottom bar is OK, Back, Options.</summary>
    [Collection("AppHost")]
    public class StorePointTests
    {
        /// <summary>
        /// Press starts StorePoint with request code 1, clicks the bar button at the given
        /// position, then runs pending looper messages so that the result reaches the caller before
        /// it is returned.
        /// </summary>
        static Surveying.Tests.FileDialogs.FileDialogTests.Caller Press(int button)
        {
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var intent = new Intent(caller, typeof(StorePoint));
            intent.PutExtra(StorePoint.PARAM_POINTNAME, "P1");
            // Code and description are passed as empty strings, so only the name has a value to
            // come back.
            intent.PutExtra(StorePoint.PARAM_POINTCODE, "");
            intent.PutExtra(StorePoint.PARAM_POINTDESC, "");
            var screen = (StorePoint)ActivityHost.Start(caller, intent, 1);
            screen.BottomBar.DoClick(screen.BottomBar, button);
            Android.OS.Looper.RunPending();
            return caller;
        }

        [Fact]
        public void OkReturnsTheEnteredPoint_BackReturnsNothing()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.Survey = new SurveyDocument(doc, "job");
            // An open job: its file's path (the sketches go beside it).
            typeof(Surveying.RecordFile).GetField("_sFileName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(doc.Session, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "job.job"));
            // The app host is loaded after the document is ready; Press then starts the screen
            // without a host of its own.
            new Launcher.AppHost(TextWriter.Null).Load(typeof(XPAD.MainActivity).Assembly.Location);

            var ok = Press(0);
            // Position 0 (OK) returns Ok with the entered name P1 in the result data.
            Assert.Equal(Result.Ok, ok.Code);
            Assert.Equal("P1", ok.Data?.GetStringExtra(StorePoint.PARAM_POINTNAME));

            // Position 1 (Back) returns Canceled.
            Assert.Equal(Result.Canceled, Press(1).Code);
        }
    }
}
