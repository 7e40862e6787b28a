// Stand-in for the Android platform: the Context members for the app's databases, which live in the
// app's "databases" folder on this machine.
using System.IO;

namespace Android.Content
{
    public abstract partial class Context
    {
        public virtual Java.IO.File GetDatabasePath(string name)
        {
            // An absolute name is used as it is; its folder is made if missing.
            if (Path.IsPathRooted(name))
            {
                string dir = Path.GetDirectoryName(name);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                return new Java.IO.File(name);
            }
            return new Java.IO.File(Path.Combine(Android.OS.Environment.AppFolder("databases").AbsolutePath, name));
        }

        public virtual bool DeleteDatabase(string name)
        {
            string path = GetDatabasePath(name).AbsolutePath;
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            bool deleted = File.Exists(path);
            foreach (string suffix in new[] { "", "-journal", "-wal", "-shm" })
                if (File.Exists(path + suffix)) File.Delete(path + suffix);
            return deleted;
        }
    }
}
