/*
 * Holds the map configuration and the in-memory lists of online and offline WMS records. Only the
 * three settings (online mode, online source provider, offline map name) are persisted, as one
 * record in a RecordFile. iRecPos tracks that record: while it equals BLOCKMAP_RESERVED, no record
 * exists yet, so Save appends one; after that, Save edits it in place. The WMS lists are emptied
 * only by Clear; Load and Save leave them untouched.
 */
using Android.Widget;
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.GMaps;

using Surveying;

namespace XPAD.MAP
{
    /// <summary>
    /// Gestisce tutti i dati relativi alla configurazione WMS
    /// </summary>
    public partial class TMapsManager
    {
        /// <summary>
        /// Position of the settings record in the RecordFile, or BLOCKMAP_RESERVED when none has
        /// been written.
        /// </summary>
        public long iRecPos;

        public bool OnlineMode;
        public TOsmMapSourceProvider MapOnline;
        public List<TWMS> WMSOnlineList;                //WMS online elenco dei server WMS on-line

        public string MapOnffline;                      //Mappa OffLine
        public List<TWMS> WMSOfflineList;               //WMS offline elenco dei server WMS off-line

        //*********************************************************************************************************************
        //                                                                                Constructor
        //*********************************************************************************************************************
        /// <summary>
        /// Gestisce tutti i dati relativi alla configurazione WMS
        /// </summary>
        public TMapsManager()
        {
            //Elenco dei server WMS online
            WMSOnlineList = new List<TWMS>();
            //Elenco dei server WMS off-line
            WMSOfflineList = new List<TWMS>();

            // Clear empties both lists, so they must be created before this call.
            Clear();
        }

        //*********************************************************************************************************************
        //                                                                                        Clear
        //*********************************************************************************************************************
        /// <summary>
        /// Clear Data
        /// </summary>
        public void Clear()
        {
            // Resetting to the reserved value makes the next Save append a new record.
            this.iRecPos = Consts.BLOCKMAP_RESERVED;
            this.OnlineMode = OsmMapViewer.DefaultMapOnlineMode;
            this.MapOnline = OsmMapViewer.DefaultMapOnline;
            this.MapOnffline = OsmMapViewer.DefaultMapOffline;
            this.WMSOnlineList.Clear();
            this.WMSOfflineList.Clear();
        }

        //*********************************************************************************************************************
        //                                                                               Save\Load Datas
        //*********************************************************************************************************************
        /// <summary>
        /// Load Datas
        /// </summary>
        public void Load(RecordFile db, long iPos, ushort iVersion)
        {
            //Load BlockMap
            this.iRecPos = iPos;
            // The read order must match Save's write order: bool, then short, then string.
            this.OnlineMode = db.ReadBool();
            this.MapOnline = (TOsmMapSourceProvider)db.ReadShort();
            this.MapOnffline = db.ReadString();
        }

        /// <summary>
        /// Save Datas
        /// </summary>
        public void Save(RecordFile db)
        {
            bool success;

            try
            {
                // The lock covers append or begin-edit through commit, so writes from another
                // thread cannot interleave; finally releases it even on an exception.
                System.Threading.Monitor.Enter(db.SyncRoot);

                success = true;

                //--- Map WBS
                if (this.iRecPos == Consts.BLOCKMAP_RESERVED)
                {
                    this.iRecPos = db.AppendRecord(Consts.BLOCKMAP_RESERVED, Consts.BLOCKMAP_RESERVED, Consts.BLOCKMAP_RESERVED);
                    // An append result that is not above the reserved value counts as failure, and
                    // nothing is written.
                    success = this.iRecPos > Consts.BLOCKMAP_RESERVED;
                }
                else
                {
                    success = db.TryBeginEdit(this.iRecPos);
                }
                // When append or begin-edit fails, nothing is written or committed and no error is
                // reported.
                if (success)
                {
                    db.Write(this.OnlineMode);
                    db.Write((short)this.MapOnline);
                    db.WriteString(this.MapOnffline);
                    db.CommitRecord();
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(db.SyncRoot);
            }
        }
    }
}
