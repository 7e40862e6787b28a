/*
 * Fills a fresh DBMisurate archive in a temporary folder with three measured-distance rows. It
 * then asks FindPF for the pair PF01/0120/F205 and PF02/0120/F205. Only the two rows of that pair
 * should come back, with their distances, and the third row must be left out.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using XPAD.Catasto;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The archive of measured distances (DBMisurate) that the check of a measured pair of fiducial points reads.</summary>
    public class MeasuredDistancesTests
    {
        [Fact]
        public void StoredDistances_OfEitherPointOfThePair_AreFound()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mis-" + Guid.NewGuid().ToString("N"));
            var archive = new DBMisurate(new Activity(), true, dir, "MI");
            const string insert = "INSERT INTO tbMisurate (LIBRETTO, DATA) VALUES (?, ?)";
            // Parameters are bound through the ? placeholders, so the LIBRETTO strings are stored
            // exactly as written.
            archive.WritableDatabase.ExecSQL(insert, new Java.Lang.Object[] { "PF01/0120/F205_d125.40_s125.10", "2019" });
            archive.WritableDatabase.ExecSQL(insert, new Java.Lang.Object[] { "PF02/0120/F205_d98.20_s97.90", "2019" });
            archive.WritableDatabase.ExecSQL(insert, new Java.Lang.Object[] { "PF07/0120/F205_d10.00_s10.00", "2019" });

            var found = archive.FindPF("PF01/0120/F205", "PF02/0120/F205");

            // The distances are sorted before comparing because the order FindPF returns is not
            // checked. The expected 125.4 and 98.2 are the values after "_d" in the two matching
            // rows.
            Assert.Equal(new[] { 98.2, 125.4 }, found.Select(d => d.Dist).OrderBy(d => d));
        }
    }
}
