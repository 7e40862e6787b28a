/*
 * Reads and writes a binary file of variable-length records through one FileStream shared by a
 * BinaryReader and a BinaryWriter, so reads, writes and seeks all move the same position. Open or
 * Create set up the streams. AppendRecord or TryBeginEdit leave browse mode, the Write and
 * WriteString overloads fill the record while growing its length, and CommitRecord rewrites the
 * record header with the final length and restores the edit state. MoveNext, MovePrevious and
 * Cursor position the stream and load or reset _RecordHeader, which the Record* properties expose.
 * Strings sit behind a DeviceMetrics header and, when an edit no longer fits the slot, in a
 * separate block record that the header points to.
 */
using System;
using System.IO;
using MIRITIA.Core;

namespace XPAD.Document {
    /// <summary>
    /// MovePrevious raises RecordHeaderValidating with this signature, passing Version as sender
    /// and the header it just loaded; a false result makes it reset the header and stop.
    /// </summary>
    public delegate bool EventHandler_CheckValidRecordHeader(ushort sender, Surveying.DeviceSettings record);
    public delegate bool EventHandler_CheckValidRecordType(ushort sender, Surveying.DeviceSettings record);
}

namespace Surveying {

    public partial class RecordFile {
        /// <summary>
        /// File-level header: Version reads its Port, the counter methods use its Timeout, and Open
        /// refreshes it from the first record header's StartTicks.
        /// </summary>
        private DeviceStatus _FileHeader;
        /// <summary>
        /// Header of the current record; the navigation and edit methods Load, Initialize and Apply
        /// it, and the Record* properties read from it.
        /// </summary>
        private DeviceSettings _RecordHeader;
        /// <summary>
        /// Second record header used for string overflow blocks, so following or writing a block
        /// leaves the fields of the record held in _RecordHeader untouched.
        /// </summary>
        private DeviceSettings _RecordWorkingHeader;
        /// <summary>
        /// String header placed in front of each string value: SampleTicks is its own position,
        /// SampleRate the serialized string size and OffsetTicks the reference to an overflow
        /// block.
        /// </summary>
        private DeviceMetrics _StringHeader;
        /// <summary>
        /// The reader and writer are built on this stream, so they share its single position and
        /// every seek affects both.
        /// </summary>
        private System.IO.FileStream _oFsFile;
        private System.IO.BinaryWriter _oBwFsFile;
        private System.IO.BinaryReader _oBrFsFile;
        /// <summary>
        /// Scratch buffer used only by AddString to measure how many bytes a string takes when
        /// serialized.
        /// </summary>
        private System.IO.MemoryStream _oMsStringMemory;
        private System.IO.BinaryWriter _oBwStringMemory;
        /// <summary>
        /// Taken from the stream length in Open and Create; the writes in this file don't update
        /// it, and MovePrevious uses it to reject record lengths larger than the file.
        /// </summary>
        private long _lFileSize;
        /// <summary>
        /// When true, ReopenIfNeeded closes and reopens the file after BeginEditAt and
        /// CommitRecord.
        /// </summary>
        private bool _bAutoReopen;
        private bool _bIsValid;
        /// <summary>
        /// Set to DateTime.Now.Ticks by BeginEditAt and CommitRecord and exposed as LastWriteTicks.
        /// </summary>
        private long _lTimeStampLastEdition;
        private string _sFileName;
        /// <summary>
        /// Edit state: AppendRecord and TryBeginEdit change it only when it is dbsBrowse,
        /// CommitRecord sets it again, and IncreaseRecordSize and WriteString branch on it.
        /// </summary>
        private EditMode _ModeReadingOrCreatingFile;
        /// <summary>
        /// Public lock object; in this file only BeginEditAt takes it, so other callers must lock
        /// it themselves to serialize access.
        /// </summary>
        public object SyncRoot = new object();
        /// <summary>
        /// Position and length recorded by MovePrevious for the last record it accepted.
        /// </summary>
        private long _lIdentifierClosedValidRecord;
        private uint _lSizeOfClosedValidRecord;
        public event XPAD.Document.EventHandler_CheckValidRecordHeader RecordHeaderValidating;
        public event XPAD.Document.EventHandler_CheckValidRecordType RecordTypeValidating;

        /// <summary>
        /// The header objects receive this instance; every other starting value except the empty
        /// file name is read from ResourceIds, and both events start without handlers.
        /// </summary>
        public RecordFile(ushort vFileType) {
            _FileHeader = new DeviceStatus(this, vFileType);
            _RecordHeader = new DeviceSettings(this);
            _RecordWorkingHeader = new DeviceSettings(this);
            _StringHeader = new DeviceMetrics(this);
            _oFsFile = null;
            _oBwFsFile = null;
            _oBrFsFile = null;
            _oMsStringMemory = null;
            _oBwStringMemory = null;
            _lFileSize = ResourceIds.GetInt(313169);
            _bAutoReopen = ResourceIds.GetInt(313173) != 0;
            _sFileName = "";
            _bIsValid = ResourceIds.GetInt(313177) != 0;
            _lTimeStampLastEdition = ResourceIds.GetInt(313181);
            _lIdentifierClosedValidRecord = ResourceIds.GetInt(313185);
            _lSizeOfClosedValidRecord = (uint)ResourceIds.GetInt(313189);
            RecordHeaderValidating = null;
            RecordTypeValidating = null;
            _ModeReadingOrCreatingFile = (EditMode)(byte)ResourceIds.GetInt(313193);
        }

        /// <summary>
        /// Releases the streams if the owner never called CloseFiles.
        /// </summary>
        ~RecordFile() {
            CloseFiles();
        }

        /// <summary>
        /// Taken from the file header and passed as sender to RecordHeaderValidating.
        /// </summary>
        public ushort Version { 
            get { 
                return (_FileHeader.Port); 
            } 
        }

        /// <summary>
        /// Runs CheckIsValid first, which opens and closes the file on its own, and only then opens
        /// the streams for use. For a new file the file header is flushed; for an existing file
        /// longer than a threshold the first record header is loaded and the file header refreshed
        /// from its StartTicks. Any exception closes everything, and Success keeps its starting
        /// value because every assignment to it comes after the calls that can throw.
        /// </summary>
        public bool Open(string sFilePath, bool bNewFile) {
            bool Success = ResourceIds.GetInt(312645) != 0;
            if (CheckIsValid(sFilePath)) {
                // Clears every stream field and the valid flag before new ones are assigned.
                CloseFiles();
                try {
                    _sFileName = sFilePath;
                    _oFsFile = new System.IO.FileStream(sFilePath, (System.IO.FileMode)ResourceIds.GetInt(312649), (System.IO.FileAccess)ResourceIds.GetInt(312653));
                    _oBrFsFile = new System.IO.BinaryReader(_oFsFile);
                    _oBwFsFile = new System.IO.BinaryWriter(_oFsFile);
                    _oMsStringMemory = new System.IO.MemoryStream();
                    _oBwStringMemory = new System.IO.BinaryWriter(_oMsStringMemory);
                    _lFileSize = _oFsFile.Length;
                    _bIsValid = ResourceIds.GetInt(312657) != 0;
                    _FileHeader.Initialize();
                    if (bNewFile) {
                        _FileHeader.Flush();
                        Success = ResourceIds.GetInt(312661) != 0;
                    } else if (_lFileSize > ResourceIds.GetInt(312665)) {
                        _RecordHeader.Load();
                        _FileHeader.Refresh(_RecordHeader.StartTicks);
                        Success = ResourceIds.GetInt(312669) != 0;
                    }
                } catch {
                    CloseFiles();
                }
            }
            return Success;
        }

        /// <summary>
        /// Same setup as Open but without the CheckIsValid test and without loading any record
        /// header from an existing file; Success only reports whether a new header was flushed or
        /// the existing file is longer than a threshold.
        /// </summary>
        public bool Create(string sFilePath, bool bNewFile) {
            bool Success = ResourceIds.GetInt(312673) != 0;
            CloseFiles();
            try {
                _sFileName = sFilePath;
                _oFsFile = new System.IO.FileStream(sFilePath, (System.IO.FileMode)ResourceIds.GetInt(312677), (System.IO.FileAccess)ResourceIds.GetInt(312681));
                _oBrFsFile = new System.IO.BinaryReader(_oFsFile);
                _oBwFsFile = new System.IO.BinaryWriter(_oFsFile);
                _oMsStringMemory = new System.IO.MemoryStream();
                _oBwStringMemory = new System.IO.BinaryWriter(_oMsStringMemory);
                _lFileSize = _oFsFile.Length;
                _bIsValid = ResourceIds.GetInt(312685) != 0;
                _FileHeader.Initialize();
                if (bNewFile) {
                    _FileHeader.Flush();
                    Success = ResourceIds.GetInt(312689) != 0;
                } else if (_lFileSize > ResourceIds.GetInt(312693)) {
                    Success = ResourceIds.GetInt(312697) != 0;
                }
            } catch {
                CloseFiles();
            }
            return Success;
        }

        /// <summary>
        /// Copies the counter held in another file's header into this one and writes it out at
        /// once.
        /// </summary>
        public void SetCounter(RecordFile oRecordFile) {
            _FileHeader.Timeout = oRecordFile._FileHeader.Timeout;
            _FileHeader.Flush();
        }

        /// <summary>
        /// Sets the counter kept in the file header's Timeout field and flushes the header
        /// immediately.
        /// </summary>
        public void SetCounter(uint lCounter) {
            _FileHeader.Timeout = lCounter;
            _FileHeader.Flush();
        }

        /// <summary>
        /// Opens the path with only a reader, loads the first record header and accepts the file
        /// when its type equals DeviceSettings.DefaultPriority and the file header refreshed from
        /// it reports IsUnset. Any exception counts as a failed check, and the finally block always
        /// closes the streams again, which also resets _bIsValid and _sFileName. A path that
        /// doesn't exist gets a resource-supplied result instead.
        /// </summary>
        private bool CheckIsValid(string sFilePath) {
            bool Success = ResourceIds.GetInt(312701) != 0;
            if (System.IO.File.Exists(sFilePath)) {
                try {
                    try {
                        _oFsFile = new System.IO.FileStream(sFilePath, (System.IO.FileMode)ResourceIds.GetInt(312705), (System.IO.FileAccess)ResourceIds.GetInt(312709));
                        _oBrFsFile = new System.IO.BinaryReader(_oFsFile);
                        _RecordHeader.Load();
                        if (_RecordHeader.IntervalMs == DeviceSettings.DefaultPriority) {
                            _FileHeader.Refresh(_RecordHeader.StartTicks);
                            Success = _FileHeader.IsUnset();
                        }
                    } catch {
                    }
                } finally {
                    CloseFiles();
                }
            } else
                Success = ResourceIds.GetInt(312713) != 0;

            return Success;
        }

        /// <summary>
        /// Closes writers and readers before the streams they wrap and nulls each field, so
        /// repeated calls are harmless. Resetting _bIsValid makes SetReadPointerTo, the navigation
        /// and the edit methods skip their stream work afterwards.
        /// </summary>
        public void CloseFiles() {
            if (_oBwFsFile != null) {
                _oBwFsFile.Close();
                _oBwFsFile = null;
            }
            if (_oBrFsFile != null) {
                _oBrFsFile.Close();
                _oBrFsFile = null;
            }
            if (_oBwStringMemory !=null){
                _oBwStringMemory.Close();
                _oBwStringMemory = null;
            }
            if (_oFsFile != null) {
                _oFsFile.Close();
                _oFsFile = null;
            }
            if (_oMsStringMemory != null){
                _oMsStringMemory.Close();
                _oMsStringMemory = null;
            }
            _bIsValid = ResourceIds.GetInt(312717) != 0;
            _sFileName = "";
        }

        public string FilePath { 
            get { 
                return (_sFileName); 
            } 
        }

        /// <summary>
        /// Adds a resource-supplied step to the counter, flushes the file header and returns the
        /// new value.
        /// </summary>
        public uint IncrementCounter() {
            _FileHeader.Timeout += (uint)ResourceIds.GetInt(312721);
            _FileHeader.Flush();
            return _FileHeader.Timeout;
        }

        public long FileLength { 
            get{
                return (_lFileSize); 
            } 
        }

        internal EditMode EditState { 
            get {
                return(_ModeReadingOrCreatingFile); 
            } 
        }

        /// <summary>
        /// Seeks by resource-supplied amounts, then loads _RecordHeader from there when HasData()
        /// is false and resets it otherwise; the return value differs by branch.
        /// </summary>
        public bool MoveNext() {
            if (_bIsValid) {
                SetReadPointerTo(ResourceIds.GetInt(312725), (System.IO.SeekOrigin)ResourceIds.GetInt(312729)); 
                if (!HasData()) {
                    _RecordHeader.Load();
                    return ResourceIds.GetInt(312733) != 0;
                }
                _RecordHeader.Initialize();
                return ResourceIds.GetInt(312737) != 0;
            }
            return ResourceIds.GetInt(312741) != 0;
        }

        /// <summary>
        /// Jumps past the current record by its length and loads the header found there, asking
        /// RecordHeaderValidating whether it is acceptable; a handler must be attached, as the
        /// event is invoked without a null check. A record that is not Enabled and whose type is
        /// not DeviceSettings.DefaultChannel ends the walk; others, including the string blocks
        /// that AppendStringBlock types with DefaultChannel, are skipped in the loop.
        /// </summary>
        public bool MovePrevious() {
            bool Success = ResourceIds.GetInt(312745) != 0;
            if (_bIsValid) { 
                long lActualPosition = _oFsFile.Position;
                // Two routes to the end of the current record: right after its header (StartTicks
                // + Limit) it moves BufferSize − Limit, otherwise it goes to StartTicks +
                // BufferSize. With StartTicks 200, Limit 16 and BufferSize 80, 216 + 64 and 200 +
                // 80 both reach 280 when the first offset counts from the current position.
                if (_oFsFile.Position == _RecordHeader.StartTicks + _RecordHeader.Limit) {
                    SetReadPointerTo((long)_RecordHeader.BufferSize - _RecordHeader.Limit, (System.IO.SeekOrigin)ResourceIds.GetInt(312749));
                } else {
                    SetReadPointerTo(_RecordHeader.StartTicks + _RecordHeader.BufferSize, (System.IO.SeekOrigin)ResourceIds.GetInt(312753));
                }
                // A record length larger than the file can't be followed, so the stream is put
                // back where it was.
                if (_RecordHeader.BufferSize > _lFileSize) {
                    SetReadPointerTo(lActualPosition, (System.IO.SeekOrigin)ResourceIds.GetInt(312757));
                }
                if (!HasData()) {
                    _RecordHeader.Load();
                    if (RecordHeaderValidating(Version, _RecordHeader)) {
                        // Remembers the starting position and the loaded length for the accepted
                        // header.
                        _lIdentifierClosedValidRecord = lActualPosition;
                        _lSizeOfClosedValidRecord = _RecordHeader.BufferSize;
                        if (!_RecordHeader.Enabled && _RecordHeader.IntervalMs != DeviceSettings.DefaultChannel) {
                            Success = ResourceIds.GetInt(312781) != 0;
                        } else {
                            // Loops until one of the branches below sets Success from ResourceIds;
                            // each pass repeats the jump over the record just loaded.
                            while (!Success) {
                                if (_oFsFile.Position == _RecordHeader.StartTicks + _RecordHeader.Limit) {
                                    SetReadPointerTo((long)_RecordHeader.BufferSize - _RecordHeader.Limit, (System.IO.SeekOrigin)ResourceIds.GetInt(312761));
                                } else {
                                    SetReadPointerTo(_RecordHeader.StartTicks + _RecordHeader.BufferSize, (System.IO.SeekOrigin)ResourceIds.GetInt(312765));
                                }
                                if (!HasData()) {
                                    _RecordHeader.Load();
                                    // A header the handler rejects ends the walk with a reset
                                    // header.
                                    if (!RecordHeaderValidating(Version, _RecordHeader)) {
                                        _RecordHeader.Initialize();
                                        Success = ResourceIds.GetInt(312773) != 0;
                                        return Success;
                                    }
                                    if (!_RecordHeader.Enabled && _RecordHeader.IntervalMs != DeviceSettings.DefaultChannel) {
                                        _lIdentifierClosedValidRecord = _RecordHeader.StartTicks;
                                        _lSizeOfClosedValidRecord = _RecordHeader.BufferSize;
                                        Success = ResourceIds.GetInt(312769) != 0;
                                    }
                                } else {
                                    _RecordHeader.Initialize();
                                    Success = ResourceIds.GetInt(312777) != 0;
                                }
                            }
                        }
                    } else {
                        _RecordHeader.Initialize();
                        Success = ResourceIds.GetInt(312785) != 0;
                    }
                } else {
                    _RecordHeader.Initialize();
                    Success = ResourceIds.GetInt(312789) != 0;
                }
            }
            return Success;
        }

        /// <summary>
        /// Every seek in this class goes through here, so nothing moves the stream once CloseFiles
        /// has reset _bIsValid.
        /// </summary>
        private void SetReadPointerTo(long lPos, System.IO.SeekOrigin eSeekOrigin) {
            if (_bIsValid)
                {
                _oFsFile.Seek(lPos, eSeekOrigin);
            }
        }

        /// <summary>
        /// Seek returns the new position; comparing it with the stream length gives 1 before the
        /// end and 0 at or past it, and that is matched against a resource value. Callers load a
        /// header when this is false and reset it when true. It needs an open stream, as it does
        /// not test _bIsValid.
        /// </summary>
        public bool HasData(){
            return (_oFsFile.Seek((long)ResourceIds.GetInt(312857), (System.IO.SeekOrigin)ResourceIds.GetInt(312861)) < _oFsFile.Length ? 1 : 0) == ResourceIds.GetInt(312865);
        }

        public short RecordType {
            get {
                return _RecordHeader.IntervalMs; 
            } 
        }

        public ushort RecordFlags { 
            get { 
                return (_RecordHeader.ChannelId); 
            } 
        }

        public uint RecordChecksum {
            get { 
                return (_RecordHeader.Checksum); 
            } 
        }

        public long RecordOffset {
            get {
                return _RecordHeader.StartTicks; 
            } 
        }

        public uint RecordLength { 
            get {
                return (_RecordHeader.BufferSize);
            } 
        }

        /// <summary>
        /// Reading performs a seek with resource-supplied offset and origin and returns the
        /// resulting position; setting seeks without touching any header.
        /// </summary>
        public long Position {
            get {
                return (_oFsFile.Seek((long)ResourceIds.GetInt(312869), (System.IO.SeekOrigin)ResourceIds.GetInt(312873)));
            } 
            set {
                SetReadPointerTo(value, (System.IO.SeekOrigin)ResourceIds.GetInt(312877));
            }
        }

        /// <summary>
        /// Like Position, but setting it also loads or resets _RecordHeader at the new place, the
        /// same way MoveNext does.
        /// </summary>
        public long Cursor {
            get {
                return (_oFsFile.Seek((long)ResourceIds.GetInt(312881), (System.IO.SeekOrigin)ResourceIds.GetInt(312885))); 
            }
            set {
                SetReadPointerTo(value, (System.IO.SeekOrigin)ResourceIds.GetInt(312889));
                if (!HasData()) {
                    _RecordHeader.Load();
                    return;
                }
                _RecordHeader.Initialize();
            }
        }

        /// <summary>
        /// Only in one resource-selected edit state does writing grow the current record's length;
        /// in the others the bytes are written but BufferSize stays.
        /// </summary>
        private void IncreaseRecordSize(int lSize) {
            if ((byte)_ModeReadingOrCreatingFile == ResourceIds.GetInt(312893)) {
                _RecordHeader.BufferSize = _RecordHeader.BufferSize + (uint)lSize;
            }
        }

        /// <summary>
        /// Works only on an open file in browse mode: switches the edit state, seeks to a
        /// resource-given place, writes a fresh header there with the given type, flags and
        /// checksum and returns its start. Otherwise returns a resource value. CommitRecord must
        /// follow to write the final length and set the state again.
        /// </summary>
        public long AppendRecord(short iType, ushort iFlags, uint lChecksum) {
            if (_bIsValid && _ModeReadingOrCreatingFile == EditMode.dbsBrowse) {
                _ModeReadingOrCreatingFile = (EditMode)(byte)ResourceIds.GetInt(312897);
                SetReadPointerTo(ResourceIds.GetInt(312901), (System.IO.SeekOrigin)ResourceIds.GetInt(312905));
                _RecordHeader.Initialize();
                _RecordHeader.StartTicks = Position;
                _RecordHeader.IntervalMs = iType;
                _RecordHeader.ChannelId = iFlags;
                _RecordHeader.Checksum = lChecksum;
                _RecordHeader.Apply();
                return _RecordHeader.StartTicks;
            }
            return ResourceIds.GetInt(312909);
        }

        /// <summary>
        /// Starts editing the record at lPosition by loading its header; outside browse mode it
        /// logs the current state and refuses, so a previous edit must be committed first.
        /// </summary>
        public bool TryBeginEdit(long lPosition) {
            if (_bIsValid && _ModeReadingOrCreatingFile == EditMode.dbsBrowse) {
                _ModeReadingOrCreatingFile = (EditMode)(byte)ResourceIds.GetInt(312913);
                SetReadPointerTo(lPosition, (System.IO.SeekOrigin)ResourceIds.GetInt(312917));
                _RecordHeader.Load();
                return ResourceIds.GetInt(312921) != 0;
            }
            MIRITIA.LogManager.WriteLogFile(string.Concat(StringTable.GetString2(62777), _ModeReadingOrCreatingFile.ToString()));
            return ResourceIds.GetInt(312925) != 0;
        }

        /// <summary>
        /// Under SyncRoot, loads the header at lPosition, sets its Enabled flag from ResourceIds
        /// and writes it back in place, then reopens if configured and stamps the edit time.
        /// Positions at or below a threshold and any state other than browse are ignored, and the
        /// edit state itself is not changed.
        /// </summary>
        public void BeginEditAt(long lPosition) {
            lock (SyncRoot) {
                if (_bIsValid) {
                    if (_ModeReadingOrCreatingFile == EditMode.dbsBrowse && lPosition > ResourceIds.GetInt(312933)) {
                        SetReadPointerTo(lPosition, (System.IO.SeekOrigin)ResourceIds.GetInt(312937));
                        _RecordHeader.Load();
                        _RecordHeader.Enabled = ResourceIds.GetInt(312941) != 0;
                        // Seeks back to lPosition so Apply starts where Load did and overwrites
                        // the same header.
                        SetReadPointerTo(lPosition, (System.IO.SeekOrigin)ResourceIds.GetInt(312945));
                        _RecordHeader.Apply();
                        ReopenIfNeeded();
                        _lTimeStampLastEdition = System.DateTime.Now.Ticks;
                    }
                }
            }
        }

        public void CommitRecord() {
            // Commits with a resource-supplied choice about recomputing the length.
            CommitRecord(ResourceIds.GetInt(312949) != 0);
        }

        /// <summary>
        /// Runs only in one of two resource-selected states. With bUpdateLength the length becomes
        /// everything written since the header began, e.g. StartTicks 1000 and Position 1096 give
        /// BufferSize 96. The header is rewritten at StartTicks under an intermediate state, the
        /// state is then set again, and the stream returns to where the caller left it.
        /// </summary>
        public void CommitRecord(bool bUpdateLength) {
            if (_bIsValid) {
                if ((byte)_ModeReadingOrCreatingFile == ResourceIds.GetInt(312953) || (byte)_ModeReadingOrCreatingFile == ResourceIds.GetInt(312957)) {
                    long lStackedPosition = Position;
                    if (bUpdateLength) {
                        _RecordHeader.BufferSize = (uint)(Position - _RecordHeader.StartTicks);
                    }
                    _ModeReadingOrCreatingFile = (EditMode)(byte)ResourceIds.GetInt(312961);
                    SetReadPointerTo(_RecordHeader.StartTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(312965));
                    _RecordHeader.Apply();
                    _ModeReadingOrCreatingFile = (EditMode)(byte)ResourceIds.GetInt(312969);
                    // May close and reopen the file; the seek below puts the stream back at the
                    // saved spot either way.
                    ReopenIfNeeded();
                    _lTimeStampLastEdition = System.DateTime.Now.Ticks;
                    SetReadPointerTo(lStackedPosition, (System.IO.SeekOrigin)ResourceIds.GetInt(312973));
                }
            }
        }

        public long LastWriteTicks {
            get {
                return _lTimeStampLastEdition; 
            } 
        }

        /// <summary>
        /// Flushes the writer's buffer first so its bytes reach the FileStream before the stream
        /// itself flushes.
        /// </summary>
        public void FlushAll() {
            if (_bIsValid) {
                _oBwFsFile.Flush();
                _oFsFile.Flush();
            }
        }

        /// <summary>
        /// CloseFiles blanks _sFileName, so the name is restored before Open reads it; the old
        /// position is put back only if the reopen produced a stream.
        /// </summary>
        public void ReopenIfNeeded() {
            if (_bIsValid) {
                if (_bAutoReopen) {
                    long lStackedPosition = _oFsFile.Position;
                    string sStackedFile = _sFileName;
                    CloseFiles();
                    _sFileName = sStackedFile;
                    Open(_sFileName, ResourceIds.GetInt(312977) != 0);
                    if (_oFsFile != null)
                        _oFsFile.Position = lStackedPosition;
                }
           }
        }

        public bool AutoReopen { 
            get {
                return _bAutoReopen; 
            } 
            // Setting the flag immediately reopens the file when it is now true and a file is
            // open.
            set {
                _bAutoReopen = value;
                ReopenIfNeeded();
            }
        }

        /// <summary>
        /// Each Write goes straight to the file at the current position, then adds a
        /// resource-supplied byte count to the record length through IncreaseRecordSize; that count
        /// has to match what BinaryWriter wrote for the stored length to be right.
        /// </summary>
        public void Write(Boolean Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(312981));
        }

        public void Write(short Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(312985));
        }

        public void Write(UInt16 Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(312989));
        }

        public void Write(int Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(312993));
        }

        public void Write(uint Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(312997));
        }

        public void Write(long Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(313001));
        }

        public void Write(float Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(313005));
        }

        public void Write(double Value) {
            _oBwFsFile.Write(Value);
            IncreaseRecordSize(ResourceIds.GetInt(313009));
        }

        /// <summary>
        /// Field order must match ReadPoint: X then Y.
        /// </summary>
        public void Write(XYPoint XYPValue) {
            _oBwFsFile.Write(XYPValue.X);
            _oBwFsFile.Write(XYPValue.Y);
            IncreaseRecordSize(ResourceIds.GetInt(313013));
        }

        /// <summary>
        /// Writes X, Y, Z's value and then Z's flag, the order ReadPoint3D reads them in.
        /// </summary>
        public void Write(XYZPoint XYZPValue) {
            _oBwFsFile.Write(XYZPValue.X);
            _oBwFsFile.Write(XYZPValue.Y);
            _oBwFsFile.Write(XYZPValue.Z.Value);
            _oBwFsFile.Write(XYZPValue.Z.IsValue);
            IncreaseRecordSize(ResourceIds.GetInt(313017));
        }

        /// <summary>
        /// Latitude, longitude, height: the order ReadGpsPosition expects.
        /// </summary>
        public void Write(GPSPosition GPSPValue) {
            _oBwFsFile.Write(GPSPValue.Latitude);
            _oBwFsFile.Write(GPSPValue.Longitude);
            _oBwFsFile.Write(GPSPValue.Height);
            IncreaseRecordSize(ResourceIds.GetInt(313021));
        }

        /// <summary>
        /// Value then flag, as ReadXDouble expects.
        /// </summary>
        public void Write(XDouble XDValue) {
            _oBwFsFile.Write(XDValue.Value);
            _oBwFsFile.Write(XDValue.IsValue);
            IncreaseRecordSize(ResourceIds.GetInt(313025));
        }

        /// <summary>
        /// Measures a string's serialized size: the scratch stream is cut to a resource length, the
        /// string is written with BinaryWriter's length prefix and UTF-8 bytes, and the stream
        /// length is returned. For example "abc" takes one prefix byte plus three bytes.
        /// </summary>
        private long AddString(string sStr) {
            this._oBwStringMemory.BaseStream.SetLength((long)ResourceIds.GetInt(313029));
            this._oBwStringMemory.Write(sStr);
            return this._oBwStringMemory.BaseStream.Length;
        }

        /// <summary>
        /// One resource-selected state appends a new header and text, the other rewrites an
        /// existing string; in any other state nothing is written.
        /// </summary>
        public void WriteString(string sStr) {
            if ((byte)_ModeReadingOrCreatingFile == ResourceIds.GetInt(313033)) {
                AppendString(sStr);
                return;
            }
            if ((byte)_ModeReadingOrCreatingFile == ResourceIds.GetInt(313037)) {
                EditString(sStr);
            }
        }

        /// <summary>
        /// Writes a string header at the current position holding that position and the serialized
        /// size, then the text right after it, and grows the record by the text size. SampleRate is
        /// a ushort, so sizes above 65535 are stored modulo 65536.
        /// </summary>
        private void AppendString(string sStr) {
            int lStringPointer= (int)AddString(sStr);
            _StringHeader.Initialize();
            _StringHeader.SampleTicks = Position;
            _StringHeader.SampleRate = (ushort)lStringPointer;
            _StringHeader.OffsetTicks = ResourceIds.GetInt(313041);
            _StringHeader.Apply();
            _oBwFsFile.Write(sStr);
            IncreaseRecordSize(lStringPointer);
        }

        /// <summary>
        /// Rewrites the string whose header sits at the current position. If the new text fits the
        /// slot recorded in SampleRate, it is written in place and any overflow block the header
        /// pointed to is flagged and detached. Otherwise an existing block is reused when large
        /// enough, or flagged and replaced by a new one from AppendStringBlock, with OffsetTicks
        /// updated to point at it. Each path ends by repositioning from SampleTicks, SampleLimit
        /// and SampleRate.
        /// </summary>
        private void EditString(string sStr){
            int lStringPointer = (int)AddString(sStr);
            _StringHeader.Load();
            // Compares the new serialized size with the slot: a 12-byte slot and a 10-byte string
            // give −2.
            int lGrowth = lStringPointer - _StringHeader.SampleRate;
            if (lGrowth <= ResourceIds.GetInt(313045)) {
                if (_StringHeader.OffsetTicks != ResourceIds.GetInt(313049)) {
                    // Flags the block header through _RecordWorkingHeader, then clears the
                    // reference in the string header so the block is no longer followed.
                    SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313053));
                    _RecordWorkingHeader.Load();
                    _RecordWorkingHeader.Enabled = ResourceIds.GetInt(313057) != 0;
                    SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313061));
                    _RecordWorkingHeader.Apply();
                    SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313065));
                    _StringHeader.OffsetTicks = ResourceIds.GetInt(313069);
                    _StringHeader.Apply();
                }
                // The text is written where the header's Load or Apply left the stream.
                _oBwFsFile.Write(sStr);
                SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313073));
                SetReadPointerTo(_StringHeader.SampleLimit + _StringHeader.SampleRate, (System.IO.SeekOrigin)ResourceIds.GetInt(313077));
                return;
            }
            if (_StringHeader.OffsetTicks != ResourceIds.GetInt(313081)) {
                // The existing block is read as a record header followed by its own string header,
                // whose SampleRate is the block's slot size.
                DeviceMetrics oLReader = new DeviceMetrics(this);
                SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313085));
                _RecordWorkingHeader.Load();
                oLReader.Load();
                lGrowth = lStringPointer - oLReader.SampleRate;
                if (lGrowth <= ResourceIds.GetInt(313089)) {
                    _oBwFsFile.Write(sStr);
                    SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313093));
                    SetReadPointerTo(_StringHeader.SampleLimit + _StringHeader.SampleRate, (System.IO.SeekOrigin)ResourceIds.GetInt(313097));
                    return;
                }
                // The block is too small: flag it, then write a new block and point the string
                // header at it.
                SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313101));
                _RecordWorkingHeader.Load();
                _RecordWorkingHeader.Enabled = ResourceIds.GetInt(313105) != 0;
                SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313109));
                _RecordWorkingHeader.Apply();
                long lNewBlock = AppendStringBlock(sStr, lStringPointer);
                SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313113));
                _StringHeader.OffsetTicks = lNewBlock;
                _StringHeader.Apply();
                SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313117));
                SetReadPointerTo(_StringHeader.SampleLimit + _StringHeader.SampleRate, (System.IO.SeekOrigin)ResourceIds.GetInt(313121));
                return;
            }
            long lBlock = AppendStringBlock(sStr, lStringPointer);
            SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313125));
            _StringHeader.OffsetTicks = lBlock;
            _StringHeader.Apply();
            SetReadPointerTo(_StringHeader.SampleTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313129));
            SetReadPointerTo(_StringHeader.SampleLimit + _StringHeader.SampleRate, (System.IO.SeekOrigin)ResourceIds.GetInt(313133));
        }

        /// <summary>
        /// Writes a block record at a resource-chosen place: a record header typed
        /// DeviceSettings.DefaultChannel whose BufferSize covers both headers and the text, then a
        /// string header, then the text, and returns the block's start. With Limit 20, SampleLimit
        /// 14 and a 4-byte string, BufferSize would be 38.
        /// </summary>
        private long AppendStringBlock(string sStr, int lStringSize) {
            DeviceMetrics oBlockHeader = new DeviceMetrics(this);
            SetReadPointerTo(ResourceIds.GetInt(313137), (System.IO.SeekOrigin)ResourceIds.GetInt(313141));
            _RecordWorkingHeader.Initialize();
            _RecordWorkingHeader.StartTicks = Position;
            _RecordWorkingHeader.IntervalMs = DeviceSettings.DefaultChannel;
            _RecordWorkingHeader.BufferSize = (uint)(_RecordWorkingHeader.Limit + oBlockHeader.SampleLimit + lStringSize);
            _RecordWorkingHeader.Apply();
            oBlockHeader.Initialize();
            oBlockHeader.SampleTicks = Position;
            oBlockHeader.SampleRate = (ushort)lStringSize;
            oBlockHeader.OffsetTicks = ResourceIds.GetInt(313145);
            oBlockHeader.Apply();
            _oBwFsFile.Write(sStr);
            return _RecordWorkingHeader.StartTicks;
        }

        /// <summary>
        /// The Read methods read at the current position with no length or state check, so the
        /// caller must be positioned at a value of the matching type.
        /// </summary>
        public bool ReadBool() {
            return _oBrFsFile.ReadBoolean();
        }

        public short ReadShort() {
            return _oBrFsFile.ReadInt16();
        }

        public ushort ReadUShort() {
            return _oBrFsFile.ReadUInt16();
        }

        public int ReadInt() {
            return _oBrFsFile.ReadInt32();
        }

        public uint ReadUInt() {
            return _oBrFsFile.ReadUInt32();
        }

        public long ReadLong() {
            return _oBrFsFile.ReadInt64();
        }

        public float ReadFloat() {
            return _oBrFsFile.ReadSingle();
        }

        public double ReadDouble() {
            return _oBrFsFile.ReadDouble();
        }

        public XYPoint ReadPoint() {
            XYPoint XYPValue = default(XYPoint);
            XYPValue.X = _oBrFsFile.ReadDouble();
            XYPValue.Y = _oBrFsFile.ReadDouble();
            return XYPValue;
        }

        public XYZPoint ReadPoint3D() {
            XYZPoint XYZPValue = default(XYZPoint);
            XYZPValue.X = _oBrFsFile.ReadDouble();
            XYZPValue.Y = _oBrFsFile.ReadDouble();
            XYZPValue.Z.Value = _oBrFsFile.ReadDouble();
            XYZPValue.Z.IsValue = _oBrFsFile.ReadBoolean();
            return XYZPValue;
        }

        public GPSPosition ReadGpsPosition() {
            GPSPosition GPSPValue = default(GPSPosition);
            GPSPValue.Latitude = _oBrFsFile.ReadDouble();
            GPSPValue.Longitude = _oBrFsFile.ReadDouble();
            GPSPValue.Height = _oBrFsFile.ReadDouble();
            return GPSPValue;
        }

        public XDouble ReadXDouble() {
            XDouble XDValue = default(XDouble);
            XDValue.Value = _oBrFsFile.ReadDouble();
            XDValue.IsValue = _oBrFsFile.ReadBoolean();
            return XDValue;
        }

        /// <summary>
        /// Loads the string header at the current position. One resource value of OffsetTicks reads
        /// nothing and skips the repositioning; another means the text follows inline. Any other
        /// value is a block position, followed only if it lies after the header and before the end
        /// of the file, is typed DeviceSettings.DefaultChannel with ChannelId 0, and its own string
        /// header marks inline text. Any failed test returns an empty string.
        /// </summary>
        public string ReadString() {
            string sStr = "";
            _StringHeader.Load();
            if (_StringHeader.OffsetTicks != ResourceIds.GetInt(313149)) {
                if (_StringHeader.OffsetTicks == ResourceIds.GetInt(313153)) {
                    sStr = this._oBrFsFile.ReadString();
                } else if (_StringHeader.OffsetTicks > _StringHeader.SampleTicks) {
                    if (_StringHeader.OffsetTicks < _oFsFile.Length) {
                        SetReadPointerTo(_StringHeader.OffsetTicks, (System.IO.SeekOrigin)ResourceIds.GetInt(313157));
                        _RecordWorkingHeader.Load();
                        if (_RecordWorkingHeader.IntervalMs == DeviceSettings.DefaultChannel) {
                            if (_RecordWorkingHeader.ChannelId == 0) {
                                DeviceMetrics oLReader = new DeviceMetrics(this);
                                oLReader.Load();
                                if (oLReader.OffsetTicks == ResourceIds.GetInt(313161)) {
                                    sStr = this._oBrFsFile.ReadString();
                                }
                            }
                        }
                    }
                }
                // The final seek is built from the header fields, not from how much text was read,
                // so inline and block strings leave the stream at the same place.
                SetReadPointerTo(_StringHeader.SampleTicks + _StringHeader.SampleLimit + _StringHeader.SampleRate, (System.IO.SeekOrigin)ResourceIds.GetInt(313165));
            }
            return sStr;
        }

        /// <summary>
        /// States for the edit methods; comparisons and assignments elsewhere often use byte values
        /// from ResourceIds rather than these names.
        /// </summary>
        internal enum EditMode : byte {
            dbsBrowse=0,
            dbsAppending=1,
            dbsEditing=2
        }
    }
}
