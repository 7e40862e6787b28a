using System;
using System.IO;
using Java.Interop;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;

namespace XPAD
{
	// ---------------------------------------------------------
	// class FieldbookMeasureGPSDistDist: specialization of FieldbookBase
	// record that represents a point measured by its distances
	// from two GPS points
	// ---------------------------------------------------------
	public partial class FieldbookMeasureGPSDistDist : FieldbookBase
	{
        // details of 1st point: must be a GPS point
        public string Point1Name;
        public XYZPoint Point1Pos;
        public GPSPosition Point1GPSPos;
        public UInt32 Point1ID;
        
        // details of 2nd point: must be a GPS point
        public string Point2Name;
        public XYZPoint Point2Pos;
        public GPSPosition Point2GPSPos;
        public UInt32 Point2ID;
        
        // measured point: can be a GPS point, a traditional point, or a
        // point computed with RTCM31 corrections 
        public string PointName;
        public string PointCode;
        public string PointDesc;
        public XYZPoint PointPos;
        public GPSPosition PointGPSPos;
        public UInt32 PointID;
        
        // horizontal distance from point 1 to measured point
        public double HorizDistanceFrom1;
        // vertical distance (may be unspecified), from point 1 to measured point
        public XDouble VertDistanceFrom1;
       	
        // horizontal distance from point 2 to measured point
        public double HorizDistanceFrom2;
        // vertical distance (may be unspecified), from point 2 to measured point
        public XDouble VertDistanceFrom2;

        // various info for the distance measure
        public MeasureGPSState State;
       
		// the constructor inits the record
		public FieldbookMeasureGPSDistDist()
		{
			// Every point starts with no name, reset positions and the undefined-point index until
			// a measure fills it in.
			Point1Name = "";
			Point1Pos.Reset();
			Point1GPSPos.Reset();
        	Point1ID = (UInt32)0;
        	
			Point2Name = "";
			Point2Pos.Reset();
			Point2GPSPos.Reset();
        	Point2ID = (UInt32)0;
        	
			PointName = "";
			PointCode = "";
			PointDesc = "";
			PointPos.Reset();
			PointGPSPos.Reset();
        	PointID = (UInt32)0;
        	
        	HorizDistanceFrom1 = 0.0;
        	// With IsValue false, a vertical distance counts as not specified, whatever Value
        	// holds.
        	VertDistanceFrom1.IsValue = false;
        	VertDistanceFrom1.Value = 0.0;
        	
        	HorizDistanceFrom2 = 0.0;
        	VertDistanceFrom2.IsValue = false;
        	VertDistanceFrom2.Value = 0.0;
        	
			// The record starts in the Properties state. It passes the draw and export tests only
			// after the state flags are changed.
			State = MeasureGPSState.Properties;
			
			VertDistanceFrom1.Value = 0.0;
			
        	HorizDistanceFrom2 = 0.0;
        	VertDistanceFrom2.IsValue = false;
        	VertDistanceFrom2.Value = 0.0;
        	
			State = MeasureGPSState.Properties;        	
		}
		
		// assignment
		public void Assign(FieldbookMeasureGPSDistDist fm)
		{
			// Every persisted field and every base field used by Save is copied, including
			// Handle and DataFlags. A later Save of the copy therefore targets the
			// source's record.
			ColorIndex = fm.ColorIndex;
			Deleted = fm.Deleted;
			HorizDistanceFrom1 = fm.HorizDistanceFrom1;
			HorizDistanceFrom2 = fm.HorizDistanceFrom2;
			DataFlags = fm.DataFlags;
			SecondaryFlags = fm.SecondaryFlags;
			Handle = fm.Handle;
			LayerIndex = fm.LayerIndex;
			LineTypeIndex = fm.LineTypeIndex;
			LineTypeScale2 = fm.LineTypeScale2;
			Point1GPSPos = fm.Point1GPSPos;
			Point1ID = fm.Point1ID;
			Point1Name = fm.Point1Name;
			Point1Pos = fm.Point1Pos;
			Point2GPSPos = fm.Point2GPSPos;
			Point2ID = fm.Point2ID;
			Point2Name = fm.Point2Name;
			Point2Pos = fm.Point2Pos;
			PointCode = fm.PointCode;
			PointDesc = fm.PointDesc;
			PointGPSPos = fm.PointGPSPos;
			PointID = fm.PointID;
			PointName = fm.PointName;
			PointPos = fm.PointPos;
			RecordDateTime = fm.RecordDateTime;
			RecordType = fm.RecordType;
			IsEnabled = fm.IsEnabled;
			State = fm.State;
			VertDistanceFrom1 = fm.VertDistanceFrom1;
			VertDistanceFrom2 = fm.VertDistanceFrom2;        	
		}

		// the proper function to discriminate among different specializations of
		// FieldbookBase
		public override int EntityType()
		{
			// This value tells this record type apart from the other FieldbookBase types. It must
			// stay distinct from theirs.
			return ResourceIds.GetInt(117454);
		}
		
		// the function DrawBase is overridden here
		public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			// A leg is drawn only when the state passes both flag tests. Deleted records are
			// skipped below.
			if ((State & MeasureGPSState.Properties) == MeasureGPSState.Valid &&
				(State & MeasureGPSState.Measurement) == MeasureGPSState.Measurement)
			{
				if (!Deleted)
				{
					// draws only the legs of this measure (not the measured point)
					bool b1 = cad.DrawLine(Point1Pos.X, Point1Pos.Y, Point1Pos.Z.Value, PointPos.X, PointPos.Y, PointPos.Z.Value,
						 iColor, iLType, iWidth, dGlobalLTScale, mode);
					
					// Both legs share the measured point as one end. The Z values are passed
					// whether or not they are flagged as valid.
					bool b2 = cad.DrawLine(Point2Pos.X, Point2Pos.Y, Point2Pos.Z.Value, PointPos.X, PointPos.Y, PointPos.Z.Value,
						 iColor, iLType, iWidth, dGlobalLTScale, mode);
					 
					// The result is true if at least one of the two lines was drawn.
					return b1 || b2; 	 	        
				}
			}
        	// Records that fail the state tests or are deleted draw nothing and report false.
        	return false;
        }
		
		// the function DxfOut; here is virtual and overridden
		public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
			// The same state gate as DrawBase, written as integer masks so an unexported record
			// matches an undrawn one.
			if (((int)State & ResourceIds.GetInt(117478)) == ResourceIds.GetInt(117482) &&
				((int)State & ResourceIds.GetInt(117486)) == ResourceIds.GetInt(117490))
			{
				if (!Deleted)
				{
					// Each leg becomes its own line entity, with its own extended data and two
					// endpoints. This first one runs from point 1 to the measured point.
					WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
					// dump to file the "extended data"
					WriteDxf(sw, docMain);

					// 10/20/30 = X/Y/Z of the first end of the line
                	WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(Point1Pos.X, docMain.LineStore.Units.DistanceUnit));
                	WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(Point1Pos.Y, docMain.LineStore.Units.DistanceUnit));
                	// Z is written only when it is known and a 3D export was requested. Otherwise
                	// the line carries X and Y only.
                	if(Point1Pos.Z.IsValue)
                	{
                		if(bDXF3D)
                		{
                			WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(Point1Pos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                		}
                	}
                
					// 11/21/31 = X/Y/Z of the second end of the line
                	WriteDxfPair2(sw, StringTable.GetString2(17098), FormatDistance(PointPos.X, docMain.LineStore.Units.DistanceUnit));
					WriteDxfPair2(sw, StringTable.GetString2(17103), FormatDistance(PointPos.Y, docMain.LineStore.Units.DistanceUnit));
                	if(PointPos.Z.IsValue)
                	{
                		if(bDXF3D)
                		{
                			WriteDxfPair2(sw, StringTable.GetString2(17108), FormatDistance(PointPos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                		}
                	}
					

					// The second line entity runs from point 2 to the same measured point.
					WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
					// dump to file the "extended data"
					WriteDxf(sw, docMain);

					// 10/20/30 = X/Y/Z of the first end of the line
                	WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(Point2Pos.X, docMain.LineStore.Units.DistanceUnit));
                	WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(Point2Pos.Y, docMain.LineStore.Units.DistanceUnit));
                	if(Point2Pos.Z.IsValue)
                	{
                		if(bDXF3D)
                		{
                			WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(Point2Pos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                		}
                	}
                
					// 11/21/31 = X/Y/Z of the second end of the line
                	WriteDxfPair2(sw, StringTable.GetString2(17098), FormatDistance(PointPos.X, docMain.LineStore.Units.DistanceUnit));
					WriteDxfPair2(sw, StringTable.GetString2(17103), FormatDistance(PointPos.Y, docMain.LineStore.Units.DistanceUnit));
                	if(PointPos.Z.IsValue)
                	{
                		if(bDXF3D)
                		{
                			WriteDxfPair2(sw, StringTable.GetString2(17108), FormatDistance(PointPos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                		}
                	}
				}
			}			
		}
		
		// read (to) file
		public void Load(RecordFile db, Int64 iPos)
		{
			// Handle is set before reading so that a later Save rewrites this same record
			// rather than appending a new one.
			Handle = iPos;
        	// Reads the base header written by WriteTo. The remaining reads must follow the same
        	// order as Save.
        	ReadFrom(db);
        	
        	// The timestamp is stored as raw ticks, the same value Save writes with
        	// RecordDateTime.Ticks.
        	RecordDateTime = new DateTime(db.ReadLong());
        	
        	Point1Name = db.ReadString();
        	Point1Pos = db.ReadPoint3D();
        	Point1GPSPos = db.ReadGpsPosition();
        	Point1ID = db.ReadUInt();
 
        	Point2Name = db.ReadString();
        	Point2Pos = db.ReadPoint3D();
        	Point2GPSPos = db.ReadGpsPosition();
        	Point2ID = db.ReadUInt();
        	
			PointName = db.ReadString();
			PointCode = db.ReadString();
			PointDesc = db.ReadString();
			PointPos = db.ReadPoint3D();
			PointGPSPos = db.ReadGpsPosition();
        	PointID = db.ReadUInt();
        	
        	HorizDistanceFrom1 = db.ReadDouble();
        	VertDistanceFrom1 = db.ReadXDouble();
        	HorizDistanceFrom2 = db.ReadDouble();
        	VertDistanceFrom2 = db.ReadXDouble();
        	
			State = (MeasureGPSState)db.ReadShort();
		}
		
		// virtual serialize on disk
		public override void Save(RecordFile db)
		{
        	// Stays false when the record could not be appended or opened for editing; in that
        	// case nothing is written and the record on disk is left as it was.
        	bool bMakeNew;

        	// The handle, the append and the field writes all happen under the file's lock, so two
        	// saves cannot interleave their fields in one record.
        	lock (db.SyncRoot)
        	{
				// The handle is taken from the file counter only once; after that it stays fixed
				// across saves.
				if (DataFlags == 0)
					DataFlags = db.IncrementCounter();
				
        		// A record still at the new-record position is appended. Any other record is
        		// rewritten in place at its stored position.
        		if (Handle == -1)
        		{
        			Handle = db.AppendRecord((short)ResourceIds.GetInt(117506), (ushort)ResourceIds.GetInt(117510), (uint)ResourceIds.GetInt(117514));
        			// the first time the record is saved: the timestamp
        			// is set here 
        			if(RecordDateTime.Ticks == 0)
        				RecordDateTime = DateTime.Now.ToUniversalTime();
        			// A position of zero or less means the append failed, so nothing is written.
        			bMakeNew = (Handle > 0);
        		}
        		else
        			bMakeNew = db.TryBeginEdit(Handle);
        		
        		if (bMakeNew)
        		{
        			// The base header comes first. The field order below must match Load exactly,
        			// because the file holds no field tags.
        			WriteTo(db);
        			
        			db.Write(RecordDateTime.Ticks);
        			
        			db.WriteString(Point1Name);
        			db.Write(Point1Pos);
        			db.Write(Point1GPSPos);
        			db.Write(Point1ID);
 
        			db.WriteString(Point2Name);
        			db.Write(Point2Pos);
        			db.Write(Point2GPSPos);
        			db.Write(Point2ID);
        			
        			db.WriteString(PointName);
        			db.WriteString(PointCode);
        			db.WriteString(PointDesc);
        			db.Write(PointPos);
        			db.Write(PointGPSPos);
        			db.Write(PointID);
        			
        			db.Write(HorizDistanceFrom1);
        			db.Write(VertDistanceFrom1);
        			db.Write(HorizDistanceFrom2);
        			db.Write(VertDistanceFrom2);

					// State goes last, as a 16-bit value. Load casts it back, so flag bits above
					// 16 bits would be lost.
					db.Write((short)State);
					db.CommitRecord();
        		}
        	}
		}
		
		// read from file for java implementation
		[Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		private void readObject(Java.IO.ObjectInputStream o)
		{
			// The read order must mirror writeObject field for field. For each point, Z.Value is
			// read before Z.IsValue.
			Point1Name = o.ReadUTF();
			Point1Pos.X = o.ReadDouble();
			Point1Pos.Y = o.ReadDouble();
			Point1Pos.Z.Value = o.ReadDouble();
			Point1Pos.Z.IsValue = o.ReadBoolean();
			Point1GPSPos.Latitude = o.ReadDouble();
			Point1GPSPos.Longitude = o.ReadDouble();
			Point1GPSPos.Height = o.ReadDouble();
			// A negative int restores the original unsigned ID, because the cast keeps the bits:
			// 4294967295 is written as -1 and read back as 4294967295.
			Point1ID = (UInt32)o.ReadInt();
			
			Point2Name = o.ReadUTF();
			Point2Pos.X = o.ReadDouble();
			Point2Pos.Y = o.ReadDouble();
			Point2Pos.Z.Value = o.ReadDouble();
			Point2Pos.Z.IsValue = o.ReadBoolean();
			Point2GPSPos.Latitude = o.ReadDouble();
			Point2GPSPos.Longitude = o.ReadDouble();
			Point2GPSPos.Height = o.ReadDouble();
			Point2ID = (UInt32)o.ReadInt();

			PointName = o.ReadUTF();
			PointCode = o.ReadUTF();
			PointDesc = o.ReadUTF();
			PointPos.X = o.ReadDouble();
			PointPos.Y = o.ReadDouble();
			PointPos.Z.Value = o.ReadDouble();
			PointPos.Z.IsValue = o.ReadBoolean();
			PointGPSPos.Latitude = o.ReadDouble();
			PointGPSPos.Longitude = o.ReadDouble();
			PointGPSPos.Height = o.ReadDouble();
			PointID = (UInt32)o.ReadInt();

			HorizDistanceFrom1 = o.ReadDouble();
			VertDistanceFrom1.Value = o.ReadDouble();
			VertDistanceFrom1.IsValue = o.ReadBoolean();
			HorizDistanceFrom2 = o.ReadDouble();
			VertDistanceFrom2.Value = o.ReadDouble();
			VertDistanceFrom2.IsValue = o.ReadBoolean();
			
			State = (MeasureGPSState)o.ReadShort();
		}
		
		// write to file for java implementation
		[Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		private void writeObject(Java.IO.ObjectOutputStream o)
		{
			// This order is the contract with readObject. Adding a field means changing both
			// methods in the same place.
			o.WriteUTF(Point1Name);
			o.WriteDouble(Point1Pos.X);
			o.WriteDouble(Point1Pos.Y);
			o.WriteDouble(Point1Pos.Z.Value);
			o.WriteBoolean(Point1Pos.Z.IsValue);
			o.WriteDouble(Point1GPSPos.Latitude);
			o.WriteDouble(Point1GPSPos.Longitude);
			o.WriteDouble(Point1GPSPos.Height);
			// The cast keeps all 32 bits, so IDs above int.MaxValue round-trip through readObject.
			o.WriteInt((int)Point1ID);
			
			o.WriteUTF(Point2Name);
			o.WriteDouble(Point2Pos.X);
			o.WriteDouble(Point2Pos.Y);
			o.WriteDouble(Point2Pos.Z.Value);
			o.WriteBoolean(Point2Pos.Z.IsValue);
			o.WriteDouble(Point2GPSPos.Latitude);
			o.WriteDouble(Point2GPSPos.Longitude);
			o.WriteDouble(Point2GPSPos.Height);
			o.WriteInt((int)Point2ID);

			o.WriteUTF(PointName);
			o.WriteUTF(PointCode);
			o.WriteUTF(PointDesc);
			o.WriteDouble(PointPos.X);
			o.WriteDouble(PointPos.Y);
			o.WriteDouble(PointPos.Z.Value);
			o.WriteBoolean(PointPos.Z.IsValue);
			o.WriteDouble(PointGPSPos.Latitude);
			o.WriteDouble(PointGPSPos.Longitude);
			o.WriteDouble(PointGPSPos.Height);
			o.WriteInt((int)PointID);

			o.WriteDouble(HorizDistanceFrom1);
			o.WriteDouble(VertDistanceFrom1.Value);
			o.WriteBoolean(VertDistanceFrom1.IsValue);
			o.WriteDouble(HorizDistanceFrom2);
			o.WriteDouble(VertDistanceFrom2.Value);
			o.WriteBoolean(VertDistanceFrom2.IsValue);
			
			o.WriteShort((short)State);
		}

        // to be able to undo a delete, records cannot be really deleted.
        // A record can be "deleted", which actually means "invalidated"
        // by setting a property (the Deleted property) so that no-one
        // is handling it.
        // The property point can be accessed directly, e.g.:
        //        fb.Deleted = true;
        public override bool Deleted
        {
            // Deleted lives as a bit in State, so it is saved and restored along with the other
            // flags. Clearing it leaves the remaining bits as they were.
            get { return ((int)State & ResourceIds.GetInt(117534)) == ResourceIds.GetInt(117538); }
            set
            {
                // Setting ORs the bit in and clearing ANDs it out with a mask, so the other State
                // flags are kept either way.
                if (value)
                    State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117526));
                else
                    State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117530));
            }
        }

        // is this an RTCM measurement (e.g., obtained injecting RTCM corrections
        // from an external GPS base)?
        public bool RTCM31Measure
        {
            // Stored as a bit in State in the same way as Deleted, so it persists through Save and
            // writeObject with no field of its own.
            get { return ((int)State & ResourceIds.GetInt(117542)) == ResourceIds.GetInt(117546); }
            set
            {
                if (value)
                    State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117550));
                else
                    State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117554));
            }
        }
        
        // was an EXTRASafe setting used to obtain this measure?
        public bool RTKExtraSafe
        {
            // Another State bit. The set and clear masks must stay complements of each other, or
            // setting this flag would change other flags.
            get { return ((int)State & ResourceIds.GetInt(117558)) == ResourceIds.GetInt(117562); }
            set
            {
                if (value)
                    State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117566));
                else
                    State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117570));
            }
        }
     }
}
