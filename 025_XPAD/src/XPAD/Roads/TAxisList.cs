/*
 * Keeps the document's list of road alignments and builds their geometry. A polyline can be turned
 * into a new alignment in one pass: each vertex pair becomes a straight or an arc, plus a grade
 * where elevations exist. The ...Ext methods return a RecordId or an untyped object, which the
 * next call uses as a handle. They run in order: AddAlignmentExt, then horizontal and vertical
 * elements, then cross sections, their surfaces and vertices, ending with CheckSurfaceAndSave.
 * Elements are saved through the document connection as they are created, and lookups are linear
 * scans by record id or label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Core;
using XPAD.Document;
using MIRITIA;
using Surveying;
using System.Collections.Concurrent;

namespace XPAD.Roads
{
    /// <summary>
    /// A SubDocuments collection whose items are treated as TAxis; the lookups cast each item and
    /// compare its RecordId or Label.
    /// </summary>
    public class TAxisList : SubDocuments
    {
        public UInt32 LastAxisUsed = 0;	// Il numero di tracciato più alto inserito finora

        public TAxisList(CommandLineInvoker doc)
            : base(doc)
        {
            LastAxisUsed = 0;
        }

        public void Clear()
        {
            LastAxisUsed = 0;
            ClearAll();
        }

        /// <summary>
        /// Returns the list index of the alignment with the given record id, or -1 when none matches.
        /// </summary>
        public int FindAxisById(UInt32 id)
        {
            // Linear scan, so with duplicate ids the first match wins; unlike FindAxis it reads
            // RecordId without casting the item to TAxis.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].RecordId == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The axis is saved through the document connection before it joins the list.
        /// ImportAxisFromPLine reads its RecordId right after this call, for the label and for
        /// every element it creates.
        /// </summary>
        public TAxis AddAxis(string sName)
        {
            TAxis oAxis = new TAxis(docMain, sName);
            oAxis.Save(this.docMain.Connection);
            this.Add(oAxis);
            return oAxis;
        }

        /// <summary>
        /// Builds a new alignment from a polyline and returns null when the polyline has no
        /// vertices. Each segment becomes a straight or an arc, plus a grade in the vertical
        /// profile when both ends carry Z; bRoadEdge selects RoadEdge, otherwise Track.
        /// </summary>
        public TAxis ImportAxisFromPLine(PolylineEntity pline, bool bRoadEdge)
        {
            TAxis Axis = null;
            if (pline.Vertices.Count > 0)
            {
                PointRecord Vertex1;
                PointRecord Vertex2;

                Vertex1 = pline.Vertices[0];
                double dStation = 0;
                Axis = AddAxis(StringTable.GetString2(9396));
                // The label is the string-table name with the axis record id appended.
                Axis.Label = Axis.Label + Axis.RecordId.ToString();
                Axis.StartPoint.X = Vertex1.Location.X;
                Axis.StartPoint.Y = Vertex1.Location.Y;
                Axis.Loaded = true;
                if (bRoadEdge)
                {
                    Axis.AxisType = TAxisType.RoadEdge;
                }
                else
                {
                    Axis.AxisType = TAxisType.Track;
                }
                bool bSaveAll;
                double dStartStation;
                double dX, dY, dRadius1, dAzimuth1, dDeviation, dLength;
                bool bClockwise;
                THALStraight hStraight;
                THALCurve hCurve;
                int i = 0;
                // Vertex1 is moved to Vertex2 at the end of each pass, so segments run from the
                // previous vertex to the current one. dStation sums the lengths of the elements
                // made so far and becomes the start station of the next one.
                while (i < pline.Vertices.Count)
                {
                    bSaveAll = false;
                    dStartStation = dStation;
                    Vertex2 = pline.Vertices[i];
                    // A nonzero Distance on the segment's first vertex is passed to BulgeToArc as
                    // the bulge, giving an arc; zero gives a straight. If BulgeToArc returns
                    // false, no element is created, bSaveAll stays false, the station does not
                    // advance and no grade is added.
                    if (Vertex1.Distance != 0)
                    {
                        if (Maths.BulgeToArc(Vertex1.Location.X, Vertex1.Location.Y, Vertex2.Location.X, Vertex2.Location.Y, Vertex1.Distance, out dX, out dY, out dRadius1, out dAzimuth1, out dDeviation, out bClockwise))
                        {
                            hCurve = new THALCurve(Axis.RecordId);
                            // The radius carries the turn direction: positive for clockwise,
                            // negative for counterclockwise.
                            hCurve.Radius = Math.Abs(dRadius1);
                            if (!bClockwise)
                            {
                                hCurve.Radius = -hCurve.Radius;
                            }
                            hCurve.Length = Maths.CalcArcLength(dAzimuth1, dDeviation, dRadius1, bClockwise);
                            // The azimuth from BulgeToArc is turned a quarter turn (PI_05) in the
                            // direction given by the radius sign before RadToTopoRad converts it,
                            // so it depends on the sign set just above.
                            hCurve.StartAzimuth = Maths.RadToTopoRad(dAzimuth1 - MIRITIA.Constants.PI_05 * Math.Sign(hCurve.Radius));
                            hCurve.StartPoint.X = Vertex1.Location.X;
                            hCurve.StartPoint.Y = Vertex1.Location.Y;
                            hCurve.StartStation = dStation;
                            hCurve.Save(docMain.Connection);
                            Axis.HorizontalAlignment.Add(hCurve);
                            dStation = dStation + hCurve.Length;
                            bSaveAll = true;
                        }
                    }
                    else
                    {
                        // Versore yields the direction components dX, dY, from which the azimuth
                        // is taken, and the segment length dLength.
                        Maths.Versore(Vertex1.Location, Vertex2.Location, out dX, out dY, out dDeviation, out dRadius1, out dLength);
                        hStraight = new THALStraight(Axis.RecordId);
                        hStraight.StartPoint.X = Vertex1.Location.X;
                        hStraight.StartPoint.Y = Vertex1.Location.Y;
                        hStraight.Length = dLength;
                        hStraight.StartAzimuth = Maths.Versore2Azimut(dX, dY);
                        hStraight.StartStation = dStation;
                        hStraight.Save(docMain.Connection);
                        Axis.HorizontalAlignment.Add(hStraight);
                        dStation = dStation + dLength;
                        bSaveAll = true;
                    }

                    // A grade is recorded only when an element was created and both ends have an
                    // elevation; its X is station and its Y is elevation. Example: stations 10 to
                    // 25.7 with Z 100 to 101.57 give Length 15.7 and Slope 0.1.
                    if (bSaveAll && Vertex1.Location.Z.IsValue && Vertex2.Location.Z.IsValue)
                    {
                        TVALGrade hVertGr = new TVALGrade(Axis.RecordId);
                        hVertGr.StartPoint.X = dStartStation;
                        hVertGr.StartPoint.Y = Vertex1.Location.Z.Value;
                        hVertGr.Length = dStation - dStartStation;
                        if (hVertGr.Length > MIRITIA.Constants.ZERO)	// Sistemo pendenze solo se il tratto non è verticale, altrimenti conterrebbe degli infiniti).
                        {
                            hVertGr.Slope = (Vertex2.Location.Z.Value - Vertex1.Location.Z.Value) / hVertGr.Length;
                            hVertGr.SlopeIn = hVertGr.Slope;
                        }
                        // The end point is set even when the slope was skipped, so a zero-length
                        // grade still keeps both elevations.
                        hVertGr.EndPoint.X = dStation;
                        hVertGr.EndPoint.Y = Vertex2.Location.Z.Value;
                        hVertGr.Save(docMain.Connection);

                        Axis.VerticalAlignment.Add(hVertGr);
                    }
                    Vertex1 = Vertex2;
                    i = i + 1;
                }
                // The axis length is the sum of all created element lengths, e.g. a 10 straight
                // and a 15.7 arc give 25.7; the axis is saved again after its elements.
                Axis.Length = dStation;
                Axis.Save(docMain.Connection);
            }
            return Axis;
        }

        #region Auto import from xml sections

        /// <summary>
        /// Starts the import sequence: the returned RecordId is the handle that the other ...Ext
        /// methods pass to FindAxis. Loaded is set only after the first Save.
        /// </summary>
        public UInt32 AddAlignmentExt(string sName, double dStartStation)
        {
            TAxis Axis = new TAxis(docMain, sName);
            Axis.StartStation = dStartStation;
            Axis.Save(this.docMain.Connection);
            Axis.Loaded = true;
            this.Add(Axis);
            return Axis.RecordId;
        }

        /// <summary>
        /// Type 0 means RoadEdge; any other value, negatives included, means Track. An unknown
        /// alignment id is ignored.
        /// </summary>
        public void SetAlignmentTypeExt(UInt32 iAlignment, int iType)
        {
            TAxis Axis = FindAxis(iAlignment);
            if (Axis != null)
            {
                if (iType == 0)
                {
                    Axis.AxisType = TAxisType.RoadEdge;
                }
                else
                {
                    Axis.AxisType = TAxisType.Track;
                }
                Axis.Save(this.docMain.Connection);
            }
        }

        /// <summary>
        /// Appends one horizontal element and returns its Deviation, or 0 when the id is unknown.
        /// The radii pick the kind: both 0 gives a straight, equal nonzero radii a curve, anything
        /// else a clothoid. For example, (0, 0), (250, 250) and (0, 250) give one of each.
        /// </summary>
        public void AddHALElementExt(UInt32 iAlignment, XDouble dNewStartStation, double dXstart, double dYstart, double dAzimuth, double dLength, double dStartRadius, double dEndRadius, double dParA, out double dDeviation)
        {
            dDeviation = 0;
            TAxis Axis = FindAxis(iAlignment);
            if (Axis != null)
            {
                double dStartStation;
                // The first element fixes the axis start point and starts at the axis
                // StartStation. Later ones start where the last element ends (StartStation +
                // Length), e.g. 120 + 35 gives 155. A valued dNewStartStation overrides either
                // choice.
                if (Axis.HorizontalAlignment.Count == 0)
                {
                    dStartStation = Axis.StartStation;
                    Axis.StartPoint.X = dXstart;
                    Axis.StartPoint.Y = dYstart;
                }
                else
                {
                    THALElement hElem = (THALElement)Axis.HorizontalAlignment[Axis.HorizontalAlignment.Count - 1];
                    dStartStation = hElem.StartStation + hElem.Length;
                }
                if (dNewStartStation.IsValue)
                {
                    dStartStation = dNewStartStation.Value;
                }
                double dLocLength;
                // The straight test must come first, because two zero radii would also pass the
                // equality test below; both comparisons are exact, with no tolerance.
                if ((dStartRadius == 0 && dEndRadius == 0))
                {
                    THALStraight hStraight = new THALStraight(iAlignment);
                    hStraight.Length = dLength;
                    hStraight.StartAzimuth = dAzimuth;
                    hStraight.StartPoint.X = dXstart;
                    hStraight.StartPoint.Y = dYstart;
                    hStraight.StartStation = dStartStation;
                    hStraight.Save(this.docMain.Connection);
                    Axis.HorizontalAlignment.Add(hStraight);
                    dDeviation = hStraight.Deviation;
                    dLocLength = hStraight.Length;
                }
                else if (dStartRadius == dEndRadius)
                {
                    THALCurve hCurve = new THALCurve(iAlignment);
                    hCurve.Length = dLength;
                    hCurve.Radius = dStartRadius;
                    hCurve.StartAzimuth = dAzimuth;
                    hCurve.StartPoint.X = dXstart;
                    hCurve.StartPoint.Y = dYstart;
                    hCurve.StartStation = dStartStation;
                    hCurve.Save(this.docMain.Connection);
                    Axis.HorizontalAlignment.Add(hCurve);
                    dDeviation = hCurve.Deviation;
                    dLocLength = hCurve.Length;
                }
                else
                {
                    THALClothoid hClot = new THALClothoid(Axis.RecordId);
                    hClot.StartPoint.X = dXstart;
                    hClot.StartPoint.Y = dYstart;
                    hClot.StartAzimuth = dAzimuth;
                    hClot.StartRadius = dStartRadius;
                    hClot.EndRadius = dEndRadius;
                    // A nonzero A parameter wins: Length is set to 0 and dLength is ignored.
                    // Otherwise Length is given and AParameter is 0.
                    if (dParA != 0)
                    {
                        hClot.AParameter = dParA;
                        hClot.Length = 0;
                    }
                    else
                    {
                        hClot.Length = dLength;
                        hClot.AParameter = 0;
                    }
                    hClot.IperClotFactor = 0;
                    hClot.StartStation = dStartStation;
                    hClot.Save(this.docMain.Connection);
                    Axis.HorizontalAlignment.Add(hClot);
                    dDeviation = hClot.Deviation;
                    dLocLength = hClot.Length;
                }
                // The axis grows by the element's Length as read back after Save, not by dLength.
                // For a clothoid given by its A parameter, the increment is whatever Length holds
                // after saving.
                Axis.Length = Axis.Length + dLocLength;
                Axis.Save(this.docMain.Connection);
            }
        }

        /// <summary>
        /// Adds one vertical element starting at station dStat and elevation dElev. Equal slopes
        /// give a grade whatever bParabola says; different slopes give a parabola, or a TVALCurve
        /// when bParabola is false. The axis itself is neither re-saved nor lengthened here.
        /// </summary>
        public void AddVALElementExt(UInt32 iAlignment, double dStat, double dElev, double dSlopeIn, double dSlope, double dLength, bool bParabola)
        {
            TAxis Axis = FindAxis(iAlignment);
            if (Axis != null)
            {
                TVALGrade VGrade;
                if (dSlopeIn == dSlope)
                {
                    VGrade = new TVALGrade(iAlignment);
                    VGrade.StartPoint.X = dStat;
                    VGrade.StartPoint.Y = dElev;
                    VGrade.Slope = dSlope;
                    VGrade.SlopeIn = dSlope;
                    VGrade.Length = dLength;
                    VGrade.Save(this.docMain.Connection);
                    Axis.VerticalAlignment.Add(VGrade);
                }
                else
                {
                    if (bParabola)
                    {
                        TVALParabola VPbl = new TVALParabola(Axis.RecordId);
                        VPbl.StartPoint.X = dStat;
                        VPbl.StartPoint.Y = dElev;
                        VPbl.SlopeIn = dSlopeIn;
                        VPbl.Slope = dSlope;
                        VPbl.Length = dLength;
                        VPbl.Save(this.docMain.Connection);
                        Axis.VerticalAlignment.Add(VPbl);
                    }
                    else
                    {
                        TVALCurve VCur = new TVALCurve(Axis.RecordId);
                        VCur.StartPoint.X = dStat;
                        VCur.StartPoint.Y = dElev;
                        VCur.SlopeIn = dSlopeIn;
                        VCur.Slope = dSlope;
                        VCur.Length = dLength;
                        VCur.Save(this.docMain.Connection);
                        Axis.VerticalAlignment.Add(VCur);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a vertical profile from vertices where X is station and Y elevation. A Z equal to
        /// INFINITO marks a vertex reached by a plain grade; otherwise Z is read as the length of
        /// the vertical curve centred on that vertex. The first vertex only sets the starting end,
        /// and the last only closes the outgoing tangent of the one before.
        /// </summary>
        public void AddVALVertexesList(UInt32 iAlignment, List<XYZPoint> lstVertexes, bool bParabola)
        {
            bool bAdded = false;

            XYZPoint strt, inter, end;
            double dI1, dI2, dClen;
            double dPrevX, dPrevY;

            // dPrevX, dPrevY track the end of the last element emitted, or the first vertex.
            // bAdded tells whether that end belongs to a curve, which is the only case where a
            // connecting grade is inserted before the next curve.
            dPrevX = 0;
            dPrevY = 0;
            for (int i = 0; i < lstVertexes.Count; i++)
            {
                inter = lstVertexes[i];
                if (i > 0)
                {
                    strt = lstVertexes[i - 1];
                    if (inter.Z.Value == MIRITIA.Constants.INFINITO)
                    {
                        // The grade starts from the tracked end rather than the previous vertex's
                        // own coordinates. Example: end (80, 50) and vertex (120, 52) give length
                        // 40 and slope 0.05.
                        strt.X = dPrevX;
                        strt.Y = dPrevY;
                        dClen = inter.X - strt.X;
                        if (dClen > MIRITIA.Constants.ZERO)
                        {
                            dI1 = (inter.Y - strt.Y) / dClen;
                            AddVALElementExt(iAlignment, strt.X, strt.Y, dI1, dI1, dClen, true);
                            dPrevX = inter.X;
                            dPrevY = inter.Y;
                            bAdded = false;
                        }
                    }
                    else if (i < lstVertexes.Count - 1)
                    {
                        end = lstVertexes[i + 1];
                        dClen = inter.X - strt.X;

                        // Both tangents need a horizontal length above ZERO; otherwise the vertex
                        // adds nothing and the tracked end is unchanged.
                        if (dClen > MIRITIA.Constants.ZERO)
                        {
                            double dLen = end.X - inter.X;
                            if (dLen > MIRITIA.Constants.ZERO)
                            {
                                dI1 = (inter.Y - strt.Y) / dClen;
                                dI2 = (end.Y - inter.Y) / dLen;
                                double dStat, dElev, dClength, dCend, dEend;
                                if (bParabola)
                                {
                                    if (inter.Z.IsValue)
                                    {
                                        dClength = inter.Z.Value;
                                    }
                                    else
                                    {
                                        dClength = Math.Abs(inter.Z.Value * (dI2 - dI1));
                                    }
                                    // The parabola is split evenly in station around the vertex.
                                    // Example: vertex (100, 50), length 40 and slopes 0.02 and
                                    // -0.01 give start (80, 49.6) and end (120, 49.8).
                                    dStat = inter.X - dClength / 2;
                                    dElev = inter.Y - dClength / 2 * dI1;

                                    dCend = inter.X + dClength / 2;
                                    dEend = inter.Y + dClength / 2 * dI2;
                                }
                                else
                                {
                                    dClength = inter.Z.Value;

                                    double dAlfa1 = Math.Atan(dI1);
                                    double dAlfa2 = Math.Atan(dI2);

                                    // The length is split as dLen1 = L·cos a2 / (cos a1 + cos a2)
                                    // before the vertex and the rest after it, where a1 and a2 are
                                    // the tangent inclinations. Equal slopes give L/2 each, e.g.
                                    // 20 and 20 for L = 40.
                                    double dLen1 = dClength / (Math.Cos(dAlfa1) / Math.Cos(dAlfa2) + 1);
                                    double dLen2 = dClength - dLen1;

                                    dStat = inter.X - dLen1;
                                    dElev = inter.Y - dLen1 * dI1;

                                    dCend = inter.X + dLen2;
                                    dEend = inter.Y + dLen2 * dI2;
                                }
                                // A connecting grade with the incoming slope dI1 is added only
                                // when bAdded is set and dStat − dPrevX is at least ZERO.
                                if (bAdded)
                                {
                                    if (dStat - dPrevX >= MIRITIA.Constants.ZERO)
                                    {
                                        AddVALElementExt(iAlignment, dPrevX, dPrevY, dI1, dI1, dStat - dPrevX, true);
                                    }
                                }
                                // If dI1 equals dI2, AddVALElementExt stores a grade of length
                                // dClength here instead of a curve.
                                AddVALElementExt(iAlignment, dStat, dElev, dI1, dI2, dClength, bParabola);
                                dPrevX = dCend;
                                dPrevY = dEend;
                                bAdded = true;
                            }
                        }
                    }
                }
                else
                {
                    dPrevX = inter.X;
                    dPrevY = inter.Y;
                    bAdded = false;
                }
            }
        }

        /// <summary>
        /// Returns the section at dStat as an untyped handle for AddXSectionSurfaceExt, and creates
        /// and saves it only when FindXSection finds none there. dElev ends up as
        /// Station2Elevation's result, overwriting the value StationOffset2Position wrote. An
        /// unknown id gives null and dElev 0.
        /// </summary>
        public object AddXSectionExt(UInt32 iAlignment, double dStat, string sDesc, out double dElev)
        {
            TAxis Axis = FindAxis(iAlignment);
            if (Axis != null)
            {
                double dAz;
                XYPoint point;
                // The position is taken at offset 0 from the alignment, and bValid is kept as the
                // new section's ValidPosition.
                bool bValid = Axis.StationOffset2Position(dStat, 0, out point, out dAz, out dElev);
                TVALElement ve;
                Axis.Station2Elevation(dStat, out dElev, out ve);
                TCrossSection hCross = Axis.FindXSection(dStat);
                if (hCross == null)      // presente più volte nel file
                {
                    hCross = new TCrossSection(Axis.RecordId);
                    hCross.Station = dStat;
                    hCross.ValidPosition = bValid;
                    hCross.Azimuth = dAz;
                    hCross.Position = point;
                    hCross.Description = sDesc;

                    hCross.Save(docMain.Connection);
                    Axis.CrossSections.Add(hCross);
                }
                return hCross;
            }
            else
            {
                dElev = 0;
                return null;
            }
        }

        /// <summary>
        /// A null handle returns null; any object that is not a TCrossSection throws
        /// InvalidCastException at the cast.
        /// </summary>
        public object AddXSectionSurfaceExt(object xsec, string sName)
        {
            if (xsec != null)
            {
                TCrossSection hCross = (TCrossSection)xsec;
                TCrossSectionSurface hSurf = new TCrossSectionSurface(hCross.OwnerDocId, hCross.RecordId);
                hSurf.Name = sName;
                hSurf.Save(docMain.Connection);
                hCross.Surfaces.Add(hSurf);
                return hSurf;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Coordinates are narrowed to float. With bSave false the vertex exists only in memory
        /// until CheckSurfaceAndSave saves every vertex of the surface. A null handle is ignored.
        /// </summary>
        public void AddXSectionSurfaceVertexExt(object surf, double dX, double dY, string sCode, bool bSave)
        {
            if (surf != null)
            {
                TCrossSectionSurface hSurf = (TCrossSectionSurface)surf;
                TCrossSectionSurfaceVertex vert = new TCrossSectionSurfaceVertex(hSurf.SubProjectId, hSurf.ObjectId);
                vert.Code = sCode;
                vert.X = (float)dX;
                vert.Y = (float)dY;
                if (bSave)
                {
                    vert.Save(docMain.Connection);
                }
                hSurf.Vertexes.Add(vert);
            }

        }
        /// <summary>
        /// Finishes a surface: its vertex order is reversed when the first significant X step
        /// decreases, and a vertex at X = 0 is inserted wherever consecutive vertices jump across
        /// ±2; then every vertex is saved. surf must be a non-null TCrossSectionSurface, because it
        /// is dereferenced without a check.
        /// </summary>
        public void CheckSurfaceAndSave(object surf)
        {
            TCrossSectionSurface hSurf = (TCrossSectionSurface)surf;
            if (hSurf.Vertexes.Count > 0)
            {
                bool bIsAntiOrario = false;
                // Only the first pair whose X differs by at least NORD_OVEST_TOLLERANCE decides
                // the direction; if no pair does, the order stays as it is.
                for (int i = 1; i < hSurf.Vertexes.Count; i++)
                {
                    double val = hSurf.Vertexes[i].X - hSurf.Vertexes[i - 1].X;
                    if (Math.Abs(val) >= XKeyData.NORD_OVEST_TOLLERANCE)
                    {
                        bIsAntiOrario = val < 0;
                        break;
                    }
                }
                if (bIsAntiOrario)
                {
                    // Values, not vertex objects, are swapped from both ends inward, so each
                    // object keeps its position and other fields; a middle vertex of an odd count
                    // stays put.
                    for (int i = 0, j = hSurf.Vertexes.Count - 1; i < j; i++, j--)
                    {
                        Common.Swap(ref hSurf.Vertexes[i].X, ref hSurf.Vertexes[j].X);
                        Common.Swap(ref hSurf.Vertexes[i].Y, ref hSurf.Vertexes[j].Y);
                        Common.Swap(ref hSurf.Vertexes[i].Code, ref hSurf.Vertexes[j].Code);
                    }
                }
                // si aggiungono le polilinee di raccordo alle pareti
                for (int i = 0; i < hSurf.Vertexes.Count; i++)
                {
                    if (i > 0)
                    {
                        // The bounds are strict: a step from -1 to 5 adds nothing, while -3 to 5
                        // inserts a vertex at X 0 with Y interpolated between the two. After
                        // Insert, the next pair is the new vertex and the old one, which cannot
                        // match since 0 lies within ±2.
                        if (((hSurf.Vertexes[i - 1].X < -2) && (hSurf.Vertexes[i].X > 2)) ||
                            ((hSurf.Vertexes[i - 1].X > 2) && (hSurf.Vertexes[i].X < -2)))
                        {
                            TCrossSectionSurfaceVertex v = new TCrossSectionSurfaceVertex(hSurf.SubProjectId, hSurf.ObjectId);
                            v.X = 0;
                            v.Y = (float)Maths.Interpolate(hSurf.Vertexes[i-1].X, hSurf.Vertexes[i-1].Y, hSurf.Vertexes[i].X, hSurf.Vertexes[i].Y, 0);
                            hSurf.Vertexes.Insert(i, v);
                        }
                    }
                }
                // si salvano le polilinee di raccordo alle pareti
                for (int i = 0; i < hSurf.Vertexes.Count; i++)
                {
                    // Every vertex is saved, including inserted ones and any already saved by
                    // AddXSectionSurfaceVertexExt.
                    hSurf.Vertexes[i].Save(docMain.Connection);
                }
            }
            else
            {
                hSurf.Vertexes.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Linear scan returning the first match or null; the Ext methods treat null as an unknown
        /// id and do nothing.
        /// </summary>
        public TAxis FindAxis(UInt32 iIDSubDoc)
        {
            TAxis hAxis = null;
            int i = 0;
            while (i < Count)
            {
                if (((TAxis)this[i]).RecordId == iIDSubDoc)
                {
                    hAxis = ((TAxis)this[i]);
                    break;
                }
                i = i + 1;
            }
            return hAxis;
        }

        public TAxis FindAxis(String sName)
        {
            TAxis hAxis = null;
            // Only the search name is trimmed, and labels are compared exactly and
            // case-sensitively, so " A1 " finds "A1" but not "A1 ". A null name throws at Trim.
            sName = sName.Trim();
            int i = 0;
            while (i < Count)
            {
                if (((TAxis)this[i]).Label == sName)
                {
                    hAxis = ((TAxis)this[i]);
                    break;
                }
                i = i + 1;
            }
            return hAxis;
        }

        /// <summary>
        /// Links a polyline axis to a road-edge axis, both found by label. The polyline is retyped
        /// as ReferencePolyline and saved; then a TPolylineReference owned by the main axis's
        /// RecordId is saved and attached, and the main axis is saved. Nothing happens if either
        /// label is unknown or the main axis is not a RoadEdge.
        /// </summary>
        public void AddPolylineReference(string sMainAxis, string sPolyline)
        {
            TAxis hAxisMain = FindAxis(sMainAxis);
            if (hAxisMain != null)
            {
                if (hAxisMain.AxisType == TAxisType.RoadEdge)
                {
                    TAxis hPline = FindAxis(sPolyline);
                    if (hPline != null)
                    {
                        hPline.AxisType = TAxisType.ReferencePolyline;
                        hPline.Save(docMain.Connection);
                        TPolylineReference Ref = new TPolylineReference(hAxisMain.RecordId);
                        Ref.IDPolyline = hPline.RecordId;
                        Ref.Axis = hPline;
                        Ref.Save(docMain.Connection);
                        hAxisMain.AddPolylineReference(Ref);
                        hAxisMain.Save(docMain.Connection);
                    }
                }
            }
        }
    }
}
