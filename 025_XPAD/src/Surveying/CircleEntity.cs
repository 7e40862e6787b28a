/*
 * Models a circle in the drawing and handles its geometry, rendering, persistence and links to
 * survey points. The circle is defined by Center and Radius, and Filled decides whether a fill
 * colour is used. The same data is drawn on the CAD canvas, on Google Maps, in the 3D viewer and
 * on the OSM viewer. The intersection methods feed GetSnapPoint, which collects candidate snap
 * points from the other selected entities. UpdateFromPoints rebuilds the circle from linked
 * points, either three points on the circumference or a center point plus a point on the circle,
 * and then persists it through Save, whose field order must match Load.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.GMaps;

using MIRITIA.Cad;

using XPAD.Survey;

using Android.Gms.Maps.Model;

using Android.Gms.Maps;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;


namespace Surveying
{
    /// <summary>
    /// Circle entity: all drawing, snapping and station methods read the public Center and Radius
    /// fields directly, so callers can change them without any extra bookkeeping.
    /// </summary>
    public class CircleEntity : CadEntity
    {
        public XYZPoint Center;     // Centro del cerchio
        public double Radius;       // Raggio
        /// <summary>
        /// Zero means no link. UpdateFromPoints uses CenterPointId and RadiusPointId only when not
        /// all three PointNId values are non-zero.
        /// </summary>
        public uint CenterPointId;  // Punto collegato al centro
        public uint RadiusPointId;  // Punto collegato sulla circonferenza
        /// <summary>
        /// The circle is treated as passing through three points only when Point1Id, Point2Id and
        /// Point3Id are all non-zero.
        /// </summary>
        public uint Point1Id;       // Punti collegati per il cerchio
        public uint Point2Id;       // passante per 3 punti
        public uint Point3Id;
        /// <summary>
        /// When true, drawing uses the entity colour as fill, or an alpha-blended fill on Google
        /// Maps.
        /// </summary>
        public bool Filled;

        public CircleEntity()
            : base()
        {
            // Reset is called on the field itself, so the new entity starts from the reset state
            // of Center and not from a default struct.
            Center.Reset();
            Radius = 0;
            Filled = false;
        }

        public override int EntityType()
        {
            return (int)XCADBasicEntities.Circle;
        }

        // Disegna le implementazioni specifiche dell'entità 
        public override bool DrawBase(XCAD cad, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            // Line type state is reset before every draw so that settings left by the previous
            // entity do not carry over.
            cad.ResetLinetypeParameters();

            if (mode == DrawingMode.cdmSelected)
            {
                // Selected circles go through a dedicated highlight call that ignores colour, line
                // type and Filled.
                return cad.DrawCircleSelected(Center.X, Center.Y, Center.Z.Value, Radius);
            }
            else if (Filled)
            {
                // For a filled circle the entity colour is passed as both stroke and fill. The
                // line type scale is the entity's own scale multiplied by the global one.
                return cad.DrawCircle(Center.X, Center.Y, Center.Z, Radius, iColor, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
            }
            else
            {
                // An unfilled circle passes the transparent colour as its fill, so only the
                // outline shows.
                return cad.DrawCircle(Center.X, Center.Y, Center.Z, Radius, iColor, XCAD.CAD_COLORTRASPARENT, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
            }
        }

        // Disegna le implementazioni specifiche dell'entità su GoogleMap
        public override bool DrawBaseGoogleMap(Int16 iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
        {            
            // The conversion can return null, for example when the center has no geographic
            // position; then nothing is drawn and the method returns false.
            LatLng pcFirstPoint = ToLatLng(Center);

            if (pcFirstPoint != null)
            {
                // Only the center is added to the bounds, so a view fitted to these bounds may not
                // show the whole circle.
                bounds.Include(pcFirstPoint);

                CircleOptions circleOptions = new CircleOptions();
                // Radius is passed unchanged to CircleOptions, whose radius the Maps SDK reads in
                // meters.
                circleOptions.InvokeCenter(pcFirstPoint).InvokeRadius(Radius);
                circleOptions.InvokeStrokeColor(XCAD.CADColor2ARGB(iColor));
                circleOptions.InvokeStrokeWidth(ResourceIds.GetSingle(115202));
                if (Filled)
                {
                    // The fill uses the same colour as the stroke, but with the overlay alpha
                    // constant, so features under the circle stay visible.
                    circleOptions.InvokeFillColor(XCAD.CADColor2ARGB(iColor, OVERLAY_POLY_ALPHAFILLCOL));
                }
                map.AddCircle(circleOptions);

                return true;
            }

            return false;
        }

        // Disegna le implementazioni specifiche dell'entità su 3D
        public override bool DrawBaseGL3DViewer(Int16 iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            int iNumOfVertices = DEFAULT_MAX_VERTICES_PER_CIRCLE;
            // Starts from the default vertex count and lets CountArcSegments adjust it for a full
            // 0–360 sweep of this radius. The result sizes the vertex array.
            CountArcSegments(ref iNumOfVertices, 0, 360, Radius, false);

            // A polyline needs more than two entries to be drawn; otherwise nothing is added and
            // the method returns false.
            if (iNumOfVertices > 2)
            {
                float[] adVerts = new float[iNumOfVertices];

                GLPolyline circle = new GLPolyline();
                circle.SetColor(XCAD.CADColors[iColor]);

                // The counter is set back to zero because FillArcVertices advances it from this
                // starting index while writing into adVerts.
                iNumOfVertices = 0;
                FillArcVertices(renderer, adVerts, ref iNumOfVertices,
                    Center, 0, 360, Radius, false);
                circle.SetVerts(adVerts);

                lstEntities.Add(circle);
                return true;
            }
            return false;
        }

        // Disegna le implementazioni specifiche dell'entità su OSM
        public override bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            bool bResult = false;
            GPSPosition pcFirstPointGPS;
            // Draws only if the center converts to a GPS position; otherwise bResult stays false.
            if (TryToGpsPosition(Center, out pcFirstPointGPS))
            {
                bResult = map.DrawCircle(pcFirstPointGPS, Radius, XCAD.CADColor2ARGB(iColor), iLType, iWidth, LineTypeScale2 * dGlobalLTScale);
            }

            return bResult;
        }


        // Calcola il punto di snap più vicino
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
            ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            // Starts as true and is passed by ref to each UpdateClosestSnap call, so the value
            // returned is whatever the last update left in it.
            bool bSticky = true; 
            // Se la modalità è End (estremità)
            if ((currOsnap & OsnapType.otExtreme) > 0)
            {
                // Test sul centro della circonferenza 
                UpdateClosestSnap(dXtest, dYtest, dZtest,
                    Center.X, Center.Y, Center.Z,
                    OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSticky);
            }
            // Se la modalità è Intersection (intersezioni)
            if ((currOsnap & OsnapType.otIntersection) > 0)
            {
                // Each other selected entity adds its intersections with this circle to one shared
                // list. The entity itself and entToExclude are skipped so the circle does not
                // intersect itself.
                CadEntity cE;
                List<XYZPoint> lstIntPoints = new List<XYZPoint>();
                // Test sulle intersezioni con le altre entità
                for (int i = 0; i < lstSelected.Count; i++)
                {
                    cE = lstSelected[i];
                    if (cE != this && cE != entToExclude)
                    {
                        cE.CircleIntersection(this.Center, this.Radius, ref lstIntPoints);
                    }
                }
                // Per ogni intersezione riscontrata avvalora un possibile snap in X,Y
                for (int j = 0; j < lstIntPoints.Count; j++)
                {
                    XYZPoint pInt = lstIntPoints[j];
                    UpdateClosestSnap(dXtest, dYtest, dZtest,
                        pInt.X, pInt.Y, pInt.Z,
                        OsnapType.otIntersection, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSticky);
                }

            }

            // Se la modalità tiene conto della posizione precedente
            if ((currOsnap & OsnapType.otTangent) > 0)
            {
                if (bPrevPoint)
                {
                    List<XYZPoint> lstTgPoints = new List<XYZPoint>();

                    // Tangenza sul raggio 
                    // Verifica che il punto di partenza e arrivo non siano interni alla circonferenza
                    if (Maths.Distance2D(this.Center, pPrevPoint) < Radius)
                    {
                        // Se interno, allunga arbitrariamente il punto precedente tenendo conto del raggio
                        double dVet1x, dVet1y, dVet2x, dVet2y, dVetClc;
                        Maths.Versore(Center, pPrevPoint, out dVet1x, out dVet1y, out dVet2x, out dVet2y, out dVetClc);      // Calcolo del versore
                        // Places the point at Radius + 1 from the center along the first versor
                        // component; if that versor is a unit vector, the point lies one unit
                        // outside the circle. For center (0,0), Radius 10 and previous point
                        // (3,4), it becomes (6.6,8.8).
                        pPrevPoint.X = this.Center.X + dVet1x * (Radius + 1);
                        pPrevPoint.Y = this.Center.Y + dVet1y * (Radius + 1);
                    }
                    // A segment from the center to a point outside the circle crosses the
                    // circumference once, where the radius toward the previous point meets the
                    // circle. That crossing is offered as a tangent snap.
                    this.LineIntersection(Center, pPrevPoint, false, ref lstTgPoints);
                    for (int i = 0; i < lstTgPoints.Count; i++)
                    {
                        XYZPoint pInt = lstTgPoints[i];
                        UpdateClosestSnap(dXtest, dYtest, dZtest,
                            pInt.X, pInt.Y, pInt.Z,
                            OsnapType.otTangent, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSticky);

                    }
                }
            }
            if ((currOsnap & OsnapType.otTangent) > 0)
            {
                // Tangenza esterna 
                if (bPrevPoint)
                {
                    XYZPoint p1, p2;
                    // PointTangentCircle returns how many tangent points it found from the
                    // previous point, from zero to two. Only that many of p1 and p2 are offered.
                    int res = Maths.PointTangentCircle(Center, Radius, pPrevPoint, out p1, out p2);
                    if (res >= 1)
                    {
                        UpdateClosestSnap(dXtest, dYtest, dZtest,
                            p1.X, p1.Y, p1.Z,
                            OsnapType.otTangent, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSticky);
                        if (res >= 2)
                        {
                            UpdateClosestSnap(dXtest, dYtest, dZtest,
                                p2.X, p2.Y, p2.Z,
                                OsnapType.otTangent, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bSticky);
                        }
                    }
                }
            }

            return bSticky;
        }

        // Verifica se l'entità è compresa nel rettangolo
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            // Nel caso di circonferenze basta testare che la circonferenza intersechi la selezione
            return Maths.CheckIntersectionCircleRect(selType == SelectionType.stWindowCross, Center, Radius, rect);
        }

        /// <summary>
        /// Appends the intersections of segment p1–p2 with this circle to the list and returns the
        /// count from IntersectSegmentCircle. bInternal does not affect the result.
        /// </summary>
        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            XYZPoint pIntPoint;
            XYZPoint pIntPoint2;
            bool b1, b2;
            int totInt = Maths.IntersectSegmentCircle(Center, Radius,
                p1, p2,                                                                      
                out pIntPoint, out b1, out pIntPoint2, out b2);
            if (totInt >= 1)
            {
                lstIntPoints.Add(pIntPoint);
                if (totInt >= 2)
                {
                    lstIntPoints.Add(pIntPoint2);
                }
            }
            return totInt;
        }

        // Intersezione fra arco di cerchio e cerchio
        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            int totInt1 = 0;
            int totInt = 0;
            XYZPoint pointInt, pointInt1;
            // The two full circles are intersected first; the points are then filtered to the part
            // lying on the arc.
            totInt1 = Maths.IntersectCircles(pC, dRadius, Center, Radius, out pointInt, out pointInt1);
            if (totInt1 >= 1)
            {
                // Calcolo punti inizio e fine arco
                XYZPoint p1, p2;
                // The arc's start and end points are worked out from its angles, so PointInArc can
                // test each intersection against them in the arc's direction.
                Maths.CalcArcExtremePoints(pC, dRadius, dAng1, dAng2, out p1, out p2);

                // Se il punto si trova nell'arco dato
                if (Maths.PointInArc(pC, p1, p2, pointInt, bClockwise))
                {
                    lstIntPoints.Add(pointInt);
                    totInt++;
                }
                if (totInt1 >= 2)
                {
                    if (Maths.PointInArc(pC, p1, p2, pointInt1, bClockwise))
                    {
                        lstIntPoints.Add(pointInt1);
                        totInt++;
                    }
                }
            }
            // Counts only the points kept on the arc, so this can be lower than totInt1. For
            // example, two circle crossings with one outside the arc give 1.
            return totInt;
        }

        // Intersezione fra cerchio e cerchio
        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            int totInt1 = 0;
            XYZPoint p2, p3;
            totInt1 = Maths.IntersectCircles(pC, dRadius, Center, Radius, out p2, out p3);
            if (totInt1 >= 1)
            {
                lstIntPoints.Add(p2);
                if (totInt1 >= 2)
                {
                    lstIntPoints.Add(p3);
                }
            }
            // Returns the raw count of circle–circle intersections and appends each point found.
            return totInt1;
        }

        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            // The entity type pair is written first, then the shared attributes through WriteDxf,
            // then the circle's own geometry.
            WriteDxfPair2(sw, XCADKeywordList.EntityType, CPObjectKeywords.CIRCLE);

            WriteDxf(sw, docMain);

            // Coordinates are formatted in the document's distance units, so the exported values
            // follow the project setting.
            WriteDxfPair2(sw, XCADKeywordList.CenterPointX, FormatDistance(this.Center.X, docMain.LineStore.Settings.DistanceUnits));
            WriteDxfPair2(sw, XCADKeywordList.CenterPointY, FormatDistance(this.Center.Y, docMain.LineStore.Settings.DistanceUnits));

            // Z
            if (this.Center.Z.IsValue)
            {
                if (bDXF3D)
                {
                    WriteDxfPair2(sw, XCADKeywordList.CenterPointZ, FormatDistance(this.Center.Z.Value, docMain.LineStore.Settings.DistanceUnits));
                }
            }

            WriteDxfPair2(sw, XCADKeywordList.CircleRadius, FormatDistance(this.Radius, docMain.LineStore.Settings.DistanceUnits));
        }

        // Caricamento/Salvataggio DataBase
        public void Load(RecordFile db, long lCurrentDB, ushort uVersion)
        {
            // The record position is stored as Handle, so a later Save edits this record and does
            // not append a new one.
            Handle = lCurrentDB;

            // Common entity data is read first, matching the order in which Save calls WriteTo
            // before the circle fields.
            ReadFrom(db);

            this.Center = db.ReadPoint3D();
            this.Radius = db.ReadDouble();

            CenterPointId = db.ReadUInt();
            RadiusPointId = db.ReadUInt();
            // Older records stop after RadiusPointId. The three-point links and then Filled are
            // read only when uVersion reaches the matching thresholds, so older data keeps the
            // constructor defaults.
            if (uVersion >= ResourceIds.GetInt(115438))
            {
                Point1Id = db.ReadUInt();
                Point2Id = db.ReadUInt();
                Point3Id = db.ReadUInt();
                if (uVersion >= ResourceIds.GetInt(115442))
                {
                    Filled = db.ReadBool();
                }
            }
        }

        public override void Save(RecordFile db)
        {
            // The whole append-or-edit and write sequence runs under the file's lock, so
            // concurrent saves cannot interleave fields of different records.
            lock (db.SyncRoot)
            {
                bool bAdd = true;
                if (DataFlags == 0)
                {
                    // An entity without DataFlags receives the next counter value from the file
                    // before its first write.
                    DataFlags = db.IncrementCounter();
                }
                // A Handle equal to this resource value marks an entity that has never been
                // stored, so a new record is appended; any other value is edited in place.
                if (Handle == ResourceIds.GetInt(115454))
                {
                    // Nuovo record
                    Handle = db.AppendRecord((short)ResourceIds.GetInt(115458), (ushort)ResourceIds.GetInt(115462), (uint)ResourceIds.GetInt(115466));
                    // The append counts as successful only if the returned handle is above the
                    // resource threshold; otherwise nothing is written.
                    bAdd = (Handle > ResourceIds.GetInt(115470));
                }
                else
                {
                    bAdd = db.TryBeginEdit(Handle);
                }
                if (bAdd)
                {
                    WriteTo(db);

                    // Fields are always written in full, in the order Load reads them: Center,
                    // Radius, CenterPointId, RadiusPointId, Point1Id to Point3Id, Filled.
                    db.Write(Center);
                    db.Write(Radius);
                    db.Write(CenterPointId);
                    db.Write(RadiusPointId);
                    db.Write(Point1Id);
                    db.Write(Point2Id);
                    db.Write(Point3Id);
                    db.Write(Filled);

                    db.CommitRecord();
                }
            }
        }

        public override bool XYZ2StationOffset(double dX, double dY,
            out double dXProj, out double dYProj, out XDouble dZProj,
            out double dStation, out double dOffset, out double dDirection)
        {
            bool bRes = false;
            // Every output starts as invalid, so a false return leaves all of them at the invalid
            // value and dZProj marked as having no value.
            dXProj = XCAD.CAD_INVALIDDOUBLE;
            dYProj = XCAD.CAD_INVALIDDOUBLE;
            dZProj.IsValue = false;
            dZProj.Value = XCAD.CAD_INVALIDDOUBLE;
            dStation = XCAD.CAD_INVALIDDOUBLE;
            dOffset = XCAD.CAD_INVALIDDOUBLE;
            dDirection = XCAD.CAD_INVALIDDOUBLE;

            bool b1, b2;
            XYZPoint pI1, pI2;
            // The segment runs from the test point to the center, so its crossing with the circle
            // is the radial projection of the point onto the circumference.
            int res = Maths.IntersectSegmentCircle(this.Center.X, this.Center.Y, this.Radius,
                dX, dY, this.Center.X, this.Center.Y,
                out pI1.X, out pI1.Y, out b1, out pI2.X, out pI2.Y, out b2);
            if (res == 1)
            {
                dXProj = pI1.X;
                dYProj = pI1.Y;
                bRes = true;
            }
            else if (res == 2)
            {
                // With two crossings, the one nearer the test point is kept as the projection.
                if (Maths.Distance2D(dX, dY, pI1.X, pI1.Y) < Maths.Distance2D(dX, dY, pI2.X, pI2.Y))
                {
                    dXProj = pI1.X;
                    dYProj = pI1.Y;
                }
                else
                {
                    dXProj = pI2.X;
                    dYProj = pI2.Y;
                }
                bRes = true;
            }
            if (bRes)
            {
                // Station is the arc length measured from the circle's easternmost point (Center.X
                // + Radius, Center.Y) to the projected point.
                dStation = Maths.CalcArcLength(this.Center.X, this.Center.Y, 
                    this.Center.X + this.Radius, this.Center.Y,
                    dXProj, dYProj, this.Radius, true);
                // The offset is positive inside the circle and negative outside. With Radius 10, a
                // point 12 from the center gives -2.
                dOffset = Radius - MIRITIA.Core.Maths.Distance2D(dX, dY, this.Center.X, this.Center.Y);
                dZProj = this.Center.Z;
                // Calcola la direzione in uscita
                double dVersX, dVersY, dVers2X, dVers2Y, dVers2Clc;
                Maths.Versore(this.Center.X, this.Center.Y, dX, dY,
                    out dVersX, out dVersY, out dVers2X, out dVers2Y, out dVers2Clc);
                // The direction is the angle of the second vector returned by Versore for the
                // center-to-point direction.
                dDirection = Maths.Versore2Ang(dVers2X, dVers2Y);
            }
            return bRes;
        }

        // Calcola il punto sulla circonferenza alla progressiva data
        // Parametri di ingresso
        // dOffset offset orizzontale dal punto di partenza
        // dOffsetV offset verticale del punto
        public override bool EvaluatePoint(double dOffset, double dOffsetV,
            out double dXOffsetP2, out double dYOffsetP2, out XDouble dZOffsetP2,
            out double dXOffsetP1, out double dYOffsetP1, out XDouble dZOffsetP1)
        {
            // The base call fills every output first, so a degenerate circle returns false and
            // keeps the base values.
            base.EvaluatePoint(dOffset, dOffsetV, out dXOffsetP2, out dYOffsetP2, out dZOffsetP2,
                out dXOffsetP1, out dYOffsetP1, out dZOffsetP1);
            if (Length() > XCAD.CAD_TOLERANCEDISTANCE)
            {
                // Offsets longer than the circumference wrap around. With Radius 10 (length about
                // 62.83), 70 becomes about 7.17. Negative offsets are not wrapped.
                while (dOffset > Length())
                {
                    dOffset -= Length();
                }

                // Arc length divided by radius gives the angle in radians, measured
                // counterclockwise from the +X axis. The value 7.17 gives about 0.717 rad.
                double dAngle = dOffset / (Radius);
                dXOffsetP1 = Center.X + Math.Cos(dAngle) * (Radius);
                dYOffsetP1 = Center.Y + Math.Sin(dAngle) * (Radius);

                // The second point lies on the same radial line at Radius + dOffsetV, so a
                // positive vertical offset moves it outward.
                dXOffsetP2 = Center.X + Math.Cos(dAngle) * (Radius + dOffsetV);
                dYOffsetP2 = Center.Y + Math.Sin(dAngle) * (Radius + dOffsetV);

                dZOffsetP1 = Center.Z;
                dZOffsetP2 = Center.Z;
                return true;
            }
            return false;
        }

        // Crea una nuova entità con nuovi valori
        public override CadEntity GetEntityAtParam(double dOffset)
        {
            // The copy shares the center and style, but the linked point ids and Filled are left
            // at their defaults.
            CircleEntity newCircle = new CircleEntity();
            newCircle.ColorIndex = ColorIndex;
            newCircle.LayerIndex = LayerIndex;
            newCircle.LineTypeIndex = LineTypeIndex;
            newCircle.LineTypeScale2 = LineTypeScale2;
            // Imposta il raggio tenendo conto dell'offset
            newCircle.Radius = Radius - dOffset;
            // Imposta il centro
            newCircle.Center = Center;
            return newCircle;
        }

        // Ritorna il rettangolo che contiene il cerchio
        public override RectangleD BoundingBox()
        {
            // An axis-aligned square of side 2 × Radius around the center.
            return new RectangleD()
            {
                X1 = Center.X - Radius,
                Y1 = Center.Y - Radius,
                X2 = Center.X + Radius,
                Y2 = Center.Y + Radius
            };
        }

        public override double Length()
        {
            // Circumference; EvaluatePoint uses it to wrap offsets and to reject circles below the
            // distance tolerance.
            return 2 * Math.PI * Radius;
        }
        // Ritorna l'area del cerchio
        public double CalcArea()
        {
            // Radius 10 gives about 314.16.
            return Math.PI * Radius * Radius;
        }

        // Aggiorna con i nuovi parametri l'entità
        public override void UpdateFromPoints(RecordFile db, CommandLineInvoker docMain, out bool bDelete)
        {
            bDelete = false;
            bool bUpdate = false;
            bool bUpdateRadius = false;
            bool bDeleted1 = false;
            bool bDeleted2 = false;
            // Cerchio passante per 3 punti
            if (Point1Id > 0 && Point2Id > 0 && Point3Id > 0)
            {
                bool bDel1, bDel2, bDel3;
                bool bFound1, bFound2, bFound3;
                bool bHave1, bHave2, bHave3;
                XYZPoint p1 = new XYZPoint();
                XYZPoint p2 = new XYZPoint();
                XYZPoint p3 = new XYZPoint();
                TTopoPoint topoPoint;

                // Survey point positions are taken first as a fallback; TryFindPoint can then
                // overwrite p1 through ref. A point counts as available if either lookup found it.
                docMain.Survey.FindPointByID(Point1Id, out topoPoint);
                if (topoPoint != null)
                {
                    p1 = topoPoint.PointPosition;
                }
                bFound1 = docMain.TryFindPoint(Point1Id, ref p1, out bDel1);
                bHave1 = bFound1 || topoPoint != null;

                docMain.Survey.FindPointByID(Point2Id, out topoPoint);
                if (topoPoint != null)
                {
                    p2 = topoPoint.PointPosition;
                }
                bFound2 = docMain.TryFindPoint(Point2Id, ref p2, out bDel2);
                bHave2 = bFound2 || topoPoint != null;

                docMain.Survey.FindPointByID(Point3Id, out topoPoint);
                if (topoPoint != null)
                {
                    p3 = topoPoint.PointPosition;
                }
                bFound3 = docMain.TryFindPoint(Point3Id, ref p3, out bDel3);
                bHave3 = bFound3 || topoPoint != null;

                // If any of the three linked points is deleted, the circle is marked for deletion
                // and not recomputed.
                if (bDel1 || bDel2 || bDel3)
                {
                    bDeleted1 = true;
                    bDeleted2 = true;
                }
                else if ((bFound1 || bFound2 || bFound3) && bHave1 && bHave2 && bHave3 &&
                    Maths.Points2Circle(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, out Center.X, out Center.Y, out Radius))
                {
                    bUpdate = true;
                    bUpdateRadius = true;
                }
            }
            else
            {
                if (CenterPointId > 0)
                {
                    // The center is resolved before the radius point, because the radius below is
                    // measured from the updated Center.
                    bUpdate = docMain.TryFindPoint(CenterPointId, ref Center, out bDeleted1);
                }
                if (RadiusPointId > 0)
                {
                    XYZPoint p = new XYZPoint();
                    if (docMain.TryFindPoint(RadiusPointId, ref p, out bDeleted2))
                    {
                        // The radius is the 2D distance from the center to the linked point; Z
                        // plays no part.
                        Radius = Maths.Distance2D(Center, p);
                        bUpdateRadius = true;
                    }
                }
            }
            // A deleted linked point makes the caller remove the circle, and the method returns
            // before anything is saved.
            if (bDeleted1 || bDeleted2)
            {
                bDelete = true;
                return;
            }
            // The circle is written back only if the center or the radius was actually recomputed.
            if (bUpdate || bUpdateRadius)
            {
                Save(db);
            }       
        }
    }
}
