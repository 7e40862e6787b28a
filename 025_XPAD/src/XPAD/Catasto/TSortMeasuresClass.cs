/*
 * Orders fieldbook entities for an IComparer-based sort. When both entities match one of the
 * paired type lookups, they are ordered by station or base name first. Within one station, the
 * OnIsStationPoint handler splits station points from other points, and a GC name prefix splits
 * those other points again, with point name settling ties. All other pairs are ordered by the
 * point name read from each entity's measure type. Every threshold and returned value comes from a
 * ResourceIds lookup.
 */
using System;
using System.Collections;
using Surveying;

namespace XPAD.Catasto
{
    public class TSortMeasuresClass : IComparer
    {
        /// <summary>
        /// The handler receives a point name and reports whether it counts as a station point;
        /// Compare uses the answer only when two entities share a station name.
        /// </summary>
        public delegate bool OnIsStationPointRequest(string sPoint);
        /// <summary>
        /// Compare invokes this without a null check, so it needs a subscriber before any compared
        /// pair ties on station name, or a NullReferenceException is thrown.
        /// </summary>
        public event OnIsStationPointRequest OnIsStationPoint;

        public TSortMeasuresClass()
        {
        }

        /// <summary>
        /// Both arguments are cast to CadEntity: a non-CadEntity element throws
        /// InvalidCastException, and a null one fails at the EntityType call.
        /// </summary>
        int IComparer.Compare(object a, object b)
        {
            CadEntity entity1;
            CadEntity entity2;

            entity1 = (CadEntity)a;
            entity2 = (CadEntity)b;

            // bType1 and bType2 test the two entities against the first pair of lookups, which
            // lead to the GPS casts below; bType3 and bType4 test them against the second pair,
            // which lead to the TPS casts. Station-based ordering applies only when both sides of
            // one pair match.
            bool bType1 = entity1.EntityType() == ResourceIds.GetInt(216279);
            bool bType2 = entity2.EntityType() == ResourceIds.GetInt(216283);
            bool bType3 = entity1.EntityType() == ResourceIds.GetInt(216287);
            bool bType4 = entity2.EntityType() == ResourceIds.GetInt(216291);

            if ((bType1 && bType2) || (bType3 && bType4))
            {
                string sStation1, sStation2, sPoint1, sPoint2;

                if (bType1 && bType2)
                {
                    //STAZIONE GPS
                    FieldbookMeasureGPS tGPS1 = (FieldbookMeasureGPS)a;
                    FieldbookMeasureGPS tGPS2 = (FieldbookMeasureGPS)b;

                    // For this measure kind the base name acts as the station, so both branches
                    // feed the same station and point comparison below.
                    sStation1 = tGPS1.BaseName;
                    sStation2 = tGPS2.BaseName;
                    sPoint1 = tGPS1.PointName;
                    sPoint2 = tGPS2.PointName;
                }
                else
                {
                    //STAZIONE TPS
                    FieldbookMeasureTPS tTPS1 = (FieldbookMeasureTPS)a;
                    FieldbookMeasureTPS tTPS2 = (FieldbookMeasureTPS)b;

                    sStation1 = tTPS1.StationName;
                    sStation2 = tTPS2.StationName;
                    sPoint1 = tTPS1.PointName;
                    sPoint2 = tTPS2.PointName;
                }

                // String.CompareTo is culture-sensitive. Any nonzero result decides the order by
                // itself, so point names matter only between entities of the same station.
                int iCmp = sStation1.CompareTo(sStation2);
                if (iCmp == 0)
                {
                    bool bIsStationPoint1, bIsStationPoint2;
                    bIsStationPoint1 = OnIsStationPoint(sPoint1);
                    bIsStationPoint2 = OnIsStationPoint(sPoint2);

                    // Two station points are ordered by name. A station point against a
                    // non-station point returns a fixed lookup regardless of names, which keeps
                    // station points grouped apart within their station.
                    if (bIsStationPoint1 && bIsStationPoint2)
                    {
                        int iPointCmp = sPoint1.CompareTo(sPoint2);
                        if (iPointCmp < ResourceIds.GetInt(216295)) return ResourceIds.GetInt(216299);
                        if (iPointCmp > ResourceIds.GetInt(216303)) return ResourceIds.GetInt(216307);
                        return ResourceIds.GetInt(216311);
                    }

                    if (bIsStationPoint1 && !bIsStationPoint2) return ResourceIds.GetInt(216315);
                    if ((!bIsStationPoint1) && bIsStationPoint2) return ResourceIds.GetInt(216319);

                    if ((!bIsStationPoint1) && (!bIsStationPoint2))
                    {
                        bool bIsPointGlobal1, bIsPointGlobal2;
                        // Among non-station points, the GC prefix splits global points from the
                        // rest. For example, 'GC5' against 'P7' returns a fixed lookup, while
                        // 'GC5' against 'gc9' counts both as global and orders them by name.
                        bIsPointGlobal1 = IsGlobalPoint_(sPoint1);
                        bIsPointGlobal2 = IsGlobalPoint_(sPoint2);

                        if ((bIsPointGlobal1 && bIsPointGlobal2) || ((!bIsPointGlobal1) && (!bIsPointGlobal2)))
                        {
                            int iPointCmp = sPoint1.CompareTo(sPoint2);
                            if (iPointCmp < ResourceIds.GetInt(216323)) return ResourceIds.GetInt(216327);
                            if (iPointCmp > ResourceIds.GetInt(216331)) return ResourceIds.GetInt(216335);
                            return ResourceIds.GetInt(216339);
                        }
                        if (bIsPointGlobal1 && (!bIsPointGlobal2)) return ResourceIds.GetInt(216343);
                        if ((!bIsPointGlobal1) && bIsPointGlobal2) return ResourceIds.GetInt(216347);
                        return ResourceIds.GetInt(216351);
                    }
                    return ResourceIds.GetInt(216355);
                }
                else
                {
                    if (iCmp < ResourceIds.GetInt(216359)) return ResourceIds.GetInt(216363);
                    if (iCmp > ResourceIds.GetInt(216367)) return ResourceIds.GetInt(216371);
                    return ResourceIds.GetInt(216375);
                }
            }
            else
            {
                // This branch handles pairs that matched neither paired test. If only one side
                // matched the GPS lookups, a fixed result is returned before any names are read.
                if (bType1 && bType2 == false) return ResourceIds.GetInt(216379);
                if (bType1 == false && bType2) return ResourceIds.GetInt(216383);
                string sPoint1, sPoint2;

                // The point name is read from whichever TPS, distance-distance or align-offset
                // measure the lookup selects. Any other type gets an empty name and is compared
                // using that.
                if (entity1.EntityType() == ResourceIds.GetInt(216387))
                {
                    FieldbookMeasureTPS tTPSMeasure3D1 = (FieldbookMeasureTPS)(object)entity1;
                    sPoint1 = tTPSMeasure3D1.PointName;
                }
                else
                {
                    if (entity1.EntityType() == ResourceIds.GetInt(216391))
                    {
                        FieldbookMeasureGPSDistDist tDistMeasure3D1 = (FieldbookMeasureGPSDistDist)(object)entity1;
                        sPoint1 = tDistMeasure3D1.PointName;
                    }
                    else
                    {
                        if (entity1.EntityType() == ResourceIds.GetInt(216395))
                        {
                            FieldbookMeasureGPSAlignOffset tAlignPoint11 = (FieldbookMeasureGPSAlignOffset)(object)entity1;
                            sPoint1 = tAlignPoint11.PointName;
                        }
                        else
                        {
                            sPoint1 = "";
                        }
                    }
                }

                // The second entity's name is extracted the same way, using its own set of type
                // lookups.
                if (entity2.EntityType() == ResourceIds.GetInt(216399))
                {
                    FieldbookMeasureTPS tTPSMeasure3D2 = (FieldbookMeasureTPS)(object)entity2;
                    sPoint2 = tTPSMeasure3D2.PointName;
                }
                else
                {
                    if (entity2.EntityType() == ResourceIds.GetInt(216403))
                    {
                        FieldbookMeasureGPSDistDist tDistMeasure3D1 = (FieldbookMeasureGPSDistDist)(object)entity2;
                        sPoint2 = tDistMeasure3D1.PointName;
                    }
                    else
                    {
                        if (entity2.EntityType() == ResourceIds.GetInt(216407))
                        {
                            FieldbookMeasureGPSAlignOffset tAlignPoint11 = (FieldbookMeasureGPSAlignOffset)(object)entity2;
                            sPoint2 = tAlignPoint11.PointName;
                        }
                        else
                        {
                            sPoint2 = "";
                        }
                    }
                }

                // The sign of the point-name comparison, tested against looked-up thresholds,
                // picks the returned lookup.
                int iCmp = sPoint1.CompareTo(sPoint2);
                if (iCmp < ResourceIds.GetInt(216411)) return ResourceIds.GetInt(216415);
                if (iCmp > ResourceIds.GetInt(216419)) return ResourceIds.GetInt(216423);
                return ResourceIds.GetInt(216427);
            }
        }

        /// <summary>
        /// The name is uppercased first, so 'gc' also matches. Names shorter than two characters
        /// are never global, and a null name throws at ToUpper.
        /// </summary>
        private bool IsGlobalPoint_(string sPoint)
        {
            sPoint = sPoint.ToUpper();
            if (sPoint.Length > 1)
            {
                if (sPoint[0] == 'G' && sPoint[1] == 'C') return true;
            }
            return false;
        }
    }
}
