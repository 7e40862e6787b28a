/*
 * Holds a polyline recorded from an echo sounder, together with its name, its start and end times,
 * its depth range and a visibility flag, and stores it as one record in a RecordFile. Load reads
 * the base fields, then a header, then each vertex. SaveAndRecalcHeader writes the same fields in
 * the same order while holding the file's SyncRoot lock. Both then recompute the extent and the
 * centroid. Drawing to the CAD view or the map happens only while Visible is true. The running
 * length comes from AddDistance and is never stored.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using MIRITIA.Core;
using MIRITIA.Cad;
using System.IO;
using Surveying;

namespace XPAD.Survey
{
    public partial class ESounderLine : PolylineEntity
    {
        public String Name = "";
        /// <summary>
        /// Running total fed only by AddDistance; Load does not restore it, so it is 0 after a line
        /// is loaded.
        /// </summary>
        private double currentLength = 0.0;
        /// <summary>
        /// Stored as Ticks; on reload, new DateTime(ticks) gives Kind Unspecified rather than Utc.
        /// </summary>
        public DateTime dtStart = DateTime.Now.ToUniversalTime();
        public DateTime dtEnd = DateTime.Now.ToUniversalTime();
        public double Z_Min = 0;
        public double Z_Max = 0;
        /// <summary>
        /// Starts false, so a new line is not drawn until this is set.
        /// </summary>
        public Boolean Visible = false;
        /// <summary>
        /// Filled by RecalcBounds from TryGetArea.
        /// </summary>
        private XYZPoint Centroid = new XYZPoint(0.0, 0.0, 0.0, true);

        public override int EntityType()
        {
            return ((int)APP_ENTITIES.TYPE_ESOU_LINE);
        }

        public override Boolean DrawBase(XCAD cad, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            Boolean bRet = false;

            if (Visible == true)
            {
                // Passes Global.MOD_MAP_DWG_WIDTH, so the caller's iWidth is not used.
                bRet = base.DrawBase(cad, mode, iColor, iLType, Global.MOD_MAP_DWG_WIDTH, dGlobalLTScale);
            }

            return bRet;
        }

        public override Boolean DrawBaseGoogleMap(short iColor, Android.Gms.Maps.GoogleMap map, ref Android.Gms.Maps.Model.LatLngBounds.Builder bounds)
        {
            Boolean bRet = false;

            if (Visible == true)
            {
                bRet = base.DrawBaseGoogleMap(iColor, map, ref bounds);
            }

            return bRet;
        }

        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, String sDXFFile, Boolean bDXF3D)
        {
            // Restoring the colour index keeps any change the base export makes to ColorIndex off
            // the entity.
            short iTemp = this.ColorIndex;
            base.DxfOut(sw, docMain, sDXFFile, bDXF3D);
            this.ColorIndex = iTemp;
        }

        public override void Load(RecordFile db, Int64 iPos, ushort iVersion)
        {
            long iPos2 = iPos;

            // Keeping the record position as Handle makes a later save edit this record instead of
            // appending a new one.
            Handle = iPos2;
            base.ReadFrom(db);
            // The read order must match the write order in SaveAndRecalcHeader exactly.
            int iVertcount = (int)db.ReadUInt();
            Name = db.ReadString();
            dtStart = new DateTime(db.ReadLong());
            dtEnd = new DateTime(db.ReadLong());
            Z_Min = db.ReadDouble();
            Z_Max = db.ReadDouble();
            Visible = db.ReadBool();

            for (int i = 0; i < iVertcount; i++)
            {
                ESounderLineVertex vert = new ESounderLineVertex();
                // Each vertex is read with position 0 and version 1, whatever iVersion the line
                // was loaded with.
                vert.Load(db, 0, 1);
                AddVertex(vert);
            }

            UpdateExtent();
            RecalcBounds();
        }

        public override void Save(RecordFile db)
        {
            SaveAndRecalcHeader(db, true);
        }

        public void SaveAndRecalcHeader(RecordFile db, Boolean bRecalcHeader)
        {
            Boolean bNew = false;

            lock (db.SyncRoot)
            {
                bNew = false;

                // A zero DataFlags means none was assigned yet; a new one is taken from the file
                // counter once and reused on later saves.
                if (DataFlags == 0)
                    DataFlags = db.IncrementCounter();

                // Int64.MaxValue marks a line that has never been written, so a new record is
                // appended; it counts as written only if the returned handle is positive.
                if (Handle == Int64.MaxValue)
                {
                    Handle = db.AppendRecord((Int16)APP_ENTITIES.TYPE_ESOU_LINE, CommandLineInvoker.SURVEY_VERSION_2017_11_05, DataFlags);
                    bNew = (Handle > 0);
                }
                else
                    bNew = db.TryBeginEdit(Handle);



                // When neither the append nor the edit succeeds, nothing is written, but the
                // extent and centroid are still recomputed below.
                if (bNew == true)
                {
                    WriteTo(db);

                    // The vertex count comes first so Load knows how many vertex records follow
                    // the header.
                    db.Write(Vertices.Count);
                    db.WriteString(Name);
                    db.Write(dtStart.Ticks);
                    db.Write(dtEnd.Ticks);
                    db.Write(Z_Min);
                    db.Write(Z_Max);
                    db.Write(Visible);

                    for (int i = 0; i < Vertices.Count; i++)
                    {
                        // The cast requires every vertex to be an ESounderLineVertex; any other
                        // type throws InvalidCastException.
                        ESounderLineVertex vert = (ESounderLineVertex)Vertices[i];
                        vert.Save(db);
                    }

                    db.CommitRecord(bRecalcHeader);
                }
            } // lock

            UpdateExtent();
            RecalcBounds();
        }

        private void RecalcBounds()
        {
            double A;
            XDouble B, area = default(XDouble);

            // Only the centroid is kept; the area and the other two outputs are discarded.
            this.TryGetArea(out area.Value, out A, out B, out this.Centroid);
        }

        public void AddDistance(double distanceFromPrevVertex)
        {
            // The value is added without a check, so a negative distance shortens the total.
            currentLength += distanceFromPrevVertex;
        }

        public Double CurrentLength
        {
            get { return this.currentLength; }
        }
    }
}
