/*
 * Holds one surface line of a cross-section as an ordered list of vertices, where X is the
 * horizontal offset and Y the elevation. It stores its header record in a RecordFile and draws
 * itself on an XCAD. Load and Save cover only the object id, the cross-section id and the name;
 * the vertex records are read and written elsewhere. Drawing, cursor drawing, interpolation and
 * picking all walk Vertexes as consecutive pairs, so their results depend on the list order. A
 * Position of 1 means the record has not been stored yet.
 */
namespace XPAD.Roads
{
    using MIRITIA.Cad;
    using MIRITIA.Core;
    using Surveying;
    using System;
    using System.Collections.Generic;

    public class TCrossSectionSurface
    {
        /// <summary>
        /// File position of this record; the value 1 marks a record not yet stored, which makes
        /// Save append rather than edit.
        /// </summary>
        internal long Position;
        /// <summary>
        /// Zero means no id has been assigned yet; Save then takes the next value from the file's
        /// counter.
        /// </summary>
        internal uint ObjectId;
        internal uint SubProjectId;
        internal uint CrossSectionId;
        public string Name;
        public bool Used;
        public List<TCrossSectionSurfaceVertex> Vertexes;

        public TCrossSectionSurface(uint iIDsubdoc, uint iIDxsec)
        {
            this.SubProjectId = iIDsubdoc;
            this.CrossSectionId = iIDxsec;
            // Starts at the "not stored" marker that Save tests for.
            this.Position = 1L;
            this.ObjectId = 0;
            this.Name = "";
            this.Used = true;
            this.Vertexes = new List<TCrossSectionSurfaceVertex>();
        }

        public void Clear()
        {
            for (int i = 0; i < this.Vertexes.Count; i++)
            {
                this.Vertexes[i].Clear();
            }
            this.Vertexes.Clear();
            // Used stays false until Load sets it again.
            this.Used = false;
        }

        /// <summary>
        /// Returns the index of the first vertex with |X| below 0.001. If none qualifies it returns
        /// 0, which looks the same as vertex 0 sitting at the centre. Example: X values -3, 0.0004,
        /// 2 give 1.
        /// </summary>
        public int GetCLIndex()
        {
            int num = 0;
            for (int i = 0; i < this.Vertexes.Count; i++)
            {
                if (Math.Abs(this.Vertexes[i].X) < 0.001)
                {
                    num = i;
                    break;
                }
            }
            return num;
        }

        public void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            this.Position = iPos;
            this.SubProjectId = iIDSubPrj;
            // Fields are read in the exact order Save writes them, so the two methods must change
            // together.
            this.ObjectId = db.ReadUInt();
            this.CrossSectionId = db.ReadUInt();
            this.Name = db.ReadString();
            this.Used = true;
        }

        public void Save(RecordFile db)
        {
            // The lock keeps the counter increment, the append or edit, and the field writes of
            // one record from interleaving with other users of the same file.
            lock (db.SyncRoot)
            {
                bool flag = true;
                if (this.ObjectId == 0)
                {
                    this.ObjectId = db.IncrementCounter();
                }
                // A failed append returns a negative position, and the fields are then not
                // written. Position is then reset to 1, so a later Save appends again.
                if (this.Position == 1L)
                {
                    this.Position = db.AppendRecord(100, 3, this.SubProjectId);
                    flag = this.Position > -1L;
                    if (!flag)
                    {
                        this.Position = 1L;
                    }
                }
                else
                {
                    // An existing record is rewritten only if TryBeginEdit succeeds; otherwise
                    // nothing is written and there is no retry.
                    flag = db.TryBeginEdit(this.Position);
                }
                if (flag)
                {
                    db.Write(this.ObjectId);
                    db.Write(this.CrossSectionId);
                    db.WriteString(this.Name);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Raises the label bottom dY to the top of any already placed rectangle that contains the
        /// label's bottom or top edge. This is a single pass in list order, so a rise caused by a
        /// later rectangle is not checked again against earlier ones. Example: dY 10, height 2,
        /// rectangle 11–13: the top 12 falls inside, so dY becomes 13.
        /// </summary>
        private double ComputeMinY(List<TLabelPos> lcRects, double dY, double dHeight)
        {
            for (int i = 0; i < lcRects.Count; i++)
            {
                if (((dY >= lcRects[i].Ymin) && (dY <= lcRects[i].Ymax)) || (((dY + dHeight) >= lcRects[i].Ymin) && ((dY + dHeight) <= lcRects[i].Ymax)))
                {
                    dY = lcRects[i].Ymax;
                }
            }
            return dY;
        }

        /// <summary>
        /// Finds the first segment whose X range contains dHOffset, in either direction, and passes
        /// its end points and the offset to Maths.Interpolate. It returns false with dVOffset 0
        /// when there are fewer than two vertices or when no segment spans the offset.
        /// </summary>
        public bool CalculateVertOffset(double dHOffset, out double dVOffset)
        {
            bool flag = false;
            dVOffset = 0.0;
            if (this.Vertexes.Count >= 2)
            {
                for (int i = 1; i < this.Vertexes.Count; i++)
                {
                    if ((dHOffset >= this.Vertexes[i - 1].X) && (dHOffset <= this.Vertexes[i].X))
                    {
                        dVOffset = Maths.Interpolate(this.Vertexes[i - 1].X, this.Vertexes[i - 1].Y, this.Vertexes[i].X, this.Vertexes[i].Y, dHOffset);
                        flag = true;
                        break;
                    }
                    // Covers segments whose X decreases from one vertex to the next.
                    if ((dHOffset <= this.Vertexes[i - 1].X) && (dHOffset >= this.Vertexes[i].X))
                    {
                        dVOffset = Maths.Interpolate(this.Vertexes[i - 1].X, this.Vertexes[i - 1].Y, this.Vertexes[i].X, this.Vertexes[i].Y, dHOffset);
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        public void Draw(XCAD cad, short iColor, bool bDoubleWidth, bool bCode)
        {
            if (this.Vertexes.Count > 0)
            {
                for (int i = 1; i < this.Vertexes.Count; i++)
                {
                    // Double width only changes the line weight argument from 1 to 2.
                    if (bDoubleWidth)
                    {
                        cad.DrawLine(this.Vertexes[i - 1].X, this.Vertexes[i - 1].Y, 0.0, this.Vertexes[i].X, this.Vertexes[i].Y, 0.0, iColor, 1, 2, ResourceIds.GetSingle(45636), DrawingMode.cdmNormal);
                    }
                    else
                    {
                        cad.DrawLine(this.Vertexes[i - 1].X, this.Vertexes[i - 1].Y, 0.0, this.Vertexes[i].X, this.Vertexes[i].Y, 0.0, iColor, 1, 1, ResourceIds.GetSingle(45676), DrawingMode.cdmNormal);
                    }
                }
                double dX = 0.0;
                List<TLabelPos> lcLeftRects = new List<TLabelPos>();
                List<TLabelPos> lcRightRects = new List<TLabelPos>();
                cad.DrawMarkPoint(this.Vertexes[0].X, this.Vertexes[0].Y, 0.0, iColor);
                // Walks the vertices from last to first. Each labelled vertex's label starts 5
                // pixels above its elevation, is 20 pixels tall, and is stacked separately on the
                // right (X ≥ 0) or left (X < 0) so it clears labels already placed on that side.
                for (int j = this.Vertexes.Count - 1; j >= 0; j--)
                {
                    cad.DrawMarkPoint(this.Vertexes[j].X, this.Vertexes[j].Y, 0.0, iColor);
                    if (bCode && (this.Vertexes[j].Code.Length > 0))
                    {
                        // Despite its name, dX holds a vertical value: the bottom of the label.
                        dX = this.Vertexes[j].Y + cad.Pixel2Drawing(5);
                        if (this.Vertexes[j].X >= 0.0)
                        {
                            dX = this.ComputeMinY(lcRightRects, dX, cad.Pixel2Drawing(20));
                            lcRightRects.Add(new TLabelPos(this.Vertexes[j].X, this.Vertexes[j].Y, dX, dX + cad.Pixel2Drawing(20), this.Vertexes[j].Code));
                        }
                        else
                        {
                            dX = this.ComputeMinY(lcLeftRects, dX, cad.Pixel2Drawing(20));
                            lcLeftRects.Add(new TLabelPos(this.Vertexes[j].X, this.Vertexes[j].Y, dX, dX + cad.Pixel2Drawing(20), this.Vertexes[j].Code));
                        }
                    }
                }
                // Both lists are ordered by TLabelPosSortClass before any label is drawn.
                TLabelPosSortClass comparer = new TLabelPosSortClass();
                lcLeftRects.Sort(comparer);
                lcRightRects.Sort(comparer);
                foreach (TLabelPos pos in lcLeftRects)
                {
                    // Leader line runs straight up from the vertex to the bottom of its label.
                    cad.DrawLine(pos.X, pos.Y, 0.0, pos.X, pos.Ymin, 0.0, 150, 2, 1, ResourceIds.GetSingle(45780), DrawingMode.cdmNormal);
                    double dHeight = cad.Pixel2Drawing(20);
                    cad.DrawText(pos.Code, pos.X, pos.Ymin, 0.0, dHeight, dHeight, 0.0, 0x19, 2, 1, ResourceIds.GetSingle(45820), DrawingMode.cdmNormal);
                }
                foreach (TLabelPos pos2 in lcRightRects)
                {
                    cad.DrawLine(pos2.X, pos2.Y, 0.0, pos2.X, pos2.Ymin, 0.0, 150, 2, 1, ResourceIds.GetSingle(45856), DrawingMode.cdmNormal);
                    double dHeight = cad.Pixel2Drawing(20);
                    cad.DrawText(pos2.Code, pos2.X, pos2.Ymin, 0.0, dHeight, dHeight, 0.0, 7, 2, 1, ResourceIds.GetSingle(45896), DrawingMode.cdmNormal);
                }
            }
        }

        /// <summary>
        /// Draws only the polyline in colour 2, with no point marks or labels.
        /// </summary>
        public void DrawCursor(XCAD cad)
        {
            if (this.Vertexes.Count > 0)
            {
                for (int i = 1; i < this.Vertexes.Count; i++)
                {
                    cad.DrawLine(this.Vertexes[i - 1].X, this.Vertexes[i - 1].Y, 0.0, this.Vertexes[i].X, this.Vertexes[i].Y, 0.0, 2, 1, 1, ResourceIds.GetSingle(45956), DrawingMode.cdmNormal);
                }
            }
        }

        /// <summary>
        /// Picks the vertex closest to (dX, dY) whose distance is strictly below dTolerance. The
        /// 1E+09 start value is just the initial best distance. Because the test is strict, the
        /// earlier of two equally close vertices is kept. Returns false with all outputs 0 when no
        /// vertex is close enough.
        /// </summary>
        public bool SelectVertex(double dX, double dY, double dTolerance, out double dOffset, out double dElev, out int iVertex)
        {
            int index = 0;
            bool flag = false;
            dOffset = 0.0;
            dElev = 0.0;
            iVertex = 0;
            double num4 = 1E+09;
            while (index < this.Vertexes.Count)
            {
                double num3 = Maths.Distance2D(dX, dY, this.Vertexes[index].X, this.Vertexes[index].Y);
                if (num3 < num4)
                {
                    if (num3 < dTolerance)
                    {
                        num4 = num3;
                        dOffset = this.Vertexes[index].X;
                        dElev = this.Vertexes[index].Y;
                        iVertex = index;
                        flag = true;
                    }
                }
                index++;
            }
            return flag;
        }
    }
}
