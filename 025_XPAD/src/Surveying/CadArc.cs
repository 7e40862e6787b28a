using System;
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.Cad;
using System.IO;
using MIRITIA.GMaps;

namespace Surveying
{
    /// <summary>
    /// Entità che descrive un arco di cerchio.
    /// </summary>
    public class CadArc : CadEntity
    {
        #region Membri

        /// <summary>
        /// Punto centro dell'arco.
        /// </summary>
        public XYZPoint Center;

        /// <summary>
        /// Raggio dell'arco.
        /// </summary>
        public double Radius;

        /// <summary>
        /// Angolo del punto iniziale dell'arco (radianti).
        /// </summary>
        public double StartAngle;

        /// <summary>
        /// Angolo del punto finale dell'arco (radianti).
        /// </summary>
        public double EndAngle;

        /// <summary>
        /// Verso di percorrenza dell'arco.
        /// </summary>
        public bool Clockwise;

        /// <summary>
        /// Handle dell'entità proprietaria.
        /// </summary>
        public uint OwnerHandle;

        /// <summary>
        /// Handle del punto collegato all'inizio dell'arco.
        /// </summary>
        public uint StartPointHandle;

        /// <summary>
        /// Handle del punto collegato alla fine dell'arco.
        /// </summary>
        public uint EndPointHandle;

        #endregion

        #region Costruttori

        /// <summary>
        /// Costruttore di default.
        /// </summary>
        public CadArc()
        {
            Center.Reset();
            Radius = ResourceIds.GetDouble(116150);
            StartAngle = ResourceIds.GetDouble(116158);
            EndAngle = ResourceIds.GetDouble(116166);
            Clockwise = ResourceIds.GetInt(116174) != 0;
            StartPointHandle = (uint)ResourceIds.GetInt(116178);
            EndPointHandle = (uint)ResourceIds.GetInt(116182);
            OwnerHandle = (uint)ResourceIds.GetInt(116186);
        }

        /// <summary>
        /// Costruttore da tre punti dell'arco.
        /// </summary>
        /// <param name="ptStart">Punto iniziale dell'arco.</param>
        /// <param name="ptMid">Punto intermedio dell'arco.</param>
        /// <param name="ptEnd">Punto finale dell'arco.</param>
        public CadArc(XYZPoint ptStart, XYZPoint ptMid, XYZPoint ptEnd)
        {
            double dSqDist = 0, x1 = 0, y1 = 0, dCross = 0;
            if (Maths.Points2Circle(ptStart.X, ptStart.Y, ptMid.X, ptMid.Y, ptEnd.X, ptEnd.Y,
                                    out Center.X, out Center.Y,
                                    out Radius))
            {
                Maths.XY2DistSq(ptStart.X, ptStart.Y, ptMid.X, ptMid.Y, ptEnd.X, ptEnd.Y,
                                out dSqDist, out x1, out y1, out dCross);
                // The sign of the cross product tells which side of the start-to-mid chord the end
                // point lies on. Near zero the three points are almost collinear, so no direction
                // or angles are set and the arc keeps its default values.
                if (Math.Abs(dCross) > ResourceIds.GetDouble(116190))
                {
                    // A positive cross product makes the arc clockwise. This direction is then
                    // used to normalise EndAngle against StartAngle below.
                    Clockwise = dCross > ResourceIds.GetDouble(116198);
                    //  Calcolo gli angoli iniziali e finali per vedere come impostare il verso dell'arco:
                    double x, y, dOffsetX, dOffsetY;
                    Maths.Versore(Center.X, Center.Y,
                                  ptStart.X, ptStart.Y, out x, out y, out dOffsetX, out dOffsetY, out y1);
                    StartAngle = Maths.Versore2Ang(x, y);
                    Maths.Versore(Center.X, Center.Y,
                                  ptEnd.X, ptEnd.Y, out x, out y, out dOffsetX, out dOffsetY, out y1);
                    EndAngle = Maths.Versore2Ang(x, y);

                    // For a clockwise arc the end angle must not be above the start angle, so a
                    // larger end angle is shifted down by a fixed amount; for a counter-clockwise
                    // arc a smaller end angle is shifted up. After this, the sign of EndAngle
                    // minus StartAngle always matches the direction, and every angle-based routine
                    // depends on that.
                    if (Clockwise && EndAngle > StartAngle)
                    {
                        EndAngle -= ResourceIds.GetDouble(116206);
                    }
                    if (!Clockwise && EndAngle < StartAngle)
                    {
                        EndAngle += ResourceIds.GetDouble(116214);
                    }
                }
            }
        }

        #endregion

        #region Proprietà

        /// <summary>
        /// Tipo di entità.
        /// </summary>
        public override int EntityType()
        {
            return ResourceIds.GetInt(115678);
        }

        #endregion

        #region Metodi abstract del disegno

        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            cad.ResetLinetypeParameters();

            //  Disegno dell'arco evidenziato per indicare la selezione
            if (mode == (DrawingMode)ResourceIds.GetInt(115682))
            {
                return cad.DrawArcSelected(Center.X, Center.Y, Center.Z.Value,
                                           Radius, StartAngle, EndAngle,
                                           Clockwise);
            }
            if (mode == (DrawingMode)ResourceIds.GetInt(115686))
            {
                return cad.DrawArcWithDirection(Center.X, Center.Y, Center.Z.Value,
                                                Radius, StartAngle, EndAngle,
                                                Clockwise, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, (DrawingMode)ResourceIds.GetInt(115690));
            }
            return cad.DrawArc(Center.X, Center.Y, Center.Z,
                               Radius, StartAngle, EndAngle,
                               Clockwise, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
        }

        public override bool DrawBaseGL3DViewer(short iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            //  Trasformazione dell'arco in vertici:
            //  Calcolo il numero di vertici necessari:
            int iQt = ResourceIds.GetInt(115694);
            CountArcSegments(ref iQt, StartAngle, EndAngle, Radius, Clockwise);
            //  Disegno dei vertici:
            if (iQt > ResourceIds.GetInt(115698))
            {
                // The vertex count is worked out first so the buffer can be sized. The counter is
                // then reset so that FillArcVertices can use it as a write index.
                float[] vert = new float[iQt];
                GLPolyline glPoly = new GLPolyline();
                glPoly.SetColor(XCAD.CADColors[iColor]);
                iQt = ResourceIds.GetInt(115702);
                //  Calcolo dei vertici:
                FillArcVertices(renderer, vert, ref iQt, Center,
                                StartAngle, EndAngle,
                                Radius, Clockwise);
                glPoly.SetVerts(vert);
                lstEntities.Add(glPoly);
                return ResourceIds.GetInt(115706) != 0;
            }
            return ResourceIds.GetInt(115710) != 0;
        }

        //  Disegno con mappa OSM
        public override bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            //  Disegno:
            bool bRes = ResourceIds.GetInt(115714) != 0;
            // If the centre cannot be converted to a GPS position, nothing is drawn and the
            // default result is returned.
            GPSPosition gpsCenter;
            if (TryToGpsPosition(Center, out gpsCenter))
            {
                bRes = map.DrawArc(gpsCenter, Radius, StartAngle, 
                                   EndAngle, Clockwise,
                                   iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale);
            }

            return bRes;
        }

        #endregion

        #region Osnap implementation

        /// <summary>
        /// Verifica la presenza di nuovi punti di snap dell'entità.
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt,
                                          OsnapType currOsnap,
                                          double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
                                          ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, 
                                          ref double dNewDist)
        {
            // Each snap kind is tested only if its bit is set in currOsnap. UpdateClosestSnap
            // keeps only the nearest candidate, so the order of the checks does not change the
            // result.
            bool bRes = ResourceIds.GetInt(115718) != 0;
            //  Punti comuni:
            XYZPoint pIni, pEnd;
            Maths.CalcArcExtremePoints(Center, Radius,
                                       StartAngle, EndAngle, out pIni, out pEnd);
            //  Punti estremi:
            if (((int)currOsnap & ResourceIds.GetInt(115722)) > ResourceIds.GetInt(115726))
            {
                UpdateClosestSnap(dXtest, dYtest, dZtest, pIni.X, pIni.Y, pIni.Z, (OsnapType)ResourceIds.GetInt(115730), ref dXnewsnap,
                                  ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
                UpdateClosestSnap(dXtest, dYtest, dZtest, pEnd.X, pEnd.Y, pEnd.Z, (OsnapType)ResourceIds.GetInt(115734), ref dXnewsnap, 
                                  ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
            }
            //  Punto medio:
            if (((int)currOsnap & ResourceIds.GetInt(115738)) > ResourceIds.GetInt(115742))
            {
                XYZPoint pMid = Maths.CalcArcMediumPoint(Center, Radius, 
                                                         StartAngle, EndAngle);
                UpdateClosestSnap(dXtest, dYtest, dZtest, pMid.X, pMid.Y, pMid.Z, (OsnapType)ResourceIds.GetInt(115746), ref dXnewsnap,
                                  ref dYnewsnap, ref dZnewsnap, ref snapNew, 
                                  ref dNewDist, ref bRes);
            }
            //  Intersezioni:
            if (((int)currOsnap & ResourceIds.GetInt(115750)) > ResourceIds.GetInt(115754))
            {
                CadEntity ent;
                List<XYZPoint> lstIntPoints = new List<XYZPoint>();
                // Each other selected entity is intersected with this arc. The excluded entity and
                // the arc itself are skipped, because an arc would intersect itself along its
                // whole length.
                for (int i = ResourceIds.GetInt(115758); i < lstSelected.Count; i += ResourceIds.GetInt(115762))
                {
                    ent = lstSelected[i];
                    if (ent != this && ent != entToExclude)
                    {
                        ent.ArcIntersection(Center, Radius,
                                                      StartAngle,
                                                      EndAngle, Clockwise,
                                                      ref lstIntPoints);
                    }
                }
                //  Controllo tutti i punti trovati:
                XYZPoint p;
                // All intersections from all entities are gathered first, and only then is the one
                // closest to the test point kept.
                for (int i = ResourceIds.GetInt(115766); i < lstIntPoints.Count; i += ResourceIds.GetInt(115774))
                {
                    p = lstIntPoints[i];
                    UpdateClosestSnap(dXtest, dYtest, dZtest, p.X, p.Y, p.Z, (OsnapType)ResourceIds.GetInt(115770),
                                      ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
                }
            }
            //  Centro:
            if (((int)currOsnap & ResourceIds.GetInt(115778)) > ResourceIds.GetInt(115782))
            {
                UpdateClosestSnap(dXtest, dYtest, dZtest, Center.X, Center.Y, 
                                  Center.Z, (OsnapType)ResourceIds.GetInt(115786), ref dXnewsnap, ref dYnewsnap, 
                                  ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
            }
            if (((int)currOsnap & ResourceIds.GetInt(115790)) > ResourceIds.GetInt(115794))
            {
                // Perpendicular and tangent snaps need a previous point; without one they
                // contribute nothing.
                if (bPrevPoint)
                {
                    //  Retta passante per il centro e per il punto precedente:
                    double dVersX, dVersY, dVersZ, dOffsetX, dOffsetY;
                    // Perpendicular snap: a line through the centre and the previous point,
                    // extended past the radius in both directions, crosses the arc wherever the
                    // previous point sees it at a right angle. Intersecting that line with this
                    // arc gives the candidate points.
                    Maths.Versore(Center, pPrevPoint, out dVersX, out dVersY, out dVersZ, out dOffsetX, out dOffsetY);
                    XYZPoint pInt1 = new XYZPoint() { X = Center.X + dVersX * (Radius + ResourceIds.GetDouble(115798)),
                                                      Y = Center.Y + dVersY * (Radius + ResourceIds.GetDouble(115806)),
                                                      Z = Center.Z };
                    XYZPoint pInt2 = new XYZPoint() { X = Center.X - dVersX * (Radius + ResourceIds.GetDouble(115814)),
                                                      Y = Center.Y - dVersY * (Radius + ResourceIds.GetDouble(115822)),
                                                      Z = Center.Z };

                    List<XYZPoint> lstPerpend = new List<XYZPoint>();
                    LineIntersection(pInt1, pInt2, ResourceIds.GetInt(115830) != 0, ref lstPerpend);
                    XYZPoint pPerpend;
                    for (int i = ResourceIds.GetInt(115834); i < lstPerpend.Count; i += ResourceIds.GetInt(115842))
                    {
                        pPerpend = lstPerpend[i];
                        UpdateClosestSnap(dXtest, dYtest, dZtest, pPerpend.X, pPerpend.Y, pPerpend.Z, (OsnapType)ResourceIds.GetInt(115838), ref dXnewsnap,
                                          ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
                    }
                }
            }
            if (((int)currOsnap & ResourceIds.GetInt(115846)) > ResourceIds.GetInt(115850))
            {
                XYZPoint pLineTngInt1, pLineTngInt2;
                pLineTngInt1 = new XYZPoint();
                pLineTngInt1.Reset();
                pLineTngInt2 = new XYZPoint();
                pLineTngInt2.Reset();

                if (bPrevPoint)
                {
                    int iNrTng = Maths.PointTangentCircle(
                        Center, Radius,
                        pPrevPoint, out pLineTngInt1, out pLineTngInt2);

                    //  Punto di tangenza della retta:
                    if (iNrTng >= ResourceIds.GetInt(115854))
                    {
                        UpdateClosestSnap(dXtest, dYtest, dZtest, pLineTngInt1.X, pLineTngInt1.Y, pLineTngInt1.Z, (OsnapType)ResourceIds.GetInt(115858),
                                          ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
                        if (iNrTng >= ResourceIds.GetInt(115862))
                        {
                            UpdateClosestSnap(dXtest, dYtest, dZtest, pLineTngInt2.X, pLineTngInt2.Y, pLineTngInt2.Z, (OsnapType)ResourceIds.GetInt(115866),
                                              ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRes);
                        }
                    }
                }
            }

            return bRes;
        }

        #endregion

        #region Selection implementation

        /// <summary>
        /// Verifica se un rettangolo interseca o meno l'entità.
        /// </summary>
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            return Maths.CheckIntersectionArcRect(selType == (SelectionType)ResourceIds.GetInt(115870),
                                                  Center,
                                                  Radius, StartAngle,
                                                  EndAngle, Clockwise, rect);
        }

        #endregion

        #region Intersezione con linee e circonferenze

        /// <summary>
        /// Calcola l'intersezione con una linea.
        /// </summary>
        /// <param name="p1">Inizio della linea.</param>
        /// <param name="p2">Fine della linea.</param>
        /// <param name="bInternal">Non utilizzato.</param>
        /// <param name="lstIntPoints">Lista dove inserire eventuali punti di intersezione.</param>
        /// <returns>Numero di intersezioni trovate.</returns>
        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, 
                                             ref List<XYZPoint> lstIntPoints)
        {
            int iRes = ResourceIds.GetInt(115874);
            //  Controllo intersezione con la linea:
            bool bInt1, bInt2;
            XYZPoint pIntersa, pInt2;
            int iInts = Maths.IntersectSegmentArc(p1, p2, Center,
                                                  Radius, StartAngle,
                                                  EndAngle, Clockwise, out pIntersa,
                                                  out bInt1, out pInt2, out bInt2);
            // Points are appended in the order returned, first and then second, and the count
            // matches the number added.
            if (iInts >= ResourceIds.GetInt(115878))
            {
                lstIntPoints.Add(pIntersa);
                iRes += ResourceIds.GetInt(115882);
                //  Aggiungo l'eventuale secondo punto di intersezione:
                if (iInts >= ResourceIds.GetInt(115886))
                {
                    lstIntPoints.Add(pInt2);
                    iRes += ResourceIds.GetInt(115890);
                }
            }
            return iRes;
        }

        /// <summary>
        /// Intersezione con una circonferenza.
        /// </summary>
        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return ResourceIds.GetInt(115894);
        }

        /// <summary>
        /// Intersezione con un arco di circonferenza.
        /// </summary>
        /// <param name="pC">Centro dell'arco.</param>
        /// <param name="dRadius">Raggio dell'arco.</param>
        /// <param name="dAng1">Angolo del punto iniziale dell'arco.</param>
        /// <param name="dAng2">Angolo del punto finale dell'arco.</param>
        /// <param name="bClockwise">Verso dell'arco.</param>
        /// <param name="lstIntPoints">Lista dove inserire eventuali punti di intersezione.</param>
        /// <returns>Numero dei punti di intersezione</returns>
        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise,
                                            ref List<XYZPoint> lstIntPoints)
        {
            int iInter = ResourceIds.GetInt(115902);
            //  Intersezioni circonferenze:
            XYZPoint pInt1, pInt2;
            int iNrInt = Maths.IntersectCircles(pC, dRadius, Center, Radius, out pInt1, out pInt2);
            if (iNrInt >= ResourceIds.GetInt(115906))
            {
                XYZPoint pIni1, pEnd1;
                Maths.CalcArcExtremePoints(pC, dRadius, dAng1, dAng2, out pIni1, out pEnd1);
                XYZPoint pIni2, pEnd2;
                Maths.CalcArcExtremePoints(Center, Radius, StartAngle, EndAngle, out pIni2, out pEnd2);

                // A circle-circle intersection counts only if it lies within the span of both
                // arcs, checked against the other arc and then against this one.
                if (Maths.PointInArc(pC, pIni1, pEnd1, pInt1, bClockwise))
                {
                    if (Maths.PointInArc(Center, pIni2, pEnd2, pInt1, Clockwise))
                    {
                        lstIntPoints.Add(pInt1);
                        iInter += ResourceIds.GetInt(115910);
                    }
                }
                // The second intersection is considered only when the circles cross at two points,
                // not when they touch at one.
                if (iNrInt >= ResourceIds.GetInt(115914))
                {
                    if (Maths.PointInArc(pC, pIni1, pEnd1, pInt2, bClockwise))
                    {
                        if (Maths.PointInArc(Center, pIni2, pEnd2, pInt2, Clockwise))
                        {
                            lstIntPoints.Add(pInt2);
                            iInter += ResourceIds.GetInt(115918);
                        }
                    }
                }
            }
            return iInter;
        }

        #endregion

        #region Esportazione formato DXF

        /// <summary>
        /// Esegue l'esportazione del file DXF della sola entità
        /// corrente.
        /// </summary>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17193));
            WriteDxf(sw, docMain);
            // Centro:
            // X:
            WriteDxfPair2(sw, StringTable.GetString2(16425), FormatDistance(Center.X, docMain.LineStore.Settings.DistanceUnits));
            // Y:
            WriteDxfPair2(sw, StringTable.GetString2(16430), FormatDistance(Center.Y, docMain.LineStore.Settings.DistanceUnits));
            // Z:
            if (Center.Z.IsValue)
            {
                if (bDXF3D)
                {
                    WriteDxfPair2(sw, StringTable.GetString2(16435), FormatDistance(Center.Z.Value, docMain.LineStore.Settings.DistanceUnits));
                }
            }
            // Raggio:
            WriteDxfPair2(sw, StringTable.GetString2(16252), FormatDistance(Radius, docMain.LineStore.Settings.DistanceUnits));
            // Angoli:
            double dStart, dEnd;
            // For clockwise arcs the angles are written in swapped order: the end angle goes first
            // and the start angle second. This way the exported arc covers the same span when read
            // in the opposite direction.
            if (Clockwise)
            {
                dEnd = Maths.RadiansToDegrees(EndAngle);
                WriteDxfPair2(sw, StringTable.GetString2(4588), dEnd.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                dStart = Maths.RadiansToDegrees(StartAngle);
                WriteDxfPair2(sw, StringTable.GetString2(17200), dStart.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
            }
            else
            {
                dStart = Maths.RadiansToDegrees(StartAngle);
                WriteDxfPair2(sw, StringTable.GetString2(4588), dStart.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
                dEnd = Maths.RadiansToDegrees(EndAngle);
                WriteDxfPair2(sw, StringTable.GetString2(17200), dEnd.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
            }
        }

        #endregion

        #region Lettura da database

        /// <summary>
        /// Lettura di un arco da database.
        /// </summary>
        /// <param name="file">Archivio da cui leggere.</param>
        /// <param name="id">ID dell'entità nel database.</param>
        public void LoadFrom(RecordFile file, long id)
        {
            Handle = id;
            // The base fields are read first because Save writes them first, through WriteTo.
            ReadFrom(file);
            Center = file.ReadPoint3D();
            Radius = file.ReadDouble();
            StartAngle = file.ReadDouble();
            EndAngle = file.ReadDouble();
            Clockwise = file.ReadBool();
            OwnerHandle = file.ReadUInt();
            StartPointHandle = file.ReadUInt();
            EndPointHandle = file.ReadUInt();
        }

        #endregion

        #region Salvataggio - lettura su database

        /// <summary>
        /// Salvataggio dell'arco sul database.
        /// </summary>
        public override void Save(RecordFile db)
        {
            // The record file is locked for the whole save, so the counter, the record creation
            // and the writes are not interleaved with other savers.
            lock (db.SyncRoot)
            {
                bool bExists;
                // The counter is assigned only the first time the arc is saved and kept
                // afterwards.
                if (DataFlags == 0)
                {
                    DataFlags = db.IncrementCounter();
                }

                //  Gestione dell'id della riga:
                if (Handle == ResourceIds.GetInt(115930))
                {
                    Handle = db.AppendRecord(
                        (short)ResourceIds.GetInt(115934),
                        (ushort)ResourceIds.GetInt(115938), (uint)ResourceIds.GetInt(115942));
                    bExists = Handle > ResourceIds.GetInt(115946);
                }
                else
                {
                    bExists = db.TryBeginEdit(Handle);
                }

                //  Attributi principali dell'entità:
                if (bExists)
                {
                    // The field order here must match LoadFrom exactly: base data, centre, radius,
                    // angles, direction, then the owner, start and end handles.
                    WriteTo(db);
                    //  Attributi specifici dell'entità:
                    db.Write(Center);
                    db.Write(Radius);
                    db.Write(StartAngle);
                    db.Write(EndAngle);
                    db.Write(Clockwise);
                    db.Write(OwnerHandle);
                    db.Write(StartPointHandle);
                    db.Write(EndPointHandle);

                    //  Conferma aggiornamento:
                    db.CommitRecord();
                }
            }
        }

        #endregion

        #region Calcolo distanza da un punto e posizione sull'entità

        /// <summary>
        /// Calcola il punto dell'entità prolungata di una data distanza
        /// dall'estremo più vicino al punto di riferimento.
        /// </summary>
        /// <param name="dX">Ascissa del punto di riferimento.</param>
        /// <param name="dY">Ordinata del punto di riferimento.</param>
        /// <param name="dDistance">Distanza del prolungamento in metri.</param>
        /// <param name="dXProj">Ascissa del punto calcolato (output).</param>
        /// <param name="dYProj">Ordinata del punto calcolato (output).</param>
        /// <param name="dZProj">Quota del punto calcolato (output).</param>
        /// <param name="bUpdate">true: aggiorna anche gli angoli dell'arco.</param>
        public override bool ProjectToEntity(double dX, double dY, double dDistance, out double dXProj, out double dYProj, out XDouble dZProj,
                                             bool bUpdate)
        {
            // Station-to-angle conversion divides by Radius, so a non-positive radius falls back
            // to the base implementation.
            if (Radius > ResourceIds.GetDouble(115950))
            {
                XYZPoint pIni, pEnd;
                Maths.CalcArcExtremePoints(Center, Radius, StartAngle, EndAngle, out pIni, out pEnd);
                double dDeltaAng = dDistance / Radius;
                double dXAxis, dYAxis;
                XDouble dZAxis;
                int iSign;
                if (Clockwise)
                {
                    iSign = ResourceIds.GetInt(115958);
                }
                else
                {
                    iSign = ResourceIds.GetInt(115962);
                }
                //  Prolungamento dall'estremo più vicino:
                if (Maths.Distance2D(dX, dY, pIni.X, pIni.Y) < Maths.Distance2D(dX, dY, pEnd.X, pEnd.Y))
                {
                    // A negative station places the evaluated point before the start of the arc,
                    // on the same circle.
                    if (EvaluatePoint(-dDistance, ResourceIds.GetDouble(115966), out dXProj, out dYProj, out dZProj,
                                      out dXAxis, out dYAxis, out dZAxis))
                    {
                        if (bUpdate)
                        {
                            // Moving the start point back by dDistance along the arc means
                            // rotating StartAngle against the direction of travel. iSign flips the
                            // rotation for clockwise arcs, so the arc grows at the start. With
                            // dDistance = 2 and Radius = 10, the angle changes by 0.2 rad.
                            StartAngle += dDeltaAng * iSign;
                        }
                        return ResourceIds.GetInt(115974) != 0;
                    }
                    return ResourceIds.GetInt(115978) != 0;
                }
                // Station Length() + dDistance places the point past the end of the arc, dDistance
                // further along the circle.
                if (EvaluatePoint(Length() + dDistance, ResourceIds.GetDouble(115982), out dXProj, out dYProj, out dZProj,
                                  out dXAxis, out dYAxis, out dZAxis))
                {
                    if (bUpdate)
                    {
                        // The end is extended by rotating EndAngle in the direction of travel,
                        // which is the opposite sign to the start case.
                        EndAngle -= dDeltaAng * iSign;
                    }
                    return ResourceIds.GetInt(115990) != 0;
                }
                return ResourceIds.GetInt(115994) != 0;
            }
            return base.ProjectToEntity(dX, dY, dDistance, out dXProj, out dYProj, out dZProj, bUpdate);
        }

        /// <summary>
        /// Coordinate del punto più vicino all'entità rispetto
        /// ad un punto di riferimento.
        /// </summary>
        /// <param name="dX">Ascissa del punto di riferimento.</param>
        /// <param name="dY">Ordinata del punto di riferimento.</param>
        /// <param name="dXProj">Ascissa del punto più vicino all'entità (output).</param>
        /// <param name="dYProj">Ordinata del punto più vicino all'entità (output).</param>
        /// <param name="dZProj">Quota del punto più vicino all'entità (output).</param>
        /// <param name="dStation">Progressiva del punto in metri dall'inizio dell'arco (output).</param>
        /// <param name="dOffset">Offset in metri destra/sinistra in output.</param>
        /// <param name="dDirection">Direzione in radianti (output).</param>
        /// <returns>
        /// true: se il punto è stato trovato;
        /// false: il punto è fuori dall'arco.
        /// </returns>
        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, 
                                               out double dStation, out double dOffset, out double dDirection)
        {
            bool bRes = ResourceIds.GetInt(115998) != 0;
            dXProj = ResourceIds.GetDouble(116002);
            dYProj = ResourceIds.GetDouble(116010);
            dZProj.IsValue = ResourceIds.GetInt(116018) != 0;
            dZProj.Value = ResourceIds.GetDouble(116022);
            dStation = ResourceIds.GetDouble(116030);
            dOffset = ResourceIds.GetDouble(116038);
            dDirection = ResourceIds.GetDouble(116046);

            XYZPoint pIni, pEnd;
            Maths.CalcArcExtremePoints(Center, Radius, StartAngle, EndAngle, out pIni, out pEnd);

            //  Punto di proiezione:
            bool bInt1, bInt2;
            XYZPoint pProj1 = default(XYZPoint);
            pProj1.Z.Value = ResourceIds.GetDouble(116054);
            pProj1.Z.IsValue = ResourceIds.GetInt(116062) != 0;
            XYZPoint pProj2 = default(XYZPoint);
            pProj2.Z.Value = ResourceIds.GetDouble(116066);
            pProj2.Z.IsValue = ResourceIds.GetInt(116074) != 0;
            int nInt = Maths.IntersectSegmentArc(dX, dY, Center.X, Center.Y,
                                                 Center.X, Center.Y, 
                                                 Radius, StartAngle,
                                                 EndAngle, Clockwise,
                                                 out pProj1.X, out pProj1.Y, out bInt1, out pProj2.X, out pProj2.Y, out bInt2);
            //  Scelgo il punto di proiezione:
            if (nInt == ResourceIds.GetInt(116078))
            {
                dXProj = pProj1.X;
                dYProj = pProj1.Y;
                bRes = ResourceIds.GetInt(116082) != 0;
            }
            else if (nInt == ResourceIds.GetInt(116086))
            {
                // When two projections are found, the one nearer the reference point is used. On a
                // tie the second one is taken.
                if (Maths.Distance2D(dX, dY, pProj1.X, pProj1.Y) < Maths.Distance2D(dX, dY, pProj2.X, pProj2.Y))
                {
                    dXProj = pProj1.X;
                    dYProj = pProj1.Y;
                }
                else
                {
                    dXProj = pProj2.X;
                    dYProj = pProj2.Y;
                }
                bRes = ResourceIds.GetInt(116090) != 0;
            }

            // Station, offset, elevation and direction are computed only when a projection exists.
            // Otherwise the default outputs set at the top are returned.
            if (bRes)
            {
                //  Calcolo la progressiva:
                dStation = Maths.CalcArcLength(Center.X, Center.Y,
                                               pIni.X, pIni.Y, dXProj, dYProj, Radius, 
                                               Clockwise);
                //  Offset (destra - sinistra):
                dOffset = Radius - Maths.Distance2D(dX, dY, Center.X,
                                                    Center.Y);
                if (!Clockwise)
                {
                    dOffset = -dOffset;
                }
                //  Z:
                dZProj = Center.Z;
                //  Direzione:
                double dVersX, dVersY, dVersZ, dOffsetX, dOffsetY;
                Maths.Versore(Center.X, Center.Y,
                              dXProj, dYProj, out dVersX, out dVersY, out dOffsetX, out dOffsetY, out dVersZ);
                // The direction comes from the offset components of the unit vector from the
                // centre to the projected point. It therefore refers to the projected point.
                dDirection = Maths.Versore2Ang(dOffsetX, dOffsetY);
            }
            return bRes;
        }

        /// <summary>
        /// Calcola le coordinate del punto che si trova ad una data
        /// progressiva e ad un dato offset rispetto all'arco.
        /// </summary>
        /// <param name="dStation">Progressiva del punto in metri da inizio arco.</param>
        /// <param name="dOffset">Offset orizzontale del punto in metri destra/sinistra.</param>
        /// <param name="dXProj">Ascissa del punto con offset (output).</param>
        /// <param name="dYProj">Ordinata del punto con offset (output).</param>
        /// <param name="dZProj">Quota del punto con offset (output).</param>
        /// <param name="dXAxis">Ascissa del punto sull'arco (output).</param>
        /// <param name="dYAxis">Ordinata del punto sull'arco (output).</param>
        /// <param name="dZAxis">Quota del punto sull'arco (output).</param>
        public override bool EvaluatePoint(double dStation, double dOffset, out double dXProj, out double dYProj, out XDouble dZProj,
                                           out double dXAxis, out double dYAxis, out XDouble dZAxis)
        {
            base.EvaluatePoint(dStation, dOffset, out dXProj, out dYProj, out dZProj, out dXAxis, out dYAxis, out dZAxis);
            // The station is arc length, so it divides by Radius to give the swept angle. For
            // example, station 5 on radius 10 gives 0.5 rad from StartAngle, subtracted for
            // clockwise arcs and added otherwise.
            double dAlpha = dStation / Radius;
            if (Clockwise)
            {
                dAlpha = StartAngle - dAlpha;
            }
            else
            {
                dAlpha = StartAngle + dAlpha;
            }
            dXAxis = Center.X + Math.Cos(dAlpha) * Radius;
            dYAxis = Center.Y + Math.Sin(dAlpha) * Radius;
            // A positive offset moves the point towards the centre on a clockwise arc and away
            // from it on a counter-clockwise arc. This keeps the same side of the direction of
            // travel in both cases.
            if (Clockwise)
            {
                dXProj = Center.X + Math.Cos(dAlpha) * (Radius - dOffset);
                dYProj = Center.Y + Math.Sin(dAlpha) * (Radius - dOffset);
            }
            else
            {
                dXProj = Center.X + Math.Cos(dAlpha) * (Radius + dOffset);
                dYProj = Center.Y + Math.Sin(dAlpha) * (Radius + dOffset);
            }
            dZProj = Center.Z;
            dZAxis = Center.Z;
            return ResourceIds.GetInt(116094) != 0;
        }

        /// <summary>
        /// Restituisce un rettangolo che deve contenere tutti
        /// i possibili punti dell'entità.
        /// </summary>
        public override RectangleD BoundingBox()
        {
            // The box covers the whole circle, not just the swept span. It is larger than needed
            // but always contains the arc.
            return new RectangleD()
            {
                X1 = Center.X - Radius,
                Y1 = Center.Y - Radius,
                X2 = Center.X + Radius,
                Y2 = Center.Y + Radius
            };
        }

        #endregion

        #region Operazioni offset/trim/extend

        /// <summary>
        /// Crea un'entità offset a quella corrente e la restituisce.
        /// </summary>
        public override CadEntity GetEntityAtParam(double offset)
        {
            // The offset copy shrinks the radius by offset, so it is created only while the result
            // stays positive; otherwise null is returned. The centre, angles and direction are
            // copied unchanged, so a positive offset moves the copy towards the centre. The linked
            // point handles and owner are not copied.
            if (Radius > offset)
            {
                CadArc newEntity = new CadArc();
                newEntity.ColorIndex = ColorIndex;
                newEntity.LayerIndex = LayerIndex;
                newEntity.LineTypeIndex = LineTypeIndex;
                newEntity.LineTypeScale2 = LineTypeScale2;

                // With Radius 10 and offset 2, the new radius is 8 and the arc is concentric with
                // this one.
                newEntity.Radius = Radius - offset;
                newEntity.StartAngle = StartAngle;
                newEntity.EndAngle = EndAngle;
                newEntity.Clockwise = Clockwise;
                newEntity.Center = Center;

                return newEntity;
            }
            return null;
        }

        /// <summary>
        /// Restituisce la lunghezza dell'entità in metri.
        /// </summary>
        public override double Length()
        {
            XYZPoint pIniArc, pEndArc;
            Maths.CalcArcExtremePoints(Center, Radius, StartAngle, EndAngle, out pIniArc, out pEndArc);
            return Maths.CalcArcLength(Center.X, Center.Y,
                                       pIniArc.X, pIniArc.Y, pEndArc.X, pEndArc.Y, Radius, Clockwise);
        }

        /// <summary>
        /// Ricalcola la geometria dell'arco in base ai punti collegati
        /// all'inizio e alla fine e la salva.
        /// </summary>
        /// <param name="file">Archivio dove salvare l'entità.</param>
        /// <param name="invoker">Contenitore dei punti collegati.</param>
        /// <param name="bDeleteOld">Indica se l'entità va cancellata.</param>
        public override void UpdateFromPoints(RecordFile file, CommandLineInvoker invoker, out bool bDeleteOld)
        {
            bDeleteOld = ResourceIds.GetInt(116098) != 0;
            //  Cerco i punti collegati all'inizio e alla fine dell'arco:
            bool bFound;
            bool bIni = ResourceIds.GetInt(116102) != 0;
            bool bEnd = ResourceIds.GetInt(116106) != 0;
            bool bIniImp = ResourceIds.GetInt(116110) != 0;
            bool bEndImp = ResourceIds.GetInt(116114) != 0;
            XYZPoint pIni, pEnd;
            Maths.CalcArcExtremePoints(Center, Radius, StartAngle, EndAngle, out pIni, out pEnd);
            XYZPoint pInt1 = default(XYZPoint);
            // A handle that does not exceed the threshold means no point is linked at that end, so
            // no lookup is made and the default flags apply.
            if (StartPointHandle > (uint)ResourceIds.GetInt(116118))
            {
                bIni = invoker.TryFindPoint(StartPointHandle, ref pInt1, 
                                            out bIniImp);
            }
            XYZPoint pInt2 = default(XYZPoint);
            if (EndPointHandle > (uint)ResourceIds.GetInt(116122))
            {
                bEnd = invoker.TryFindPoint(EndPointHandle, ref pInt2, out bEndImp);
            }

            //  Se un punto impedisce l'esecuzione dell'operazione esco:
            if (bIniImp || bEndImp)
            {
                bDeleteOld = ResourceIds.GetInt(116126) != 0;
                return;
            }

            double dSqDist = 0, dX1 = 0, dY1 = 0, dCross = 0;
            // The arc is refitted and saved only when both linked points were found. With one
            // point or none, the geometry stays as it is and nothing is written.
            if (bIni)
            {
                if (bEnd)
                {
                    //  Ricalcolo il centro a partire dai punti collegati:
                    bFound = Maths.XY2DistSq(pIni.X, pIni.Y, pEnd.X, pEnd.Y, Center.X,
                                             Center.Y, out dSqDist, out dX1, out dY1, out dCross);
                    // The centre has to be rebuilt before the angles, because both angles are
                    // measured from the new centre.
                    Maths.DistSq2XY(pInt1.X, pInt1.Y, pInt2.X, pInt2.Y, dY1, dCross, out Center.X,
                                    out Center.Y, out dSqDist, out dX1);
                    //  Calcolo l'arco che comincia dal punto pInt1:
                    Maths.Versore(Center.X, Center.Y, pInt1.X, pInt1.Y,
                                  out double dVersX, out double dVersY, out double dOffsetX, out double dOffsetY, out double dVersZ);
                    StartAngle = Maths.Versore2Ang(dVersX, dVersY);
                    //  Calcolo l'arco che finisce nel punto pInt2:
                    Maths.Versore(Center.X, Center.Y, pInt2.X, pInt2.Y,
                                  out dVersX, out dVersY, out dOffsetX, out dOffsetY, out dVersZ);
                    EndAngle = Maths.Versore2Ang(dVersX, dVersY);
                    //  Adeguo l'angolo finale al verso dell'arco:
                    if (Clockwise && EndAngle > StartAngle)
                    {
                        EndAngle -= ResourceIds.GetDouble(116130);
                    }
                    if (!Clockwise && EndAngle < StartAngle)
                    {
                        EndAngle += ResourceIds.GetDouble(116138);
                    }
                    Save(file);
                }
            }
        }

        /// <summary>
        /// Inverte senso e angoli dell'entità.
        /// </summary>
        public override void Reset2()
        {
            //  Inversione senso:
            Clockwise = (Clockwise ? 1 : 0) == ResourceIds.GetInt(116146);
            //  Scambio dei punti collegati e degli angoli:
            Common.Swap(ref StartPointHandle, ref EndPointHandle);
            Common.Swap(ref StartAngle, ref EndAngle);
        }

        #endregion
    }
}
