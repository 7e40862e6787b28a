/*
 * Stores one WMS map-server entry in a RecordFile record and reads it back, on top of the base
 * server type that holds name, URL, credentials, layer, visibility and CRS. Reset marks the entry
 * as not yet stored (ID -1, no record position), so the first Save appends a record and later
 * Saves rewrite that record. Load must read fields in the same order Save writes them.
 */
using MIRITIA.GMaps.WMS;
using MIRITIA;
using Surveying;

namespace XPAD.MAP
{
	public partial class TWMS : TWMSMap_Server
	{
		public long iRecPos;
		public int ID;
		public bool Online;

		public TWMS(string name = "", string url = "", string user = "", string password = "", string layer = "", bool visible = true, bool online = true)
			: base(name, url, user, password, layer, visible, "EPSG:4326")
		{
			this.Online = online;
			this.Reset();
		}
		public void Reset()
		{
			this.ID = -1;
			this.iRecPos = Common.NULL_LONG;
		}
		public void Load(RecordFile db, long iPos, ushort iVersion)
		{
			this.iRecPos = iPos;
			this.ID = db.ReadInt();
			this.Name = db.ReadString();
			this.Url = db.ReadString();
			this.LayerName = db.ReadString();
			this.Visible = db.ReadBool();
			this.Online = db.ReadBool();

			// Files older than version 35 carry no credentials and files older than 36 no CRS;
			// those properties then keep their current values, for a new object the constructor's,
			// such as CRS "EPSG:4326".
			if (iVersion >= Common.SURVEY_FILE_VERSION_35)
			{
				this.User = db.ReadString();
				this.Password = db.ReadString();

				if (iVersion >= Common.SURVEY_FILE_VERSION_36)
					this.CRS = db.ReadString();
			}
		}
		public void Save(RecordFile db)
		{
			lock (db.SyncRoot)
			{
                bool bSave;

				if (this.iRecPos == Common.NULL_LONG)
				{
                    this.iRecPos = db.AppendRecord(Common.SURVEY_DB_FILE_REC, Common.SURVEY_DB_FILE_NUM_RECS, Common.SURVEY_DB_FILE_RES_RECS);
                    // The appended position counts as usable only when it is above NULL_LONG;
                    // otherwise nothing is written.
                    bSave = this.iRecPos > Common.NULL_LONG;
				}
				else
                    bSave = db.TryBeginEdit(this.iRecPos);

                if (bSave)
				{
					db.Write(this.ID);
					db.WriteString(this.Name);
					db.WriteString(this.Url);
					db.WriteString(this.LayerName);
					db.Write(this.Visible);
					db.Write(this.Online);
					db.WriteString(this.User);
					db.WriteString(this.Password);
					db.WriteString(this.CRS);
					db.CommitRecord();
				}
			}
		}
		public void Delete(RecordFile db)
		{
			db.BeginEditAt(this.iRecPos);
		}
	}
}
