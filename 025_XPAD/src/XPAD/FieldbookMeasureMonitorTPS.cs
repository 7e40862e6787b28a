/*
 * Stores one monitoring measurement (session id, measured point position and id, a calculate flag,
 * plus station name and position) and moves it between a RecordFile and Java object serialization.
 * Load and Save handle the fields in the same fixed order, after the base class's ReadFrom and
 * WriteTo. Save runs under the file's SyncRoot lock and either appends a new record or edits the
 * existing one at Handle. Load reads the station fields only from newer record versions, but Save
 * always writes them. The Java hooks carry only the session, point and flag fields, not the
 * station fields.
 */
namespace XPAD
{
    using System;
    using Android.Runtime;
    using System.IO;
    using System.Threading;
    using Java.Interop;
    using Java.IO;
    using Surveying;

    public class FieldbookMeasureMonitorTPS : FieldbookBase
    {
        public int IDSession;
        public MIRITIA.Core.XYZPoint PointPos;
        public UInt32 PointID;
        public Boolean IsCalculate;
        public String StationName;
        public MIRITIA.Core.XYZPoint StationPos;

        public FieldbookMeasureMonitorTPS()
        {
            IDSession = ResourceIds.GetInt(117746); PointPos.Reset(); PointID = (UInt32)ResourceIds.GetInt(117750); IsCalculate = ResourceIds.GetInt(117754) != 0; StationName = ""; StationPos.Reset();
        }

        public override int EntityType()
        {
            return ResourceIds.GetInt(117758);
        }

        /// <summary>
        /// Handle is set to iPos before ReadFrom so the base fields belong to this record position;
        /// the read order must stay in step with Save's write order.
        /// </summary>
        public void Load(RecordFile db, long iPos, UInt16 iVersion)
        {
            Handle = iPos;
            ReadFrom(db);
            RecordDateTime = new DateTime(db.ReadLong());
            IDSession = db.ReadInt();
            PointPos = db.ReadPoint3D();
            PointID = db.ReadUInt();
            IsCalculate = db.ReadBool();
            // Records older than this version have no station fields, so StationName and
            // StationPos keep their current values, which are the constructor defaults on a fresh
            // object.
            if (iVersion >= ResourceIds.GetInt(117762))
            {
                StationName = db.ReadString();
                StationPos = db.ReadPoint3D();
            }
        }

        public override void Save(RecordFile db)
        {
            Boolean bAdd;
            System.Object obLock = db.SyncRoot;

            bool lockTaken = false;
            try
            {
                // lockTaken lets the finally block release the monitor only if Enter actually
                // acquired it.
                System.Threading.Monitor.Enter(obLock, ref lockTaken);
                // DataFlags gets a value from the file counter only while it is still zero, so
                // saving again keeps the number it was first given.
                if (DataFlags == 0u)
                    DataFlags = db.IncrementCounter();

                // A Handle equal to this resource value marks an unsaved record, which is
                // appended. Its timestamp is set to the current UTC time if its ticks still equal
                // the resource value checked below. The append counts as successful only if the
                // returned handle is above the threshold.
                if (Handle == ResourceIds.GetInt(117774))
                {
                    Handle = db.AppendRecord((Int16)ResourceIds.GetInt(117778), (UInt16)ResourceIds.GetInt(117782), (UInt32)ResourceIds.GetInt(117786));
                    if (RecordDateTime.Ticks == ResourceIds.GetInt(117790))
                        RecordDateTime = DateTime.Now.ToUniversalTime();
                    bAdd = Handle > ResourceIds.GetInt(117794);
                }
                else
                    bAdd = db.TryBeginEdit(Handle);
                // If neither the append nor TryBeginEdit succeeded, nothing is written and no
                // error is raised.
                if (bAdd)
                {
                    WriteTo(db);
                    db.Write(RecordDateTime.Ticks);
                    db.Write(IDSession);
                    db.Write(PointPos);
                    db.Write(PointID);
                    db.Write(IsCalculate);
                    // The station fields are written unconditionally, so every saved record uses
                    // the newer layout that Load reads only from higher versions.
                    db.WriteString(StationName);
                    db.Write(StationPos);
                    db.CommitRecord();
                }
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(obLock);
            }
        }

        /// <summary>
        /// This is the Java serialization hook; it must read the fields in exactly the order
        /// writeObject writes them.
        /// </summary>
        [Export("readObject", Throws = new[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void readObject(Java.IO.ObjectInputStream objectInputStream)
        {
            IDSession = objectInputStream.ReadInt();
            PointPos.X = objectInputStream.ReadDouble();
            PointPos.Y = objectInputStream.ReadDouble();
            // The Z coordinate is stored as a value plus a separate IsValue flag, so both are
            // read.
            PointPos.Z.Value = objectInputStream.ReadDouble();
            PointPos.Z.IsValue = Convert.ToBoolean(objectInputStream.ReadBoolean());
            PointID = (UInt32)objectInputStream.ReadInt();
            IsCalculate = Convert.ToBoolean(objectInputStream.ReadBoolean());
        }

        [Export("writeObject", Throws = new[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void writeObject(ObjectOutputStream objectOutputStream)
        {
            objectOutputStream.WriteInt(IDSession);
            objectOutputStream.WriteDouble(PointPos.X);
            objectOutputStream.WriteDouble(PointPos.Y);
            objectOutputStream.WriteDouble(PointPos.Z.Value);
            objectOutputStream.WriteBoolean(PointPos.Z.IsValue);
            objectOutputStream.WriteInt((int)PointID);
            objectOutputStream.WriteBoolean(IsCalculate);
        }
    }
}
