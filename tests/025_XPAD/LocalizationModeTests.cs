/*
 * Opens the coordinate systems mode screen on its vertical step, with a geoid file placed in the
 * Data folder's geoid path. It picks that geoid and checks that the job's GPS store keeps its name
 * and the geoid undulation mode. The screen is started from a test caller with an intent, as
 * another activity would start it, and its views are searched by walking the view tree. The empty
 * geoid file is deleted afterwards.
 */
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
    /// <summary>The localization's vertical step: a geoid of the Data folder's list picked there is kept.</summary>
    [Collection("AppHost")]
    public class LocalizationModeTests
    {
        [Fact]
        public void TheOnlyGeoidPickedInTheVerticalStepIsKept()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            // The horizontal mode is set to None before the screen opens, so the step starts with
            // no localization method already chosen.
            doc.GpsStore.SurveyMode = LocalizationHorizMode.None;
            string geoids = Path.Combine(XPAD.MainActivity.AppDataFolder, MIRITIA.CoordTransf.Geoid.GEOID_PATH);
            Directory.CreateDirectory(geoids);
            string file = Path.Combine(geoids, "EGMTEST" + MIRITIA.CoordTransf.Geoid.GEOID_FILEEXT);
            // An empty file is enough for the geoid to be listed, because only its name and
            // extension are checked.
            File.WriteAllBytes(file, new byte[0]);
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
                var intent = new Intent(caller, typeof(XPAD.CoordSystems.CoordSystemsModeActivity));
                // The mode extra must be a short, so it is passed as (short)1 rather than an int.
                intent.PutExtra(XPAD.CoordSystems.CoordSystemsModeActivity.PARAM_COORDSYSTMODE_MODE, (short)1);
                var screen = ActivityHost.Start(caller, intent, 1);

                // The rows: the two methods, then the geoid; a tap on the geoid's row picks it.
                var views = new List<View> { screen.FindViewById(XPAD.Resource.Id.Radio) };
                // The list grows while it is walked, so each ViewGroup's children are appended and
                // visited in turn. This gives a breadth-first search of everything under the Radio
                // view.
                for (int i = 0; i < views.Count; i++)
                    if (views[i] is ViewGroup g) views.AddRange(Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt));
                var rows = views.OfType<MIRITIA.Components.UI.MenuItem>().ToList();
                Assert.Equal(3, rows.Count);
                rows[2].PerformClick();
                host.Do("tap ic_next");

                // SourcePath is expected without the geoid extension, as "EGMTEST".
                Assert.Equal(("EGMTEST", LocalizationVertMode.GEOID_ONDULATION), (doc.GpsStore.SourcePath, doc.GpsStore.ProjectionKind));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
