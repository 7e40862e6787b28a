using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using XPAD.CAD;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The drawing's info screen (CADInfoActivity): its add icon opens the point entry, and only where the caller allows adding.</summary>
    [Collection("AppHost")]
    public class CADInfoTests
    {
        /// <summary>Opens the screen, taps the icon and gives the class of the screen that the tap asks for (null: none); the point entry
        /// needs an open job, so it is not started.</summary>
        static string Tap(bool add, string icon)
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var intent = new Intent(caller, typeof(CADInfoActivity));
            intent.PutExtra(CADInfoActivity.PARAM_TITLE, "Info");
            intent.PutStringArrayListExtra(CADInfoActivity.PARAM_LIST, new List<string> { "P1" });
            intent.PutExtra(CADInfoActivity.PARAM_ADD, add);
            var screen = ActivityHost.Start(caller, intent, 1);
            string asked = null;
            var resolve = ActivityHost.Resolve;
            ActivityHost.Resolve = i => { asked = i.Component?.ClassName; return null; };
            try { host.Do("tap " + icon); }
            finally
            {
                ActivityHost.Resolve = resolve;
                screen.Finish();
                Android.OS.Looper.RunPending();
            }
            return asked;
        }

        [Fact]
        public void AddIconOpensThePointEntry_CheckIconDoesNot()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");

            Assert.Null(Tap(false, "XPAD_CheckIcon"));
            Assert.Equal(typeof(XPAD.Survey.StorePoint).FullName, Tap(true, "add_icon"));
        }
    }
}
