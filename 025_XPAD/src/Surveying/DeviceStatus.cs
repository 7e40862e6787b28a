/*
 * Three classes hold device values that are read from and written to a shared RecordFile. Each
 * constructor stores the file and calls Initialize to reset the fields. Load or Refresh reads the
 * fields in a fixed order, and Apply or Flush writes them in that same order, so the two sequences
 * must stay matched. DeviceStatus.Flush also finds or creates its record under the file's SyncRoot
 * lock, while the other two classes' Apply methods do no locking or record handling.
 */
#pragma warning disable 1591


namespace Surveying {
public class DeviceStatus {

internal RecordFile connection;

	long recordId;
	public ushort Port = 0;

	private string text;
	public uint Timeout;
	public DeviceStatus(RecordFile file, ushort port) {
		this.connection = file; 
		Port = port;
		Initialize();
	}

	/// <summary>
	/// IsUnset compares against this string, and Initialize assigns it, so a reset status counts as
	/// unset.
	/// </summary>
	private static string emptyText = StringTable.GetString2(62676) + (char)ResourceIds.GetInt(312589);

	// does reset:
	public void Initialize() {
   		recordId = ResourceIds.GetInt(312561);
		text = emptyText;
		Timeout = (uint)ResourceIds.GetInt(312565);
	}

	public void Refresh(long id) {
		recordId = id;
		// The fields are read in the order Flush writes them. Keeping the id makes a later Flush
		// edit this record rather than append a new one.
		text = connection.ReadString();
		Port = connection.ReadUShort();
		Timeout = connection.ReadUInt();
	}
	// Main dispatch
	public void Flush() {
		lock(connection.SyncRoot) {
			// An id of 0 means no record exists yet. The id that AppendRecord returns is stored
			// and used from here on.
			if (recordId == 0 )
			{
				recordId = connection.AppendRecord(DeviceSettings.DefaultPriority, (ushort)13, 0);
			}
			bool success = false;
			// A negative id, including one returned by the append, skips TryBeginEdit and writes
			// directly. A failed edit writes nothing and logs EditState instead.
			if (recordId >= 0 )
			{
				success = connection.TryBeginEdit(recordId);
			}
			else
			{
				success = true;
			}
			if (success)
			{
				connection.WriteString(text);
				connection.Write(Port);
				connection.Write(Timeout);
				connection.CommitRecord();
			}
			else {
				MIRITIA.LogManager.WriteLogFile(StringTable.GetString2(62621) + connection.EditState.ToString());
			}
		}
	}

	public bool IsUnset() {
		// This stays true after Initialize until Refresh reads a different string.
		return text == emptyText;
	}

  }



  public class DeviceSettings {
	
private const short MaxLimit = 13; 

	long startTicks ;
	short intervalMs;
	uint bufferSize ;
	ushort channelId;
	bool enabled;
	uint checksum;
	private RecordFile file;
	public DeviceSettings(RecordFile file) {
		this.file = file; 
		Initialize();
	}

	public static short DefaultInterval = (short)ResourceIds.GetInt(312617);
	public static short DefaultChannel = (short)ResourceIds.GetInt(312621);
	public static short DefaultPriority = (short)ResourceIds.GetInt(312625);
	// does reset:
	public void Initialize() {
		startTicks = 0; 
		intervalMs = DefaultInterval;
		bufferSize = 0;
		channelId = 0;
		enabled = false;
		checksum = 0;
	}

	public long StartTicks {
	  get { 	return startTicks;  } 
      set { 	startTicks = value;  } 
	}

       public short Limit {  
         // Limit is read from the resource on every call and does not use MaxLimit.
         get { return (short)ResourceIds.GetInt(312613); }
    }

	public uint BufferSize {
	 get { 	return bufferSize;  } 
      set { 	bufferSize = value;  } 
	}

     public short IntervalMs {
         get { 	return intervalMs;  } 
         set { 	intervalMs = value;  } 
     }
     public ushort ChannelId {
         get { 	return channelId; } 
         set { 	channelId = value; } 
     }

     public uint Checksum {
         get { 	return checksum; } 
         set { 	checksum = value; } 
     }
     public bool Enabled {
         get { 	return enabled; } 
         set {	 enabled = value; } 
     }

	public void Load() {
		// StartTicks takes the file position before the fields are read, so Apply writes the five
		// fields after it but not the position itself.
		startTicks = file.Position;
		intervalMs = file.ReadShort();
		bufferSize = file.ReadUInt();
		channelId = file.ReadUShort();
		enabled = file.ReadBool();
		checksum = file.ReadUInt();
	}

	// From the dispatch
	public void Apply() {
		file.Write(intervalMs);
		file.Write(bufferSize);
		file.Write(channelId);
		file.Write(enabled);
		file.Write(checksum);
	}
}

    public class DeviceMetrics {
	
	private const short DefaultSampleLimit = 10; 
	long sampleTicks;
	ushort sampleRate;
	
	long offsetTicks;
	private RecordFile file;
	public DeviceMetrics(RecordFile file) {
		this.file = file;
		Initialize();
	}
	public void Initialize() {
		sampleRate = (ushort)ResourceIds.GetInt(312629); 
		offsetTicks = ResourceIds.GetInt(312633);
   		sampleTicks = ResourceIds.GetInt(312637);
	}

  	public ushort SampleRate {
	  get { 	return sampleRate; } 
      set {	 sampleRate = value;  } 
	}

    public long OffsetTicks  { 
       get { return offsetTicks; } 
       set { offsetTicks = value;  } 
    } 

	public void Load() {
		// SampleTicks holds the position the two fields start at, and Apply does not write it.
		sampleTicks = file.Position; 
		sampleRate = file.ReadUShort();
		offsetTicks = file.ReadLong();
	}

	public long SampleTicks {
       get { 	return sampleTicks;  } 
       set { 	sampleTicks = value; } 
	}
    public short SampleLimit {
       // This reads the resource on every call and does not use DefaultSampleLimit.
       get { return (short)ResourceIds.GetInt(312641); }
    }

	// From the dispatch
	public void Apply() {
		file.Write(sampleRate);
		file.Write(offsetTicks);
	}
}



} // end namespace
