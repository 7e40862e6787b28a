/*
 * Holds one stakeout report entry and stores it as a RecordFile record tied to a sub-document.
 * Each entry pairs a staked point and position with a target point and position, plus station,
 * offset, slope and a second value for each. Reset sets defaults, Load reads the fields in order,
 * and Save appends on the first call and then rewrites them in that same order.
 */
using System;
using MIRITIA;
using MIRITIA.Core;
using Surveying;


namespace XPAD.Survey
{
    public class StakeoutData
    {
        /// <summary>
        /// Record position, which stays -1 until Save appends the record.
        /// </summary>
        public long iRecPos;
        public int ID;
        public uint IDSubDoc;

        public StakeoutDataType ReportDataType;
        public DateTime RecordDateTime;
        public string StakedPoint, TargetPoint;
        public XYZPoint StakedPosition, TargetPosition;
        public double StakedStation, TargetStation;
        public double StakedOffset, TargetOffset;
        public double StakedSlope, TargetSlope;
        public double StakedValue2, TargetValue2;

        public StakeoutData()
        {
            Reset();
        }

        public void Reset()
        {
            ID=-1;
            iRecPos=-1;
            IDSubDoc=0;

            ReportDataType=StakeoutDataType.Cartesian;
            // Timestamps here are UTC. Save replaces this value again when it first appends the
            // record.
            RecordDateTime=DateTime.Now.ToUniversalTime();
            StakedPoint="";
            TargetPoint="";
            StakedPosition=new XYZPoint();
            TargetPosition=new XYZPoint();
            // -9999 is the reset value for every measurement field until Load or a caller sets it.
            StakedStation=TargetStation=StakedOffset=TargetOffset=StakedSlope=TargetSlope=StakedValue2=TargetValue2=-9999;
        }

		/// <summary>
		/// iPos and iIDSubDoc are only stored. Reading starts at db's current position and follows
		/// Save's field order, with no version check.
		/// </summary>
		public void Load(RecordFile db, long iPos, uint iIDSubDoc)
		{
			this.iRecPos = iPos;
			this.IDSubDoc = iIDSubDoc;
            ID=db.ReadInt();
            // The enum travels as a short, so its values must fit in 16 bits.
            ReportDataType = (StakeoutDataType)db.ReadShort();
            RecordDateTime = new System.DateTime(db.ReadLong());
			this.StakedPoint = db.ReadString();
			this.TargetPoint = db.ReadString();
			this.StakedPosition = db.ReadPoint3D();
			this.TargetPosition = db.ReadPoint3D();
			this.StakedStation = db.ReadDouble();
			this.TargetStation = db.ReadDouble();
			this.StakedOffset = db.ReadDouble();
			this.TargetOffset = db.ReadDouble();
			this.StakedSlope = db.ReadDouble();
			this.TargetSlope = db.ReadDouble();
			this.StakedValue2 = db.ReadDouble();
			this.TargetValue2 = db.ReadDouble();
		}

        public void Save(RecordFile db, uint iIDSubDoc)
        {
            lock(db.SyncRoot)
            {
                // iIDSubDoc matters only on the first save: it tags the new PADStkRep record
                // (version 1) and is copied to IDSubDoc. Later saves ignore the argument.
                if(iRecPos==-1)
                {
                    iRecPos = db.AppendRecord((short)XPWDefaultData.DataType.PADStkRep, (ushort)1, iIDSubDoc);
                    RecordDateTime=DateTime.Now.ToUniversalTime();
                    IDSubDoc=iIDSubDoc;
                }

                // If the append failed or editing cannot begin, nothing is written and no error is
                // reported.
                if(iRecPos>-1 && db.TryBeginEdit(iRecPos))
                {
                    db.Write(ID);
                    db.Write((short)ReportDataType);
                    db.Write(RecordDateTime.Ticks);
                    db.WriteString(StakedPoint);
                    db.WriteString(TargetPoint);
                    db.Write(StakedPosition);
                    db.Write(TargetPosition);
                    db.Write(StakedStation);
                    db.Write(TargetStation);
                    db.Write(StakedOffset);
                    db.Write(TargetOffset);
                    db.Write(StakedSlope);
                    db.Write(TargetSlope);
                    db.Write(StakedValue2);
                    db.Write(TargetValue2);

                    db.CommitRecord();
                }
             }
        }
    }
}
