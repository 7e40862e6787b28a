/*
 * Reads the survey drawing in SurveyDocument's SurveyDrawingData as parallel vertex, bulge and
 * point-ID arrays and answers questions about it. It also keeps temporary lists of topo points and
 * fieldbook measures, and provides helpers to match polyline endpoints and to sort topo points.
 * External_GetSurveyDrawingEntity turns a line, arc or polyline into the same array layout.
 * External_GetLineNumberAndTestIfIsLastPoint walks every entity through it to find a point ID and
 * classify the point's role. External_IsArcSurveyDrawingEntity recovers the radius of one bulged
 * polyline segment. The temporary lists are created on first add and return null for reads outside
 * their range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Core;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Preferences;
using Android.Graphics;
using MIRITIA.Cad;


using Surveying;


namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        #region surveydrawing + external DXF

        /// <summary>
        /// Returns false with the defaults set below in three cases: the index is out of range, the
        /// entity is none of the three handled kinds, or an arc's sample points are nearly
        /// collinear. Lines and arcs yield two vertices and one bulge. Polylines yield one bulge
        /// per vertex, and bulge i describes the segment from vertex i to the next. Only polylines
        /// fill code, the line number and the closed flag.
        /// </summary>
        public Boolean External_GetSurveyDrawingEntity(Int32 index, out XYZPoint[] vertexes, out Double[] bulges, out UInt32[] idPoints, out Color color, out Boolean closePolygon, out String code, out Int32 iLineNumber, out UInt32 id)
        {
            Boolean bOK = false;
            iLineNumber = -1;
            vertexes = new XYZPoint[0];
            idPoints = new UInt32[0];
            bulges = new Double[0];
            color = Android.Graphics.Color.White;
            closePolygon = false;
            code = "";
            // UInt32.MaxValue marks "no entity". On success id carries the entity's DataFlags.
            id = UInt32.MaxValue;

            Int16 num;
            Double distX = 0.0, distY = 0.0, distSq = 0.0, cross = 0.0;

            if ((index >= 0) && (index < SurveyDrawingData.Count))
            {

                if (SurveyDrawingData[index] is CadLine)
                {
                    CadLine line = (CadLine)SurveyDrawingData[index];
                    num = line.ColorIndex;
                    // A negative colour index falls back to the layer's colour before the palette
                    // lookup in XCAD.CADColors.
                    if (num < 0)
                    {
                        num = line.GetLayerColor(OwnerDocument);
                    }


                    color = new Android.Graphics.Color(XCAD.CADColors[num]);
                    vertexes = new XYZPoint[] { line.Start, line.End };
                    idPoints = new UInt32[] { line.StartRef, line.EndRef };
                    // A single zero bulge describes one straight segment between the two vertices.
                    bulges = new double[] { 0.0 };

                    id = line.DataFlags;

                    bOK = true;
                }
                else if (SurveyDrawingData[index] is CadArc)
                {
                    CadArc arc = (CadArc)SurveyDrawingData[index];
                    num = arc.ColorIndex;
                    if (num < 0)
                    {
                        num = arc.GetLayerColor(OwnerDocument);
                    }

                    color = new Android.Graphics.Color(XCAD.CADColors[num]);


                    Maths.CalcArcExtremePoints(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle, out XYZPoint startPoint, out XYZPoint endPoint);
                    var medPoint = Maths.CalcArcMediumPoint(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle);
                    // Samples the start, middle and end of the arc. The sign of the returned cross
                    // value gives the arc's turning direction, and a positive value is taken as
                    // clockwise.
                    bool br = Maths.XY2DistSq(startPoint.X, startPoint.Y, medPoint.X, medPoint.Y, endPoint.X, endPoint.Y, out distX, out distY, out distSq, out cross);

                    // When the magnitude is at most 1e-9, the three points are treated as
                    // collinear, no arrays are filled and false is returned.
                    if (Math.Abs(cross) > 1e-9)
                    {
                        var clockwise = cross > 0.0;

                        // Tests the centre against the start-to-end chord. The sign of cross tells
                        // which side of the chord the centre lies on.
                        Maths.XY2DistSq(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, arc.Center.X, arc.Center.Y, out distX, out distY, out distSq, out cross);

                        // Together with the direction, the centre's side decides whether the arc
                        // is longer than a half circle. When the chord is clockwise with a
                        // zero-signed cross, the short form is still chosen.
                        Boolean swapSign = (clockwise && Math.Sign(cross) >= 0.0) || (!clockwise && Math.Sign(cross) > 0.0);

                        double distanceArc = Maths.Distance2D(startPoint, endPoint);
                        // Half of the start-to-end chord is used as the half chord. With
                        // radius 10 and a distance of 12, pruned is 6, the root is 8, and the
                        // bulge is (10-8)/6 = 0.333 or (10+8)/6 = 3 when the sign is swapped.
                        double pruned = distanceArc / 2.0;

                        double bulgeValue;
                        // The swapped form yields a bulge magnitude of 1 or more, for an arc of at
                        // least a half circle. The other form yields at most 1, for the shorter
                        // arc.
                        if (swapSign)
                        {
                            bulgeValue = (arc.Radius + Math.Sqrt(arc.Radius * arc.Radius - pruned * pruned)) / pruned;
                        }
                        else
                            bulgeValue = (arc.Radius - Math.Sqrt(arc.Radius * arc.Radius - pruned * pruned)) / pruned;

                        // Bulges are signed as in DXF, so a negative value means the arc runs
                        // clockwise from start to end.
                        if (clockwise)
                            bulgeValue = -bulgeValue;

                        vertexes = new XYZPoint[] { startPoint, endPoint };
                        // The arc's point handles fill the ID slots, so arcs can be matched by
                        // point ID like polyline vertices.
                        idPoints = new UInt32[] { arc.StartPointHandle, arc.EndPointHandle };
                        bulges = new Double[] { bulgeValue };



                        id = arc.DataFlags;

                        bOK = true;
                    }
                }
                else if (SurveyDrawingData[index] is PolylineEntity)
                {
                    PolylineEntity poly = (PolylineEntity)SurveyDrawingData[index];
                    num = poly.ColorIndex;
                    if (num < 0)
                    {
                        num = poly.GetLayerColor(OwnerDocument);
                    }

                    color = new Android.Graphics.Color(XCAD.CADColors[num]);
                    vertexes = new XYZPoint[poly.Vertices.Count];
                    idPoints = new UInt32[poly.Vertices.Count];
                    bulges = new double[poly.Vertices.Count];
                    // Each vertex's Code is used as its point ID, and its Distance field is the
                    // bulge of the segment that starts at that vertex.
                    for (Int32 i = 0; i < poly.Vertices.Count; i++)
                    {
                        vertexes[i] = poly.Vertices[i].Location;
                        idPoints[i] = poly.Vertices[i].Code;
                        bulges[i] = poly.Vertices[i].Distance;
                    }

                    if (poly.IsClosed)
                    {
                        closePolygon = true;
                    }

                    code = poly.Label;
                    // ExtraValue is reported as the line number. Lines and arcs leave it at -1.
                    iLineNumber = poly.ExtraValue;
                    id = poly.DataFlags;
                    bOK = true;
                }
            }

            return bOK;
        }


        #region external DXF

        /// <summary>
        /// Tells whether the polyline segment ending at iVertex is an arc, and gives its radius.
        /// Lines, arcs and other entities return false with a radius of 0.
        /// </summary>
        public Boolean External_IsArcSurveyDrawingEntity(Int32 iLine, Int32 iVertex, out Double dRadius)
        {
            dRadius = 0.0;

            Boolean bOK = false;
            Boolean bClockWise;
            double dStAngle;
            double dEndAngle;
            XYZPoint center = new XYZPoint(0, 0, 0, true);

            if (iLine >= 0 && iLine < SurveyDrawingData.Count)
            {
                if (SurveyDrawingData[iLine] is PolylineEntity)
                {
                    PolylineEntity pl = (PolylineEntity)SurveyDrawingData[iLine];
                    // iVertex is the end of the segment, so it must be at least 1. The bulge is
                    // read from the preceding vertex.
                    if ((iVertex - 1) >= 0 && iVertex < pl.Vertices.Count)
                    {
                        PointRecord v1 = pl.Vertices[iVertex - 1];
                        // A zero bulge means a straight segment, so false and a radius of 0 are
                        // returned.
                        if (v1.Distance != 0.0)
                        {
                            PointRecord v2 = pl.Vertices[iVertex];
                            // Only the radius is handed back. The centre, angles and direction are
                            // discarded.
                            bOK = Maths.BulgeToArc(v1.Location.X, v1.Location.Y, v2.Location.X, v2.Location.Y, v1.Distance, out center.X, out center.Y, out dRadius, out dStAngle, out dEndAngle, out bClockWise);
                        }
                    }
                }

            }
            return bOK;

        }
        #endregion

        #endregion


        #region Tmp Topo Point List
        /// <summary>
        /// Finds the first entity vertex whose ID equals iPointID and reports that entity's line
        /// number and the point's position and arc role. If no vertex matches, every output stays
        /// -1 or false.
        /// </summary>
        public void External_GetLineNumberAndTestIfIsLastPoint(String sPointCode, UInt32 iPointID, out Int32 iLineNum, out Boolean bIsFirstPoint, out Boolean bIsLastPoint, out Boolean bIsFirstArcPoint, out Boolean bIsArcPoint)
        {
            iLineNum = -1;
            bIsFirstPoint = false;
            bIsLastPoint = false;
            bIsFirstArcPoint = false;
            bIsArcPoint = false;


            Int32 iLineNumber;
            Int32 iEntitiesCount;
            XYZPoint[] vertexes;
            Boolean closePolygon;
            string code;
            UInt32[] idPoints;
            Double[] bulges;
            Double dBulge = 0.0;
            Android.Graphics.Color color;
            Boolean bb = false;
            UInt32 id;




            iEntitiesCount = External_SurveyDrawingEntitiesCount();
            if (iEntitiesCount > 0)
            {
                for (Int32 i = 0; i < iEntitiesCount; i += 1)
                {
                    // Entities are scanned in order, and the scan stops at the first match. A
                    // point ID shared by two entities therefore reports only the first one.
                    if (External_GetSurveyDrawingEntity(i, out vertexes, out bulges, out idPoints, out color, out closePolygon, out code, out iLineNumber, out id))
                    {
                        for (Int32 c = 0; c < vertexes.Length; c += 1)
                        {
                            if (iPointID == idPoints[c])
                            {
                                iLineNum = iLineNumber;

                                if (c == 0)
                                {
                                    bIsFirstPoint = true;
                                }

                                // A one-vertex polyline marks its point as both first and last.
                                if (c == (vertexes.Length - 1))
                                {
                                    bIsLastPoint = true;
                                }

                                // A non-zero bulges[c] means an arc segment starts here. Lines and
                                // arcs return one bulge for two vertices, so the length check
                                // sends their end point to the else branch.
                                if ((c < bulges.Length) && (bulges[c] != 0.0))
                                {
                                    if (c == 0)
                                    {
                                        bIsFirstArcPoint = true;
                                    }
                                    else
                                    {
                                        // An arc starts here if the incoming segment is straight.
                                        // It also starts here if the incoming arc's centre or
                                        // radius differs by more than 1e-9 from the outgoing
                                        // arc's. Consecutive bulges on the same circle continue
                                        // one arc.
                                        dBulge = bulges[c - 1];
                                        if (MIRITIA.Core.Maths.IsZero(dBulge, 1e-9))
                                        {
                                            bIsFirstArcPoint = true;
                                        }
                                        else
                                        {
                                            // At the last vertex there is no outgoing segment to
                                            // compare, so only a straight incoming segment makes
                                            // it a first arc point.
                                            if ((c + 1) < vertexes.Length)
                                            {
                                                Maths.BulgeToArc(vertexes[c - 1].X, vertexes[c - 1].Y, vertexes[c].X, vertexes[c].Y, dBulge,
                                                    out Double cx1, out Double cy1, out Double r1, out Double a1, out Double b1, out Boolean cw1);

                                                Maths.BulgeToArc(vertexes[c].X, vertexes[c].Y, vertexes[c + 1].X, vertexes[c + 1].Y, bulges[c],
                                                    out Double cx2, out Double cy2, out Double r2, out Double a2, out Double b2, out Boolean cw2);

                                                if (!MIRITIA.Core.Maths.IsZero(cx1 - cx2, 1e-9) || !MIRITIA.Core.Maths.IsZero(cy1 - cy2, 1e-9) || !MIRITIA.Core.Maths.IsZero(r1 - r2, 1e-9))
                                                {
                                                    bIsFirstArcPoint = true;
                                                }
                                            }
                                        }
                                    }
                                    bIsArcPoint = true;
                                }
                                else
                                {
                                    // Even with no outgoing arc, the point counts as an arc point
                                    // when it ends an incoming arc segment.
                                    if (c > 0)
                                    {
                                        dBulge = bulges[c - 1];

                                        if (MIRITIA.Core.Maths.IsZero(dBulge, 1e-9) == false)
                                        {
                                            bIsArcPoint = true;
                                        }

                                    }
                                }

                                bb = true;
                                break;
                            }
                        }
                    }

                    // Stops the outer loop as soon as the inner loop has found the point.
                    if (bb == true)
                        break;


                }
            }
        }
        #endregion


        #region codifiche

        #region TTopoPoint codes
        /// <summary>
        /// Empties the list but keeps it. A list that was never created stays null.
        /// </summary>
        public void ClearTmpTopoPointList()
        {
            if (TempPointsList != null)
            {
                TempPointsList.Clear();
            }
        }

        /// <summary>
        /// Creates the list on first use, so adding needs no earlier Clear.
        /// </summary>
        public void AddTmpTopoPointObj(TTopoPoint point)
        {
            if (TempPointsList == null)
            {
                TempPointsList = new List<TTopoPoint>();
            }

            TempPointsList.Add(point);
        }

        /// <summary>
        /// Returns null instead of throwing when the list is null or the index is outside it.
        /// </summary>
        public TTopoPoint GetTmpTopoPointObj(Int32 index)
        {
            TTopoPoint tpt = null;

            if (TempPointsList != null)
            {
                if ((TempPointsList.Count > 0) && (index >= 0))
                {
                    if (index < TempPointsList.Count)
                    {
                        tpt = TempPointsList[index];
                    }
                }
            }

            return tpt;

        }

        #endregion

        #region Fieldbook values.-
        public void ClearTmpMeasureList()
        {
            if (TempMeasList != null)
            {
                TempMeasList.Clear();
            }
        }

        /// <summary>
        /// Measures are stored as CadEntity in TempMeasList and cast back to FieldbookBase by
        /// GetTmpMeasureObj.
        /// </summary>
        public void AddTmpMeasureObj(FieldbookBase measure)
        {
            if (TempMeasList == null)
            {
                TempMeasList = new List<CadEntity>();
            }

            TempMeasList.Add((CadEntity)measure);
        }

        /// <summary>
        /// Returns null for a missing list or an out-of-range index, like GetTmpTopoPointObj.
        /// </summary>
        public FieldbookBase GetTmpMeasureObj(Int32 index)
        {
            FieldbookBase measure = null;

            if (TempMeasList != null)
            {
                if ((TempMeasList.Count > 0) && (index >= 0) && (index < TempMeasList.Count))
                {
                    measure = (FieldbookBase)TempMeasList[index];
                }
            }

            return measure;

        }
        #endregion

        #endregion


        /// <summary>
        /// Holds what a point-picking menu needs. The caller sets Points, Context and
        /// ItemClickHandler before calling ShowPointMenu.
        /// </summary>
        private sealed class PointMenuState
        {
            public List<TTopoPoint> Points;
            public Android.Content.Context Context;
            public MIRITIA.Components.UI.Dialogs.DialogMenuListItemInt64Click ItemClickHandler;

            #region methods
            public void ShowPointMenu()
            {
                List<MIRITIA.Components.UI.QuickAction> qaList = new List<MIRITIA.Components.UI.QuickAction>();

                System.String[] stringValues;
                foreach (TTopoPoint point in Points)
                {
                    // Each menu entry is labelled with PointName and keyed by DataFlags widened to
                    // Int64.
                    qaList.Add(new MIRITIA.Components.UI.QuickAction(point.PointName, (Int64)point.DataFlags));
                }

                // The dialog title is the second entry of the localized strValues array. Its text
                // size comes from a dimension resource in pixels.
                stringValues = MIRITIA.LanguageManager.LoadStrings(Resource.Array.strValues);
                MIRITIA.Components.UI.Dialogs.DialogMenuListInt64(Context, stringValues[1], qaList, true, false,
                    Context.Resources.GetDimensionPixelSize(Resource.Dimension.DimenDlgTextSize), ItemClickHandler);
            }
            #endregion

        }
    }






    /// <summary>
    /// This class docs SurveyDrawingExtremes.
    /// </summary>
    public class SurveyDrawingExtremes
    {
        /// <summary>
        /// Stores a polyline together with its two end points, so a later point can be tested
        /// against either end.
        /// </summary>
        public PolylineEntity Polyline;
        public XYZPoint FirstPoint;
        public XYZPoint LastPoint;

        public SurveyDrawingExtremes(PolylineEntity pln, XYZPoint p1, XYZPoint p2)
        {
            Polyline = pln;
            FirstPoint = p1;
            LastPoint = p2;

        }

        /// <summary>
        /// Reports whether pP lies within 0.001 of either end. bFirst tells which end matched, and
        /// it is false when neither does.
        /// </summary>
        public Boolean MatchExtreme(XYZPoint pP, out bool bFirst)
        {
            bool tmpBool;

            // A 3D comparison is used only when both points have a Z value. Otherwise the X and Y
            // coordinates alone decide.
            if (FirstPoint.Z.IsValue && pP.Z.IsValue)
            {
                tmpBool = Maths.SamePoint(FirstPoint, pP, 0.001);
            }
            else
            {
                tmpBool = Maths.SamePoint2D(FirstPoint, pP, 0.001);

            }

            // The first end is tested before the last. If both ends coincide, a match always
            // reports bFirst as true.
            if (tmpBool)
            {
                bFirst = true;
                return true;
            }

            if (LastPoint.Z.IsValue && pP.Z.IsValue)
            {
                tmpBool = Maths.SamePoint(LastPoint, pP, 0.001);
            }
            else
            {
                tmpBool = Maths.SamePoint2D(LastPoint, pP, 0.001);
            }

            if (tmpBool)

            {
                bFirst = false;
                return true;
            }

            bFirst = false;
            return false;

        }
    }

    #region IComparer

    /// <summary>
    /// Both comparers cast to TTopoPoint, so sorting a list holding other CadEntity types
    /// throws InvalidCastException. bDesc swaps the operands to reverse the order.
    /// </summary>
    public class TTopoPointsSortClassDate : IComparer<CadEntity>
    {
        public Boolean bDesc = false;
        /// <summary>
        /// Orders by PointDateTime using DateTime.Compare, so earlier points come first unless
        /// bDesc is set.
        /// </summary>
        int IComparer<CadEntity>.Compare(CadEntity a, CadEntity b)
        {
            TTopoPoint pA = (TTopoPoint)a;
            TTopoPoint pB = (TTopoPoint)b;

            if (bDesc)
            {
                return DateTime.Compare(pB.PointDateTime, pA.PointDateTime);
            }
            else
            {
                return DateTime.Compare(pA.PointDateTime, pB.PointDateTime);
            }
        }


    }

    public class TTopoPointsSortClassName : IComparer<CadEntity>
    {
        public Boolean bDesc = false;
        int IComparer<CadEntity>.Compare(CadEntity a, CadEntity b)
        {
            TTopoPoint pA = (TTopoPoint)a;
            TTopoPoint pB = (TTopoPoint)b;

            if (bDesc)
            {
                return String.Compare(pB.PointName, pA.PointName);
            }
            else
            {
                // String.Compare without options uses the current culture, so the order can follow
                // the device locale. It compares text, not numbers, so P10 sorts before P2.
                return String.Compare(pA.PointName, pB.PointName);

            }
        }
    }

    #endregion



}
