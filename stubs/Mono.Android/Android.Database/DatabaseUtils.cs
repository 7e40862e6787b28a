// Stand-in for the Android platform: android.database.DatabaseUtils and its InsertHelper, which
// inserts rows into one table column by column index.
using System.Collections.Generic;
using Android.Content;
using Android.Database.Sqlite;

namespace Android.Database
{
    public partial class DatabaseUtils : Java.Lang.Object
    {
        public partial class InsertHelper : Java.Lang.Object
        {
            readonly SQLiteDatabase db;
            readonly string table;
            List<string> columns;
            ContentValues values = new ContentValues();

            public InsertHelper(SQLiteDatabase db, string tableName)
            {
                this.db = db;
                table = tableName;
            }

            // The table's columns, read once; the index of a column is its place from 1.
            List<string> Columns()
            {
                if (columns == null)
                {
                    columns = new List<string>();
                    using (var c = db.RawQuery("PRAGMA table_info(" + table + ")", null))
                        while (c.MoveToNext()) columns.Add(c.GetString(c.GetColumnIndex("name")));
                }
                return columns;
            }

            public int GetColumnIndex(string key)
            {
                int i = Columns().FindIndex(n => string.Equals(n, key, System.StringComparison.OrdinalIgnoreCase));
                if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + key + "' is invalid");
                return i + 1;
            }

            public void PrepareForInsert() => values = new ContentValues();

            string Column(int index) => Columns()[index - 1];
            public void Bind(int index, string value) { if (value == null) BindNull(index); else values.Put(Column(index), value); }
            public void Bind(int index, bool value) => values.Put(Column(index), value);
            public void Bind(int index, int value) => values.Put(Column(index), value);
            public void Bind(int index, long value) => values.Put(Column(index), value);
            public void Bind(int index, float value) => values.Put(Column(index), value);
            public void Bind(int index, double value) => values.Put(Column(index), value);
            public void Bind(int index, byte[] value) => values.Put(Column(index), value);
            public void BindNull(int index) => values.PutNull(Column(index));

            /// <summary>Inserts the bound row; gives its id, or -1 when the insert fails.</summary>
            public long Execute()
            {
                // Nothing checks that PrepareForInsert came first, unlike Android, which throws
                // IllegalStateException; the bound values are cleared for the next row either way.
                var row = values;
                values = new ContentValues();
                return db.Insert(table, null, row);
            }

            public long Insert(ContentValues row) => db.Insert(table, null, row);

            /// <summary>
            /// Does nothing in this stub; Android's Close releases the compiled insert statements.
            /// </summary>
            public void Close() { }
        }
    }
}
