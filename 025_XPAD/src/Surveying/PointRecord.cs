/*
 * Holds one survey point (a 3D location, a code, a distance and a revision), reads and writes it
 * through a RecordFile, and writes it out as a line-based text report. Load and Save handle the
 * same fields in the same order (location, code, distance, revision), so changing one means
 * changing the other. Save takes the file's SyncRoot lock and decides between appending a new
 * record and editing the existing one at Position. SavePosition only moves the file to this
 * record's Position. WriteReport uses the file's current distance unit to format coordinates.
 */
namespace Surveying
{
    public class PointRecord
    {
        /// <summary>
        /// Offset of this record in the file, set by Load or by Save when appending; Save compares
        /// it with a looked-up value to decide between appending and editing.
        /// </summary>
        internal long Position;
        public uint Revision;
        public MIRITIA.Core.XYZPoint Location;
        public uint Code;
        public double Distance;

        /// <summary>
        /// Every starting value comes from a ResourceIds lookup, except Location, which is reset.
        /// </summary>
        public PointRecord()
        {
            Position = ResourceIds.GetInt(113066);
            Location.Reset();
            Code = (uint)ResourceIds.GetInt(113070);
            Distance = ResourceIds.GetDouble(113074);
            Revision = (uint)ResourceIds.GetInt(113082);
        }

        /// <summary>
        /// Position is taken from iPos, not from the stream. Versions below the first threshold
        /// leave all fields unchanged, and Revision is read only from the second threshold up.
        /// </summary>
        public virtual void Load(RecordFile db, long iPos, ushort iVersion)
        {
            Position = iPos;
            if (iVersion >= ResourceIds.GetInt(112910))
            {
                Location = db.ReadPoint3D();
                Code = db.ReadUInt();
                Distance = db.ReadDouble();
                if (iVersion >= ResourceIds.GetInt(112914))
                {
                    Revision = db.ReadUInt();
                }
            }
        }

        public virtual void Save(RecordFile db, bool bSaveWithHeader = false)
        {
            bool canWrite;
            bool lockTaken = ResourceIds.GetInt(112918) != 0;
            object syncRoot = default;
            try
            {
                // Assigning syncRoot inside the call makes sure the finally block releases the
                // same object that was locked.
                System.Threading.Monitor.Enter(syncRoot = db.SyncRoot, ref lockTaken);
                canWrite = (byte)ResourceIds.GetInt(112922) != 0;
                if (bSaveWithHeader)
                {
                    // Here Position matches the looked-up value, so a new record is appended; its
                    // returned position is kept, and writing goes ahead only if that position
                    // exceeds another looked-up value.
                    if (Position == ResourceIds.GetInt(112926))
                    {
                        Position = db.AppendRecord((short)ResourceIds.GetInt(112930), (ushort)ResourceIds.GetInt(112934), (uint)ResourceIds.GetInt(112938));
                        canWrite = Position > ResourceIds.GetInt(112942);
                    }
                    else
                    {
                        // An existing record is written only if editing at its Position can begin.
                        canWrite = db.TryBeginEdit(Position);
                    }
                }
                else
                {
                    // Without a header, nothing is appended or opened for editing, so the fields
                    // are written at the file's current position.
                    canWrite = (byte)ResourceIds.GetInt(112946) != 0;
                }

                if (canWrite)
                {
                    db.Write(Location);
                    db.Write(Code);
                    db.Write(Distance);

                    // Revision and the commit are written only with a header, so a save without a
                    // header neither writes Revision nor commits.
                    if (bSaveWithHeader)
                    {
                        db.Write(Revision);
                    }
                    if (bSaveWithHeader)
                    {
                        db.CommitRecord();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(syncRoot);
                }
            }
        }

        /// <summary>
        /// Only positions the file for editing at this record; nothing is written.
        /// </summary>
        public virtual void SavePosition(RecordFile recordFile)
        {
            recordFile.BeginEditAt(Position);
        }



        /// <summary>
        /// Writes each key and each value on its own line, each line ending in Common.CR. X and Y
        /// are always written; Z is written only when it has a value and writeCadBlock is set.
        /// </summary>
        public void WriteReport(System.IO.StreamWriter writer, string text, bool writeCadBlock, CommandLineInvoker invoker)
        {
            writer.Write(string.Concat("type="
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat("character=Ændret tekst"
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat("text="
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat(text
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat("posx="
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat(MIRITIA.Core.Maths.DistanceToString(Location.X, invoker.LineStore.Settings.DistanceUnit, ResourceIds.GetInt(113034), ResourceIds.GetInt(113038) != 0)
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat("posy="
                            ,MIRITIA.Core.Common.CR));
            writer.Write(string.Concat(MIRITIA.Core.Maths.DistanceToString(Location.Y, invoker.LineStore.Settings.DistanceUnit, ResourceIds.GetInt(113042), ResourceIds.GetInt(113046) != 0)
                            ,MIRITIA.Core.Common.CR));
            if (Location.Z.IsValue)
            {
                if (writeCadBlock)
                {

                    writer.Write(string.Concat("posz="
                                    ,MIRITIA.Core.Common.CR));
                    writer.Write(string.Concat(MIRITIA.Core.Maths.DistanceToString(Location.Z.Value, invoker.LineStore.Settings.DistanceUnit, ResourceIds.GetInt(113050), ResourceIds.GetInt(113054) != 0)
                                    ,MIRITIA.Core.Common.CR));
                }
            }
            // Under the key "angle", Distance is written with two decimals using Common.nfs.nfi,
            // and only when it differs from the looked-up value.
            if (Distance != ResourceIds.GetDouble(113058))
            {
                writer.Write(string.Concat("angle="
                                ,MIRITIA.Core.Common.CR));
                writer.Write(string.Concat(Distance.ToString("F2", MIRITIA.Core.Common.nfs.nfi)
                                ,MIRITIA.Core.Common.CR));
            }
            // Only a CAD block gets the style line and the closing "/cad" line.
            if (writeCadBlock)
            {
                writer.Write(string.Concat("style=stream"
                                ,MIRITIA.Core.Common.CR));
                writer.Write(string.Concat("/cad"
                                ,MIRITIA.Core.Common.CR));
            }
        }

    }
}
