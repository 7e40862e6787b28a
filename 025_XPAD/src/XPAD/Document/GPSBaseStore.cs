using System.Collections.Generic;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// The job's GPS base (CommandLineInvoker.SurfaceStore, record type 13 of the job file): the
    /// position, antenna height and id of the base last started, and the bases started before it.
    /// The survey and stakeout screens take a base's height and antenna height from here when the
    /// receiver reports the same base position.
    /// </summary>
    public class GPSBaseStore
    {
        public long StreamPosition = RecordFile.POS_NULL;
        public GPSPosition ProfilePosition;
        public float AntennaHeight;
        public string AntennaID = "";
        readonly List<GPSPosition> bases = new List<GPSPosition>();

        // The screens read the same values under other names.
        public GPSPosition BasePosition { get { return ProfilePosition; } }
        public GPSPosition BasePos { get { return ProfilePosition; } }
        public GPSPosition BaseGPSPos { get { return ProfilePosition; } }
        public GPSPosition BaseStation { get { return ProfilePosition; } }
        public GPSPosition InitialLocation { get { return ProfilePosition; } }
        public GPSPosition GpsBaseSaved { get { return ProfilePosition; } }
        public GPSPosition GeodInUse { get { return ProfilePosition; } }
        public float BaseAntennaHeight { get { return AntennaHeight; } }
        public float BaseStationHeight { get { return AntennaHeight; } }
        public float BaseHeight { get { return AntennaHeight; } }
        public string DefaultBaseId { get { return AntennaID; } }

        /// <summary>The positions of the bases started in this job, oldest first.</summary>
        public GPSPosition[] Points { get { return bases.ToArray(); } }
        public GPSPosition[] Samples { get { return Points; } }
        public GPSPosition LastPosition { get { return bases.Count > 0 ? bases[bases.Count - 1] : new GPSPosition(); } }

        /// <summary>Records the base now set (ProfilePosition, AntennaHeight, AntennaID) among the job's bases and saves the record.</summary>
        public void AddBaseControl(RecordFile db)
        {
            bases.Add(ProfilePosition);
            Save(db);
        }

        public void Load(RecordFile db, long iPos, ushort iVersion)
        {
            StreamPosition = iPos;
            ProfilePosition = db.ReadGpsPosition();
            AntennaHeight = db.ReadFloat();
            AntennaID = db.ReadString();
            bases.Clear();
            int count = db.ReadInt();
            for (int i = 0; i < count; i++)
                bases.Add(db.ReadGpsPosition());
        }

        public void Save(RecordFile db)
        {
            lock (db.SyncRoot)
            {
                bool bSave;
                if (StreamPosition == RecordFile.POS_NULL)
                {
                    StreamPosition = db.AppendRecord(13, 1, RecordFile.MIN_STD_REC);
                    bSave = StreamPosition > RecordFile.POS_NULL;
                }
                else
                    bSave = db.TryBeginEdit(StreamPosition);
                if (!bSave)
                    return;
                db.Write(ProfilePosition);
                db.Write(AntennaHeight);
                db.WriteString(AntennaID);
                db.Write(bases.Count);
                foreach (GPSPosition position in bases)
                    db.Write(position);
                db.CommitRecord();
            }
        }
    }
}
