/*
 * Holds one total-station setup record of a field book and moves it to and from a RecordFile:
 * station name, position, instrument height, orientation corrections, free-station standard
 * deviations, backsight and measure ids. Load and Save handle the same fields in the same order,
 * after the base header from ReadFrom/WriteTo, so a field added to one must be added at the same
 * place in the other. Save either appends a new record or reopens the existing one by Handle, and
 * does all of it under the file's SyncRoot lock.
 */
using Java.Interop;
using System;
using System.Collections.Generic;
using Surveying;

namespace XPAD
{
    public class FieldbookTPSSetup : FieldbookBase
    {
        public FieldbookTPSSetup() {
            SetupType = default(XPAD.Document.TPSSetupMode);
            StationName = "";
            InstrumHeight = 0.0f;
            MeasureCount = 0;
            // Load appends to this list, so it relies on the empty list created here.
            Measures = new System.Collections.Generic.List<uint>();

            StationName = "";
            InstrumHeight = 0.0f;
            CorrectionAngle = 0;
            BSDirection = 0;

            StationPos = new MIRITIA.Core.XYZPoint(0, 0, 0, false);
            StationGPSPos = new MIRITIA.Core.GPSPosition();

            BSPointName = "";
            BSPointID = 0;

            TPSModelID = 0;
        }
        public override int EntityType()
        {
	        return ResourceIds.GetInt(118786);
        }
        public XPAD.Document.TPSSetupMode SetupType;
        public string StationName;
        public MIRITIA.Core.XYZPoint StationPos;
        public MIRITIA.Core.GPSPosition StationGPSPos;
        public float InstrumHeight;
        public double CorrectionAngle;
        public double dFreeStationCorrAz;
        public MIRITIA.Core.XDouble dFreeStationDevStdX;
        public MIRITIA.Core.XDouble dFreeStationDevStdY;
        public MIRITIA.Core.XDouble dFreeStationDevStdZ;
        public MIRITIA.Core.XDouble dFreeStationDevStdCorrAz;
        public double BSDirection;
        public string BSPointName;
        public uint BSPointID;
        public int MeasureCount;
        public System.Collections.Generic.List<uint> Measures;
        public short TPSModelID;

        /// <summary>
        /// iPos becomes Handle, so a later Save rewrites this record in place instead of appending;
        /// iVersion is not read here.
        /// </summary>
        public void Load(RecordFile db, long iPos, ushort iVersion)
        {
		    Handle = iPos;
		    ReadFrom(db);
		    RecordDateTime = new DateTime(db.ReadLong());
		    SetupType = ((XPAD.Document.TPSSetupMode)db.ReadShort());
		    StationName = db.ReadString();
		    StationPos = db.ReadPoint3D();
		    StationGPSPos = db.ReadGpsPosition();
		    InstrumHeight = db.ReadFloat();
		    CorrectionAngle = db.ReadDouble();
		    dFreeStationCorrAz = db.ReadDouble();
		    dFreeStationDevStdX = db.ReadXDouble();
		    dFreeStationDevStdY = db.ReadXDouble();
		    dFreeStationDevStdZ = db.ReadXDouble();
		    dFreeStationDevStdCorrAz = db.ReadXDouble();
		    BSDirection = db.ReadDouble();
		    BSPointName = db.ReadString();
		    BSPointID = db.ReadUInt();
		    // The stored count drives the loop. With 0 or a negative value no ids are read, and
		    // TPSModelID is read straight after BSPointID.
		    MeasureCount = db.ReadInt();
		    for (int i = 0; i < MeasureCount; i += 1) {
			    Measures.Add(db.ReadUInt());
		    }
		    TPSModelID = db.ReadShort();
	    }
        public override void Save(RecordFile db)
        {
            lock (db.SyncRoot)
            {
			    bool add;
			    // A zero DataFlags counts as unassigned and takes the next value from the file's
			    // counter, so each object gets one value only once.
			    if (DataFlags == 0) {
				    DataFlags = db.IncrementCounter();
			    }
			    if (Handle == 0) {
				    Handle = db.AppendRecord(58, 1, (uint)ResourceIds.GetInt(118818));
				    // The timestamp is set in UTC only on the first append and only if none was
				    // loaded or set, so later edits keep the original time.
				    if (RecordDateTime.Ticks == 0L) {
					    RecordDateTime = DateTime.Now.ToUniversalTime();
				    }
				    add = Handle > 0;
			    } else {
				    // For an existing record nothing is written unless the edit can be opened. The
				    // same skip happens when AppendRecord returns 0 or less.
				    add = db.TryBeginEdit(Handle);
			    }
			    if (add) {
				    WriteTo(db);
				    db.Write(RecordDateTime.Ticks);
				    db.Write((short)SetupType);
				    db.WriteString(StationName);
				    db.Write(StationPos);
				    db.Write(StationGPSPos);
				    db.Write(InstrumHeight);
				    db.Write(CorrectionAngle);
				    db.Write(dFreeStationCorrAz);
				    db.Write(dFreeStationDevStdX);
				    db.Write(dFreeStationDevStdY);
				    db.Write(dFreeStationDevStdZ);
				    db.Write(dFreeStationDevStdCorrAz);
				    db.Write(BSDirection);
				    db.WriteString(BSPointName);
				    db.Write(BSPointID);
				    // The count comes from the list itself rather than from MeasureCount, so
				    // Load's loop reads back exactly the ids written here.
				    db.Write(Measures.Count);
    			    for (int i = 0; i < Measures.Count; i += 1) {
				        db.Write(Measures[i]);
			        }
				    db.Write(TPSModelID);
				    db.CommitRecord();
			    }
            }
        }
        /// <summary>
        /// The Java serialization hooks return without touching the stream, so Java-side
        /// serialization carries none of these fields.
        /// </summary>
        [Export("readObject", Throws=new System.Type[] {typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException)})]
        private void ReadObject(Java.IO.ObjectInputStream stream) {
	        return;
        }
        [Export("writeObject", Throws=new System.Type[] {typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException)})]
        private void WriteObject(Java.IO.ObjectOutputStream stream) {
	        return;
        }
    }
}
