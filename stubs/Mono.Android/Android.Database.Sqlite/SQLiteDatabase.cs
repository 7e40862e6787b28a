// Stand-in for the Android platform: android.database.sqlite.SQLiteDatabase. A database file on this
// machine, opened and queried through Microsoft.Data.Sqlite, so the app's SQL runs for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Microsoft.Data.Sqlite;

namespace Android.Database.Sqlite
{
    public sealed partial class SQLiteDatabase : Java.Lang.Object
    {
        public partial interface ICursorFactory : Android.Runtime.IJavaObject { }

        readonly SqliteConnection connection;
        int transactionDepth;
        bool transactionMarked, transactionFailed;

        SQLiteDatabase(string path, SqliteConnection connection)
        {
            Path = path;
            this.connection = connection;
        }

        /// <summary>Opens the file (":memory:" when path is null), creating it when it is missing.</summary>
        public static SQLiteDatabase OpenOrCreateDatabase(string path, ICursorFactory factory)
        {
            var builder = new SqliteConnectionStringBuilder { DataSource = path ?? ":memory:", Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false };
            var connection = new SqliteConnection(builder.ToString());
            try { connection.Open(); }
            catch (SqliteException e) { throw new SQLiteException(e.Message); }
            return new SQLiteDatabase(path, connection);
        }

        public string Path { get; }
        public bool IsOpen => connection.State == System.Data.ConnectionState.Open;
        public bool IsReadOnly => false;

        public int Version
        {
            get { using (var c = Command("PRAGMA user_version;", null)) return Convert.ToInt32(c.ExecuteScalar()); }
            set { ExecSQL("PRAGMA user_version = " + value + ";"); }
        }

        // Android binds the values to the "?" marks in order; they become named parameters here.
        SqliteCommand Command(string sql, IList<object> args)
        {
            if (!IsOpen) throw new Java.Lang.IllegalStateException("attempt to use a closed database: " + Path);
            var command = connection.CreateCommand();
            var text = new StringBuilder();
            int n = 0;
            char quote = '\0';
            foreach (char ch in sql)
            {
                if (quote != '\0') { if (ch == quote) quote = '\0'; }
                else if (ch == '\'' || ch == '"' || ch == '[' || ch == '`') quote = ch == '[' ? ']' : ch;
                else if (ch == '?') { text.Append("@p").Append(n++); continue; }
                text.Append(ch);
            }
            command.CommandText = text.ToString();
            int count = args?.Count ?? 0;
            // Any mismatch throws SQLiteException here, whereas Android throws
            // IllegalArgumentException only for too many arguments and leaves missing ones bound
            // as null.
            if (count != n) throw new SQLiteException("Cannot bind " + count + " arguments because the statement has " + n + " parameters.");
            for (int i = 0; i < n; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return command;
        }

        int Run(string sql, IList<object> args)
        {
            try { using (var c = Command(sql, args)) return c.ExecuteNonQuery(); }
            catch (SqliteException e) { throw new SQLiteException(e.Message); }
        }

        /// <summary>
        /// Every argument is bound as its text here, whereas Android binds numbers as numbers and
        /// byte arrays as blobs.
        /// </summary>
        static object Bind(Java.Lang.Object value) => value == null ? null : (object)value.ToString();

        /// <summary>
        /// Microsoft.Data.Sqlite runs every statement in the text, whereas Android's ExecSQL runs
        /// only the first one.
        /// </summary>
        public void ExecSQL(string sql) => Run(sql, null);
        public void ExecSQL(string sql, Java.Lang.Object[] bindArgs) => Run(sql, bindArgs?.Select(Bind).ToList());

        public ICursor RawQuery(string sql, string[] selectionArgs)
        {
            try
            {
                using (var c = Command(sql, selectionArgs))
                using (var reader = c.ExecuteReader())
                {
                    var columns = new string[reader.FieldCount];
                    for (int i = 0; i < columns.Length; i++) columns[i] = reader.GetName(i);
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[columns.Length];
                        for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        rows.Add(row);
                    }
                    return new SQLiteCursor(columns, rows);
                }
            }
            catch (SqliteException e) { throw new SQLiteException(e.Message); }
        }

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy)
        {
            string sql = "SELECT " + (columns == null ? "*" : string.Join(", ", columns)) + " FROM " + table
                + (string.IsNullOrEmpty(selection) ? "" : " WHERE " + selection)
                + (string.IsNullOrEmpty(groupBy) ? "" : " GROUP BY " + groupBy)
                + (string.IsNullOrEmpty(having) ? "" : " HAVING " + having)
                + (string.IsNullOrEmpty(orderBy) ? "" : " ORDER BY " + orderBy);
            return RawQuery(sql, selectionArgs);
        }

        /// <summary>Gives the new row's id, or -1 when the insert fails.</summary>
        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            try { return InsertOrThrow(table, nullColumnHack, values); }
            catch (SQLException e) { Android.Util.Log.Error("SQLiteDatabase", "Error inserting " + e.Message); return -1; }
        }

        public long InsertOrThrow(string table, string nullColumnHack, ContentValues values)
        {
            var keys = values == null ? new List<string>() : values.Values.Keys.ToList();
            string sql = keys.Count == 0
                ? "INSERT INTO " + table + " (" + nullColumnHack + ") VALUES (NULL)"
                : "INSERT INTO " + table + " (" + string.Join(", ", keys) + ") VALUES (" + string.Join(", ", keys.Select(k => "?")) + ")";
            Run(sql, keys.Select(k => values.Values[k]).ToList());
            using (var c = Command("SELECT last_insert_rowid();", null)) return (long)c.ExecuteScalar();
        }

        /// <summary>Gives the number of rows changed.</summary>
        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            if (values == null || values.Size() == 0) throw new Java.Lang.IllegalArgumentException("Empty values");
            var keys = values.Values.Keys.ToList();
            var args = keys.Select(k => values.Values[k]).ToList();
            if (whereArgs != null) args.AddRange(whereArgs);
            string sql = "UPDATE " + table + " SET " + string.Join(", ", keys.Select(k => k + "=?"))
                + (string.IsNullOrEmpty(whereClause) ? "" : " WHERE " + whereClause);
            return Run(sql, args);
        }

        /// <summary>Gives the number of rows deleted.</summary>
        public int Delete(string table, string whereClause, string[] whereArgs)
            => Run("DELETE FROM " + table + (string.IsNullOrEmpty(whereClause) ? "" : " WHERE " + whereClause), whereArgs);

        // Transactions nest: the outermost EndTransaction commits only when every level was marked
        // successful; otherwise everything since the outermost BeginTransaction is rolled back.
        public void BeginTransaction()
        {
            if (transactionDepth == 0)
            {
                Run("BEGIN EXCLUSIVE;", null);
                transactionFailed = false;
            }
            transactionDepth++;
            transactionMarked = false;
        }

        public void SetTransactionSuccessful()
        {
            if (transactionDepth == 0) throw new Java.Lang.IllegalStateException("no transaction pending");
            if (transactionMarked) throw new Java.Lang.IllegalStateException("setTransactionSuccessful may only be called once per call to beginTransaction");
            transactionMarked = true;
        }

        public void EndTransaction()
        {
            if (transactionDepth == 0) throw new Java.Lang.IllegalStateException("no transaction pending");
            if (!transactionMarked) transactionFailed = true;
            transactionMarked = false;
            if (--transactionDepth == 0)
                Run(transactionFailed ? "ROLLBACK;" : "COMMIT;", null);
        }

        public bool InTransaction() => transactionDepth > 0;

        // Locking is SQLite's own here; the call is kept for the callers.
        public void SetLockingEnabled(bool lockingEnabled) { }

        public void Close()
        {
            if (transactionDepth > 0) { transactionDepth = 0; try { Run("ROLLBACK;", null); } catch (SQLException) { } }
            connection.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Close(); connection.Dispose(); }
            base.Dispose(disposing);
        }
    }

    public partial class SQLiteException : SQLException
    {
        public SQLiteException(string message) : base(message) { }
    }
}
