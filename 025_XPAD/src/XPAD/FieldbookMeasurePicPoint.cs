/*
 * Keeps an ordered list of picture points from one capture session. It stores them in a RecordFile
 * and draws them as a polyline with a filled viewing wedge at each point whose frustum has been
 * computed. Load reads fields in the same order that Save writes them; frustum values are read
 * only for record version 2 or higher, and state and camera SSID only for version 3 or higher.
 * Selection first rejects by bounding box and then tests each segment. Station/offset projection
 * walks the segments and keeps the nearest one. Drawing goes either to the CAD canvas or to a
 * Google map, and both paths turn frustum entries into a heading and aperture for a wedge of
 * radius 5.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.IO;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;
#endregion

namespace XPAD
{
    public class FieldbookMeasurePicPoint : FieldbookBase
    {
        /// <summary>
        /// Multiplies the frustum direction entries before the heading is computed, and is also the
        /// wedge radius in drawing units on the CAD path.
        /// </summary>
        internal const double DefaultScale = 5;

        public string SessionName;
        public string Camera_SSID;
        public List<PicPoint> Points;
        /// <summary>
        /// Bit flags; the Aligned property reads and writes one bit without touching the others.
        /// </summary>
        public MeasurePicPointState State;
        /// <summary>
        /// Holds the point count read by Load; Save resets it to the list size.
        /// </summary>
        private Int32 pointCount;

        public FieldbookMeasurePicPoint()
        {
            Initialize();
        }

        /// <summary>
        /// Sets empty strings and an empty list, so an object that was never loaded saves without
        /// nulls and reports the Created state.
        /// </summary>
        private void Initialize()
        {
            SessionName = "";
            Camera_SSID = "";
            pointCount = 0;
            Points = new List<PicPoint>();
            State = MeasurePicPointState.Created;
        }

        public override int EntityType()
        {
            return 1;
        }

        /// <summary>
        /// Assigning true ORs the Aligned bit into State and assigning false masks it out, so other
        /// state bits survive either assignment.
        /// </summary>
        public Boolean Aligned
        {
            get
            {
                return ((int)State & (int)MeasurePicPointState.Aligned) == (int)MeasurePicPointState.Aligned;
            }
            set
            {
                if (value == true)
                {
                    State |= MeasurePicPointState.Aligned;
                }
                else
                {
                    State &= ~MeasurePicPointState.Aligned;
                }
            }
        }

        /// <summary>
        /// The read order must match Save exactly, because the record is a plain sequence of
        /// values. Handle becomes iPos, so a later Save edits this record in place instead of
        /// appending a new one. Points is appended to, not cleared first.
        /// </summary>
        public void Load(RecordFile db, long iPos, ushort iVersion)
        {
            Handle = iPos;
            ReadFrom(db);
            RecordDateTime = new DateTime(db.ReadLong());
            SessionName = db.ReadString();
            pointCount = db.ReadInt();
            for (int i = 0; i < pointCount; i++)
            {
                PicPoint pp = new PicPoint();
                pp.PointID = db.ReadUInt();
                pp.PointName = db.ReadString();
                pp.PointPos = db.ReadPoint3D();
                pp.PointGPSPos = db.ReadGpsPosition();
                // Version 1 records carry no frustum data, so FrustumCalculate and Frustum keep
                // whatever a new PicPoint holds.
                if (iVersion >= 2)
                {
                    pp.FrustumCalculate = db.ReadBool();
                    pp.Frustum[0] = db.ReadDouble();
                    pp.Frustum[1] = db.ReadDouble();
                    pp.Frustum[2] = db.ReadDouble();
                    pp.Frustum[3] = db.ReadDouble();
                    pp.Frustum[4] = db.ReadDouble();
                    pp.Frustum[5] = db.ReadDouble();
                    pp.Frustum[6] = db.ReadDouble();
                }
                Points.Add(pp);
            }
            // Before version 3, State and Camera_SSID keep the values set by the constructor.
            if (iVersion >= 3)
            {
                State = (MeasurePicPointState)db.ReadShort();
                Camera_SSID = db.ReadString();
            }
        }

        /// <summary>
        /// Locking SyncRoot keeps the append or begin-edit step, the field writes and CommitRecord
        /// together as one unit against other savers of the same file.
        /// </summary>
        public override void Save(RecordFile db)
        {
            lock (db.SyncRoot)
            {
                Boolean blIsInsert = false;
                // DataFlags is taken from the file counter once, only while it is still zero, so
                // later saves keep it.
                if (DataFlags == 0) DataFlags = db.IncrementCounter();
                // A Handle of zero means the record was never stored, so a new record is appended
                // and stamped with the current UTC time if no time is set yet.
                if (Handle == 0)
                {
                    Handle = db.AppendRecord(1, 0, (uint)Handle);
                    if (RecordDateTime.Ticks == 0)
                    {
                        RecordDateTime = DateTime.Now.ToUniversalTime();
                    }
                    // Writing goes ahead only if the append returned a positive handle.
                    blIsInsert = Handle > 0;
                }
                else
                {
                    // For an existing record, nothing is written unless TryBeginEdit succeeds, and
                    // the method then returns silently.
                    blIsInsert = db.TryBeginEdit(Handle);
                }
                if (blIsInsert)
                {
                    // Save always writes every frustum value plus State and SSID, which is the
                    // layout Load reads when iVersion is 3 or higher.
                    WriteTo(db);
                    db.Write(RecordDateTime.Ticks);
                    db.WriteString(SessionName);
                    pointCount = Points.Count;
                    db.Write(Points.Count);
                    for (int i = 0; i < Points.Count; i++)
                    {
                        db.Write(Points[i].PointID);
                        db.WriteString(Points[i].PointName);
                        db.Write(Points[i].PointPos);
                        db.Write(Points[i].PointGPSPos);
                        db.Write(Points[i].FrustumCalculate);
                        db.Write(Points[i].Frustum[0]);
                        db.Write(Points[i].Frustum[1]);
                        db.Write(Points[i].Frustum[2]);
                        db.Write(Points[i].Frustum[3]);
                        db.Write(Points[i].Frustum[4]);
                        db.Write(Points[i].Frustum[5]);
                        db.Write(Points[i].Frustum[6]);
                    }
                    // Written as Int16 to match the ReadShort in Load.
                    db.Write((Int16)State);
                    db.WriteString(Camera_SSID);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Builds a list of file names separated by backslashes, using only photos that exist on
        /// disk; missing files are skipped, and with none found the result is empty. For example,
        /// with a.jpg and b.jpg present the result is "a.jpg\b.jpg".
        /// </summary>
        public string GetListImageUrl(CommandLineInvoker document)
        {
            string strList = "";
            string strFile = "";
            for (int i = 0; i < Points.Count; i++)
            {
                strFile = Points[i].GetPhotoUrl(document, SessionName);
                if (File.Exists(strFile))
                {
                    if (strList != "")
                    {
                        strList += "\\";
                    }
                    strList += Path.GetFileName(strFile);
                }
            }
            return (strList);
        }

        /// <summary>
        /// Seeds the rectangle from the first point and then grows it over every point; Z is
        /// ignored. An empty list yields a zero rectangle at the origin.
        /// </summary>
        public RectangleD RecalcBoundingBox()
        {
            RectangleD rect;
            rect.X1 = 0;
            rect.Y1 = 0;
            rect.X2 = 0;
            rect.Y2 = 0;
            if (Points.Count > 0)
            {
                PicPoint picP = Points[0];
                rect.X1 = picP.PointPos.X;
                rect.Y1 = picP.PointPos.Y;
                rect.X2 = picP.PointPos.X;
                rect.Y2 = picP.PointPos.Y;
                for (int i = 0; i < Points.Count; i++)
                {
                    picP = Points[i];
                    Maths.UpdateRectangle(ref rect, picP.PointPos);
                }
            }
            return (rect);
        }

        /// <summary>
        /// Cheap rejection comes first: if the rectangle misses the bounding box, no segment test
        /// runs and the result is false.
        /// </summary>
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            Boolean blRes = false;
            RectangleD rectPLine = RecalcBoundingBox();
            if (!(rectPLine.X2 < rect.X1 || rectPLine.X1 > rect.X2 || rectPLine.Y1 > rect.Y2 || rectPLine.Y2 < rect.Y1))
            {
                if (Points.Count > 0)
                {
                    PicPoint picP = Points[0];
                    PicPoint picPLast;
                    XYZPoint pPos1 = picP.PointPos;
                    XYZPoint pPos2 = new XYZPoint(0, 0, 0, false);
                    // On the first pass pPos1 and pPos2 are both the first point, so a zero-length
                    // segment tests that vertex itself; a list with one point is selectable this
                    // way.
                    for (Int32 i = 0; i < Points.Count; i++)
                    {
                        picPLast = picP;
                        picP = Points[i];
                        pPos2 = picP.PointPos;
                        // The flag passed is true only for window-cross selection, and the first
                        // segment that passes ends the loop.
                        blRes = Maths.CheckIntersectionLineRect(selType == SelectionType.stWindowCross, pPos1, pPos2, rect);
                        if (blRes == true)
                        {
                            break;
                        }
                        pPos1 = pPos2;
                    }
                }
            }
            return (blRes);
        }

        /// <summary>
        /// Discards the segment index that the internal overload also reports.
        /// </summary>
        public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
        {
            int iVertex;
            return (XYZ2StationOffsetInternal(dX, dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection, out iVertex));
        }

        /// <summary>
        /// Station is the summed length of earlier segments plus the progress along the segment
        /// with the smallest absolute offset. For example, if the first segment is 10 long and the
        /// best projection lies 3 along the second segment, the station is 13. With fewer than two
        /// points no segment is tested, the result is false and dOffset stays at double.MaxValue.
        /// </summary>
        public Boolean XYZ2StationOffsetInternal(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection, out int iVertex)
        {
            Boolean blRes = false;
            dXProj = 0;
            dYProj = 0;
            dZProj.IsValue = false;
            dZProj.Value = 0;
            dStation = 0;
            dOffset = 0;
            iVertex = 0;

            // Starting at MaxValue lets the first usable segment always count as nearer.
            dOffset = double.MaxValue;
            Boolean blFirst = true;
            Double dDistProgr = 0;
            Boolean blProj;
            Double dPointDist;
            Double dxTest, dyTest;
            XDouble zTest;
            Double dDistProgrTest;
            Double dDistOffsetTest;
            PicPoint p = null;

            for (Int32 i = 0; i < Points.Count; i++)
            {
                PicPoint pNext = Points[i];
                if (i > 0)
                {
                    blProj = false;
                    dxTest = 0;
                    dyTest = 0;
                    zTest.IsValue = false;
                    zTest.Value = 0;
                    dDistProgrTest = 0;
                    dDistOffsetTest = 0;

                    dPointDist = Maths.Distance2D(p.PointPos, pNext.PointPos);
                    // Segments shorter than FLT_MIN are skipped for projection, but their length
                    // is still added to the running station.
                    if (dPointDist >= Maths.FLT_MIN)
                    {
                        Maths.XYZ2DistSq(p.PointPos.X, p.PointPos.Y, p.PointPos.Z, pNext.PointPos.X, pNext.PointPos.Y, pNext.PointPos.Z, dX, dY, out dxTest, out dyTest, out zTest, out dDistProgrTest, out dDistOffsetTest);
                        if (Math.Abs(dDistOffsetTest) < Math.Abs(dOffset))
                        {
                            blProj = true;
                        }
                    }

                    if (blProj == true)
                    {
                        // A projection is taken if it lies within the segment, or before the start
                        // of the first segment, or past the end of the last segment; only the two
                        // ends of the line extend beyond the vertices.
                        if ((dDistProgrTest >= 0 && dDistProgrTest <= dPointDist) || (dDistProgrTest < 0 && i == 1) || (dDistProgrTest > dPointDist && i == Points.Count - 1))
                        {
                            dStation = dDistProgr + dDistProgrTest;
                            dOffset = dDistOffsetTest;
                            dXProj = dxTest;
                            dYProj = dyTest;
                            dZProj = zTest;
                            iVertex = i - 1;
                            blRes = true;
                        }
                        else if (dDistProgrTest < 0)
                        {
                            if (blFirst == true)
                            {
                                dStation = dDistProgr;
                                dOffset = dDistOffsetTest;
                                dXProj = p.PointPos.X;
                                dYProj = p.PointPos.Y;
                                dZProj = p.PointPos.Z;
                                iVertex = i - 1;
                                blRes = true;
                            }
                        }

                        // blFirst stays true only when the previous nearer projection ran past its
                        // segment's end by more than the current absolute offset; this lets a
                        // point lying outside a corner snap to that vertex.
                        if (dDistProgrTest <= dPointDist)
                        {
                            blFirst = false;
                        }
                        else
                        {
                            blFirst = !(dDistProgrTest - dPointDist <= Math.Abs(dOffset));
                        }
                    }

                    // Adds each segment's length whether or not the segment gave a better
                    // projection, so the station stays measured along the whole line.
                    dDistProgr = dDistProgr + dPointDist;
                }
                p = pNext;
            }

            // No direction is computed; callers always get 0.
            dDirection = 0;
            return (blRes);
        }

        /// <summary>
        /// Draws nothing when the object is deleted or has fewer than two points, yet still returns
        /// true.
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            if (Deleted == false)
            {
                if (Points.Count >= 2)
                {
                    // Its result decides whether EndDrawSelected runs in the finally block, so
                    // begin and end stay paired even when drawing throws.
                    Boolean blUnlocked = cad.BeginDrawSelected();
                    try
                    {
                        for (Int32 i = 0; i < Points.Count; i++)
                        {
                            // Each point except the last draws the segment to the next one.
                            if (i + 1 < Points.Count)
                            {
                                if (mode == DrawingMode.cdmSelected)
                                {
                                    // Selected mode uses the selection line call, which takes no
                                    // color or line style.
                                    cad.DrawLineSelected(Points[i].PointPos.X, Points[i].PointPos.Y, Points[i].PointPos.Z.Value, Points[i + 1].PointPos.X, Points[i + 1].PointPos.Y, Points[i + 1].PointPos.Z.Value);
                                }
                                else
                                {
                                    cad.DrawLine(Points[i].PointPos.X, Points[i].PointPos.Y, Points[i].PointPos.Z.Value, Points[i + 1].PointPos.X, Points[i + 1].PointPos.Y, Points[i + 1].PointPos.Z.Value, iColor, iLType, iWidth, dGlobalLTScale, mode);
                                }
                            }
                            // A wedge is drawn at each point whose frustum is computed, the last
                            // point included.
                            if (Points[i].FrustumCalculate == true)
                            {
                                XYZPoint ppOld = new XYZPoint();
                                // Offsetting the point by the scaled HorDir, VertDir and Width
                                // entries and taking the unit vector toward it gives the planar
                                // heading; Versore2Ang turns that into an angle.
                                ppOld.X = Points[i].PointPos.X + DefaultScale * Points[i].Frustum[(int)PicPoint.FrustumMatrix.HorDir];
                                ppOld.Y = Points[i].PointPos.Y + DefaultScale * Points[i].Frustum[(int)PicPoint.FrustumMatrix.VertDir];
                                ppOld.Z.Value = Points[i].PointPos.Z.Value + DefaultScale * Points[i].Frustum[(int)PicPoint.FrustumMatrix.Width];
                                ppOld.Z.IsValue = true;
                                Double aX, aY, aXy, aZ, aT;
                                Maths.Versore(Points[i].PointPos, ppOld, out aX, out aY, out aXy, out aZ, out aT);
                                Double dAlpha = Maths.Versore2Ang(aX, aY);
                                // The FocalLength entry is passed as the wedge aperture, which
                                // DrawFrustum splits evenly on both sides of the heading.
                                Double dBeta = Points[i].Frustum[(int)PicPoint.FrustumMatrix.FocalLength];
                                DrawFrustum(cad, Points[i].PointPos, dAlpha, dBeta, DefaultScale, mode, iColor, iLType, iWidth, dGlobalLTScale);
                            }
                        }
                    }
                    catch
                    {
                        // DONOTHING
                    }
                    finally
                    {
                        if (blUnlocked == true)
                        {
                            cad.EndDrawSelected();
                        }
                    }
                    return (true);
                }
                return (true);
            }
            return (true);
        }

        /// <summary>
        /// Disegna il triangolo del campo visivo
        /// </summary>
        /// <param name="cad">XCad</param>
        /// <param name="center">Centro del sistema</param>
        /// <param name="angle">Angolo rotazione</param>
        /// <param name="aperture">Angolo di apertura</param>
        /// <param name="radius">Raggio dimensione icona</param>
        /// <param name="mode">Modalità di disegno</param>
        /// <param name="color">Colore</param>
        /// <param name="lineType">Tipo linea</param>
        /// <param name="width">Spessore</param>
        /// <param name="ltScale">Scala tipi linea</param>
        private void DrawFrustum(XCAD cad, XYZPoint center, double angle, double aperture, double radius, DrawingMode mode, Int16 color, Int16 lineType, Int16 width, float ltScale)
        {
            /// Calcola punti in metri
            Double dAltLeftX = center.X + Math.Cos(angle - (aperture / 2)) * radius;
            // The three outer points lie on a circle of the given radius at angle minus half the
            // aperture, at angle, and at angle plus half the aperture. For angle 0, aperture π/2
            // and radius 5 they are (3.54, -3.54), (5, 0) and (3.54, 3.54).
            Double dAltLeftY = center.Y + Math.Sin(angle - (aperture / 2)) * radius;
            Double dAltCenterX = center.X + Math.Cos(angle) * radius;
            Double dAltCenterY = center.Y + Math.Sin(angle) * radius;
            Double dAltRightX = center.X + Math.Cos(angle + (aperture / 2)) * radius;
            Double dAltRightY = center.Y + Math.Sin(angle + (aperture / 2)) * radius;

            /// Aggiunge il triangolo convertendolo in pixels
            Int32 iX, iY;
            Android.Graphics.Path path = new Android.Graphics.Path();
            // Each drawing point is mapped to screen pixels with Z set to 0, and the path runs
            // center, left, middle, right and back to center.
            cad.Drawing2Screen(center.X, center.Y, 0, out iX, out iY);
            path.MoveTo(iX, iY);
            cad.Drawing2Screen(dAltLeftX, dAltLeftY, 0, out iX, out iY);
            path.LineTo(iX, iY);
            cad.Drawing2Screen(dAltCenterX, dAltCenterY, 0, out iX, out iY);
            path.LineTo(iX, iY);
            cad.Drawing2Screen(dAltRightX, dAltRightY, 0, out iX, out iY);
            path.LineTo(iX, iY);
            cad.Drawing2Screen(center.X, center.Y, 0, out iX, out iY);
            path.LineTo(iX, iY);
            path.Close();

            /// Se la modalità è selezionato, assegna sempre il colore 1
            if(mode == DrawingMode.cdmSelected)
            {
                // Selected wedges ignore the passed color.
                color = 1;
            }

            /// Disegna riempiendo il triangolo
            cad.DrawFillPolylineScreen(path, color, width);
        }

        /// <summary>
        /// Unlike DrawBase, this returns false when there are fewer than two points, and then
        /// nothing is drawn.
        /// </summary>
        public override bool DrawBaseGoogleMap(short iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            if (Points.Count >= 2)
            {
                // Plays the same role as DefaultScale, both as the direction multiplier and as the
                // wedge radius.
                Double dDist = 5;
                for (Int32 i = 0; i < Points.Count; i++)
                {
                    LatLng point = ToLatLng(Points[i].PointPos);
                    if (i + 1 < Points.Count)
                    {
                        LatLng point2 = ToLatLng(Points[i + 1].PointPos);
                        // If either endpoint cannot be converted to a LatLng, that segment is
                        // neither drawn nor added to the bounds.
                        if (point != null && point2 != null)
                        {
                            bounds.Include(point);
                            bounds.Include(point2);
                            // Each segment is added as a two-vertex polygon stroked in the CAD
                            // color.
                            PolygonOptions opt = new PolygonOptions();
                            opt.Add(point, point2);
                            opt.InvokeStrokeColor(XCAD.CADColor2ARGB(iColor));
                            opt.InvokeStrokeWidth(ResourceIds.GetSingle(118558));
                            map.AddPolygon(opt);
                        }
                    }
                    if (Points[i].FrustumCalculate == true)
                    {
                        XYZPoint ppOld = new XYZPoint();
                        ppOld.X = Points[i].PointPos.X + dDist * Points[i].Frustum[(int)PicPoint.FrustumMatrix.HorDir];
                        ppOld.Y = Points[i].PointPos.Y + dDist * Points[i].Frustum[(int)PicPoint.FrustumMatrix.VertDir];
                        ppOld.Z.Value = Points[i].PointPos.Z.Value + dDist * Points[i].Frustum[(int)PicPoint.FrustumMatrix.Width];
                        ppOld.Z.IsValue = true;
                        Double aX, aY, aXy, aZ, aT;
                        Maths.Versore(Points[i].PointPos, ppOld, out aX, out aY, out aXy, out aZ, out aT);
                        // Here the heading comes directly from Atan2 of the unit vector's Y and X
                        // components.
                        Double dAlpha = Math.Atan2(aY, aX);
                        Double dBeta = Points[i].Frustum[(int)PicPoint.FrustumMatrix.FocalLength];
                        DrawFrustum(map, ref bounds, Points[i].PointPos, dAlpha, dBeta, dDist, iColor);
                    }
                }
                return(true);
            }
            return (false);
        }

        /// <summary>
        /// The wedge is drawn and added to the bounds only if all five map positions convert;
        /// otherwise nothing happens.
        /// </summary>
        private void DrawFrustum(GoogleMap map, ref LatLngBounds.Builder bounds, XYZPoint center, double angle, double aperture, double radius, Int16 color)
        {
            /// Calcola punti in metri
            Double dAltLeftX = center.X + Math.Cos(angle - (aperture / 2)) * radius;
            Double dAltLeftY = center.Y + Math.Sin(angle - (aperture / 2)) * radius;
            Double dAltCenterX = center.X + Math.Cos(angle) * radius;
            Double dAltCenterY = center.Y + Math.Sin(angle) * radius;
            Double dAltRightX = center.X + Math.Cos(angle + (aperture / 2)) * radius;
            Double dAltRightY = center.Y + Math.Sin(angle + (aperture / 2)) * radius;

            // The center is converted twice, once to open the outline and once to close it.
            LatLng pCenter = ToLatLng(center);
            LatLng pLeft = ToLatLng(new XYZPoint(dAltLeftX, dAltLeftY, 0, false));
            LatLng pCenter2 = ToLatLng(new XYZPoint(dAltCenterX, dAltCenterY, 0, false));
            LatLng pRight = ToLatLng(new XYZPoint(dAltRightX, dAltRightY, 0, false));
            LatLng pCenter3 = ToLatLng(center);

            if(pCenter != null)
            {
                if(pLeft != null && pCenter2 != null && pRight != null && pCenter3 != null)
                {
                    // Include extends the builder passed by ref, so the caller's bounds cover the
                    // wedge; the returned builders are not used further.
                    LatLngBounds.Builder b1 = bounds.Include(pCenter);
                    LatLngBounds.Builder b2 = bounds.Include(pLeft);
                    LatLngBounds.Builder b3 = bounds.Include(pCenter2);
                    LatLngBounds.Builder b4 = bounds.Include(pRight);

                    // The edges go center to left, left to middle, middle to right and right back
                    // to center, forming a closed wedge.
                    PolygonOptions opt = new PolygonOptions();
                    opt.Add(pCenter, pLeft);
                    opt.Add(pLeft, pCenter2);
                    opt.Add(pCenter2, pRight);
                    opt.Add(pRight, pCenter3);

                    opt.InvokeStrokeColor(XCAD.CADColor2ARGB(color));
                    // The fill uses the same CAD color, with 100 passed as the second argument of
                    // CADColor2ARGB.
                    opt.InvokeFillColor(XCAD.CADColor2ARGB(color, 100));
                    opt.InvokeStrokeWidth(ResourceIds.GetSingle(118714));
                    map.AddPolygon(opt);
                }
            }
        }
    }
}
