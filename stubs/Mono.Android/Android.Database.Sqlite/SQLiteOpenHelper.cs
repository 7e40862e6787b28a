// Stand-in for the Android platform: android.database.sqlite.SQLiteOpenHelper. It opens the named
// database in the app's databases folder (or at an absolute path) and runs OnCreate or OnUpgrade
// when the version stored in the file differs from the one asked for.
using Android.Content;

namespace Android.Database.Sqlite
{
    public abstract partial class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly Context context;
        readonly SQLiteDatabase.ICursorFactory factory;
        readonly int version;
        SQLiteDatabase database;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            if (version < 1) throw new Java.Lang.IllegalArgumentException("Version must be >= 1, was " + version);
            this.context = context;
            DatabaseName = name;
            this.factory = factory;
            this.version = version;
        }

        public string DatabaseName { get; }

        public virtual SQLiteDatabase WritableDatabase => GetDatabase();
        /// <summary>
        /// Identical to WritableDatabase here; Android tries to open for writing first and falls
        /// back to a read-only database.
        /// </summary>
        public virtual SQLiteDatabase ReadableDatabase => GetDatabase();

        SQLiteDatabase GetDatabase()
        {
            lock (this)
            {
                if (database != null && database.IsOpen) return database;
                string path = DatabaseName == null ? null : context.GetDatabasePath(DatabaseName).AbsolutePath;
                var db = SQLiteDatabase.OpenOrCreateDatabase(path, factory);
                try
                {
                    OnConfigure(db);
                    int current = db.Version;
                    if (current != version)
                    {
                        db.BeginTransaction();
                        try
                        {
                            if (current == 0) OnCreate(db);
                            else if (current > version) OnDowngrade(db, current, version);
                            else OnUpgrade(db, current, version);
                            db.Version = version;
                            db.SetTransactionSuccessful();
                        }
                        finally { db.EndTransaction(); }
                    }
                    OnOpen(db);
                }
                catch
                {
                    db.Close();
                    throw;
                }
                return database = db;
            }
        }

        public abstract void OnCreate(SQLiteDatabase db);
        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
        public virtual void OnDowngrade(SQLiteDatabase db, int oldVersion, int newVersion)
            => throw new SQLiteException("Can't downgrade database from version " + oldVersion + " to " + newVersion);
        public virtual void OnConfigure(SQLiteDatabase db) { }
        public virtual void OnOpen(SQLiteDatabase db) { }

        public virtual void Close()
        {
            lock (this)
            {
                if (database != null && database.IsOpen) database.Close();
                database = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
