/*
 * Drives the datum screen through the app host, which replays scripted taps, typed text and list
 * picks. Adding a datum must list it as the only row and store it as the single saved datum, with
 * the shifts typed and the Bursa-Wolf type. Renaming a datum must replace its own row and stored
 * entry rather than add another. Each test deletes the datums it touched in a finally block, so no
 * later test in the collection finds them.
 */
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The datum list's Add: a datum entered on the datum editor's pages is listed and saved in the user's file (a Bursa-Wolf type chosen on the first page kept); and its edit: a renamed datum replaces its own row and stored entry.</summary>
    [Collection("AppHost")]
    public class DatumEditorTests
    {
        [Fact]
        public void ADatumEnteredOnTheEditorsPagesIsSavedAndListed()
        {
            JobDocumentSetup.NewDocument();
            var main = XPAD.MainActivity.AppActivity;
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var screen = host.Start(typeof(XPAD.CoordSystems.DatumActivity));
                // ShiftY is never typed, so it is expected as 0 in the saved datum.
                foreach (var input in new[] { "tap ic_edit", "tap ic_add", "type Page1_Name D1", "type Page1_ShiftX 10.5", "type Page1_ShiftZ -3", "tap Geocentric", "pick 1", "tap ic_ok" })
                    host.Do(input);

                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.lvDatum);
                // Reads the first text of each visible child row. The ?. gives null for a row
                // without that view, which would then fail the equality.
                var names = Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(XPAD.Resource.Id.gridRow1)?.Text);
                Assert.Equal(new[] { "D1" }, names);
                // A separate CoordSystems over the app data folder is created for this check. The
                // assertion therefore reads the stored datums rather than the screen's list.
                var saved = Assert.Single(new MIRITIA.CoordTransf.CoordSystems(main, false, XPAD.MainActivity.AppDataFolder).LoadDatums());
                Assert.Equal(("D1", 10.5, 0.0, -3.0, MIRITIA.CoordTransf.TDatumType.datBursaWolf), (saved.Name, saved.ShiftX, saved.ShiftY, saved.ShiftZ, saved.DatumType));
            }
            finally
            {
                main.CoordSystems.DeleteDatum("D1");
            }
        }

        [Fact]
        public void ADatumRenamedInTheEditorReplacesItsOwnRowAndEntry()
        {
            JobDocumentSetup.NewDocument();
            var systems = XPAD.MainActivity.AppActivity.CoordSystems;
            // Two user datums exist before the screen starts, so the list opens with both rows.
            systems.AddDatum(new MIRITIA.CoordTransf.Datum { Name = "DA", UserDefined = true });
            systems.AddDatum(new MIRITIA.CoordTransf.Datum { Name = "DB", UserDefined = true });
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var screen = host.Start(typeof(XPAD.CoordSystems.DatumActivity));
                foreach (var input in new[] { "tap ic_edit", "tap DB", "pick 0", "type Page1_Name DC", "tap ic_ok" })
                    host.Do(input);

                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.lvDatum);
                var names = Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(XPAD.Resource.Id.gridRow1)?.Text);
                Assert.Equal(new[] { "DA", "DC" }, names);
                // The names are sorted before comparing because storage order is not asserted. DB
                // must be gone, and no second entry may have been added.
                Assert.Equal(new[] { "DA", "DC" }, systems.LoadDatums().Select(d => d.Name).OrderBy(n => n));
            }
            finally
            {
                // DB is included so that a rename that failed leaves nothing behind either.
                foreach (var name in new[] { "DA", "DB", "DC" })
                    systems.DeleteDatum(name);
            }
        }
    }
}
