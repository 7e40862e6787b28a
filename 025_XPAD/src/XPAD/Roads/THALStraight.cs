namespace XPAD.Roads
{
    using System;
    using System.Collections.Generic;
    using MIRITIA.Core;
    using MIRITIA.Cad;
    using Surveying;

    /// <summary>
    /// Segmento rettilineo di un profilo in altezza
    /// </summary>
    public class THALStraight : THALElement
    {
        public THALStraight(UInt32 iIDSubDoc) : base(iIDSubDoc) { }

        public override int EntityType()
        {
            // Identifies the record type written by Save through the base AppendRecord call.
            return (int)TAligmentEntityType.kLT2L;
        }

        public override ushort EntityVersion()
        {
            return (ushort)ResourceIds.GetInt(0xA4D8);
        }

        /// <summary>
        /// Disegna appunto in BASE
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            // A zero or negative length has no valid EndPoint (it is zeroed), so nothing is drawn
            // and false is returned.
            if (this.Length > 0)
            {
                // The pen width is scaled by a resource factor; a false return means the line fell
                // outside the visible window.
                if (cad.DrawLine(this.StartPoint.X, this.StartPoint.Y, 0,
                            this.EndPoint.X, this.EndPoint.Y, 0, iColor, iLType, (Int16)(ResourceIds.GetInt(41940) * iWidth), LineTypeScale2 * dGlobalLTScale, mode) == true)
                {
                    // Disegna testo se implementato Dimensioni
                    if (TAxis.DrawDimensionInfo == true)
                    {
                        // The length label and start mark are drawn only if the segment is wider
                        // than 2 pixels on screen, so short segments are not cluttered.
                        if (cad.Drawing2Pixel((Double)this.Length) > 2)
                        {
                            XYPoint pMiddle;
                            pMiddle.X = (this.StartPoint.X + this.EndPoint.X) / 2.0;
                            pMiddle.Y = (this.StartPoint.Y + this.EndPoint.Y) / 2.0;
                            // The label is a fixed prefix followed by the length formatted through
                            // the document settings, placed at the midpoint.
                            String sLength = StringTable.GetString2(9155) + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(this.Length);
                            bool bRet = cad.DrawTextTTFSmall(sLength, pMiddle.X, pMiddle.Y, 0, (short)DrawingColors.White, mode);

                            cad.DrawMarkPoint(this.StartPoint.X, this.StartPoint.Y, 4);
                        }
                    }
                    return true;
                }
                else
                    return false; // i punti non erano compresi nella finestra
            }
            return false;
        }

        /// <summary>
        /// Carica dal file di database
        /// </summary>
        public override void Load(RecordFile db, long iPos, UInt32 iIDSubPrj)
        {
            // EndPoint is not stored, so it must be rebuilt right after the base fields are read.
            base.Load(db, iPos, iIDSubPrj);

            // Calcolo punto di output dello straight
            ComputeEndPoint();

        }

        /// <summary>
        /// Salva su database 
        /// </summary>
        /// <param name="db">Database</param>
        public override void Save(RecordFile db)
        {
            base.Save(db);
            // The base Save left the record open only when bEdit is true; committing without that
            // would close a record that was never begun.
            if (bEdit == true)
            {
                db.CommitRecord(); // finish
            }

            // Recomputed after saving so EndPoint follows any change made to start, azimuth or
            // length before Save.
            bool bOK = ComputeEndPoint();
        }


        /// <summary>
        /// Calcola il punto finale del rettilineo
        /// (non scrive nulla su database)
        /// </summary>
        private bool ComputeEndPoint()
        {
            // A straight has no change of direction, so Deviation is always zero.
            this.Deviation = 0; // senza varizione
            if (this.Length > 0)
            {
                // Example: start (100, 200), Length 50 and an angle of 0 after conversion give end
                // (150, 200).
                double dAngTradrRad = Maths.RadToTopoRad(this.StartAzimuth);// Angolo dell'asse in coord TOPO
                this.EndPoint.X = this.StartPoint.X + Math.Cos(dAngTradrRad) * this.Length;
                this.EndPoint.Y = this.StartPoint.Y + Math.Sin(dAngTradrRad) * this.Length;
                return true;
            }
            else
            {
                // For Length of zero or less, EndPoint is set to the origin and false is returned;
                // every caller guards on Length > 0 before using it.
                this.EndPoint.X = 0;
                this.EndPoint.Y = 0;
            }
            return false;
        }


        /// <summary>
        /// Calcola il punto sull'elemento alla progressiva e offset specificati
        /// </summary>
        /// <param name="dAzimuth">Azimuth in radianti topografici</param>
        public override bool StationOffset2Position(double dStation, double dOffset, out MIRITIA.Core.XYPoint pPosition, out double dAzimuth, out double dRadius)
        {
            bool bRet = false;
            pPosition.X = pPosition.Y = 0;
            dAzimuth = dRadius = 0;
            // The station is turned into a distance from the element start; only 0..Length counts,
            // both ends included. Example: StartStation 1000, Length 50, station 1020 gives 20.
            double dStationOnElement = dStation - StartStation;
            if (this.Length > 0)
            {
                if ((dStationOnElement >= 0) && (dStationOnElement <= this.Length))
                {
                    Double dX, dY;
                    Maths.DistSq2XY(this.StartPoint.X, this.StartPoint.Y, this.EndPoint.X, this.EndPoint.Y, dStationOnElement, dOffset, out pPosition.X, out pPosition.Y, out dX, out dY);
                    // A straight keeps the start azimuth at every station, and dRadius stays 0.
                    dAzimuth = this.StartAzimuth;
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Calcola progressiva e offset di un punto rispetto all'elemento
        /// </summary>
        /// <param name="pPosition">Punto</param>
        /// <param name="dStation">Progressiva</param>
        /// <param name="dOffset">Offset</param>
        /// <param name="pPosOnAxis">Proiezione del punto sull'asse</param>
        public override bool Position2StationOffset(MIRITIA.Core.XYPoint pPosition, out double dStation, out double dOffset, out MIRITIA.Core.XYPoint pPosOnAxis)
        {
            bool bRet = false;
            // All outputs are zeroed so a false return still leaves them defined.
            dStation = dOffset = pPosOnAxis.X = pPosOnAxis.Y = 0;
            Double dCoeffA = 0, dCoeffB = 0, dCoeffC = 0, dCoeffD = 0;
            if (Length > 0)
            {
                bool bCalc = Maths.XY2DistSq(StartPoint.X, StartPoint.Y, EndPoint.X, EndPoint.Y, pPosition.X, pPosition.Y,
                    out dCoeffA, out dCoeffB, out dCoeffC, out dCoeffD);

                // Coefficient C is the distance along the segment and D the offset; a point whose
                // projection falls before the start or past the end is rejected. Example:
                // StartStation 1000 and C of 12.5 give station 1012.5.
                if ((dCoeffC >= 0) && (dCoeffC <= this.Length))
                {
                    dStation = this.StartStation + dCoeffC;
                    dOffset = dCoeffD;
                    pPosOnAxis.X = dCoeffA;
                    pPosOnAxis.Y = dCoeffB;
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Calcola il punto di snap.
        /// La funzione è virtuale perchè alcuni segmenti possono disegnare cose particolari (quote o altro) e non gli oggetti veri.
        /// Questa funzione permette di disegnare in modo "logico" gli oggetti e non quello che si vede
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, MIRITIA.Cad.OsnapType currOsnap,
            double dXtest, double dYtest, MIRITIA.Core.XDouble dZtest, bool bPrevPoint, MIRITIA.Core.XYZPoint pPrevPoint,
            ref double dXnewsnap, ref double dYnewsnap, ref MIRITIA.Core.XDouble dZnewsnap,
            ref MIRITIA.Cad.OsnapType snapNew, ref double dNewDist)
        {
            // Snap and selection reuse a temporary CadLine from start to end, so this element
            // behaves as a plain line; zero length falls back to the base, which snaps and selects
            // nothing.
            if (this.Length > 0)
            {
                CadLine base_line = new CadLine();
                base_line.Start.X = this.StartPoint.X;
                base_line.Start.Y = this.StartPoint.Y;
                base_line.End.X = this.EndPoint.X;
                base_line.End.Y = this.EndPoint.Y;
                return base_line.GetSnapPoint(lstSelected, entToExclude, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint,
                    ref dXnewsnap, ref dYnewsnap, ref dZnewsnap,
                    ref snapNew, ref dNewDist);
            }
            return base.GetSnapPoint(lstSelected, entToExclude, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint,
            ref dXnewsnap, ref dYnewsnap, ref dZnewsnap,
            ref snapNew, ref dNewDist);
        }

        /// <summary>
        /// Determina se un punto, in coordinate disegno, è dentro un rattangolo in coordinate disegno
        /// </summary>
        /// <param name="rect">Rettangolo definito OBBLIGATORIAMENTE da un punto di minimo e da uno di massimo</param>
        public override bool Select(MIRITIA.Cad.SelectionType selType, RectangleD rect)
        {
            if (this.Length > 0)
            {
                CadLine base_line = new CadLine();
                base_line.Start.X = this.StartPoint.X;
                base_line.Start.Y = this.StartPoint.Y;
                base_line.End.X = this.EndPoint.X;
                base_line.End.Y = this.EndPoint.Y;
                return base_line.Select(selType, rect);
            }
            return base.Select(selType, rect);
        }

        /// <summary>
        /// Calcola le intersezioni di un segmento con l'elemento
        /// </summary>
        /// <param name="dX1">Ascissa Punto 1</param>
        /// <param name="dY1">Ordinata Punto 1</param>
        /// <param name="dX2">Ascissa Punto 2</param>
        /// <param name="dY2">Ordinata Punto 2</param>
        /// <param name="pInt">Punto di intersezione</param>
        /// <param name="dStationOnAxis">Progressiva</param>
        public override bool IntersectSegment(double dX1, double dY1, double dX2, double dY2, out MIRITIA.Core.XYPoint pInt, out double dStationOnAxis)
        {
            bool bOnElement;
            // Only a crossing within this element's extent counts; the station is the planar
            // distance from StartPoint plus StartStation.
            if (MIRITIA.Core.Maths.IntersectSegments(this.StartPoint.X, this.StartPoint.Y, this.EndPoint.X, this.EndPoint.Y, dX1, dY1, dX2, dY2, out pInt.X, out pInt.Y, out bOnElement))
            {
                if (bOnElement == true)
                {
                    dStationOnAxis = Maths.Distance2D(this.StartPoint.X, this.StartPoint.Y, pInt.X, pInt.Y) + this.StartStation;
                    return true;
                }
            }
            // Outputs are zeroed on every failure path, including when the lines cross outside the
            // element.
            pInt.X = 0;
            pInt.Y = 0;
            dStationOnAxis = 0;
            return false;
        }
    }
}
