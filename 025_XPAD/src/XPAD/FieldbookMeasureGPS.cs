/*
 * Holds one GPS measurement record that links a base station to a measured point, with satellite
 * counts, precision figures, covariance values, timestamps and a State bit field. The record moves
 * through three paths: Load and Save against a RecordFile, where later fields are read only for
 * newer versions; Java object serialization through the exported readObject and writeObject hooks;
 * and DXF export as a line from base to point. Deleted and the flag properties all read and change
 * bits of State, and DrawBase and DxfOut test those bits before drawing or exporting. SetRTCM31
 * can replace the point's GPS position with a corrected one and keeps the difference in
 * PointRTCM31delta.
 */
using System;
using System.IO;
using Surveying;
using MIRITIA.Core;
using Java.IO;
using Java.Interop;
using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;

#nullable disable warnings

namespace XPAD
{
	public partial class FieldbookMeasureGPS : FieldbookBase
	{
		public string BaseName;

		/// <summary>
		/// Start of the line that DrawBase draws and DxfOut exports; its Z is written to DXF only
		/// when Z.IsValue is set.
		/// </summary>
		public XYZPoint BasePos;

		public GPSPosition BaseGPSPos;

		public uint BaseID;

		public float BaseAntennaHeight;

		public string PointName;

		public string PointCode;

		public string PointDesc;

		/// <summary>
		/// End of the drawn and exported line; SetRTCM31 leaves this projected position alone and
		/// changes only PointGPSPos.
		/// </summary>
		public XYZPoint PointPos;

		public GPSPosition PointGPSPos;

		/// <summary>
		/// Filled by SetRTCM31 when a correction succeeds, and reset when the correction is
		/// disabled or fails while RTCM31Measure is clear.
		/// </summary>
		public GPSPosition PointRTCM31delta;

		public uint PointID;

		public float RoverAntennaHeight;

		public short SatCountGPS;

		public short SatCountGLS;

		public short SatCountBDU;

		public short SatCountGAL;

		public float HDOP;

		public float VDOP;

		public float PDOP;

		public float GDOP;

		public float HRMS;

		public float VRMS;

		public GPSFixQuality Quality;

		public double CovXX;

		public double CovXY;

		public double CovXZ;

		public double CovYY;

		public double CovYZ;

		public double CovZZ;

		/// <summary>
		/// Bit field shared by Deleted, RTCM31Measure, RTKExtraSafe and the two linework
		/// properties, and tested directly by DrawBase and DxfOut; Save and the Java writer store
		/// it as a short.
		/// </summary>
		public MeasureGPSState State;

		public int EpochsCount;

		public DateTime UTCDateTimeBegin;

		public DateTime UTCDateTimeEnd;

		public short GPSModelID;

		public short AntennaModelID;

		public float XRMS;

		public float YRMS;

		public float AntennaTilt;

		public float AntennaAzimuth;

		public uint StkPointID;

		/// <summary>
		/// Deleted is not a separate field; it is one bit pattern inside State, so changing State
		/// directly can change this result too.
		/// </summary>
		public override bool Deleted
		{
			get
			{
				// Masks State with one looked-up value and compares the result with another, so
				// the test can match several bits or none.
				return ((int)State & ResourceIds.GetInt(117282)) == ResourceIds.GetInt(117286);
			}
			set
			{
				if (value)
				{
					// Setting ORs bits into State and clearing ANDs State with a mask, so every
					// other flag in State keeps its value.
					State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117274));
				}
				else
				{
					State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117278));
				}
			}
		}

		/// <summary>
		/// Marks that PointGPSPos already holds corrected coordinates; SetRTCM31 checks it so a
		/// correction is never applied twice.
		/// </summary>
		public bool RTCM31Measure
		{
			get
			{
				return ((int)State & ResourceIds.GetInt(117290)) == ResourceIds.GetInt(117294);
			}
			set
			{
				if (value)
				{
					State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117298));
				}
				else
				{
					State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117302));
				}
			}
		}

		public bool RTKExtraSafe
		{
			get
			{
				return ((int)State & ResourceIds.GetInt(117318)) == ResourceIds.GetInt(117322);
			}
			set
			{
				if (value)
				{
					State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117326));
				}
				else
				{
					State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117330));
				}
			}
		}

		/// <summary>
		/// The getter and setter look up different ResourceIds entries, so any change to the bit
		/// layout must update all four lookups together.
		/// </summary>
		public bool LineworkFirstPoint
		{
			get
			{
				return ((int)State & ResourceIds.GetInt(117342)) == ResourceIds.GetInt(117346);
			}
			set
			{
				if (value)
				{
					State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117334));
				}
				else
				{
					State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117338));
				}
			}
		}

		public bool LineworkPoint
		{
			get
			{
				return ((int)State & ResourceIds.GetInt(117358)) == ResourceIds.GetInt(117362);
			}
			set
			{
				if (value)
				{
					State = (MeasureGPSState)((int)State | ResourceIds.GetInt(117350));
				}
				else
				{
					State = (MeasureGPSState)((int)State & ResourceIds.GetInt(117354));
				}
			}
		}

		/// <summary>
		/// Every default comes from a ResourceIds lookup, and the string fields start empty rather
		/// than null, so Save and the Java writer can write them straight away.
		/// </summary>
		public FieldbookMeasureGPS()
		{
			RecordType = (FieldbookType)ResourceIds.GetInt(117014);
			BaseName = "";
			BasePos.Reset();
			BaseGPSPos.Reset();
			BaseID = (uint)ResourceIds.GetInt(117018);
			BaseAntennaHeight = ResourceIds.GetSingle(117022);
			PointName = "";
			PointCode = "";
			PointDesc = "";
			PointPos.Reset();
			PointGPSPos.Reset();
			PointRTCM31delta.Reset();
			PointID = (uint)ResourceIds.GetInt(117026);
			RoverAntennaHeight = ResourceIds.GetSingle(117030);
			SatCountBDU = (short)ResourceIds.GetInt(117034);
			SatCountGLS = (short)ResourceIds.GetInt(117038);
			SatCountGPS = (short)ResourceIds.GetInt(117042);
			SatCountGAL = (short)ResourceIds.GetInt(117046);
			HDOP = ResourceIds.GetSingle(117050);
			VDOP = ResourceIds.GetSingle(117054);
			PDOP = ResourceIds.GetSingle(117058);
			GDOP = ResourceIds.GetSingle(117062);
			HRMS = ResourceIds.GetSingle(117066);
			VRMS = ResourceIds.GetSingle(117070);
			XRMS = ResourceIds.GetSingle(117074);
			YRMS = ResourceIds.GetSingle(117078);
			Quality = (GPSFixQuality)ResourceIds.GetInt(117082);
			CovXX = ResourceIds.GetDouble(117086);
			CovXY = ResourceIds.GetDouble(117094);
			CovXZ = ResourceIds.GetDouble(117102);
			CovYY = ResourceIds.GetDouble(117110);
			CovYZ = ResourceIds.GetDouble(117118);
			CovZZ = ResourceIds.GetDouble(117126);
			// Deleted is set after State because its setter edits bits of State; if the two lines
			// swapped, this assignment would overwrite the deleted bit.
			State = (MeasureGPSState)ResourceIds.GetInt(117134);
			Deleted = ResourceIds.GetInt(117138) != 0;
			EpochsCount = ResourceIds.GetInt(117142);
			// The tick count comes from a lookup and goes to the DateTime constructor; Save later
			// writes these Ticks back unchanged.
			UTCDateTimeBegin = new DateTime((long)ResourceIds.GetInt(117146));
			UTCDateTimeEnd = new DateTime((long)ResourceIds.GetInt(117150));
			GPSModelID = (short)ResourceIds.GetInt(117154);
			AntennaModelID = (short)ResourceIds.GetInt(117158);
			AntennaTilt = ResourceIds.GetSingle(117162);
			AntennaAzimuth = ResourceIds.GetSingle(117166);
			StkPointID = (uint)ResourceIds.GetInt(117170);
		}

		/// <summary>
		/// Copies every field from fm, including the inherited Handle, DataFlags and layer and line
		/// type settings, so the copy saves onto the same record as fm.
		/// </summary>
		public void Assign(FieldbookMeasureGPS fm)
		{
			BaseAntennaHeight = fm.BaseAntennaHeight;
			BaseGPSPos = fm.BaseGPSPos;
			BaseID = fm.BaseID;
			BaseName = fm.BaseName;
			BasePos = fm.BasePos;
			ColorIndex = fm.ColorIndex;
			CovXX = fm.CovXX;
			CovXY = fm.CovXY;
			CovXZ = fm.CovXZ;
			CovYY = fm.CovYY;
			CovYZ = fm.CovYZ;
			CovZZ = fm.CovZZ;
			Deleted = fm.Deleted;
			GDOP = fm.GDOP;
			HDOP = fm.HDOP;
			HRMS = fm.HRMS;
			DataFlags = fm.DataFlags;
			SecondaryFlags = fm.SecondaryFlags;
			Handle = fm.Handle;
			LayerIndex = fm.LayerIndex;
			LineTypeIndex = fm.LineTypeIndex;
			LineTypeScale2 = fm.LineTypeScale2;
			PDOP = fm.PDOP;
			PointCode = fm.PointCode;
			PointDesc = fm.PointDesc;
			PointGPSPos = fm.PointGPSPos;
			PointRTCM31delta = fm.PointRTCM31delta;
			PointID = fm.PointID;
			PointName = fm.PointName;
			PointPos = fm.PointPos;
			Quality = fm.Quality;
			RecordDateTime = fm.RecordDateTime;
			RecordType = fm.RecordType;
			RoverAntennaHeight = fm.RoverAntennaHeight;
			SatCountBDU = fm.SatCountBDU;
			SatCountGLS = fm.SatCountGLS;
			SatCountGPS = fm.SatCountGPS;
			SatCountGAL = fm.SatCountGAL;
			IsEnabled = fm.IsEnabled;
			// State is copied after Deleted, so the final State bits come from fm exactly,
			// whatever the Deleted setter did just before.
			State = fm.State;
			VDOP = fm.VDOP;
			VRMS = fm.VRMS;
			EpochsCount = fm.EpochsCount;
			UTCDateTimeBegin = fm.UTCDateTimeBegin;
			UTCDateTimeEnd = fm.UTCDateTimeEnd;
			GPSModelID = fm.GPSModelID;
			AntennaModelID = fm.AntennaModelID;
			XRMS = fm.XRMS;
			YRMS = fm.YRMS;
			AntennaTilt = fm.AntennaTilt;
			AntennaAzimuth = fm.AntennaAzimuth;
			StkPointID = fm.StkPointID;
		}

		public override int EntityType()
		{
			return ResourceIds.GetInt(117174);
		}

		/// <summary>
		/// Draws only when both State tests pass and the record is not deleted; otherwise it
		/// returns the looked-up value and draws nothing.
		/// </summary>
		public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			if (((int)State & ResourceIds.GetInt(117178)) == ResourceIds.GetInt(117182) && ((int)State & ResourceIds.GetInt(117186)) == ResourceIds.GetInt(117190) && !Deleted)
			{
				if (cad.CalculatingExtension)
				{
					// While the CAD computes the drawing extension, the caller's mode is replaced
					// by a looked-up mode before the line is drawn.
					mode = (DrawingMode)ResourceIds.GetInt(117194);
				}
				// Passes Z.Value for both ends without checking IsValue, so a point with no height
				// is drawn with whatever value its Z field holds.
				return cad.DrawLine(BasePos.X, BasePos.Y, BasePos.Z.Value, PointPos.X, PointPos.Y, PointPos.Z.Value, iColor, iLType, iWidth, dGlobalLTScale, mode);
			}
			return ResourceIds.GetInt(117198) != 0;
		}

		public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
			// Uses the inverse of the DrawBase test, so only records that would be drawn are
			// exported.
			if (((int)State & ResourceIds.GetInt(117202)) != ResourceIds.GetInt(117206) || ((int)State & ResourceIds.GetInt(117210)) != ResourceIds.GetInt(117214) || Deleted)
			{
				return;
			}
			WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
			// Writes the entity type pair first and then the shared attributes from WriteDxf,
			// before the coordinate pairs.
			WriteDxf(sw, docMain);
			// Coordinates are formatted in the document's distance unit; the base gives the start
			// pair codes and the point gives the end pair codes.
			WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(BasePos.X, docMain.LineStore.Settings.DistanceUnit));
			WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(BasePos.Y, docMain.LineStore.Settings.DistanceUnit));
			// A height is written only when the point has one and 3D output was requested, so a 2D
			// export leaves out both Z pairs.
			if (BasePos.Z.IsValue && bDXF3D)
			{
				WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(BasePos.Z.Value, docMain.LineStore.Settings.DistanceUnit));
			}
			WriteDxfPair2(sw, StringTable.GetString2(17098), FormatDistance(PointPos.X, docMain.LineStore.Settings.DistanceUnit));
			WriteDxfPair2(sw, StringTable.GetString2(17103), FormatDistance(PointPos.Y, docMain.LineStore.Settings.DistanceUnit));
			if (PointPos.Z.IsValue && bDXF3D)
			{
				WriteDxfPair2(sw, StringTable.GetString2(17108), FormatDistance(PointPos.Z.Value, docMain.LineStore.Settings.DistanceUnit));
			}
		}

		/// <summary>
		/// Field order must match Save exactly; iPos becomes the Handle, which Save later uses to
		/// edit this record in place.
		/// </summary>
		public void Load(RecordFile db, long iPos, ushort iVersion)
		{
			Handle = iPos;
			ReadFrom(db);
			RecordDateTime = new DateTime(db.ReadLong());
			BaseName = db.ReadString();
			BasePos = db.ReadPoint3D();
			BaseGPSPos = db.ReadGpsPosition();
			BaseID = db.ReadUInt();
			BaseAntennaHeight = db.ReadFloat();
			PointName = db.ReadString();
			PointCode = db.ReadString();
			PointDesc = db.ReadString();
			PointPos = db.ReadPoint3D();
			PointGPSPos = db.ReadGpsPosition();
			PointID = db.ReadUInt();
			RoverAntennaHeight = db.ReadFloat();
			SatCountGPS = db.ReadShort();
			SatCountGLS = db.ReadShort();
			SatCountBDU = db.ReadShort();
			HDOP = db.ReadFloat();
			VDOP = db.ReadFloat();
			PDOP = db.ReadFloat();
			GDOP = db.ReadFloat();
			HRMS = db.ReadFloat();
			VRMS = db.ReadFloat();
			Quality = (GPSFixQuality)db.ReadShort();
			CovXX = db.ReadDouble();
			CovXY = db.ReadDouble();
			CovXZ = db.ReadDouble();
			CovYY = db.ReadDouble();
			CovYZ = db.ReadDouble();
			CovZZ = db.ReadDouble();
			State = (MeasureGPSState)db.ReadShort();
			EpochsCount = db.ReadInt();
			// Each newer version adds fields at the end, so the version checks nest. A record
			// below a threshold stops reading there, and the later fields keep the values the
			// object already had, such as the constructor defaults.
			if (iVersion >= ResourceIds.GetInt(117218))
			{
				UTCDateTimeBegin = new DateTime(db.ReadLong());
				UTCDateTimeEnd = new DateTime(db.ReadLong());
				if (iVersion >= ResourceIds.GetInt(117222))
				{
					GPSModelID = db.ReadShort();
					AntennaModelID = db.ReadShort();
					if (iVersion >= ResourceIds.GetInt(117226))
					{
						XRMS = db.ReadFloat();
						YRMS = db.ReadFloat();
						if (iVersion >= ResourceIds.GetInt(117230))
						{
							AntennaTilt = db.ReadFloat();
							AntennaAzimuth = db.ReadFloat();
							StkPointID = db.ReadUInt();
							if (iVersion >= ResourceIds.GetInt(117234))
							{
								SatCountGAL = db.ReadShort();
								if (iVersion >= ResourceIds.GetInt(117238))
								{
									PointRTCM31delta = db.ReadGpsPosition();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs entirely under db.SyncRoot, so getting the counter, appending the record and
		/// writing its fields happen as one step for other code that locks the same object.
		/// </summary>
		public override void Save(RecordFile db)
		{
			lock (db.SyncRoot)
			{
				bool editing;
				// A zero DataFlags gets the next counter value from the file once; a nonzero value
				// is kept on later saves.
				if (DataFlags == 0u)
				{
					DataFlags = db.IncrementCounter();
				}
				if (Handle == ResourceIds.GetInt(117250))
				{
					// A Handle equal to the looked-up sentinel means the record is new, so a slot
					// is appended and its position becomes the Handle.
					Handle = db.AppendRecord((short)ResourceIds.GetInt(117254), (ushort)ResourceIds.GetInt(117258), (uint)ResourceIds.GetInt(117262));
					if (RecordDateTime.Ticks == ResourceIds.GetInt(117266))
					{
						// A new record without a timestamp is stamped with the current UTC time.
						RecordDateTime = DateTime.Now.ToUniversalTime();
					}
					// For a new record, writing goes ahead only if the append returned a usable
					// position; for an existing one, TryBeginEdit decides.
					editing = Handle > ResourceIds.GetInt(117270);
				}
				else
				{
					editing = db.TryBeginEdit(Handle);
				}
				if (!editing)
				{
					// Returns without writing or committing when no record could be opened, so the
					// object stays unsaved with no error raised.
					return;
				}
				// The base fields go first, then every field in Load's order including the newest,
				// so Load reads a saved record in full only when it is given the current version.
				WriteTo(db);
				db.Write(RecordDateTime.Ticks);
				db.WriteString(BaseName);
				db.Write(BasePos);
				db.Write(BaseGPSPos);
				db.Write(BaseID);
				db.Write(BaseAntennaHeight);
				db.WriteString(PointName);
				db.WriteString(PointCode);
				db.WriteString(PointDesc);
				db.Write(PointPos);
				db.Write(PointGPSPos);
				db.Write(PointID);
				db.Write(RoverAntennaHeight);
				db.Write(SatCountGPS);
				db.Write(SatCountGLS);
				db.Write(SatCountBDU);
				db.Write(HDOP);
				db.Write(VDOP);
				db.Write(PDOP);
				db.Write(GDOP);
				db.Write(HRMS);
				db.Write(VRMS);
				db.Write((short)Quality);
				db.Write(CovXX);
				db.Write(CovXY);
				db.Write(CovXZ);
				db.Write(CovYY);
				db.Write(CovYZ);
				db.Write(CovZZ);
				db.Write((short)State);
				db.Write(EpochsCount);
				db.Write(UTCDateTimeBegin.Ticks);
				db.Write(UTCDateTimeEnd.Ticks);
				db.Write(GPSModelID);
				db.Write(AntennaModelID);
				db.Write(XRMS);
				db.Write(YRMS);
				db.Write(AntennaTilt);
				db.Write(AntennaAzimuth);
				db.Write(StkPointID);
				db.Write(SatCountGAL);
				db.Write(PointRTCM31delta);
				// Commit ends the write that began with AppendRecord or TryBeginEdit.
				db.CommitRecord();
			}
		}

		/// <summary>
		/// Exported as the Java readObject hook so Java serialization calls it; the read order must
		/// match ObjectOutputStreamWriteObject field for field.
		/// </summary>
		[Export("readObject", Throws = new Type[] { typeof(global::Java.IO.IOException), typeof(global::Java.Lang.ClassNotFoundException) })]
		private void ObjectInputStreamReadObject(ObjectInputStream stream)
		{
			BaseAntennaHeight = stream.ReadFloat();
			BaseGPSPos.Latitude = stream.ReadDouble();
			BaseGPSPos.Longitude = stream.ReadDouble();
			BaseGPSPos.Height = stream.ReadDouble();
			BaseID = (uint)stream.ReadInt();
			BaseName = stream.ReadUTF();
			BasePos.X = stream.ReadDouble();
			BasePos.Y = stream.ReadDouble();
			// Height is stored as a value plus an IsValue flag, so the two are restored
			// separately, keeping a missing height distinct from zero.
			BasePos.Z.Value = stream.ReadDouble();
			BasePos.Z.IsValue = stream.ReadBoolean();
			ColorIndex = stream.ReadShort();
			CovXX = stream.ReadDouble();
			CovXY = stream.ReadDouble();
			CovXZ = stream.ReadDouble();
			CovYY = stream.ReadDouble();
			CovYZ = stream.ReadDouble();
			CovZZ = stream.ReadDouble();
			GDOP = stream.ReadFloat();
			HDOP = stream.ReadFloat();
			HRMS = stream.ReadFloat();
			PDOP = stream.ReadFloat();
			PointCode = stream.ReadUTF();
			PointDesc = stream.ReadUTF();
			PointGPSPos.Latitude = stream.ReadDouble();
			PointGPSPos.Longitude = stream.ReadDouble();
			PointGPSPos.Height = stream.ReadDouble();
			PointRTCM31delta.Latitude = stream.ReadDouble();
			PointRTCM31delta.Longitude = stream.ReadDouble();
			PointRTCM31delta.Height = stream.ReadDouble();
			PointID = (uint)stream.ReadInt();
			PointName = stream.ReadUTF();
			PointPos.X = stream.ReadDouble();
			PointPos.Y = stream.ReadDouble();
			PointPos.Z.Value = stream.ReadDouble();
			PointPos.Z.IsValue = stream.ReadBoolean();
			Quality = (GPSFixQuality)stream.ReadShort();
			RecordDateTime = new DateTime(stream.ReadLong());
			RoverAntennaHeight = stream.ReadFloat();
			SatCountBDU = stream.ReadShort();
			SatCountGLS = stream.ReadShort();
			SatCountGPS = stream.ReadShort();
			SatCountGAL = stream.ReadShort();
			State = (MeasureGPSState)stream.ReadShort();
			VDOP = stream.ReadFloat();
			VRMS = stream.ReadFloat();
			EpochsCount = stream.ReadInt();
			UTCDateTimeBegin = new DateTime(stream.ReadLong());
			UTCDateTimeEnd = new DateTime(stream.ReadLong());
			GPSModelID = stream.ReadShort();
			AntennaModelID = stream.ReadShort();
			AntennaTilt = stream.ReadFloat();
			AntennaAzimuth = stream.ReadFloat();
			// The int read back is cast to uint to undo the cast made when writing.
			StkPointID = (uint)stream.ReadInt();
		}

		/// <summary>
		/// Exported as the Java writeObject hook; its field order is the contract that
		/// ObjectInputStreamReadObject follows.
		/// </summary>
		[Export("writeObject", Throws = new Type[] { typeof(global::Java.IO.IOException), typeof(global::Java.Lang.ClassNotFoundException) })]
		private void ObjectOutputStreamWriteObject(ObjectOutputStream stream)
		{
			stream.WriteFloat(BaseAntennaHeight);
			stream.WriteDouble(BaseGPSPos.Latitude);
			stream.WriteDouble(BaseGPSPos.Longitude);
			stream.WriteDouble(BaseGPSPos.Height);
			stream.WriteInt((int)BaseID);
			stream.WriteUTF(BaseName);
			stream.WriteDouble(BasePos.X);
			stream.WriteDouble(BasePos.Y);
			stream.WriteDouble(BasePos.Z.Value);
			stream.WriteBoolean(BasePos.Z.IsValue);
			stream.WriteShort(ColorIndex);
			stream.WriteDouble(CovXX);
			stream.WriteDouble(CovXY);
			stream.WriteDouble(CovXZ);
			stream.WriteDouble(CovYY);
			stream.WriteDouble(CovYZ);
			stream.WriteDouble(CovZZ);
			stream.WriteFloat(GDOP);
			stream.WriteFloat(HDOP);
			stream.WriteFloat(HRMS);
			stream.WriteFloat(PDOP);
			stream.WriteUTF(PointCode);
			stream.WriteUTF(PointDesc);
			stream.WriteDouble(PointGPSPos.Latitude);
			stream.WriteDouble(PointGPSPos.Longitude);
			stream.WriteDouble(PointGPSPos.Height);
			stream.WriteDouble(PointRTCM31delta.Latitude);
			stream.WriteDouble(PointRTCM31delta.Longitude);
			stream.WriteDouble(PointRTCM31delta.Height);
			stream.WriteInt((int)PointID);
			stream.WriteUTF(PointName);
			stream.WriteDouble(PointPos.X);
			stream.WriteDouble(PointPos.Y);
			stream.WriteDouble(PointPos.Z.Value);
			stream.WriteBoolean(PointPos.Z.IsValue);
			stream.WriteShort((short)Quality);
			stream.WriteLong(RecordDateTime.Ticks);
			stream.WriteFloat(RoverAntennaHeight);
			stream.WriteShort(SatCountBDU);
			stream.WriteShort(SatCountGLS);
			stream.WriteShort(SatCountGPS);
			stream.WriteShort(SatCountGAL);
			stream.WriteShort((short)State);
			stream.WriteFloat(VDOP);
			stream.WriteFloat(VRMS);
			stream.WriteInt(EpochsCount);
			stream.WriteLong(UTCDateTimeBegin.Ticks);
			stream.WriteLong(UTCDateTimeEnd.Ticks);
			stream.WriteShort(GPSModelID);
			stream.WriteShort(AntennaModelID);
			stream.WriteFloat(AntennaTilt);
			stream.WriteFloat(AntennaAzimuth);
			stream.WriteInt((int)StkPointID);
		}

		/// <summary>
		/// Applies the localizer's correction to PointGPSPos at most once, using RTCM31Measure as
		/// the guard.
		/// </summary>
		public void SetRTCM31(CoordinateLocalizer localization)
		{
			if (localization.Rtcm31Enabled)
			{
				// On success the localizer returns both the corrected position and its delta from
				// the raw position.
				if (localization.TryApplyRtcm1023(PointGPSPos, out var retGPSPos, out var retGPSDelta))
				{
					// If the flag is already set, the position is corrected already, so a second
					// correction is skipped and the stored delta stays as it is.
					if (!RTCM31Measure)
					{
						RTCM31Measure = ResourceIds.GetInt(117306) != 0;
						PointGPSPos = retGPSPos;
						PointRTCM31delta = retGPSDelta;
					}
				}
				else
				{
					// When the correction cannot be applied, the flag and delta are cleared unless
					// PointGPSPos already holds corrected coordinates, which are not changed back.
					if (!RTCM31Measure)
					{
						RTCM31Measure = ResourceIds.GetInt(117310) != 0;
						PointRTCM31delta.Reset();
					}
				}
			}
			else
			{
				// With correction disabled, a record not yet corrected gets its flag set from the
				// lookup and its delta cleared; a record already corrected keeps both.
				if (!RTCM31Measure)
				{
					RTCM31Measure = ResourceIds.GetInt(117314) != 0;
					PointRTCM31delta.Reset();
				}
			}
		}
	}
}
