/*
 * Holds one road cross section (station, plan position, azimuth, description and a list of
 * surfaces) and stores its scalar fields as one record in a RecordFile. Load reads the fields in
 * the order Save writes them. Save either appends a new record or edits the one at
 * StoragePosition. Drawing and the vertex queries loop over Surfaces, optionally restricted to one
 * given surface, and hand per-surface work to TCrossSectionSurface. Surfaces are neither read nor
 * written by Load and Save.
 */
using System;
using System.Collections.Generic;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;


namespace XPAD.Roads
{
    public class TCrossSection
    {
        /// <summary>
        /// A value of -1 marks a section never stored, which makes Save append a new record instead
        /// of editing an existing one.
        /// </summary>
        internal long StoragePosition;
        /// <summary>
        /// Zero means no identifier is assigned yet, and Save then takes the next value from the
        /// file's counter.
        /// </summary>
        internal uint RecordId = 0;
        internal uint OwnerDocId = 0;
        public double Station;
        public bool ValidPosition;
        public XYPoint Position;
        public double Azimuth;
        public string Description;
        public List<TCrossSectionSurface> Surfaces;

        public TCrossSection(uint iIDSubDoc)
        {
            this.OwnerDocId = iIDSubDoc;
            this.StoragePosition = -1;
            this.RecordId = 0;
            this.Station = 0;
            this.Description = "";
            this.ValidPosition = false;
            this.Position.X = 0;
            this.Position.Y = 0;
            this.Azimuth = 0;
            this.Surfaces = new List<TCrossSectionSurface>();
        }

        /// <summary>
        /// Clears each surface's own contents before emptying the list, not just the references.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.Surfaces.Count; i++)
            {
                this.Surfaces[i].Clear();
            }
            this.Surfaces.Clear();
        }

        /// <summary>
        /// iPos is only remembered, not used to seek, so db must already be positioned on this
        /// record's data; the read order must match the write order in Save.
        /// </summary>
        public virtual void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            this.StoragePosition = iPos;
            this.OwnerDocId = iIDSubPrj;
            this.RecordId = db.ReadUInt();
            this.Station = db.ReadDouble();
            this.ValidPosition = db.ReadBool();
            this.Position = db.ReadPoint();
            this.Azimuth = db.ReadDouble();
            this.Description = db.ReadString();
        }

        public virtual void Save(RecordFile db)
        {
            // Holding the lock keeps the counter increment, the append or edit and the field
            // writes as one step against other code locking the same SyncRoot.
            lock (db.SyncRoot)
            {
                bool bSucceed = true;
                if (this.RecordId == 0)
                {
                    this.RecordId = db.IncrementCounter();
                }
                if (this.StoragePosition == -1)
                {
                    this.StoragePosition = db.AppendRecord((short)ResourceIds.GetInt(45192), (ushort)ResourceIds.GetInt(45196), this.OwnerDocId);
                    // A non-positive position from AppendRecord counts as failure, and then no
                    // fields are written.
                    bSucceed = (this.StoragePosition > 0);
                }
                else
                {
                    bSucceed = db.TryBeginEdit(this.StoragePosition);
                }
                // On failure the method returns without notice; a RecordId taken above stays
                // assigned.
                if (bSucceed)
                {
                    db.Write(this.RecordId);
                    db.Write(this.Station);
                    db.Write(this.ValidPosition);
                    db.Write(this.Position);
                    db.Write(this.Azimuth);
                    db.WriteString(this.Description);
                    db.CommitRecord();
                }
            }
        }

        public void DrawPlanView(MIRITIA.Cad.XCAD cad, List<CadEntity> lstDisplayList)
        {
            // Pixel size of 0.2 drawing units; the station tick is drawn only when this reaches 4
            // pixels, that is, when zoomed in far enough.
            double dDP = cad.DpToPixel(cad.Drawing2Pixel(0.2));
            if (this.ValidPosition)
            {
                if (dDP >= 4f)
                {
                    // dDP is reused as the tick's half-length: 20 device pixels converted back to
                    // drawing units, so the tick keeps a fixed on-screen size at any zoom.
                    dDP = cad.Pixel2Drawing(cad.DpToPixel(20f));
                    // The tick runs perpendicular to the alignment: the azimuth is converted with
                    // Maths.RadToTopoRad and turned a quarter turn, and the line extends dDP to
                    // either side of Position.
                    double dAz = Maths.RadToTopoRad(Azimuth) + Math.PI / 2.0;
                    {
                        cad.DrawLine(Position.X - dDP * Math.Cos(dAz), Position.Y - dDP * Math.Sin(dAz), 0.0f, Position.X + dDP * Math.Cos(dAz), Position.Y + dDP * Math.Sin(dAz), 0.0f, 11, 0, 12, 0.0f, MIRITIA.Cad.DrawingMode.cdmNormal);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the section in the section view: each surface in a colour of its own, the given
        /// one with a double line; while points are input (ctrlPointInput) the vertices carry their
        /// codes.
        /// </summary>
        public void DrawXSecView(MIRITIA.Cad.XCAD cad, TCrossSectionSurface selected, bool ctrlPointInput)
        {
            for (int i = 0; i < Surfaces.Count; i++)
            {
                // The colour index is the list position plus one, so the first surface gets colour
                // 1 and the second gets 2.
                Surfaces[i].Draw(cad, (short)(i + 1), Surfaces[i] == selected, ctrlPointInput);
            }
        }

        /// <summary>
        /// Lets every surface draw its own cursor in the section view.
        /// </summary>
        public void DrawCursorXSecView(MIRITIA.Cad.XCAD cad)
        {
            if (Surfaces.Count > 0)
            {
                for (int i = 0; i < Surfaces.Count; i++)
                {
                    Surfaces[i].DrawCursor(cad);
                }
            }
        }

        /// <summary>
        /// Slope at a vertex is rise over horizontal run toward the outer side: toward the next
        /// vertex for positive offsets, toward the previous one otherwise. The first and last
        /// vertices are shifted inward one place. With surface null, the first surface that yields
        /// a slope is used.
        /// </summary>
        public bool GetSlopeVertex(int iVertex, TCrossSectionSurface surface, out double dSlope)
        {
            dSlope = 0.0f;
            bool bOk = false;
            double dHOff;
            double dZ1;
            double dZ2;
            for (int i = 0; i < Surfaces.Count; i++)
            {
                if (surface == null || Surfaces[i] == surface)
                {
                    if (iVertex == 0)
                    {
                        iVertex = 1;
                    }
                    else if (iVertex == Surfaces[i].Vertexes.Count - 1)
                    {
                        iVertex = Surfaces[i].Vertexes.Count - 2;
                    }
                    if (iVertex > 0)
                    {
                        if (iVertex < Surfaces[i].Vertexes.Count - 1)
                        {
                            dHOff = Surfaces[i].Vertexes[iVertex].X;
                            if (dHOff > 0.0f)
                            {
                                dZ1 = Surfaces[i].Vertexes[iVertex + 1].Y - Surfaces[i].Vertexes[iVertex].Y;
                                dZ2 = Math.Abs(Surfaces[i].Vertexes[iVertex + 1].X - Surfaces[i].Vertexes[iVertex].X);
                            }
                            else
                            {
                                dZ1 = Surfaces[i].Vertexes[iVertex - 1].Y - Surfaces[i].Vertexes[iVertex].Y;
                                dZ2 = Math.Abs(Surfaces[i].Vertexes[iVertex - 1].X - Surfaces[i].Vertexes[iVertex].X);
                            }
                            if (dZ2 > 0.0f)
                            {
                                // Example: a vertex at X 3, Y 10 with the next at X 5, Y 9.6 gives
                                // -0.4 / 2 = -0.2.
                                dSlope = dZ1 / dZ2;
                            }
                            else
                            {
                                // A vertical segment gives 100 with the sign of the rise, or 0
                                // when both points have the same height.
                                dSlope = 100.0 * Math.Sign(dZ1);
                            }
                            bOk = true;
                            break;
                        }
                    }
                }
            }
            return bOk;
        }

        /// <summary>
        /// Each considered surface proposes its nearest vertex. The closest proposal that lies
        /// within dTolerance and below the starting bound wins, and its offset, elevation and index
        /// are returned.
        /// </summary>
        public bool SelectVertex(double dX, double dY, double dTolerance, TCrossSectionSurface surface, out double dOffset, out double dElev, out int iVertex)
        {
            bool bOk = false;
            dOffset = 0.0f;
            dElev = 0.0f;
            iVertex = 0;
            int iVert;
            double dHOff;
            double dVOff;
            double dDD;
            // Starts at a bound from ResourceIds and shrinks to each closer candidate found.
            double dDistMin = ResourceIds.GetDouble(45468);
            for (int i = 0; i < Surfaces.Count; i++)
            {
                if (surface == null || Surfaces[i] == surface)
                {
                    if (Surfaces[i].SelectVertex(dX, dY, dTolerance, out dHOff, out dVOff, out iVert))
                    {
                        dDD = Maths.Distance2D(dX, dY, dHOff, dVOff);
                        if (dDD < dDistMin)
                        {
                            if (dDD < dTolerance)
                            {
                                dOffset = dHOff;
                                dElev = dVOff;
                                dDistMin = dDD;
                                iVertex = iVert;
                                bOk = true;
                            }
                        }
                    }
                }
            }
            return bOk;
        }

        /// <summary>
        /// Returns the elevation from the first surface, in list order, that can interpolate at
        /// dHOffset, or only from the given surface when one is passed.
        /// </summary>
        public bool CalculateVertOffset(double dHOffset, TCrossSectionSurface surface, out double dVOffset)
        {
            bool bOk = false;
            dVOffset = 0.0f;
            for (int i = 0; i < Surfaces.Count; i++)
            {
                if (surface != null)
                {
                    if (Surfaces[i] != surface) continue;
                }
                // Each tried call overwrites dVOffset, so on a false result it holds whatever the
                // last surface tried produced.
                if (Surfaces[i].CalculateVertOffset(dHOffset, out dVOffset))
                {
                    bOk = true;
                    break;
                }
            }
            return bOk;
        }
    }
}
