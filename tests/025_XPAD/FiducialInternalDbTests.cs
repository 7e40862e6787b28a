using System.IO;
using Android.App;
using XPAD.Catasto;
using Xunit;

namespace Surveying.Tests.App
{
    public class FiducialInternalDbTests
    {
        [Fact]
        public void InternalArchive_OpenedWhereItIsFoundAndDeleted()
        {
            // DBTaf and DBMisurate open Path.Combine(GetDataBasePath(...), name): for the app's own
            // storage that must be the file that DataBaseExists and DeleteDataBase look at.
            var ctx = new Activity();
            string name = "T" + System.Guid.NewGuid().ToString("N") + "_TAF.db";
            string file = Path.Combine(DBUtils.GetDataBasePath(ctx, false, null, name), name);
            Assert.Equal(ctx.GetDatabasePath(name).AbsolutePath, file);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            Assert.True(DBUtils.DataBaseExists(ctx, false, null, name));
            Assert.True(DBUtils.DeleteDataBase(ctx, false, null, name));
            Assert.False(File.Exists(file));
        }
    }
}
