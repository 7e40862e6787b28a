/*
 * Turns the survey drawing's loose CadLine and CadArc entities into polylines, removes coincident
 * survey points, and finds ESounderLine entities. ProcessLines makes four passes over the shared
 * SurveyDrawingData list. First it consumes each line or arc into a local list of open chains,
 * saving any chain that closes. Next it splices existing polylines onto those chains, then merges
 * chains whose ends meet, and finally saves whatever is left. RemoveCoincidentPoints sorts a copy
 * of a point collection, deletes neighbours at the same position, then prunes the original
 * collection. Entities are deleted from and saved to ProjectContext.Database as they are consumed
 * or finished.
 */
using System;
using System.Collections.Generic;
using Surveying;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        /// <summary>
        /// Every CadLine and CadArc in SurveyDrawingData ends up deleted from the database and the
        /// list, its geometry carried into a saved PolylineEntity; all other entities stay in
        /// place.
        /// </summary>
        public void ProcessLines()
        {
            bool bMatch;
            bool bFirstPoint;

            uint StartRelatedPoint;
            uint EndRelatedPoint;
            int Layer;
            double StartAngle;
            double EndAngle;
            double distance;
            MIRITIA.Core.XYZPoint TempStartPoint;
            MIRITIA.Core.XYZPoint TempEndPoint;

            PolylineEntity sp;
            PolylineEntity TempPolyLine;
            PointRecord vd;

            CadLine sl;
            CadArc sl1;

            // Each entry holds an open chain with its current first and last points. The list is
            // searched from the end, so the chain extended most recently is tried first.
            List<SurveyDrawingExtremes> PolyLines = new List<SurveyDrawingExtremes>();
            SurveyDrawingExtremes sd;



            // i only advances past entities that are not lines or arcs, because RemoveAt(i) shifts
            // the next entity into slot i. Polylines appended during the loop are skipped the same
            // way.
            for (int i = 0; i < SurveyDrawingData.Count; )
            {
                sl = SurveyDrawingData[i] as CadLine;
                sl1 = SurveyDrawingData[i] as CadArc;

                if (sl != null || sl1 != null)
                {
                    if (sl != null)
                    {
                        TempStartPoint = sl.Start;
                        TempEndPoint = sl.End;
                        StartRelatedPoint = sl.StartRef;
                        EndRelatedPoint = sl.EndRef;
                        // A straight line has no curvature, so its start vertex takes a fixed
                        // Distance from the resources.
                        StartAngle = ResourceIds.GetDouble(109006);
                        Layer = sl.LayerIndex;
                    }
                    else
                    {
                        // The arc's end positions are computed from centre, radius and angles, and
                        // its handles are then checked separately for linked points.
                        MIRITIA.Core.Maths.CalcArcExtremePoints(sl1.Center, sl1.Radius, sl1.StartAngle, sl1.EndAngle, out TempStartPoint, out TempEndPoint);

                        TTopoPoint tp;

                        // Z is copied from the linked point only when the handle is above a
                        // resource threshold and FindPointByID returns at least a resource value.
                        // Otherwise the related code is set from the resources and only Z's
                        // IsValue flag is set.
                        if (sl1.StartPointHandle > (uint)ResourceIds.GetInt(109014) && FindPointByID(sl1.StartPointHandle, out tp) >= ResourceIds.GetInt(109018))
                        {
                            StartRelatedPoint = sl1.StartPointHandle;
                            TempStartPoint.Z = tp.PointPosition.Z;
                        }
                        else
                        {
                            StartRelatedPoint = (uint)ResourceIds.GetInt(109022);
                            TempStartPoint.Z.IsValue = ResourceIds.GetInt(109026) != 0;
                        }

                        if (sl1.EndPointHandle > (uint)ResourceIds.GetInt(109030) && FindPointByID(sl1.EndPointHandle, out tp) >= ResourceIds.GetInt(109034))
                        {
                            EndRelatedPoint = sl1.EndPointHandle;
                            TempEndPoint.Z = tp.PointPosition.Z;
                        }
                        else
                        {
                            EndRelatedPoint = (uint)ResourceIds.GetInt(109038);
                            TempEndPoint.Z.IsValue = ResourceIds.GetInt(109042) != 0;
                        }

                        Layer = sl1.LayerIndex;

                        // For large enough radii the value stored in StartAngle comes from the
                        // chord length between the two endpoints. It is divided by a scaled
                        // radius, passed through arcsine, scaled again and passed through tangent.
                        // It is negated for clockwise arcs, so direction is carried in its sign.
                        if (sl1.Radius > ResourceIds.GetDouble(109046))
                        {
                            distance = MIRITIA.Core.Maths.Distance2D(TempStartPoint, TempEndPoint);

                            StartAngle = System.Math.Tan(ResourceIds.GetDouble(109054) * System.Math.Asin(distance / (ResourceIds.GetDouble(109062) * sl1.Radius)));

                            if (sl1.Clockwise == true)
                                StartAngle = -StartAngle;

                        }
                        else
                            StartAngle = ResourceIds.GetDouble(109070);
                    }

                    // Only chains on the same layer are candidates, and the first chain found
                    // wins.
                    bMatch = false;
                    for (int j = PolyLines.Count - 1; j >= 0; --j)
                    {
                        sd = PolyLines[j];
                        if (sd.Polyline.LayerIndex == Layer)
                        {
                            // The element's start touches the chain, so its end point becomes the
                            // new extreme vertex.
                            if (sd.MatchExtreme(TempStartPoint, out bFirstPoint) == true)
                            {
                                vd = new PointRecord();
                                vd.Location = TempEndPoint;
                                vd.Code = EndRelatedPoint;
                                // A vertex's Distance describes the segment leaving it, as the
                                // two-vertex chain built below shows. At the head the element is
                                // walked end to start, so the value is negated. At the tail it
                                // goes on the old last vertex, and the appended vertex keeps its
                                // default.
                                if (bFirstPoint == true)
                                {
                                    vd.Distance = -StartAngle;
                                    sd.Polyline.InsertVertex(ResourceIds.GetInt(109086), vd);
                                    sd.FirstPoint = TempEndPoint;
                                }
                                else if (sd.Polyline.Vertices.Count > 0)
                                {
                                    sd.Polyline.Vertices[sd.Polyline.Vertices.Count - 1].Distance = StartAngle;
                                    sd.Polyline.AddVertex(vd);
                                    sd.LastPoint = TempEndPoint;
                                }

                                // A closed chain is finished: it is saved, handed to
                                // SurveyDrawingData and dropped from the open list.
                                sd.Polyline.UpdateClosedFlag();
                                if (sd.Polyline.IsClosed == true)
                                {
                                    sd.Polyline.Save(ProjectContext.Database);
                                    SurveyDrawingData.Add((CadEntity)sd.Polyline);

                                    PolyLines.RemoveAt(j);
                                }
                                else if (j < PolyLines.Count - 1)
                                {
                                    SurveyDrawingExtremes swap_sd = new SurveyDrawingExtremes(PolyLines[PolyLines.Count - 1].Polyline, PolyLines[PolyLines.Count - 1].FirstPoint, PolyLines[PolyLines.Count - 1].LastPoint);

                                    PolyLines[PolyLines.Count - 1].Polyline = PolyLines[j].Polyline;
                                    PolyLines[PolyLines.Count - 1].FirstPoint = PolyLines[j].FirstPoint;
                                    PolyLines[PolyLines.Count - 1].LastPoint = PolyLines[j].LastPoint;

                                    PolyLines[j].Polyline = swap_sd.Polyline;
                                    PolyLines[j].FirstPoint = swap_sd.FirstPoint;
                                    PolyLines[j].LastPoint = swap_sd.LastPoint;
                                }

                                bMatch = true;
                                break;
                            }
                            else if (sd.MatchExtreme(TempEndPoint, out bFirstPoint) == true)
                            {
                                vd = new PointRecord();
                                vd.Location = TempStartPoint;
                                // This initial Distance is replaced in both branches that add the
                                // vertex.
                                vd.Distance = ResourceIds.GetDouble(109130);
                                vd.Code = StartRelatedPoint;

                                if (bFirstPoint == true)
                                {
                                    vd.Distance = StartAngle;
                                    sd.Polyline.InsertVertex(ResourceIds.GetInt(109138), vd);
                                    sd.FirstPoint = TempStartPoint;
                                }
                                else if (sd.Polyline.Vertices.Count > 0)
                                {
                                    // The element is walked from end to start here, so the old
                                    // last vertex takes the negated value.
                                    sd.Polyline.Vertices[sd.Polyline.Vertices.Count - 1].Distance = -StartAngle;
                                    sd.Polyline.AddVertex(vd);
                                    sd.LastPoint = TempStartPoint;
                                }

                                sd.Polyline.UpdateClosedFlag();
                                if (sd.Polyline.IsClosed == true)
                                {
                                    sd.Polyline.Save(ProjectContext.Database);
                                    SurveyDrawingData.Add((CadEntity)sd.Polyline);

                                    PolyLines.RemoveAt(j);
                                }
                                else if (j < PolyLines.Count - 1)
                                {
                                    SurveyDrawingExtremes swap_sd = new SurveyDrawingExtremes(PolyLines[PolyLines.Count - 1].Polyline, PolyLines[PolyLines.Count - 1].FirstPoint, PolyLines[PolyLines.Count - 1].LastPoint);

                                    PolyLines[PolyLines.Count - 1].Polyline = PolyLines[j].Polyline;
                                    PolyLines[PolyLines.Count - 1].FirstPoint = PolyLines[j].FirstPoint;
                                    PolyLines[PolyLines.Count - 1].LastPoint = PolyLines[j].LastPoint;

                                    PolyLines[j].Polyline = swap_sd.Polyline;
                                    PolyLines[j].FirstPoint = swap_sd.FirstPoint;
                                    PolyLines[j].LastPoint = swap_sd.LastPoint;
                                }

                                bMatch = true;
                                break;
                            }
                        }
                    }

                    // No chain touched either end, so a new two-vertex chain is started with the
                    // element's layer, colour and line type.
                    if (bMatch == false)
                    {
                        sp = new PolylineEntity();
                        // SecondaryFlags ties the new polyline to this document's RecordId.
                        sp.SecondaryFlags = RecordId;
                        if (sl != null)
                        {
                            sp.LayerIndex = sl.LayerIndex;
                            sp.ColorIndex = sl.ColorIndex;
                            sp.LineTypeIndex = sl.LineTypeIndex;
                        }
                        else if (sl1 != null)
                        {
                            sp.LayerIndex = sl1.LayerIndex;
                            sp.ColorIndex = sl1.ColorIndex;
                            sp.LineTypeIndex = sl1.LineTypeIndex;
                        }
                        vd = new PointRecord();
                        vd.Location = TempStartPoint;
                        vd.Distance = StartAngle;
                        vd.Code = StartRelatedPoint;
                        sp.AddVertex(vd);

                        vd = new PointRecord();
                        vd.Location = TempEndPoint;
                        vd.Distance = ResourceIds.GetDouble(109190);
                        vd.Code = EndRelatedPoint;
                        sp.AddVertex(vd);

                        sd = new SurveyDrawingExtremes(sp, TempStartPoint, TempEndPoint);

                        PolyLines.Add(sd);
                    }

                    // The source entity is removed from the database once its geometry is held in
                    // a chain.
                    if (sl != null)
                        sl.Delete(ProjectContext.Database);

                    if (sl1 != null)
                        sl1.Delete(ProjectContext.Database);

                    SurveyDrawingData.RemoveAt(i);
                }
                else
                    i += 1;
            }


            //Seek match with polylines
            int j1;
            // Second pass: open chains try to absorb existing polylines on the same layer that
            // touch one of the chain's ends.
            for (j1 = 0; (j1 < PolyLines.Count); ++j1)
            {

                for (int i = 0; i < SurveyDrawingData.Count; i += 1)
                {
                    TempPolyLine = SurveyDrawingData[i] as PolylineEntity;
                    if (TempPolyLine != null)
                    {
                        if (TempPolyLine.LayerIndex == PolyLines[j1].Polyline.LayerIndex)
                        {
                            // Polylines with no vertices have no ends and are ignored.
                            if (TempPolyLine.Vertices.Count > 0)
                            {
                                TempStartPoint = TempPolyLine.Vertices[0].Location;
                                TempEndPoint = TempPolyLine.Vertices[TempPolyLine.Vertices.Count - 1].Location;
                                bMatch = false;

                                if (PolyLines[j1].MatchExtreme(TempStartPoint, out bFirstPoint))
                                {
                                    if (bFirstPoint == true)
                                    {
                                        // Vertices are inserted one at a time. After each insert,
                                        // the Distance at Vertices[0] is saved as the next carried
                                        // value and replaced by the negated value carried from
                                        // before. This shifts each Distance one vertex along, with
                                        // its sign flipped, as the polyline is reversed onto the
                                        // chain.
                                        StartAngle = TempPolyLine.Vertices[0].Distance;
                                        for (int j = 0; j < TempPolyLine.Vertices.Count; j++)
                                        {
                                            PolyLines[j1].Polyline.InsertVertex(ResourceIds.GetInt(109234), TempPolyLine.Vertices[j]);
                                            EndAngle = PolyLines[j1].Polyline.Vertices[0].Distance;
                                            PolyLines[j1].Polyline.Vertices[0].Distance = -StartAngle;
                                            StartAngle = EndAngle;
                                        }

                                        PolyLines[j1].FirstPoint = TempEndPoint;
                                        bMatch = true;
                                    }
                                }
                                else if (PolyLines[j1].MatchExtreme(TempEndPoint, out bFirstPoint))
                                {
                                    if (bFirstPoint == true)
                                    {
                                        // When the polyline's end meets the chain's first point,
                                        // its vertices are inserted last to first with their
                                        // Distance values unchanged. A match on the chain's last
                                        // point leaves both unchanged in this pass.
                                        for (int j = TempPolyLine.Vertices.Count - 1; j >= 0; j--)
                                            PolyLines[j1].Polyline.InsertVertex(ResourceIds.GetInt(109258), TempPolyLine.Vertices[j]);

                                        PolyLines[j1].FirstPoint = TempStartPoint;
                                        bMatch = true;
                                    }
                                }

                                // An absorbed polyline is deleted from the database and the
                                // drawing list.
                                if (bMatch == true)
                                {
                                    TempPolyLine.Delete(ProjectContext.Database);
                                    SurveyDrawingData.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }


            // Third pass: merges pairs of open chains whose extremes coincide, repeating until a
            // full scan finds no pair.
            bool bAgain = true;
            int j2;
            while (bAgain == true)
            {
                bAgain = false;
                for (int i1 = 0; (i1 < PolyLines.Count - 1); ++i1)
                {
                    TempStartPoint = PolyLines[i1].Polyline.Vertices[0].Location;
                    TempEndPoint = PolyLines[i1].Polyline.Vertices[PolyLines[i1].Polyline.Vertices.Count - 1].Location;
                    for (j2 = i1 + 1; (j2 < PolyLines.Count); ++j2)
                    {
                        // Chain j2 touches i1's first vertex: Reset2 is called on j2 when the
                        // match is at j2's first point, then j2's vertices are inserted last to
                        // first.
                        if (PolyLines[j2].MatchExtreme(TempStartPoint, out bFirstPoint))
                        {
                            if (bFirstPoint == true)
                                PolyLines[j2].Polyline.Reset2();

                            for (int j = PolyLines[j2].Polyline.Vertices.Count - 1; j >= 0; j--)
                                PolyLines[i1].Polyline.InsertVertex(ResourceIds.GetInt(109310), PolyLines[j2].Polyline.Vertices[j]);

                            PolyLines[i1].FirstPoint = PolyLines[i1].Polyline.Vertices[0].Location;
                            PolyLines.RemoveAt(j2);

                            bAgain = true;
                            break;
                        }
                        else if (PolyLines[j2].MatchExtreme(TempEndPoint, out bFirstPoint))
                        {
                            if (bFirstPoint == false)
                                PolyLines[j2].Polyline.Reset2();

                            PolyLines[i1].Polyline.Vertices.RemoveAt(PolyLines[i1].Polyline.Vertices.Count - 1);

                            for (int j = 0; j < PolyLines[j2].Polyline.Vertices.Count; j++)
                                PolyLines[i1].Polyline.AddVertex(PolyLines[j2].Polyline.Vertices[j]);

                            PolyLines[i1].LastPoint = PolyLines[i1].Polyline.Vertices[PolyLines[i1].Polyline.Vertices.Count - 1].Location;
                            PolyLines.RemoveAt(j2);

                            bAgain = true;
                            break;
                        }
                    }

                    // After a merge the indices are stale, so the scan restarts from the top. The
                    // loop ends because each merge removes one chain.
                    if (bAgain == true)
                        break;
                }
            }

            // Chains still open after merging are saved and added to the drawing as well, with
            // their closed flag recomputed.
            for (j2 = 0; j2 < PolyLines.Count; ++j2)
            {
                sd = PolyLines[j2];
                sd.Polyline.UpdateClosedFlag();
                sd.Polyline.Save(ProjectContext.Database);
                SurveyDrawingData.Add((CadEntity)sd.Polyline);
            }
        }

        /// <summary>
        /// Deletes points that share a position with a neighbour in sorted order. The Points
        /// collection keeps its original order, minus the deleted points.
        /// </summary>
        private void RemoveCoincidentPoints(EntityCollection Points)
        {
            TTopoPoint TempPoint;
            TTopoPoint TempPoint1;

            // IsImporting stays set for the whole removal and is cleared in finally. Any exception
            // is swallowed, so a failure can leave some points deleted and others not.
            ProjectContext.IsImporting = true;
            try
            {
                if (Points.Count > 0)
                {
                    //Copy array
                    List<TTopoPoint> TempTopoPoints = new List<TTopoPoint>();

                    for (int i = 0; i < Points.Count; ++i)
                    {
                        TempPoint = (TTopoPoint)Points[i];
                        TempPoint.Marked = false;
                        TempTopoPoints.Add(TempPoint);
                    }

                    // Coincident points are only found when the comparer places them next to each
                    // other, because only adjacent pairs are compared.
                    System.Collections.Generic.IComparer<TTopoPoint> pointsComparer = new TTopoPointsSortClass();
                    TempTopoPoints.Sort(pointsComparer);

                    //Delete also points that are overlapped
                    TempPoint = TempTopoPoints[0];

                    for (int i = 1; i < TempTopoPoints.Count; )
                    {
                        TempPoint1 = TempTopoPoints[i];

                        if (MIRITIA.Core.Maths.SamePoint(TempPoint1.PointPosition, TempPoint.PointPosition, ResourceIds.GetDouble(109390)) == true)
                        {
                            TempPoint1.Delete(ProjectContext.Database);
                            TempPoint1.Marked = true;
                            TempTopoPoints.RemoveAt(i);
                        }
                        else
                            i += 1;

                        // Each point is compared with the one just before it in sorted order, even
                        // if that one was deleted. For sorted P, Q, R with Q on P and R on Q, Q is
                        // deleted, R is compared with Q and deleted too, and P is kept.
                        TempPoint = TempPoint1;
                    }

                    //After that points marked are deleted
                    for (int i = 0; i < Points.Count; )
                    {
                        TempPoint1 = (TTopoPoint)Points[i];
                        if (TempPoint1.Marked == true)
                            Points.RemoveAt(i);
                        else
                            i += 1;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                ProjectContext.IsImporting = false;
            }
        }

        /// <summary>
        /// Chooses which collection to clean; either way the pruned collection is modified in
        /// place.
        /// </summary>
        public void DeleteOverlappedPoints(bool bDatumPoints)
        {
            if (bDatumPoints == true)
                RemoveCoincidentPoints(DatumPoints);
            else
                RemoveCoincidentPoints(TopoPoints);
        }

        /// <summary>
        /// Returns true with the first matching entity in drawing order, or false with polyline set
        /// to null.
        /// </summary>
        public bool FindESounderLineByName(string name, out ESounderLine polyline)
        {

            polyline = null;

            ESounderLine temp;
            bool retVal = false;

            for (int i = 0; i < SurveyDrawingData.Count; i += 1)
            {
                // The entity type is tested against a resource value before the cast, so only
                // entities of that type are read.
                if (SurveyDrawingData[i].EntityType() == ResourceIds.GetInt(109426))
                {
                    temp = (ESounderLine)SurveyDrawingData[i];
                    // Names are compared after upper-casing both, so case is ignored. A null name
                    // throws when ToUpper is called.
                    if (name.ToUpper() == temp.Name.ToUpper())
                    {
                        retVal = true;
                        polyline = temp;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Collects the entities of one resource-given type into a new collection, in drawing
        /// order; the entities themselves are shared, not copied.
        /// </summary>
        public EntityCollection GetESounderLine()
        {
            EntityCollection res = new EntityCollection();

            for (int i = 0; i < SurveyDrawingData.Count; i += 1)
            {
                if (SurveyDrawingData[i].EntityType() == ResourceIds.GetInt(109442))
                {
                    res.Add(SurveyDrawingData[i]);
                }
            }

            return res;
        }
    }
}
