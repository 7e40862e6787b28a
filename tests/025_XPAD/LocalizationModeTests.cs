using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using XPAD.CoordSystems;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The localization's vertical step: a geoid of the Data folder's list picked there is kept; the one-point
    /// local system outlives a GPS measurement left by its cancel or the back key.</summary>
    [Collection("AppHost")]
    public class LocalizationModeTests
    {
        [Fact]
        public void TheOnlyGeoidPickedInTheVerticalStepIsKept()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.GpsStore.SurveyMode = LocalizationHorizMode.None;
            string geoids = Path.Combine(XPAD.MainActivity.AppDataFolder, MIRITIA.CoordTransf.Geoid.GEOID_PATH);
            Directory.CreateDirectory(geoids);
            string file = Path.Combine(geoids, "EGMTEST" + MIRITIA.CoordTransf.Geoid.GEOID_FILEEXT);
            File.WriteAllBytes(file, new byte[0]);
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
                var intent = new Intent(caller, typeof(XPAD.CoordSystems.CoordSystemsModeActivity));
                intent.PutExtra(XPAD.CoordSystems.CoordSystemsModeActivity.PARAM_COORDSYSTMODE_MODE, (short)1);
                var screen = ActivityHost.Start(caller, intent, 1);

                // The rows: the two methods, then the geoid; a tap on the geoid's row picks it.
                var views = new List<View> { screen.FindViewById(XPAD.Resource.Id.Radio) };
                for (int i = 0; i < views.Count; i++)
                    if (views[i] is ViewGroup g) views.AddRange(Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt));
                var rows = views.OfType<MIRITIA.Components.UI.MenuItem>().ToList();
                Assert.Equal(3, rows.Count);
                rows[2].PerformClick();
                host.Do("tap ic_next");

                Assert.Equal(("EGMTEST", LocalizationVertMode.GEOID_ONDULATION), (doc.GpsStore.SourcePath, doc.GpsStore.ProjectionKind));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheOnePointScreenStaysWhenTheGpsMeasurementIsLeftWithNoPoint()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var screen = ActivityHost.Start(caller, new Intent(caller, typeof(LocalSystem1PointActivity)), 1);

            // The measurement screen (request 100) needs a receiver, so a plain screen stands for it. Its cancel
            // answers Ok with the bubble flag and no point; the back key answers with no intent.
            var gps = ActivityHost.Start(screen, new Intent(screen, typeof(Surveying.Tests.FileDialogs.FileDialogTests.Caller)), 100);
            var flag = new Intent();
            flag.PutExtra(XPAD.Survey.GPSSurveyPos.PARAM_CALIBRATE, true);
            gps.SetResult(Result.Ok, flag);
            host.Do("back");
            ActivityHost.Start(screen, new Intent(screen, typeof(Surveying.Tests.FileDialogs.FileDialogTests.Caller)), 100);
            host.Do("back");

            Assert.Same(screen, ActivityHost.Current);
            screen.Finish();
            Android.OS.Looper.RunPending();
        }
    }
}
