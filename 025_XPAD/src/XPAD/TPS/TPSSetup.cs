/*
 * Holds one total-station setup and moves it to and from its job record. Reset gives defaults,
 * Assign copies another setup, and Load and Save read and write the fields in the same fixed
 * order. Fixed targets live in two lists kept in step, one entry per target. Save appends the
 * record on its first call and afterwards edits that same record in place, using the position it
 * keeps.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// The job's total-station setup (CommandLineInvoker.TpsConfig): station, instrument height,
    /// orientation, backsight, the free-station transform and the fixed targets. It is kept as one
    /// record (type 10) of the job file, like SurveySettings.
    /// </summary>
    public class TPSSetup
    {
        /// <summary>
        /// This is the record's offset in the file. It stays POS_NULL until the first Save appends
        /// the record, and Load sets it. Assign leaves it alone, so a copy never takes over another
        /// setup's record.
        /// </summary>
        public long StreamPosition;
        public TPSSetupMode SetupMode;
        public bool SetupDone;
        /// <summary>
        /// Save never writes this flag and Load always clears it, so it only lasts for the current
        /// session.
        /// </summary>
        public bool SessionSetupDone;
        /// <summary>
        /// The time is stored as ticks. The MinValue set by Reset saves as 0 ticks and loads back
        /// as MinValue.
        /// </summary>
        public DateTime RecordingTime;
        public string StationName;
        public uint StationID;
        public string Code;
        public string Desc;
        public string FirstPointCode;
        public XYZPoint StationPos;
        public GPSPosition StationGPSPos;
        public float InstrumHeight;
        public double CorrectionAngle;
        public double BSDirection;
        public string BSPointName;
        public uint BSPointID;
        // Free station 3D transform (delta, rotation, scale in X) and its inverse.
        public XYZPoint RefPlaneOrPoint1;
        public XYZPoint RefPlaneOrPoint2;
        public XYZPoint RefPlaneOrPoint3;
        public XYZPoint RefPlaneDestPoint1;
        public XYZPoint RefPlaneDestPoint2;
        public XYZPoint RefPlaneDestPoint3;

        // Fixed targets: horizontal angle and horizontal distance of each target seen from the station.
        readonly List<double> fixedTargetAngles = new List<double>();
        readonly List<XDouble> fixedTargetDistances = new List<XDouble>();

        public TPSSetup()
        {
            // This is set here because Reset does not touch it. A new setup has no record until it
            // is saved.
            StreamPosition = RecordFile.POS_NULL;
            Reset();
        }

        public void Reset()
        {
            SetupMode = TPSSetupMode.None;
            SetupDone = false;
            SessionSetupDone = false;
            RecordingTime = DateTime.MinValue;
            StationName = "";
            StationID = 0;
            Code = "";
            Desc = "";
            FirstPointCode = "";
            StationPos = new XYZPoint(0, 0, 0, false);
            StationGPSPos = new GPSPosition();
            InstrumHeight = 0;
            CorrectionAngle = 0;
            BSDirection = 0;
            BSPointName = "";
            BSPointID = 0;
            RefPlaneOrPoint1 = RefPlaneOrPoint2 = RefPlaneOrPoint3 = new XYZPoint(0, 0, 0, false);
            RefPlaneDestPoint1 = RefPlaneDestPoint2 = RefPlaneDestPoint3 = new XYZPoint(0, 0, 0, false);
            ClearFixedTargets();
        }

        /// <summary>Copies every value of source; the record position stays this one's own.</summary>
        public void Assign(TPSSetup source)
        {
            SetupMode = source.SetupMode;
            SetupDone = source.SetupDone;
            SessionSetupDone = source.SessionSetupDone;
            RecordingTime = source.RecordingTime;
            StationName = source.StationName;
            StationID = source.StationID;
            Code = source.Code;
            Desc = source.Desc;
            FirstPointCode = source.FirstPointCode;
            StationPos = source.StationPos;
            StationGPSPos = source.StationGPSPos;
            InstrumHeight = source.InstrumHeight;
            CorrectionAngle = source.CorrectionAngle;
            BSDirection = source.BSDirection;
            BSPointName = source.BSPointName;
            BSPointID = source.BSPointID;
            RefPlaneOrPoint1 = source.RefPlaneOrPoint1;
            RefPlaneOrPoint2 = source.RefPlaneOrPoint2;
            RefPlaneOrPoint3 = source.RefPlaneOrPoint3;
            RefPlaneDestPoint1 = source.RefPlaneDestPoint1;
            RefPlaneDestPoint2 = source.RefPlaneDestPoint2;
            RefPlaneDestPoint3 = source.RefPlaneDestPoint3;
            // The lists are cleared first, so the source's targets replace the old ones instead of
            // being added to them.
            ClearFixedTargets();
            fixedTargetAngles.AddRange(source.fixedTargetAngles);
            fixedTargetDistances.AddRange(source.fixedTargetDistances);
        }

        public void ClearFixedTargets()
        {
            fixedTargetAngles.Clear();
            fixedTargetDistances.Clear();
        }

        public void AddFixedTargets(double horizAngle, XDouble horizDistance)
        {
            fixedTargetAngles.Add(horizAngle);
            fixedTargetDistances.Add(horizDistance);
        }

        public int FixedTargetsCount()
        {
            // The angle list's count stands for both lists, because the two lists only ever grow
            // and clear together.
            return fixedTargetAngles.Count;
        }

        /// <summary>True when the horizontal angle is that of one of the fixed targets.</summary>
        public bool CheckFixedTarget(double horizAngle)
        {
            // This uses exact double equality through List.Contains. For example, 100.0 matches a
            // stored 100.0, but 100.0000001 does not.
            return fixedTargetAngles.Contains(horizAngle);
        }

        /// <summary>True once a backsight point has been measured for this setup.</summary>
        public bool SuccessfulBackSight()
        {
            // Both conditions must hold: the setup is done, and the backsight has either a nonzero
            // ID or a name. For example, SetupDone true with BSPointID 0 and a null or empty name
            // gives false.
            return SetupDone && (BSPointID != 0 || !string.IsNullOrEmpty(BSPointName));
        }

        /// <summary>Reads the record at iPos in the order Save writes it.</summary>
        public void Load(RecordFile db, long iPos, ushort iVersion)
        {
            // Keeping the position lets a later Save edit this record in place instead of
            // appending a new one.
            StreamPosition = iPos;
            SetupMode = (TPSSetupMode)db.ReadShort();
            SetupDone = db.ReadBool();
            RecordingTime = new DateTime(db.ReadLong());
            StationName = db.ReadString();
            StationID = db.ReadUInt();
            Code = db.ReadString();
            Desc = db.ReadString();
            FirstPointCode = db.ReadString();
            StationPos = db.ReadPoint3D();
            StationGPSPos = db.ReadGpsPosition();
            InstrumHeight = db.ReadFloat();
            CorrectionAngle = db.ReadDouble();
            BSDirection = db.ReadDouble();
            BSPointName = db.ReadString();
            BSPointID = db.ReadUInt();
            RefPlaneOrPoint1 = db.ReadPoint3D();
            RefPlaneOrPoint2 = db.ReadPoint3D();
            RefPlaneOrPoint3 = db.ReadPoint3D();
            RefPlaneDestPoint1 = db.ReadPoint3D();
            RefPlaneDestPoint2 = db.ReadPoint3D();
            RefPlaneDestPoint3 = db.ReadPoint3D();
            ClearFixedTargets();
            // A count comes first, then that many pairs of angle followed by distance, matching
            // the order Save writes them.
            int count = db.ReadInt();
            for (int i = 0; i < count; i++)
                AddFixedTargets(db.ReadDouble(), db.ReadXDouble());
            // The session flag is not kept: a reopened job needs the station checked again.
            SessionSetupDone = false;
        }

        public void Save(RecordFile db)
        {
            // The lock is held across the append or begin-edit, the writes and the commit, so
            // other code that locks SyncRoot cannot slip its own writes into this record.
            lock (db.SyncRoot)
            {
                bool bSave;
                if (StreamPosition == RecordFile.POS_NULL)
                {
                    // On the first save a new record of type 10 is appended. It counts as started
                    // only if the returned position is above POS_NULL.
                    StreamPosition = db.AppendRecord(10, 1, RecordFile.MIN_STD_REC);
                    bSave = StreamPosition > RecordFile.POS_NULL;
                }
                else
                    bSave = db.TryBeginEdit(StreamPosition);
                if (!bSave)
                    return;
                // This order must match Load field for field, so any added field needs the same
                // place in both. SessionSetupDone is left out on purpose.
                db.Write((short)SetupMode);
                db.Write(SetupDone);
                db.Write(RecordingTime.Ticks);
                db.WriteString(StationName);
                db.Write(StationID);
                db.WriteString(Code);
                db.WriteString(Desc);
                db.WriteString(FirstPointCode);
                db.Write(StationPos);
                db.Write(StationGPSPos);
                db.Write(InstrumHeight);
                db.Write(CorrectionAngle);
                db.Write(BSDirection);
                db.WriteString(BSPointName);
                db.Write(BSPointID);
                db.Write(RefPlaneOrPoint1);
                db.Write(RefPlaneOrPoint2);
                db.Write(RefPlaneOrPoint3);
                db.Write(RefPlaneDestPoint1);
                db.Write(RefPlaneDestPoint2);
                db.Write(RefPlaneDestPoint3);
                db.Write(fixedTargetAngles.Count);
                for (int i = 0; i < fixedTargetAngles.Count; i++)
                {
                    db.Write(fixedTargetAngles[i]);
                    // Reading distances by the angle list's index depends on the two lists having
                    // equal length.
                    db.Write(fixedTargetDistances[i]);
                }
                // This finishes the record started by either AppendRecord or TryBeginEdit.
                db.CommitRecord();
            }
        }
    }
}
