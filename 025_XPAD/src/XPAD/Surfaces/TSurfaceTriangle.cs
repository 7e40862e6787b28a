/*
 * Holds one surface face with three corners and an optional fourth. The face draws itself on
 * Google Maps, OSM and a GL 3D view, takes part in snapping, selection and offset queries, exports
 * to DXF, and reads and writes a fixed-order record. Each draw method reads static settings on
 * TSurface (colour style, surface style, contour flag, step and colour) to choose the colour and
 * decide whether to add contour lines. Save first fixes the corner winding and recomputes
 * Intensity, the shading factor the map draws pass to LumColor, so a saved face stores shading
 * that matches its geometry. Load must read fields in exactly the order Save writes them.
 */
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Geometry;
using MIRITIA.GMaps;
using Surveying;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace XPAD.Surfaces
{
    public partial class TSurfaceTriangle : CadEntity
    {
        /// <summary>
        /// Corners of the face. Drawing, contour, volume, area, plane and shared-edge code use only
        /// Point1 to Point3.
        /// </summary>
        public XYZPoint Point1;
        public XYZPoint Point2;
        public XYZPoint Point3;
        /// <summary>
        /// Fourth corner; it counts only while UsePoint4 is true, in snapping, selection, offset
        /// search and DXF output.
        /// </summary>
        public XYZPoint Point4;
        public bool UsePoint4;
        /// <summary>
        /// Per-corner IDs that are only stored and restored by Save and Load in this class.
        /// </summary>
        public UInt32 IDTPoint1;
        public UInt32 IDTPoint2;
        public UInt32 IDTPoint3;
        public UInt32 IDTPoint4;
        /// <summary>
        /// Shading factor in the range 0 to 1 computed by CalcNormVector; LumColor multiplies the
        /// RGB channels by it.
        /// </summary>
        public float Intensity;
        /// <summary>
        /// Colour index used instead of the caller's colour when TSurface.CurrentColorStyle is
        /// BYELEV or BYELEVCONT.
        /// </summary>
        public Int16 ColorElevation;

        /// <summary>
        /// Starts as a light grey triangle with no fourth corner, zero IDs and zero Intensity,
        /// which shades fill colours to black until Save recomputes it.
        /// </summary>
        public TSurfaceTriangle()
        {
            Point1.Reset();
            Point2.Reset();
            Point3.Reset();
            Point4.Reset();
            UsePoint4 = false;
            IDTPoint1 = IDTPoint2 = IDTPoint3 = IDTPoint4 = 0;
            Intensity = 0.0f;
            ColorElevation = CAD.LightGray;
        }
        public override int EntityType()
        {
            return ENT.SURF_TRIANGLE;
        }
        /// <summary>
        /// Scales each RGB channel of colour c by intensity and truncates, then applies alpha al.
        /// For example, 0xFF8040 with intensity 0.5 and alpha 255 gives R 127, G 64, B 32 at full
        /// opacity.
        /// </summary>
        int LumColor(int c, float intensity, int al)
        {
            System.Drawing.Color colorRGB;
            colorRGB = System.Drawing.Color.FromArgb(c);

            int r, g, b;
            r = (int)(colorRGB.R * intensity);
            g = (int)(colorRGB.G * intensity);
            b = (int)(colorRGB.B * intensity);

            return System.Drawing.Color.FromArgb(al, r, g, b).ToArgb();
        }
        /// <summary>
        /// Sorts the three corners by elevation. Despite the out names, pMax receives the lowest Z,
        /// pMin the highest Z and pMed the middle one; the contour loops rely on this by starting
        /// above pMax and stopping below pMin. Equal elevations fall into the first matching
        /// branch. Returns false only when none of the &lt;= tests holds, which happens when an
        /// elevation is NaN.
        /// </summary>
        bool FindSegment(out XYZPoint pMin, out XYZPoint pMed, out XYZPoint pMax)
        {
            bool success = true;
            pMin = Point1;
            pMed = Point2;
            pMax = Point3;
            if (Point1.Z.Value <= Point2.Z.Value && Point1.Z.Value <= Point3.Z.Value)
            {
                pMax = Point1;
                if (Point2.Z.Value < Point3.Z.Value)
                {
                    pMed = Point2;
                    pMin = Point3;
                }
                else
                {
                    pMed = Point3;
                    pMin = Point2;
                }
            }
            else if (Point2.Z.Value <= Point1.Z.Value && Point2.Z.Value <= Point3.Z.Value)
            {
                pMax = Point2;
                if (Point1.Z.Value < Point3.Z.Value)
                {
                    pMed = Point1;
                    pMin = Point3;
                }
                else
                {
                    pMed = Point3;
                    pMin = Point1;
                }
            }
            else if (Point3.Z.Value <= Point1.Z.Value && Point3.Z.Value <= Point2.Z.Value)
            {
                pMax = Point3;
                if (Point1.Z.Value < Point2.Z.Value)
                {
                    pMed = Point1;
                    pMin = Point2;
                }
                else
                {
                    pMed = Point2;
                    pMin = Point1;
                }
            }
            else
            {
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Colour priority: BYLAYER uses the surface colour, BYELEV and BYELEVCONT use this face's
        /// ColorElevation, and any other style keeps the iColor passed in.
        /// </summary>
        public override bool DrawBaseGoogleMap(Int16 iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            if ((Int16)TSurface.CurrentColorStyle == SYM.BYLAYER)
                iColor = TSurface.CurrentSurfaceColor;
            else if ((Int16)TSurface.CurrentColorStyle == SYM.BYELEV || (Int16)TSurface.CurrentColorStyle == SYM.BYELEVCONT)
                iColor = ColorElevation;

            // If any corner fails to convert to a LatLng, nothing is drawn, contours are skipped
            // and false is returned.
            LatLng lP1 = ToLatLng(Point1);
            LatLng lP2 = ToLatLng(Point2);
            LatLng lP3 = ToLatLng(Point3);
           
            bool success = false;
            if (lP1 != null && lP2 != null && lP3 != null)
            {
                // Include extends the shared builder passed by ref, so the caller's bounds grow to
                // cover this face; the returned builders are not used.
                LatLngBounds.Builder bP1 = bounds.Include(lP1);
                LatLngBounds.Builder bP2 = bounds.Include(lP2);
                LatLngBounds.Builder bP3 = bounds.Include(lP3);
                
                PolygonOptions pOp1 = new PolygonOptions();
                

                // Each Add call appends both points, so the ring is P1, P2, P2, P3, P3, P1, which
                // closes back to P1.
                pOp1.Add(lP1, lP2);
                pOp1.Add(lP2, lP3);
                pOp1.Add(lP3, lP1);
                pOp1.InvokeStrokeColor(XCAD.CADColor2ARGB(iColor));
                // Only the BYLAYER and BYELEV surface styles get a fill, darkened by Intensity;
                // other styles leave just the outline.
                if ((Int16)TSurface.CurrentSurfaceStyle == SYM.BYLAYER || (Int16)TSurface.CurrentSurfaceStyle == SYM.BYELEV)
                {
                    pOp1.InvokeFillColor(LumColor(XCAD.CADColors[iColor], Intensity, 255));                  
                }
                pOp1.InvokeStrokeWidth(1.0f);
                Polygon poly1 = map.AddPolygon(pOp1);
                success = true;
            }
            //DISEGNA CURVE DI LIVELLO
            if (success && TSurface.CurrentDrawContour)
            {
                // A step below 0.001 disables contours, which keeps a zero or tiny step from
                // producing a huge number of levels.
                if (TSurface.CurrentContourStep >= 0.001)
                {
                    // Each yielded tuple is one contour crossing of this face, given as two plan
                    // endpoints and their shared elevation. Each crossing is drawn as a two-point
                    // polygon in the contour colour.
                    foreach (var (dXA, dYA, dXB, dYB, dRefElev) in ContourSegments())
                    {
                            LatLng cA = ToLatLng(new XYZPoint(dXA, dYA, dRefElev, false));
                            LatLng cB = ToLatLng(new XYZPoint(dXB, dYB, dRefElev, false));
                       
                            LatLngBounds.Builder bA = bounds.Include(cA);
                            LatLngBounds.Builder bB = bounds.Include(cB);

                            PolygonOptions pOpt = new PolygonOptions();
                            pOpt.Add(cA, cB);                            
                            pOpt.InvokeStrokeColor(XCAD.CADColor2ARGB((Int16)TSurface.CurrentContourColor));
                            pOpt.InvokeStrokeWidth(1.0f);
                           
                            Polygon poly1 = map.AddPolygon(pOpt);
                    }
                }
            }
            return success;
        }
        /// <summary>
        /// Applies the same colour choice as the Google Maps version, but always fills with the
        /// Intensity-shaded colour and lets the caller set the line type and width.
        /// </summary>
        public override bool DrawBaseOsmMap(MIRITIA.GMaps.OsmMapViewer map, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            if ((Int16)TSurface.CurrentColorStyle == SYM.BYLAYER)
                iColor = TSurface.CurrentSurfaceColor;
            else if ((Int16)TSurface.CurrentColorStyle == SYM.BYELEV || (Int16)TSurface.CurrentColorStyle == SYM.BYELEVCONT)
                iColor = ColorElevation;

            GPSPosition g1, g2, g3;
            bool success = false;
            // Only Point1's conversion decides whether the face is drawn; g2 and g3 are added as
            // returned whatever s2 and s3 report.
            if (TryToGpsPosition(Point1, out g1))
            {
                List<GPSPosition> ret = new List<GPSPosition>();
                ret.Add(g1);           
                bool s2 = TryToGpsPosition(Point2, out g2);
                ret.Add(g2);
                bool s3 = TryToGpsPosition(Point3, out g3);
                ret.Add(g3);                                             
                
                // success comes from DrawPolygon first and is then overwritten by each contour
                // DrawLine call, so the final value reflects the last line drawn.
                success = map.DrawPolygon(ret, XCAD.CADColor2ARGB(iColor), LumColor(XCAD.CADColors[iColor], Intensity, 255), iLType, iWidth, dGlobalLTScale);
                if (success && TSurface.CurrentDrawContour)
                {
                    if (TSurface.CurrentContourStep >= 0.001)
                    {
                        XYZPoint pMin, pMed, pMax;
                        if (FindSegment(out pMin, out pMed, out pMax))
                        {
                            double dVxMX, dVyMX, dVzMX, dVxMZ, dVyMZ, dVzMZ, dDistMX, dDistMZ, dLenMX, dLenMZ;
                            // Edge data for the three sides, from the lowest corner to the highest
                            // (MX), from the lowest to the middle (MZ) and from the middle to the
                            // highest (ZX). The dVx and dVy outputs are later scaled by a distance
                            // along the edge and added to the edge start.
                            Maths.Versore(pMax, pMin, out dVxMX, out dVyMX, out dVzMX, out dDistMX, out dLenMX);
                            Maths.Versore(pMax, pMed, out dVxMZ, out dVyMZ, out dVzMZ, out dDistMZ, out dLenMZ);

                            double dVxZX, dVyZX, dVzZX, dDistZX, dLenZX;
                            Maths.Versore(pMed, pMin, out dVxZX, out dVyZX, out dVzZX, out dDistZX, out dLenZX);

                            double dStep = TSurface.CurrentContourStep;
                            // First contour level is the next multiple of the step above the
                            // lowest corner. For lowest Z 10.3 and step 1, (int)10.3 is 10, giving
                            // 11; with a highest Z of 13.5 the loop draws levels 11, 12 and 13. An
                            // exact multiple such as 10.0 starts at 11, and the int cast truncates
                            // toward zero for negative elevations.
                            double dRefElev = (int)(pMax.Z.Value / dStep) * dStep + dStep;
                            
                            double dXA, dYA, dRatio, dXB, dYB;
                            while (dRefElev < pMin.Z.Value)
                            {
                                // Point A always lies on the long edge from the lowest to the
                                // highest corner, because every level between them crosses that
                                // edge.
                                dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMin.Z.Value, dLenMX, dRefElev);
                                dXA = pMax.X + dVxMX * dRatio;
                                dYA = pMax.Y + dVyMX * dRatio;
                                // Point B is on the lowest-to-middle edge while the level is below
                                // the middle corner; otherwise it is on the middle-to-highest
                                // edge. This covers the two short sides of the triangle.
                                if (dRefElev < pMed.Z.Value)
                                {
                                    dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMed.Z.Value, dLenMZ, dRefElev);
                                    dXB = pMax.X + dVxMZ * dRatio;
                                    dYB = pMax.Y + dVyMZ * dRatio;
                                }
                                else
                                {
                                    dRatio = Maths.Interpolate(pMed.Z.Value, 0.0, pMin.Z.Value, dLenZX, dRefElev);
                                    dXB = pMed.X + dVxZX * dRatio;
                                    dYB = pMed.Y + dVyZX * dRatio;
                                }
                                GPSPosition gA, gB;
                                bool sp = TryToGpsPosition(new XYZPoint(dXA, dYA, dRefElev, false), out gA);
                                bool sp2 = TryToGpsPosition(new XYZPoint(dXB, dYB, dRefElev, false), out gB);                               
                                success = map.DrawLine(gA, gB, XCAD.CADColor2ARGB(TSurface.CurrentContourColor), (Int16)1, (Int16)LT.NONE, 1.0f);
                                dRefElev += dStep;
                            }
                        }
                    }
                }
            }
            return success;
        }
        /// <summary>
        /// Adds the face as an unshaded GLTriangle in the chosen colour, then adds contour lines as
        /// GLLine entities to the caller's list. It returns true even when no contours are
        /// produced.
        /// </summary>
        public override bool DrawBaseGL3DViewer(Int16 iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            if ((Int16)TSurface.CurrentColorStyle == SYM.BYLAYER)
                iColor = TSurface.CurrentSurfaceColor;
            else if ((Int16)TSurface.CurrentColorStyle == SYM.BYELEV || (Int16)TSurface.CurrentColorStyle == SYM.BYELEVCONT)
                iColor = ColorElevation;
            GLTriangle tri2 = new GLTriangle();
            tri2.SetColor(XCAD.CADColors[iColor]);
            tri2.SetVerts(renderer, Point1.X, Point1.Y, Point1.Z.Value, Point2.X, Point2.Y, Point2.Z.Value, Point3.X, Point3.Y, Point3.Z.Value);
            lstEntities.Add((GLBasicEntity)tri2);
            //Curve di livello                                 
            if (TSurface.CurrentDrawContour)
            {
                if (TSurface.CurrentContourStep >= 0.001)
                {
                    XYZPoint pMin, pMed, pMax;
                    // Uses the same level stepping and edge interpolation as DrawBaseOsmMap, but
                    // works in local X and Y with the level as Z, so no geographic conversion is
                    // needed.
                    if (FindSegment(out pMin, out pMed, out pMax))
                    {
                        double dVxMX, dVyMX, dVzMX, dVxMZ, dVyMZ, dVzMZ, dDistMX, dDistMZ, dLenMX, dLenMZ;
                        Maths.Versore(pMax, pMin, out dVxMX, out dVyMX, out dVzMX, out dDistMX, out dLenMX);
                        Maths.Versore(pMax, pMed, out dVxMZ, out dVyMZ, out dVzMZ, out dDistMZ, out dLenMZ);

                        double dVxZX, dVyZX, dVzZX, dDistZX, dLenZX;
                        Maths.Versore(pMed, pMin, out dVxZX, out dVyZX, out dVzZX, out dDistZX, out dLenZX);
                        GLLine lin;
                        double dStep = TSurface.CurrentContourStep;
                        double dRefElev = (int)(pMax.Z.Value / dStep) * dStep + dStep;
                        double dXA, dYA, dRatio, dXB, dYB;
                        while (dRefElev < pMin.Z.Value)
                        {
                            dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMin.Z.Value, dLenMX, dRefElev);
                            dXA = pMax.X + dVxMX * dRatio;
                            dYA = pMax.Y + dVyMX * dRatio;
                            if (dRefElev < pMed.Z.Value)
                            {
                                dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMed.Z.Value, dLenMZ, dRefElev);
                                dXB = pMax.X + dVxMZ * dRatio;
                                dYB = pMax.Y + dVyMZ * dRatio;
                            }
                            else
                            {
                                dRatio = Maths.Interpolate(pMed.Z.Value, 0.0, pMin.Z.Value, dLenZX, dRefElev);
                                dXB = pMed.X + dVxZX * dRatio;
                                dYB = pMed.Y + dVyZX * dRatio;
                            }

                            lin = new GLLine();
                            lin.SetColor(XCAD.CADColors[TSurface.CurrentContourColor]);
                            lin.SetVerts(renderer, dXA, dYA, dRefElev + 0.1/*Leggermente sopra la triangolazione per nascondere i micro errori di sovrpposizione tra terreno e linee di contorno*/,
                                dXB, dYB, dRefElev + 0.1);
                            lstEntities.Add(lin);
                            dRefElev += dStep;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Answers only node or extreme snap requests and reports every corner as otExtreme. All
        /// calls share the same ref outputs, so each later corner is weighed against what earlier
        /// calls stored; success stays false when no other snap mode is requested.
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap,
            double dXtest, double dYtest, XDouble dZtest, Boolean bPrevPoint, MIRITIA.Core.XYZPoint pPrevPoint,
            ref Double dXnewsnap, ref Double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref Double dNewDist)
        {
            bool success = false;
            //FindPoint
            if ((currOsnap & (OsnapType.otNode | OsnapType.otExtreme)) > OsnapType.otNone)
            {
                UpdateClosestSnap(dXtest, dYtest, dZtest, Point1.X, Point1.Y, Point1.Z, OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref success);
                UpdateClosestSnap(dXtest, dYtest, dZtest, Point2.X, Point2.Y, Point2.Z, OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref success);
                UpdateClosestSnap(dXtest, dYtest, dZtest, Point3.X, Point3.Y, Point3.Z, OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref success);
                if (UsePoint4)
                {
                    UpdateClosestSnap(dXtest, dYtest, dZtest, Point4.X, Point4.Y, Point4.Z, OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref success);
                }
            }
            return success;
        }
        /// <summary>
        /// The intersection queries report no points for this entity and leave the list untouched.
        /// </summary>
        public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }
        public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }
        public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
        {
            return 0;
        }
        /// <summary>
        /// stWindowFull selects the face only when every corner lies inside the rectangle; any
        /// other selection type selects it when any edge crosses the rectangle.
        /// </summary>
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            if (selType == SelectionType.stWindowFull)
            {
                if (UsePoint4)
                    return (Maths.PointInRectangle(Point1, rect) && Maths.PointInRectangle(Point2, rect) && Maths.PointInRectangle(Point3, rect) && Maths.PointInRectangle(Point4, rect));
                else
                    return (Maths.PointInRectangle(Point1, rect) && Maths.PointInRectangle(Point2, rect) && Maths.PointInRectangle(Point3, rect));
            }
            else
            {
                if (UsePoint4)
                    return (Maths.CheckIntersectionLineRect(true, Point1, Point2, rect) ||
                        Maths.CheckIntersectionLineRect(true, Point2, Point3, rect) ||
                        Maths.CheckIntersectionLineRect(true, Point3, Point4, rect) ||
                        Maths.CheckIntersectionLineRect(true, Point4, Point1, rect));
                else
                    return (Maths.CheckIntersectionLineRect(true, Point1, Point2, rect) ||
                        Maths.CheckIntersectionLineRect(true, Point2, Point3, rect) ||
                        Maths.CheckIntersectionLineRect(true, Point3, Point1, rect));
            }
        }
        /// <summary>
        /// Finds the signed offset to the nearest edge by keeping the XY2DistSq dLoc with the
        /// smallest absolute value. Only dOffset and the return value carry results; the
        /// projection, station and direction outputs stay at 0.
        /// </summary>
        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj,
           out Double dStation, out Double dOffset, out Double dDirection)
        {
            bool ret = false;
            dXProj = 0;
            dYProj = 0;
            dZProj.IsValue = true;
            dZProj.Value = 0;
            dStation = 0.0;
            dOffset = Double.MaxValue;
            dDirection = 0.0;
            double t = 0, Z = 0, d = 0;
            double dLoc = 0;
            // Without Point4, step 3 falls to the else branch and sets dLoc to MaxValue, so it can
            // never replace a real edge result.
            for (int s = 0; s < 4; s += 1)
            {
                if (s == 0)
                {
                    Maths.XY2DistSq(Point1.X, Point1.Y, Point2.X, Point2.Y, dX, dY, out t, out Z, out d, out dLoc);
                }
                else if (s == 1)
                {
                    Maths.XY2DistSq(Point2.X, Point2.Y, Point3.X, Point3.Y, dX, dY, out t, out Z, out d, out dLoc);
                }
                else if (s == 2 && !UsePoint4)
                {
                    Maths.XY2DistSq(Point3.X, Point3.Y, Point1.X, Point1.Y, dX, dY, out t, out Z, out d, out dLoc);
                }
                else if (s == 2 && UsePoint4)
                {
                    Maths.XY2DistSq(Point3.X, Point3.Y, Point4.X, Point4.Y, dX, dY, out t, out Z, out d, out dLoc);
                }
                else if (s == 3 && UsePoint4)
                {
                    Maths.XY2DistSq(Point4.X, Point4.Y, Point1.X, Point1.Y, dX, dY, out t, out Z, out d, out dLoc);
                }
                else
                {
                    dLoc = Double.MaxValue;
                }
                // Comparing absolute values while storing the signed dLoc keeps the side of the
                // edge the point lies on. ret becomes true as soon as any edge gives a finite
                // offset.
                if (Math.Abs(dLoc) < Math.Abs(dOffset))
                {
                    dOffset = dLoc;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes each corner's X and Y, and writes Z only when it has a value and 3D output is
        /// requested. A triangle writes Point1 again as its fourth corner, so the exported face
        /// always has four corners.
        /// </summary>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
        {
            //Start section entity
            WriteDxfPair2(sw, GroupCode.GroupCode_EntityName, DXFEntity.DXF_E_ENTITY);
            //DXF entity type
            WriteDxf(sw, docMain);
            WriteDxfPair2(sw, GroupCode.GroupCode_X1, FormatDistance(Point1.X, docMain.LineStore.drwSettings.dDecUnits));
            WriteDxfPair2(sw, GroupCode.GroupCode_Y1, FormatDistance(Point1.Y, docMain.LineStore.drwSettings.dDecUnits));
            if (Point1.Z.IsValue)
            {
                if (bDXF3D)
                    WriteDxfPair2(sw, GroupCode.GroupCode_Z1, FormatDistance(Point1.Z.Value, docMain.LineStore.drwSettings.dDecUnits));
            }
            WriteDxfPair2(sw, GroupCode.GroupCode_X2, FormatDistance(Point2.X, docMain.LineStore.drwSettings.dDecUnits));
            WriteDxfPair2(sw, GroupCode.GroupCode_Y2, FormatDistance(Point2.Y, docMain.LineStore.drwSettings.dDecUnits));
            if (Point2.Z.IsValue)
            {
                if (bDXF3D)
                    WriteDxfPair2(sw, GroupCode.GroupCode_Z2, FormatDistance(Point2.Z.Value, docMain.LineStore.drwSettings.dDecUnits));
            }
            WriteDxfPair2(sw, GroupCode.GroupCode_X3, FormatDistance(Point3.X, docMain.LineStore.drwSettings.dDecUnits));
            WriteDxfPair2(sw, GroupCode.GroupCode_Y3, FormatDistance(Point3.Y, docMain.LineStore.drwSettings.dDecUnits));
            if (Point3.Z.IsValue)
            {
                if (bDXF3D)
                    WriteDxfPair2(sw, GroupCode.GroupCode_Z3, FormatDistance(Point3.Z.Value, docMain.LineStore.drwSettings.dDecUnits));
            }
            if (UsePoint4)
            {
                WriteDxfPair2(sw, GroupCode.GroupCode_X4, FormatDistance(Point4.X, docMain.LineStore.drwSettings.dDecUnits));
                WriteDxfPair2(sw, GroupCode.GroupCode_Y4, FormatDistance(Point4.Y, docMain.LineStore.drwSettings.dDecUnits));
                if (Point4.Z.IsValue)
                {
                    if (bDXF3D)
                        WriteDxfPair2(sw, GroupCode.GroupCode_Z4, FormatDistance(Point4.Z.Value, docMain.LineStore.drwSettings.dDecUnits));
                }
            }
            else
            {
                WriteDxfPair2(sw, GroupCode.GroupCode_X4, FormatDistance(Point1.X, docMain.LineStore.drwSettings.dDecUnits));
                WriteDxfPair2(sw, GroupCode.GroupCode_Y4, FormatDistance(Point1.Y, docMain.LineStore.drwSettings.dDecUnits));
                if (Point1.Z.IsValue)
                {
                    if (bDXF3D)
                        WriteDxfPair2(sw, GroupCode.GroupCode_Z4, FormatDistance(Point1.Z.Value, docMain.LineStore.drwSettings.dDecUnits));
                }
            }
        }
        /// <summary>
        /// Handle is set from the record position before reading. The fields that follow must match
        /// Save's write order exactly, or every later value would be misread.
        /// </summary>
        public void Load(RecordFile db, long iPos)
        {
            this.Handle = iPos;

            ReadFrom(db);
            Point1 = db.ReadPoint3D();
            Point2 = db.ReadPoint3D();
            Point3 = db.ReadPoint3D();
            Point4 = db.ReadPoint3D();
            UsePoint4 = db.ReadBool();
            IDTPoint1 = db.ReadUInt();
            IDTPoint2 = db.ReadUInt();
            IDTPoint3 = db.ReadUInt();
            IDTPoint4 = db.ReadUInt();
            Intensity = db.ReadFloat();
            ColorElevation = db.ReadShort();
        }
        /// <summary>
        /// The whole write runs under the file's SyncRoot lock, so the counter, append or edit, and
        /// commit happen as one unit for this record.
        /// </summary>
        public override void Save(RecordFile db)
        {

            lock (db.SyncRoot)
            {
                bool loading = false;

                //Order points
                OrderPointsByElev();
                CalcNormVector();

                // A zero DataFlags is replaced by the next file counter value, so the counter is
                // consumed only once per entity.
                if (this.DataFlags == 0)
                    this.DataFlags = db.IncrementCounter();
                // Handle -1 marks a face not yet in the file, so a new record is appended;
                // otherwise the existing record is opened for editing. Fields are written only
                // when the append gave a positive handle or the edit could begin.
                if (this.Handle == -1)
                {
                    this.Handle = db.AppendRecord((Int16)RecordFile.xdb_objects.OT_SURF_TRIANGLE, (UInt16)ResourceIds.GetInt(257589), (uint)ENT.SURF_TRIANGLE);
                    loading = (Handle > 0);
                }
                else
                {
                    loading = (db.TryBeginEdit(Handle));
                }
                if (loading)
                {
                    WriteTo(db);
                    db.Write(Point1);
                    db.Write(Point2);
                    db.Write(Point3);
                    db.Write(Point4);
                    db.Write(UsePoint4);
                    db.Write(IDTPoint1);
                    db.Write(IDTPoint2);
                    db.Write(IDTPoint3);
                    db.Write(IDTPoint4);
                    db.Write(Intensity);
                    db.Write(ColorElevation);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Despite its name, this method compares no elevations. It gets the signed side of Point3
        /// relative to the line Point1 to Point2, and swaps Point2 and Point3 when that value is
        /// negative, which gives triangles one consistent winding. Quads are left unchanged.
        /// </summary>
        void OrderPointsByElev()
        {
            if (!UsePoint4)
            {
                double t = 0, Z = 0, d = 0, dLoc = 0;
                Maths.XY2DistSq(Point1.X, Point1.Y, Point2.X, Point2.Y, Point3.X, Point3.Y, out t, out Z, out d, out dLoc);
                if (dLoc < 0)
                {
                    Common.Swap(ref Point2, ref Point3);
                }
            }
        }

        /// <summary>
        /// The normal is the cross product of the unit edges 1 to 2 and 2 to 3, and teta is its
        /// angle from straight up. Intensity = (cos(teta) + 1) / 2, so a face whose normal points
        /// up gives 1, a vertical face 0.5 and a downward normal 0. Any exception sets a neutral
        /// 0.5.
        /// </summary>
        void CalcNormVector()
        {
            try
            {
                Vector3D v12 = new Vector3D(Point2.X - Point1.X, Point2.Y - Point1.Y, Point2.Z.Value - Point1.Z.Value);
                v12.Normalize();
                Vector3D v23 = new Vector3D(Point3.X - Point2.X, Point3.Y - Point2.Y, Point3.Z.Value - Point2.Z.Value);
                v23.Normalize();
                Vector3D vNorm = Vector3D.Cross(v12, v23);
                Vector3D vElev = new Vector3D(0, 0, 1);
                double teta = Vector3D.Angle(vNorm, vElev);
                Intensity = (float)((Math.Cos(teta) + 1.0) / 2.0);
            }
            catch
            {
                Intensity = 0.5f;
            }
        }

        /// <summary>
        /// Prism volume: plan area from the shoelace formula times the mean height of the three
        /// corners above dRefElev. For corners (0,0), (2,0), (0,2) at heights 1, 2 and 3, the area
        /// is 2 and the mean height 2, giving 4. The result is negative when the face lies below
        /// the reference.
        /// </summary>
        public double Volume(double dRefElev)
        {
            double dH1 = Point1.Z.Value - dRefElev;
            double dH2 = Point2.Z.Value - dRefElev;
            double dH3 = Point3.Z.Value - dRefElev;

            return (0.5 * Math.Abs(Point1.X * (Point2.Y - Point3.Y)
                + Point2.X * (Point3.Y - Point1.Y) + Point3.X * (Point1.Y - Point2.Y)) * (dH1 + dH2 + dH3) / 3.0);
        }

        /// <summary>
        /// True when p1 and p2 match the ends of any of the three edges in either direction, as
        /// judged by Maths.SamePoint. Point4 is not considered.
        /// </summary>
        public bool SegmentInCommon(XYZPoint p1, XYZPoint p2)
        {
            if ((Maths.SamePoint(p1, Point1) && Maths.SamePoint(p2, Point2)) || (Maths.SamePoint(p1, Point2) && Maths.SamePoint(p2, Point1)))
                return true;
            if ((Maths.SamePoint(p1, Point2) && Maths.SamePoint(p2, Point3)) || (Maths.SamePoint(p1, Point3) && Maths.SamePoint(p2, Point2)))
                return true;
            if ((Maths.SamePoint(p1, Point3) && Maths.SamePoint(p2, Point1)) || (Maths.SamePoint(p1, Point1) && Maths.SamePoint(p2, Point3)))
                return true;
            return false;

        }

        public double Area2D()
        {
            return Maths.TriangleArea2D(Point1, Point2, Point3);
        }

        public double Area3D()
        {
            return Maths.TriangleArea3D(Point1, Point2, Point3);
        }

        public bool PointInTriangle(XYZPoint pP)
        {
            return Maths.PointInTriangle(Point1, Point2, Point3, pP);            
        }

        /// <summary>
        /// Solves the plane through the three corners and evaluates it at pP's X and Y. The
        /// SetOrigin and ResetOrigin calls on the static Maths class bracket the plane calculation,
        /// so both must stay around it.
        /// </summary>
        public double PointElev(XYZPoint pP)
        {
            Maths.SetOrigin(Point1.X, Point1.Y);
            Double A, B, C;
            bool complete = Maths.CalcPlane(Point1, Point2, Point3, out A, out B, out C);
            double dPElev = Maths.CalcPlaneElevation(pP.X, pP.Y, A, B, C);
            Maths.ResetOrigin();
            return dPElev;
        }
    }
}
