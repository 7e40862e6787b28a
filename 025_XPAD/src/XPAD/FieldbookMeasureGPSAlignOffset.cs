/*
 * Stores one survey fieldbook record: two reference points and a measured point, each with a name,
 * local XYZ position, GPS position and ID, plus a stored distance, horizontal offset and optional
 * vertical offset. For display and DXF export, the code passes the two reference points and the
 * measured point's X/Y to Maths.XYZ2DistSq, which returns an offset point. Lines are then drawn or
 * written between that offset point, the reference points and the measured point. The record
 * persists to a RecordFile through Load/Save and to Java object streams through
 * ReadObject/WriteObject, each pair using one fixed field order. State carries both the record
 * kind and the Deleted, RTCM31Measure and RTKExtraSafe flag bits.
 */
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using Java.Lang;
using Java.Util;
using Java.IO;
using System;
using System.IO;
using Surveying;

namespace XPAD
{
    public partial class FieldbookMeasureGPSAlignOffset : FieldbookBase
    {
        /// <summary>
        /// First reference point; with Point2 it defines the baseline that DrawBase and DxfOut
        /// draw.
        /// </summary>
        public string Point1Name;
        public XYZPoint Point1Pos;
        public GPSPosition Point1GPSPos;
        public UInt32 Point1ID;

        public string Point2Name;
        public XYZPoint Point2Pos;
        public GPSPosition Point2GPSPos;
        public UInt32 Point2ID;

        /// <summary>
        /// Measured point; its X/Y, not its Z, are what feed the offset calculation.
        /// </summary>
        public string PointName;
        public string PointCode;
        public string PointDesc;
        public XYZPoint PointPos;
        public GPSPosition PointGPSPos;
        public UInt32 PointID;

        /// <summary>
        /// Distance and HorizOffset are stored and persisted as given; nothing here recomputes them
        /// from the positions.
        /// </summary>
        public double Distance;
        public double HorizOffset;
        /// <summary>
        /// XDouble pairs Value with IsValue, so an absent vertical offset is kept apart from a zero
        /// one.
        /// </summary>
        public XDouble VertOffset;

        public bool ReferencePointFirst;

        /// <summary>
        /// Kind bits under MeasureGPSAlignOffsetMask and flag bits share this value, and both
        /// formats persist it as a short.
        /// </summary>
        public MeasureGPSState State;

        /// <summary>
        /// Starts with State equal to the bare kind value, so every flag bit, including Deleted,
        /// begins cleared.
        /// </summary>
        public FieldbookMeasureGPSAlignOffset():base()
        {
            Point1Name  = "";
            Point1Pos.Reset();
            Point1GPSPos.Reset();
            Point1ID = 0;

            Point2Name = "";
            Point2Pos.Reset();
            Point2GPSPos.Reset();
            Point2ID = 0;

            PointName = "";
            PointCode = "";
            PointDesc = "";
            PointPos.Reset();
            PointGPSPos.Reset();
            PointID = 0;

            Distance = 0.0;
            HorizOffset = 0.0;
            // Marks the vertical offset as absent rather than measured as zero.
            VertOffset.IsValue = false;
            VertOffset.Value = 0;

            ReferencePointFirst = false;

            State = MeasureGPSState.IsMeasureGPSAlignOffset;
        }

        /// <summary>
        /// Copies every persisted field and the base attributes, including Handle, so a later Save
        /// of the copy edits the same stored record instead of appending a new one. A new field
        /// must be added here and in Load, Save, ReadObject and WriteObject together.
        /// </summary>
        public void Assign(FieldbookMeasureGPSAlignOffset fm)
        {
            ColorIndex                = fm.ColorIndex;
            // Deleted is a bit of State, so the State copy further down sets the deleted flag as
            // well.
            Deleted                   = fm.Deleted;
            Distance                  = fm.Distance;
            HorizOffset               = fm.HorizOffset;
            DataFlags                 = fm.DataFlags;
            SecondaryFlags            = fm.SecondaryFlags;
            Handle                    = fm.Handle;
            LayerIndex                = fm.LayerIndex;
            LineTypeIndex             = fm.LineTypeIndex;
            LineTypeScale2            = fm.LineTypeScale2;
            Point1GPSPos              = fm.Point1GPSPos;
            Point1ID                  = fm.Point1ID;
            Point1Name                = fm.Point1Name;
            Point1Pos                 = fm.Point1Pos;
            Point2GPSPos              = fm.Point2GPSPos;
            Point2ID                  = fm.Point2ID;
            Point2Name                = fm.Point2Name;
            Point2Pos                 = fm.Point2Pos;
            PointCode                 = fm.PointCode;
            PointDesc                 = fm.PointDesc;
            PointGPSPos               = fm.PointGPSPos;
            PointID                   = fm.PointID;
            PointName                 = fm.PointName;
            PointPos                  = fm.PointPos;
            RecordDateTime            = fm.RecordDateTime;
            RecordType                = fm.RecordType;
            ReferencePointFirst       = fm.ReferencePointFirst;
            IsEnabled                 = fm.IsEnabled;
            State                     = fm.State;
            VertOffset                = fm.VertOffset;
        }

        public override int EntityType()
        {
            // Identifies this record type to callers that branch on EntityType.
            return (int)FieldbookIDs.MeasureGPSAlignOffsetRecord;
        }

        public override bool DrawBase(XCAD cad, DrawingMode mode, 
                                 short iColor, short iLType,
                                 short iWidth, float dGlobalLTScale)
        {
            // Drawing happens only when the bits under MeasureGPSAlignOffsetMask equal the
            // align-offset kind and the record is not flagged deleted.
            if ((State & MeasureGPSState.MeasureGPSAlignOffsetMask) == MeasureGPSState.IsMeasureGPSAlignOffset)
            {
                if ((State & MeasureGPSState.MeasureGPSAlignOffsetMask) == MeasureGPSState.IsMeasureGPSAlignOffset)
                {
                    if (Deleted == false)
                    {
                        // Baseline from Point1 to Point2; Z.Value is passed whether or not
                        // Z.IsValue is set.
                        bool b1 = cad.DrawLine(Point1Pos.X, Point1Pos.Y, Point1Pos.Z.Value,
                            Point2Pos.X, Point2Pos.Y, Point2Pos.Z.Value,
                            iColor, iLType, iWidth, dGlobalLTScale, mode);

                        double dOffsetX;
                        double dOffsetY;
                        XDouble dOffsetZ;
                        double dAngle;
                        double dAngleV;
                        // Gives the offset point in dOffsetX, dOffsetY and dOffsetZ; the two angle
                        // outputs go unused here.
                        Maths.XYZ2DistSq(Point1Pos.X, Point1Pos.Y, Point1Pos.Z, Point2Pos.X, Point2Pos.Y, Point2Pos.Z, 
                                         PointPos.X, PointPos.Y,
                                         out dOffsetX, out dOffsetY, out dOffsetZ, out dAngle, out dAngleV);

                        // Line from the offset point to the measured point; its width comes from a
                        // resource lookup, not from iWidth, so it can differ from the baseline.
                        bool b2 = cad.DrawLine(dOffsetX, dOffsetY, dOffsetZ.Value,
                                               PointPos.X, PointPos.Y, PointPos.Z.Value,
                                               iColor, iLType, (short)ResourceIds.GetInt(117642), dGlobalLTScale, mode);

                        // Both lines are already drawn, and the result is true if either call
                        // reported success.
                        return b1 | b2;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes three LINE entities: Point1 to Point2, offset point to Point1, and offset point
        /// to measured point. Codes 10/20/30 are start coordinates and 11/21/31 end coordinates in
        /// DXF. A Z code is written only when that Z is valid and bDXF3D is true, so 2D export or a
        /// missing height gives a line with X/Y only.
        /// </summary>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            if ((State & MeasureGPSState.MeasureGPSAlignOffsetMask) == MeasureGPSState.IsMeasureGPSAlignOffset)
            {
                if ((State & MeasureGPSState.MeasureGPSAlignOffsetMask) == MeasureGPSState.IsMeasureGPSAlignOffset)
                {
                    if (Deleted == false)
                    {
                        WriteDxfPair2(sw, "LINE", "Point_Offset");
                        WriteDxf(sw, docMain);
                        // Every coordinate passes through FormatDistance with the document's
                        // distance unit, so exported values follow the current unit setting.
                        WriteDxfPair2(sw, "10", FormatDistance(Point1Pos.X, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "20", FormatDistance(Point1Pos.Y, docMain.LineStore.Units.DistanceUnit));
                        if (Point1Pos.Z.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "30", FormatDistance(Point1Pos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "11", FormatDistance(Point2Pos.X, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "21", FormatDistance(Point2Pos.Y, docMain.LineStore.Units.DistanceUnit));
                        if (Point2Pos.Z.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "31", FormatDistance(Point2Pos.Z.Value, docMain.LineStore.Units.DistanceUnit));

                        // The offset point is computed the same way as in DrawBase, so the
                        // exported lines match the drawn ones.
                        double dOffsetX;
                        double dOffsetY;
                        XDouble dOffsetZ;
                        double dAngle;
                        double dAngleV;
                        Maths.XYZ2DistSq(Point1Pos.X, Point1Pos.Y, Point1Pos.Z,
                                         Point2Pos.X, Point2Pos.Y, Point2Pos.Z,
                                         PointPos.X, PointPos.Y,
                                         out dOffsetX, out dOffsetY, out dOffsetZ, out dAngle, out dAngleV);

                        WriteDxfPair2(sw, "LINE", "Point_Offset");
                        WriteDxf(sw, docMain);
                        WriteDxfPair2(sw, "10", FormatDistance(dOffsetX, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "20", FormatDistance(dOffsetY, docMain.LineStore.Units.DistanceUnit));
                        if (dOffsetZ.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "30", FormatDistance(dOffsetZ.Value, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "11", FormatDistance(Point1Pos.X, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "21", FormatDistance(Point1Pos.Y, docMain.LineStore.Units.DistanceUnit));
                        if (Point1Pos.Z.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "31", FormatDistance(Point1Pos.Z.Value, docMain.LineStore.Units.DistanceUnit));

                        WriteDxfPair2(sw, "LINE", "Point_Offset");
                        WriteDxf(sw, docMain);
                        WriteDxfPair2(sw, "10", FormatDistance(dOffsetX, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "20", FormatDistance(dOffsetY, docMain.LineStore.Units.DistanceUnit));
                        if (dOffsetZ.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "30", FormatDistance(dOffsetZ.Value, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "11", FormatDistance(PointPos.X, docMain.LineStore.Units.DistanceUnit));
                        WriteDxfPair2(sw, "21", FormatDistance(PointPos.Y, docMain.LineStore.Units.DistanceUnit));
                        if (PointPos.Z.IsValue == true)
                            if (bDXF3D == true)
                                WriteDxfPair2(sw, "31", FormatDistance(PointPos.Z.Value, docMain.LineStore.Units.DistanceUnit));
                    }
                }
            }
        }

        /// <summary>
        /// Keeping iPos as Handle makes a later Save take the edit path on this record. Fields must
        /// be read in exactly the order Save writes them: base fields, timestamp ticks, the three
        /// point groups, the offsets, then the flag and State.
        /// </summary>
        public void Load(RecordFile db, long iPos)
        {
            Handle = iPos;

            ReadFrom(db);
            // Save stores UTC ticks, but this constructor gives a DateTime whose Kind is
            // unspecified.
            RecordDateTime      = new System.DateTime(db.ReadLong());

            Point1Name          = db.ReadString();
            Point1Pos           = db.ReadPoint3D();
            Point1GPSPos        = db.ReadGpsPosition();
            Point1ID            = db.ReadUInt();

            Point2Name          = db.ReadString();
            Point2Pos           = db.ReadPoint3D();
            Point2GPSPos        = db.ReadGpsPosition();
            Point2ID            = db.ReadUInt();

            PointName           = db.ReadString();
            PointCode           = db.ReadString();
            PointDesc           = db.ReadString();
            PointPos            = db.ReadPoint3D();
            PointGPSPos         = db.ReadGpsPosition();
            PointID             = db.ReadUInt();

            Distance            = db.ReadDouble();
            HorizOffset         = db.ReadDouble();
            VertOffset          = db.ReadXDouble();

            ReferencePointFirst = db.ReadBool();
            // Restores both the kind bits and the flags in one step.
            State               = (MeasureGPSState)db.ReadShort();
        }

        override public void Save(RecordFile db)
        {
            // Holding SyncRoot keeps the counter increment, append or edit start, field writes and
            // commit together against other users of the same RecordFile.
            lock (db.SyncRoot)
            {
                bool bInsert = true;
                // A zero DataFlags gets the file's next counter value once; nonzero values stay as
                // they are on later saves.
                if (DataFlags == 0)
                    DataFlags = db.IncrementCounter();

                // A Handle of -1 means the record is not yet stored, so a new slot is appended.
                // The three append arguments come from resource lookups.
                if (Handle == -1)
                {
                    Handle = db.AppendRecord((short)ResourceIds.GetInt(117678), (ushort)ResourceIds.GetInt(117682), (uint)ResourceIds.GetInt(117686));

                    // Only a record without a timestamp gets the current UTC time, so re-saving
                    // keeps the original time.
                    if (RecordDateTime.Ticks == 0)
                        RecordDateTime = DateTime.Now.ToUniversalTime();


                    // Writing goes ahead only for a positive handle. On a zero or negative result
                    // nothing is written, and Handle keeps that value, so a later Save goes
                    // through TryBeginEdit instead of appending again.
                    if (Handle > 0)
                        bInsert = true;
                    else
                        bInsert = false;
                }
                else
                {
                    // If the edit cannot begin, nothing is written and the stored record stays
                    // unchanged.
                    bInsert = db.TryBeginEdit(Handle);
                }

                if (bInsert == true)
                {
                    // Write order must mirror Load field for field; any mismatch shifts every
                    // field that follows.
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

                    db.Write(Distance);
                    db.Write(HorizOffset);
                    db.Write(VertOffset);

                    db.Write(ReferencePointFirst);
                    db.Write((short)State);

                    // Ends the append or edit begun above; the record is written only after this
                    // call.
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Java serialization hook for readObject. It restores only this class's fields, in
        /// WriteObject's order; base attributes such as Handle, ColorIndex and RecordDateTime are
        /// not in this stream.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(ClassNotFoundException) })]
        void ReadObject(ObjectInputStream stream)
        {
            // ReadUTF/WriteUTF use Java's length-prefixed modified UTF-8, which limits each
            // encoded string to 65535 bytes.
            Point1Name = stream.ReadUTF();
            Point1Pos.X = stream.ReadDouble();
            Point1Pos.Y = stream.ReadDouble();
            // A coordinate's Z is stored as its value followed by its validity flag.
            Point1Pos.Z.Value = stream.ReadDouble();
            Point1Pos.Z.IsValue = stream.ReadBoolean();
            // Only latitude, longitude and height of a GPS position travel in this format.
            Point1GPSPos.Latitude = stream.ReadDouble();
            Point1GPSPos.Longitude = stream.ReadDouble();
            Point1GPSPos.Height = stream.ReadDouble();
            // IDs pass through a signed int. Under default unchecked conversion, 3000000000 is
            // written as -1294967296 and read back as 3000000000.
            Point1ID = (UInt32)stream.ReadInt();

            Point2Name = stream.ReadUTF();
            Point2Pos.X = stream.ReadDouble();
            Point2Pos.Y = stream.ReadDouble();
            Point2Pos.Z.Value = stream.ReadDouble();
            Point2Pos.Z.IsValue = stream.ReadBoolean();
            Point2GPSPos.Latitude = stream.ReadDouble();
            Point2GPSPos.Longitude = stream.ReadDouble();
            Point2GPSPos.Height = stream.ReadDouble();
            Point2ID = (UInt32)stream.ReadInt();

            PointName = stream.ReadUTF();
            PointCode = stream.ReadUTF();
            PointDesc = stream.ReadUTF();
            PointPos.X = stream.ReadDouble();
            PointPos.Y = stream.ReadDouble();
            PointPos.Z.Value = stream.ReadDouble();
            PointPos.Z.IsValue = stream.ReadBoolean();
            PointGPSPos.Latitude = stream.ReadDouble();
            PointGPSPos.Longitude = stream.ReadDouble();
            PointGPSPos.Height = stream.ReadDouble();
            PointID = (UInt32)stream.ReadInt();

            Distance = stream.ReadDouble();
            HorizOffset = stream.ReadDouble();
            VertOffset.Value = stream.ReadDouble();
            VertOffset.IsValue = stream.ReadBoolean();

            ReferencePointFirst = stream.ReadBoolean();
            State = (MeasureGPSState)stream.ReadShort();
        }

        /// <summary>
        /// Java serialization hook for writeObject; its field order defines what ReadObject must
        /// read back.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(ClassNotFoundException) })]
        void WriteObject(ObjectOutputStream stream)
        {
            stream.WriteUTF(Point1Name);
            stream.WriteDouble(Point1Pos.X);
            stream.WriteDouble(Point1Pos.Y);
            stream.WriteDouble(Point1Pos.Z.Value);
            stream.WriteBoolean(Point1Pos.Z.IsValue);
            stream.WriteDouble(Point1GPSPos.Latitude);
            stream.WriteDouble(Point1GPSPos.Longitude);
            stream.WriteDouble(Point1GPSPos.Height);
            stream.WriteInt((int)Point1ID);

            stream.WriteUTF(Point2Name);
            stream.WriteDouble(Point2Pos.X);
            stream.WriteDouble(Point2Pos.Y);
            stream.WriteDouble(Point2Pos.Z.Value);
            stream.WriteBoolean(Point2Pos.Z.IsValue);
            stream.WriteDouble(Point2GPSPos.Latitude);
            stream.WriteDouble(Point2GPSPos.Longitude);
            stream.WriteDouble(Point2GPSPos.Height);
            stream.WriteInt((int)Point2ID);

            stream.WriteUTF(PointName);
            stream.WriteUTF(PointCode);
            stream.WriteUTF(PointDesc);
            stream.WriteDouble(PointPos.X);
            stream.WriteDouble(PointPos.Y);
            stream.WriteDouble(PointPos.Z.Value);
            stream.WriteBoolean(PointPos.Z.IsValue);
            stream.WriteDouble(PointGPSPos.Latitude);
            stream.WriteDouble(PointGPSPos.Longitude);
            stream.WriteDouble(PointGPSPos.Height);
            stream.WriteInt((int)PointID);

            stream.WriteDouble(Distance);
            stream.WriteDouble(HorizOffset);
            stream.WriteDouble(VertOffset.Value);
            stream.WriteBoolean(VertOffset.IsValue);

            stream.WriteBoolean(ReferencePointFirst);
            stream.WriteShort((short)State);
        }

        /// <summary>
        /// The flag is kept in State: setting ORs the bit in, and clearing ANDs with its
        /// complement, so the kind bits and the other flags are left unchanged.
        /// </summary>
        public override bool Deleted
        {
            get { return (State & MeasureGPSState.Deleted) == MeasureGPSState.Deleted; }
            set { if (value == true) State |= MeasureGPSState.Deleted; else State &= ~MeasureGPSState.Deleted; }
        }

        /// <summary>
        /// Flag kept as a bit of State with the same set and clear pattern, so it persists in both
        /// storage formats with no field of its own.
        /// </summary>
        public bool RTCM31Measure
        {
            get { return (State & MeasureGPSState.RTCM31Measure) == MeasureGPSState.RTCM31Measure; }
            set { if (value == true) State |= MeasureGPSState.RTCM31Measure; else State &= ~MeasureGPSState.RTCM31Measure; }
        }

        /// <summary>
        /// Also a State bit; setting or clearing it leaves the kind bits and the other flags
        /// unchanged.
        /// </summary>
        public bool RTKExtraSafe
        {
            get { return (State & MeasureGPSState.RTKExtraSafe) == MeasureGPSState.RTKExtraSafe; }
            set { if (value == true) State |= MeasureGPSState.RTKExtraSafe; else State &= ~MeasureGPSState.RTKExtraSafe; }
        }
    }
}
