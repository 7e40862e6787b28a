namespace XPAD.Roads
{
    using System;
    using MIRITIA.Core;
    using System.Collections.Generic;
    using Surveying;

    /// <summary>
    /// Elemento attivo
    /// </summary>
    public abstract class THALElement : Surveying.CadEntity
    {
        #region Proprietà

        /// <summary>
        /// Only StartPoint, StartAzimuth, StartStation, Length and TangentToPrev are persisted;
        /// EndPoint and Deviation are recomputed after Load and Save and never read from the file.
        /// </summary>
        public MIRITIA.Core.XYPoint StartPoint;
        public MIRITIA.Core.XYPoint EndPoint;
        /// <summary>
        /// Stored as read from the file; ComputeEndPoint passes it through Maths.RadToTopoRad
        /// before taking Cos and Sin.
        /// </summary>
        public double StartAzimuth; // espresso in radianti TOPO
        public double StartStation;
        public double Length;
        public double Deviation;
        public bool TangentToPrev;
        /// <summary>
        /// Set by Save to tell a derived Save whether a record was opened for writing, so the
        /// derived class can append its own fields before committing.
        /// </summary>
        protected bool bEdit;
        #endregion

        #region Funzioni Astratte

        /// <summary>
        /// Calcola posizione di un punto a partiree da parametri stazionamento in asse
        /// </summary>
        /// <param name="dAzimuth">Azimuth in radianti topografici</param>
		public abstract bool StationOffset2Position(double dStation, double dOffset, out MIRITIA.Core.XYPoint pPosition, out double dAzimuth, out double dRadius);

        /// <summary>
        /// Calcola parametri stazionamento in asse di un punto fissato
        /// </summary>
		public abstract bool Position2StationOffset(MIRITIA.Core.XYPoint pPosition, out double dStation, out double dOffset, out MIRITIA.Core.XYPoint pPosOnAxis);

        /// <summary>
        /// Written into the record header by Save when a new record is appended.
        /// </summary>
        public abstract ushort EntityVersion();
        #endregion

        #region Costruttori
        public THALElement(uint iIDSubDoc)
        {
            // SecondaryFlags carries the sub-document ID and is written to the record header on
            // append.
            SecondaryFlags = iIDSubDoc;
        }
        #endregion

        #region Load & Save
        /// <summary>
        /// Carica dal file di database
        /// </summary>
        public virtual void Load(RecordFile db, long iPos, UInt32 iIDSubPrj)
        {
            // The file position doubles as the handle, so a later Save edits this same record
            // instead of appending a new one.
            Handle = iPos;
            SecondaryFlags = iIDSubPrj;
            // load general info
            ReadFrom(db);
            // start point
            StartPoint = db.ReadPoint();
            // azimuth
            StartAzimuth = db.ReadDouble();
            // Start station for this element;
            StartStation = db.ReadDouble();
            // Element Length
            Length = db.ReadDouble();
            // Element is tangent to previus element
            TangentToPrev = db.ReadBool();
        }

        /// <summary>
        /// Salva su database 
        /// </summary>
        /// <param name="db">Database</param>
        public override void Save(RecordFile db)
        {
            // Reset first so a derived Save sees false whenever neither append nor edit succeeds.
            bEdit = false;
            // Counter assignment, append or edit and the writes happen under one lock so two saves
            // on the same file cannot interleave their fields.
            lock (db.SyncRoot)
            {
                // Zero means no counter has been given yet; the counter is taken once and kept
                // across later saves.
                if (DataFlags == 0)
                    DataFlags = db.IncrementCounter();

                // A handle of -1 marks an element never stored; it gets a fresh record, and a
                // handle of zero or less from the append is treated as failure.
                if (Handle == -1)
                {
                    Handle = db.AppendRecord((short)EntityType(),
                        EntityVersion(), SecondaryFlags);
                    bEdit = Handle > 0;
                }
                else
                    bEdit = db.TryBeginEdit(Handle);
                // Nothing is committed here; the derived class writes its own fields and then
                // calls CommitRecord while the record stays open.
                if (bEdit == true)
                {
                    // Scrivo informazioni generali
                    WriteTo(db);
                    // scrivo i miei parametri

                    // Start points
                    db.Write(StartPoint);
                    // azimuth
                    db.Write(StartAzimuth);
                    // Start station
                    db.Write(StartStation);
                    //length
                    db.Write(Length);
                    // tangent to prev
                    db.Write(TangentToPrev);
                }
            }
        }
        #endregion

        #region Funzioni CAD
        /// <summary>
        /// Calcola il punto di snap.
        /// La funzione è virtuale perchè alcuni segmenti possono disegnare cose particolari (quote o altro) e non gli oggetti veri.
        /// Questa funzione permette di disegnare in modo "logico" gli oggetti e non quello che si vede
        /// </summary>
        /// <param name="lstSelected">Lista dei selezionati</param>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, MIRITIA.Cad.OsnapType currOsnap,
            double dXtest, double dYtest, MIRITIA.Core.XDouble dZtest, bool bPrevPoint, MIRITIA.Core.XYZPoint pPrevPoint,
            ref double dXnewsnap, ref double dYnewsnap, ref MIRITIA.Core.XDouble dZnewsnap,
            ref MIRITIA.Cad.OsnapType snapNew, ref double dNewDist)
        {
            // Default for the abstract element: no snap, no intersections and no selection; only a
            // derived class with geometry overrides these.
            return false;
        }

        /// <summary>
        /// Calcola le intersezioni fra il "Entity" e una linea che parte da P1 e finisce in P2
        /// </summary>
        /// <param name="p1">P1</param>
        /// <param name="p2">P2</param>
        /// <param name="lstIntPoints">Risultato dei punti di intereseazione</param>
         public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }

        /// <summary>
        /// Calcola le intersezioni fra l'"Entity" e la circonferenza
        /// </summary>
        public override int CircleIntersection(MIRITIA.Core.XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }
        /// <summary>
        /// Calcola le intersezioni fra l'"Entity" e l'arco rappreserntato da centro,raggio,angoli e direzione
        /// </summary>
        /// <param name="dAng1">Angolo Iniziale in gradi</param>
        /// <param name="dAng2">Angolo finale in gradi</param>
        /// <param name="bClockwise">Direzione </param>
        public override int ArcIntersection(MIRITIA.Core.XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }
        /// <summary>
        /// Determina se un punto, in coordinate disegno, è dentro un rattangolo in coordinate disegno
        /// </summary>
        /// <param name="rect">Rettangolo definito OBBLIGATORIAMENTE da un punto di minimo e da uno di massimo</param>
        public override bool Select(MIRITIA.Cad.SelectionType selType, RectangleD rect)
        {
            return false;
        }
        /// <summary>
        /// Uscita dei dati su file DXF.
        /// </summary>
        public override void DxfOut(System.IO.StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
        }

        /// <summary>
        /// Calcola il rettangolo esterno che racchiude l'oggetto
        /// Deve essere fatto ogni volta perchè potrebbe essere cambiato qualcosa
        /// </summary>
        public override RectangleD BoundingBox()
        {
            // Z is marked as not set because the alignment is planar; only X and Y decide the
            // rectangle.
            XYZPoint p1 = new XYZPoint();
            p1.X = this.StartPoint.X;
            p1.Y = this.StartPoint.Y;
            p1.Z.IsValue = false;
            p1.Z.Value = 0;
            XYZPoint p2 = new XYZPoint();
            p2.X = this.EndPoint.X;
            p2.Y = this.EndPoint.Y;
            p2.Z.IsValue = false;
            p2.Z.Value = 0;

            // Built from StartPoint and EndPoint alone, so it assumes the element lies between its
            // two ends; it is recomputed on each call because either end may have moved.
            return Maths.CalcRectangle(p1, p2);
        }
        /// <summary>
        /// Calcola le coordinate di progressiva e pk partendo dalla posizione di un punto
        /// </summary>
        /// <param name="dX">[in]  Ascissa requisito</param>
        /// <param name="dY">[in]  Ordinata  requisito</param>
        /// <param name="dXProj">[out] Ascissa proiezione su linea</param>
        /// <param name="dYProj">[out] Ordinata proiezione su linea</param>
        /// <param name="dZProj">[out] Quota proiezione su linea</param>
        /// <param name="dStation">[out] Progressiva</param>
        /// <param name="dOffset">[out] Offset</param>
        /// <param name="dDirection">[out] Direzione</param>
        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
        {
            MIRITIA.Core.XYPoint pPosOnAxis;
            // When the point projects inside the element its height is reported as unknown and its
            // direction as 0; otherwise the base entity's answer is used.
            if (Position2StationOffset(new XYPoint(dX, dY), out dStation, out dOffset, out pPosOnAxis) == true)
            {
                dXProj = pPosOnAxis.X;
                dYProj = pPosOnAxis.Y;
                dZProj.IsValue = false;
                dZProj.Value = 0;
                dDirection = 0;
                return true;
            }
            return base.XYZ2StationOffset(dX, dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection);
        }
        #endregion

        #region Funzioni di intersezione
		/// <summary>
		/// Default returns no intersection, with the outputs zeroed so callers can read them either
		/// way.
		/// </summary>
		public virtual bool IntersectSegment(double dX1, double dY1, double dX2, double dY2, out MIRITIA.Core.XYPoint pInt, out double dStationOnAxis)
        {
            pInt.X = 0;
            pInt.Y = 0;
            dStationOnAxis = 0;
            return false;
        }
        #endregion
    }
}
