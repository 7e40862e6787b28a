/*
 * Chooses which survey point to stake out next: either the point nearest the current position, or
 * the previous or next point in list order. In single-point mode it searches the document's topo
 * points, or its datum points when the current point is found only by the reference lookup.
 * Otherwise it searches StakeoutPointsList. Both modes use the same eligibility test, which
 * rejects points flagged ptfNoComputed and points of the stakeout, polyline stakeout start,
 * polyline stakeout end and start types. The chosen point comes back through the out parameter,
 * and the bool return says whether one was found.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        /// <summary>
        /// Returns true and sets pNextPoint when a candidate is found; otherwise pNextPoint stays
        /// null. The nearest search runs only when nextpoint is spmNearest and bCoords is true.
        /// With spmNearest and bCoords false, only the previous/next branches remain, and neither
        /// acts, so the result is false. pCurrPos is read only by the nearest search. pCurrPoint is
        /// matched to list entries by DataFlags equality, not by reference.
        /// </summary>
        public bool GetNextPointToStakeout(bool bSinglePoint, StakeoutNextPointMode nextpoint, TTopoPoint pCurrPoint, bool bCoords, MIRITIA.Core.XYZPoint pCurrPos, out TTopoPoint pNextPoint)
        {
            bool bRes = false;
            pNextPoint = null;

            // Single-point mode works on the document's own TopoPoints or DatumPoints lists; the
            // other mode works only on StakeoutPointsList.
            if (bSinglePoint == true)
            { 
                if ((nextpoint == StakeoutNextPointMode.spmNearest) && (bCoords != false))
                {
                    // 500.0 is both the starting minimum and the search radius. A point is taken
                    // only if its distance is strictly below 500, so a point at 500.0 or farther
                    // is never chosen, and the result is false if no eligible point is nearer.
                    double DistanceMin = 500.0, Distance;
                    TTopoPoint pTopoPoint = null;
                    TTopoPoint pNearestPoint = null;
                    TTopoPoint pPoint;

                    bool bReference = false;

                    // The find methods return -1 when the point is not found. Only
                    // then are the reference points searched, and the topo list is kept unless
                    // that search succeeds.
                    int res = FindPointByID(pCurrPoint.DataFlags, out pPoint, false);   // ricerca il punto corrente indipendentemente dal fatto che sia stato cancellato o meno
                    if (res < 0)
                    {
                        res = FindReferencePointByID(pCurrPoint.DataFlags, out pPoint, false);
                        if (res < 0)
                            bReference = false;
                        else
                            bReference = true;
                    }
 
                    // The count comes from the same list that is indexed inside the loop, so the
                    // scan never reads one list with the other list's length.
                    int PointCount;
                    if (bReference == true)
                        PointCount = DatumPoints.Count;
                    else
                        PointCount = TopoPoints.Count;

                    for (int i = 0; i < PointCount; i += 1)
                    {
                        if (bReference == true)
                            pTopoPoint = (TTopoPoint)DatumPoints[i];
                        else
                            pTopoPoint = (TTopoPoint)TopoPoints[i];

                        // The current point is skipped by comparing DataFlags, so any other entry
                        // carrying the same DataFlags value is skipped as well.
                        if (pTopoPoint.DataFlags != pCurrPoint.DataFlags)
                        {
                            // Only the nearest search requires XYZData; the previous/next walks
                            // further down accept points without it.
                            if (((pTopoPoint.XYZData) &&
                                ((pTopoPoint.PointFlags & TTopoPointFlags.ptfNoComputed) == 0) &&
                                (pTopoPoint.PointType != TPointType.TPYStakeOut) &&
                                (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutStart) &&
                                (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutEnd) &&
                                (pTopoPoint.PointType != TPointType.TPYStart)))
                            {
                                Distance = Maths.Distance2D(pTopoPoint.PointPosition, pCurrPos);
                                

                                // Strict less-than keeps the earliest of equally distant points.
                                // For example, with two eligible points both 12.0 away, the one at
                                // the lower index stays as pNearestPoint.
                                if (Distance < DistanceMin)
                                {
                                    DistanceMin = Distance;
                                    pNearestPoint = pTopoPoint;
                                }

                            }

                        }
                    }
                    if (pNearestPoint != null)
                    {
                        pNextPoint = pNearestPoint;
                        bRes = true;
                    }
                }

                else
                {
                    if (((nextpoint == StakeoutNextPointMode.spmPrevious) || (nextpoint == StakeoutNextPointMode.spmNext)))
                    {
                        bool bReference = false;
                        int ires = -1;

                        // With no current point the index starts at 0 and the direction is forced
                        // to forward, since there is no position to step back from.
                        if (pCurrPoint != null)
                        {
                            TTopoPoint pPoint;
                            ires = FindPointByID(pCurrPoint.DataFlags, out pPoint, false);   // ricerca il punto corrente indipendentemente dal fatto che sia stato cancellato o meno
                            // If the point is in neither list, ires stays negative, the walk below
                            // is skipped, and the method returns false with pNextPoint null.
                            if (ires < 0)
                            {
                                ires = FindReferencePointByID(pCurrPoint.DataFlags, out pPoint, false);
                                if (ires < 0)
                                    bReference = false;
                                else
                                    bReference = true;
                            }
                        }
                        else
                        {
                            ires = 0;
                            nextpoint = StakeoutNextPointMode.spmNext; ;
                        }

                        if (ires >= 0)
                        {
                            bRes = true;

                            TTopoPoint pTopoPoint = null;
                            bool bPointOk = false;
                            // bLoopCompleted allows exactly one wrap past either end of the list;
                            // reaching an end a second time stops the search with a false result.
                            bool bLoopCompleted = false;

                            // Each pass first steps one index and then tests the point there, so
                            // the starting index is tested only after a full wrap. Example: a topo
                            // list holding only the current point, walked with spmNext, steps from
                            // 0, wraps to 0, and returns that same point if it passes the test.
                            do
                            {
                                if (nextpoint == StakeoutNextPointMode.spmPrevious)
                                {
                                    if (ires > 0)
                                        ires--;
                                    else
                                    {
                                        if (bLoopCompleted == false)
                                        {
                                            bLoopCompleted = true;
                                            // The last index is taken from whichever list the
                                            // current point was found in, matching the list read
                                            // after the step.
                                            if (bReference == true)
                                                ires = DatumPoints.Count - 1;
                                            else
                                                ires = TopoPoints.Count - 1;
                                        }
                                        else
                                        {
                                            bRes = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    int PointCount;
                                    if (bReference == true)
                                        PointCount = DatumPoints.Count;
                                    else
                                        PointCount = TopoPoints.Count;

                                    // Stepping forward stops at PointCount - 1; from the last
                                    // index the walk wraps to 0 instead of incrementing.
                                    if (ires < PointCount - 1)
                                        ires++;
                                    else
                                    {
                                        if (bLoopCompleted == false)
                                        {
                                            ires = 0;
                                            bLoopCompleted = true;
                                        }
                                        else
                                        {
                                            bRes = false;
                                            break;
                                        }
                                    }
                                }

                                if (bReference == true)
                                    pTopoPoint = (TTopoPoint)DatumPoints[ires];
                                else
                                    pTopoPoint = (TTopoPoint)TopoPoints[ires];

                                // This test omits the XYZData check used by the nearest search, so
                                // points without coordinates can be returned by previous/next.
                                bPointOk = ((((pTopoPoint.PointFlags & TTopoPointFlags.ptfNoComputed) == 0) &&
                                            (pTopoPoint.PointType != TPointType.TPYStakeOut) &&
                                            (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutStart) &&
                                            (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutEnd) &&
                                            (pTopoPoint.PointType != TPointType.TPYStart)) ?
                                             true : false);

                            }
                            while (bPointOk == false);

                            // bPointOk can be false here only when the loop left through a break,
                            // because the do-while otherwise ends as soon as a point passes the
                            // test.
                            if (bPointOk == true)
                            {
                                pNextPoint = pTopoPoint;
                                bRes = true;
                            }
                            else
                            {
                                pNextPoint = null;
                                bRes = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Multi-point mode returns false without searching when StakeoutPointsList is null
                // or empty.
                if (StakeoutPointsList != null)
                {
                    if (StakeoutPointsList.Count > 0)
                    {
                        if ((nextpoint == StakeoutNextPointMode.spmNearest) && (bCoords != false))
                        {
                            double DistanceMin = 500.0, Distance;
                            int indxMin = -1;
                            TTopoPoint pTopoPoint = null;

                            for (int i = 0; i < StakeoutPointsList.Count; i += 1)
                            {
                                pTopoPoint = StakeoutPointsList[i];
                                // As in single-point mode, the current point is excluded by
                                // DataFlags, and pCurrPoint is read on every pass.
                                if (pTopoPoint.DataFlags != pCurrPoint.DataFlags)
                                {
                                    if (((pTopoPoint.XYZData) &&
                                        ((pTopoPoint.PointFlags & TTopoPointFlags.ptfNoComputed) == 0) &&
                                        (pTopoPoint.PointType != TPointType.TPYStakeOut) &&
                                        (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutStart) &&
                                        (pTopoPoint.PointType != TPointType.TPYPolyLineStakeOutEnd) &&
                                        (pTopoPoint.PointType != TPointType.TPYStart)))
                                    {
                                        Distance = Maths.Distance2D(pTopoPoint.PointPosition, pCurrPos);
                                        

                                        if (Distance < DistanceMin)
                                        {
                                            DistanceMin = Distance;
                                            // The index is recorded rather than the point, and the
                                            // point is read back from the list once the scan is
                                            // over.
                                            indxMin = i;
                                        }

                                    }

                                }
                            }
                            if (indxMin >= 0)
                            {
                                pNextPoint = StakeoutPointsList[indxMin];
                                bRes = true;
                            }
                        }

                        else
                        {
                            if (((nextpoint == StakeoutNextPointMode.spmPrevious) || (nextpoint == StakeoutNextPointMode.spmNext)))
                            {
                                TTopoPoint pTopoPoint = null;
                                bool bPointOk;

                                bool bLoopCompleted = false;
                                int ires = -1;

                                if (pCurrPoint != null)
                                {
                                    int indx = 0;

                                    // The current point is looked up among entries that are not
                                    // marked Deleted; a deleted entry with matching DataFlags is
                                    // passed over.
                                    while (indx < StakeoutPointsList.Count) 
                                    {
                                        if (!StakeoutPointsList[indx].Deleted)
                                        {
                                            if (StakeoutPointsList[indx].DataFlags == pCurrPoint.DataFlags)
                                            {
                                                ires = indx;
                                                break;
                                            }
                                        }

                                        indx++;
                                    }

                                    // If the current point isn't found, the walk starts from index
                                    // 0. spmNext then first tests index 1, and spmPrevious wraps
                                    // straight to the last entry.
                                    if (ires < 0)
                                        ires = 0;
                                }
                                else
                                {
                                    // With no current point, ires stays at -1, so the first
                                    // forward step makes it 0 and the first entry is the first one
                                    // tested.
                                    nextpoint = StakeoutNextPointMode.spmNext; ;
                                }

                                bRes = true;

                                // This is the same single-wrap walk as in single-point mode;
                                // candidates are not checked for the Deleted flag here, only the
                                // current-point lookup above is.
                                do
                                {
                                    if (nextpoint == StakeoutNextPointMode.spmNext)
                                    {
                                        ires++;

                                        // Example with 4 entries and ires at 3: ires becomes 4,
                                        // wraps to 0 and sets bLoopCompleted. A later step past
                                        // index 3 breaks out with bRes false.
                                        if (ires >= StakeoutPointsList.Count)
                                        {
                                            if (bLoopCompleted == false)
                                            {
                                                ires = 0;
                                                bLoopCompleted = true;
                                            }
                                            else
                                            {
                                                bRes = false;
                                                break;
                                            }
                                        }
                                    }


                                    else
                                    {
                                        ires--;
                                        // Stepping back from index 0 gives -1, which wraps once to
                                        // Count - 1, mirroring the forward wrap above.
                                        if (ires < 0)
                                        {
                                            if (bLoopCompleted == false)
                                            {
                                                ires = StakeoutPointsList.Count - 1;
                                                bLoopCompleted = true;
                                            }
                                            else
                                            {
                                                bRes = false;
                                                break;
                                            }
                                        }
                                    }

                                    pTopoPoint = StakeoutPointsList[ires];

                                    bPointOk = ((((pTopoPoint.PointFlags & TTopoPointFlags.ptfNoComputed) == 0) &&
                                                ((pTopoPoint.PointType) != TPointType.TPYStakeOut) &&
                                                ((pTopoPoint.PointType) != TPointType.TPYPolyLineStakeOutStart) &&
                                                ((pTopoPoint.PointType) != TPointType.TPYPolyLineStakeOutEnd) &&
                                                ((pTopoPoint.PointType) != TPointType.TPYStart)) ?
                                                 true : false);

                                }
                                while (bPointOk == false);

                                // bRes false means the walk hit an end twice, so pNextPoint is
                                // cleared even though pTopoPoint still holds the last entry
                                // tested.
                                if ((bRes == true) && (pTopoPoint != null))
                                {
                                    pNextPoint = pTopoPoint;
                                }
                                else
                                {
                                    pNextPoint = null;
                                }
                            }
                        }
                    }
                }
 
            }

            // bRes is still false here if no branch found a point, including a non-previous/next
            // mode with bCoords false, or an empty or null stakeout list.
            return bRes;
        }
    }
}
