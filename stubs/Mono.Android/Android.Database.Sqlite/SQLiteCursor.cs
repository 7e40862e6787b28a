// Stand-in for the Android platform: android.database.sqlite.SQLiteCursor. The rows of the query are
// read at once from Microsoft.Data.Sqlite; the getters convert a value as SQLite converts it.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Database;

namespace Android.Database.Sqlite
{
    public partial class SQLiteCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows;
        int position = -1;

        internal SQLiteCursor(string[] columns, List<object[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public int Count => rows.Count;
        public int Position => position;
        public int ColumnCount => columns.Length;
        public bool IsClosed { get; private set; }
        public bool IsAfterLast => rows.Count == 0 || position == rows.Count;
        public bool IsBeforeFirst => rows.Count == 0 || position == -1;
        public bool IsFirst => position == 0 && rows.Count != 0;
        public bool IsLast => rows.Count != 0 && position == rows.Count - 1;

        public bool MoveToPosition(int newPosition)
        {
            if (newPosition >= rows.Count) { position = rows.Count; return false; }
            if (newPosition < 0) { position = -1; return false; }
            position = newPosition;
            return true;
        }
        public bool Move(int offset) => MoveToPosition(position + offset);
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToLast() => MoveToPosition(rows.Count - 1);
        public bool MoveToNext() => MoveToPosition(position + 1);
        public bool MoveToPrevious() => MoveToPosition(position - 1);

        public int GetColumnIndex(string columnName)
        {
            // A qualified name ("table.column") is looked up by its last part, as Android does.
            int dot = columnName.LastIndexOf('.');
            if (dot >= 0) columnName = columnName.Substring(dot + 1);
            for (int i = 0; i < columns.Length; i++)
                if (string.Equals(columns[i], columnName, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = GetColumnIndex(columnName);
            if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
            return i;
        }
        public string GetColumnName(int columnIndex) => columns[columnIndex];
        public string[] GetColumnNames() => (string[])columns.Clone();

        object Value(int columnIndex)
        {
            if (IsClosed) throw new Java.Lang.IllegalStateException("the cursor is closed");
            if (position < 0 || position >= rows.Count)
                throw new CursorIndexOutOfBoundsException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex];
        }

        public bool IsNull(int columnIndex) => Value(columnIndex) == null;

        public string GetString(int columnIndex)
        {
            object v = Value(columnIndex);
            switch (v)
            {
                case null: return null;
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                // A BLOB is decoded as UTF-8 here, whereas Android throws when a BLOB is read as a
                // string.
                case byte[] b: return System.Text.Encoding.UTF8.GetString(b);
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        public long GetLong(int columnIndex)
        {
            object v = Value(columnIndex);
            switch (v)
            {
                case long l: return l;
                case double d: return (long)d;
                case string s: return (long)Numeric(s);
                // A BLOB gives 0 here, whereas Android throws for a BLOB read as a number; the
                // same holds in GetDouble.
                default: return 0;
            }
        }
        public int GetInt(int columnIndex) => unchecked((int)GetLong(columnIndex));
        public short GetShort(int columnIndex) => unchecked((short)GetLong(columnIndex));

        public double GetDouble(int columnIndex)
        {
            object v = Value(columnIndex);
            switch (v)
            {
                case long l: return l;
                case double d: return d;
                case string s: return Numeric(s);
                default: return 0;
            }
        }
        public float GetFloat(int columnIndex) => (float)GetDouble(columnIndex);

        public byte[] GetBlob(int columnIndex)
        {
            object v = Value(columnIndex);
            if (v is string s) return System.Text.Encoding.UTF8.GetBytes(s);
            // An integer or float value gives null here, whereas Android throws when it is read as
            // a blob.
            return v as byte[];
        }

        // The longest leading number of the text, as SQLite's cast reads it ("12abc" is 12).
        static double Numeric(string s)
        {
            s = s.Trim();
            for (int n = s.Length; n > 0; n--)
                if (double.TryParse(s.Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
            return 0;
        }

        public void Close() => IsClosed = true;
        protected override void Dispose(bool disposing) { IsClosed = true; base.Dispose(disposing); }
    }

}

namespace Android.Database
{
    public partial class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException
    {
        public CursorIndexOutOfBoundsException(string message) : base(message) { }
    }

    public partial class SQLException : Java.Lang.RuntimeException
    {
        public SQLException(string message) : base(message) { }
    }
}
