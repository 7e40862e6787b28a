/*
 * Checks the database file helpers against an external folder. The file is not found before it is
 * written and is found after. The first delete reports true and removes it, and a second delete
 * reports false. The whole temporary folder is removed in the finally block.
 */
using System;
using System.IO;
using Android.App;
using XPAD.Catasto;
using Xunit;

namespace Surveying.Tests.App
{
    public class FiducialDbFileTests
    {
        [Fact]
        public void ExternalArchive_FoundThenDeletedOnce()
        {
            string dir = Path.Combine(Path.GetTempPath(), "taf-" + Guid.NewGuid().ToString("N"));
            var ctx = new Activity();
            try
            {
                Assert.False(DBUtils.DataBaseExists(ctx, true, dir, "TAF.db"));
                // An empty file is enough for the helper to report the database as existing.
                File.WriteAllText(Path.Combine(dir, "TAF.db"), "");
                Assert.True(DBUtils.DataBaseExists(ctx, true, dir, "TAF.db"));
                Assert.True(DBUtils.DeleteDataBase(ctx, true, dir, "TAF.db"));
                Assert.False(File.Exists(Path.Combine(dir, "TAF.db")));
                // Once the file is gone, deleting again returns false rather than throwing.
                Assert.False(DBUtils.DeleteDataBase(ctx, true, dir, "TAF.db"));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
