namespace Surveying
{
    /// <summary>
    /// The job file under the names that CommandLineInvoker.RunTask (the job's opening) reads it
    /// by: the same walk as ImportDocument's (MoveNext to start, HasData at the end, MovePrevious to
    /// step on) and the current record's offset, flags and checksum that every record loader takes.
    /// </summary>
    public partial class RecordFile
    {
        public ushort FileCodePage { get { return Version; } }
        public long TotalSize { get { return FileLength; } }
        public void Start() { MoveNext(); }
        public bool EndOfData() { return HasData(); }
        public bool IsRecordValid() { return MovePrevious(); }
        public long RecordCode { get { return RecordOffset; } }
        public ushort RecordFields { get { return RecordFlags; } }
        public uint RecordLine { get { return RecordChecksum; } }

        /// <summary>The position of a record never stored (a failed append gives no more); the
        /// checksum a standard record is appended with.</summary>
        public const long POS_NULL = -1;
        public const uint MIN_STD_REC = 0;

        /// <summary>After a record that fails to read, the walk goes on at the record that follows the
        /// last closed valid record that MovePrevious kept.</summary>
        public void Resynchronize() { Cursor = _lIdentifierClosedValidRecord + _lSizeOfClosedValidRecord; }
    }
}
