/*
 * Checks that the ellipsoid screen lists the user's ellipsoids by name, in the order they were
 * added. The two ellipsoids are added to the shared coordinate systems, and the finally block
 * deletes them whether or not the check passes.
 */
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The ellipsoids' list, with the user's ellipsoids of the coordinate systems' user file.</summary>
    [Collection("AppHost")]
    public class EllipsoidListTests
    {
        [Fact]
        public void TheEllipsoidsListShowsEachUserEllipsoidByName()
        {
            JobDocumentSetup.NewDocument();
            var systems = XPAD.MainActivity.AppActivity.CoordSystems;
            systems.AddEllipsoid(new MIRITIA.CoordTransf.Ellipsoid { Name = "UserOne", A = 6378137, InvF = 298.257223563 });
            systems.AddEllipsoid(new MIRITIA.CoordTransf.Ellipsoid { Name = "UserTwo", A = 6378388, InvF = 297 });
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                var screen = host.Start(typeof(XPAD.CoordSystems.EllipsoidActivity));

                // Reads each visible row's item_name text. A row without that view gives null and
                // fails the comparison.
                var list = (ListView)screen.FindViewById(XPAD.Resource.Id.list);
                var names = Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(XPAD.Resource.Id.item_name)?.Text);
                // Exactly these two names are expected, so the list must show no other rows on
                // this screen.
                Assert.Equal(new[] { "UserOne", "UserTwo" }, names);
            }
            finally
            {
                systems.DeleteEllipsoid("UserOne");
                systems.DeleteEllipsoid("UserTwo");
            }
        }
    }
}
