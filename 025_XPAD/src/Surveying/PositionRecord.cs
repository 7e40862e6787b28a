/*
 * Holds one position record and moves it to and from a RecordFile. The constructor calls
 * Initialize so every field starts with a value, and Read then overwrites only the fields that the
 * stored version carries. Write always emits the newest full layout in the order Read consumes it,
 * while holding the file's SyncRoot lock. It either appends a new record or edits the one picked
 * by Sequence.
 */
using System;

namespace Surveying
{

    public partial class PositionRecord
    {
        internal long Sequence;
        public string Source;
        public string Target;
        public string Subject;
        public string Body;
        public string Category;
        public MIRITIA.Core.GPSPosition Position;
        public DateTime Timestamp;
        public string Status;
        public string Owner;
        public string Notes;
        public PositionRecord()
        {
            Initialize();
        }

        public void Initialize()
        {
            Sequence = ResourceIds.GetInt(105242);
            Source = "";
            Target = "";
            Subject = "";
            Body = "";
            Category = "";
            Position.Latitude = ResourceIds.GetDouble(105246);
            Position.Longitude = ResourceIds.GetDouble(105254);
            Position.Height = ResourceIds.GetDouble(105262);
            // Write saves only Ticks, and Read rebuilds the value with new DateTime(ticks), so the
            // UTC Kind is not kept after a round trip.
            Timestamp = System.DateTime.Now.ToUniversalTime();
            Status = "";
            Owner = "";
            Notes = "";
        }

        /// <summary>
        /// Each nested version gate adds later fields. Fields that a version lacks keep their
        /// current values, which are the Initialize defaults for a new instance.
        /// </summary>
        public void Read(RecordFile file, long sequence, ushort version)
        {
            Sequence = sequence;
            Source = file.ReadString();
            Target = file.ReadString();
            if (version >= ResourceIds.GetInt(105270))
            {
                Subject = file.ReadString();
                if (version >= ResourceIds.GetInt(105274))
                {
                    Body = file.ReadString();
                    Category = file.ReadString();
                    Position = file.ReadGpsPosition();
                    if (version >= ResourceIds.GetInt(105278))
                    {
                        Timestamp = new DateTime(file.ReadLong());
                        if (version >= ResourceIds.GetInt(105282))
                        {
                            Status = file.ReadString();
                            if (version >= ResourceIds.GetInt(105286))
                            {
                                Owner = file.ReadString();
                                Notes = file.ReadString();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Versions that carry Position but no stored timestamp clear it to
                        // DateTime's default instead of keeping the creation time.
                        Timestamp = new DateTime();
                    }
                }
            }
        }

        public void Write(RecordFile file)
        {
            bool canWrite;
            bool lockTaken = ResourceIds.GetInt(105290) != 0;
            object syncRoot = default(object);
            try {
                // The lock serialises writers sharing this file, and lockTaken tells the finally
                // block whether Exit is needed.
                System.Threading.Monitor.Enter(syncRoot = file.SyncRoot, ref lockTaken);
                canWrite = (byte)ResourceIds.GetInt(105294) != 0;
                // A Sequence equal to this sentinel marks a record not yet in the file. The
                // appended slot's sequence is kept, so a later Write edits that record instead of
                // appending again.
                if (Sequence == ResourceIds.GetInt(105298))
                {
                    Sequence = file.AppendRecord((short)ResourceIds.GetInt(105302), (ushort)ResourceIds.GetInt(105306), (uint)ResourceIds.GetInt(105310));
                    canWrite = Sequence > ResourceIds.GetInt(105314);
                } else {
                    // An existing record is rewritten only if the file lets the edit begin;
                    // otherwise nothing is written.
                    canWrite = file.TryBeginEdit(Sequence);
                }
                if (canWrite)
                {
                    // The write order must match Read, or later fields load into the wrong
                    // members.
                    file.WriteString(Source);
                    file.WriteString(Target);
                    file.WriteString(Subject);
                    file.WriteString(Body);
                    file.WriteString(Category);
                    file.Write(Position);
                    file.Write(Timestamp.Ticks);
                    file.WriteString(Status);
                    file.WriteString(Owner);
                    file.WriteString(Notes);
                    file.CommitRecord();
                }
            } finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(syncRoot);
                }
            }
        }
    }
}
