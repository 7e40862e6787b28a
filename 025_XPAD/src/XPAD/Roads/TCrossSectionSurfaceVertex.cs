/*
 * Holds one vertex of a cross-section surface: X offset and Y elevation as floats, plus a code,
 * tied to its surface through SurfaceId. Each vertex is stored as its own record, appended with
 * arguments 100, 4 where the surface header uses 100, 3. Load reads fields in the order Save
 * writes them.
 */
using Surveying;

namespace XPAD.Roads
{
    public class TCrossSectionSurfaceVertex
    {
        internal long Position;
        internal uint ObjectId;
        internal uint SubProjectId;
        internal uint SurfaceId;
        public string Code;
        public float X;
        public float Y;

        public TCrossSectionSurfaceVertex(uint iIDsubdoc, uint iIDSurf)
        {
            this.SubProjectId = iIDsubdoc;
            this.SurfaceId = iIDSurf;
            this.Position = 1L;
            this.ObjectId = 0;
            this.X = 0f;
            this.Y = 0f;
            this.Code = "";
        }

        /// <summary>
        /// Empty body; TCrossSectionSurface.Clear calls it for every vertex before emptying its
        /// list.
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Overrides must keep this read order matched with Save.
        /// </summary>
        public virtual void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            this.Position = iPos;
            this.SubProjectId = iIDSubPrj;
            this.ObjectId = db.ReadUInt();
            this.SurfaceId = db.ReadUInt();
            this.X = db.ReadFloat();
            this.Y = db.ReadFloat();
            this.Code = db.ReadString();
        }

        public virtual void Save(RecordFile db)
        {
            lock (db.SyncRoot)
            {
                bool flag = true;
                if (this.ObjectId == 0)
                {
                    this.ObjectId = db.IncrementCounter();
                }
                // Same append-or-edit flow as the surface header: a failed append resets Position
                // to 1 and writes nothing.
                if (this.Position == 1L)
                {
                    this.Position = db.AppendRecord(100, 4, this.SubProjectId);
                    flag = this.Position > -1L;
                    if (!flag)
                    {
                        this.Position = 1L;
                    }
                }
                else
                {
                    flag = db.TryBeginEdit(this.Position);
                }
                if (flag)
                {
                    db.Write(this.ObjectId);
                    db.Write(this.SurfaceId);
                    // X and Y are stored as floats, so values keep only single precision.
                    db.Write(this.X);
                    db.Write(this.Y);
                    db.WriteString(this.Code);
                    db.CommitRecord();
                }
            }
        }
    }
}
