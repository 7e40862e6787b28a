// Stand-in for the Android platform: android.database.Cursor, the rows a query hands back.
using System;

namespace Android.Database
{
    public partial interface ICursor : Android.Runtime.IJavaObject, IDisposable
    {
        int Count { get; }
        int Position { get; }
        int ColumnCount { get; }
        bool IsClosed { get; }
        bool IsAfterLast { get; }
        bool IsBeforeFirst { get; }
        bool IsFirst { get; }
        bool IsLast { get; }
        bool MoveToFirst();
        bool MoveToLast();
        bool MoveToNext();
        bool MoveToPrevious();
        bool MoveToPosition(int position);
        bool Move(int offset);
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetColumnName(int columnIndex);
        string[] GetColumnNames();
        bool IsNull(int columnIndex);
        string GetString(int columnIndex);
        short GetShort(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        float GetFloat(int columnIndex);
        double GetDouble(int columnIndex);
        byte[] GetBlob(int columnIndex);
        void Close();
    }
}
