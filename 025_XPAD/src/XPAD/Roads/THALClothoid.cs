/*
 * Models a road alignment transition spiral whose radius R at arc length L from the spiral origin
 * follows R·L^k = A^(k+1), with k taken from IperClotFactor (k = 1 gives the ordinary clothoid A²
 * = R·L). VerifyCalc runs after Load and before Save: it fills whichever of length and A is
 * missing, then sets Deviation and EndPoint. GetToDraw is the shared core. From the start point,
 * start azimuth and the two radii it builds a local spiral frame, and StationRadius2Position turns
 * a frame station into world coordinates through Fresnel-integral series. Drawing, station/offset
 * conversion both ways and the end point all go through that pair. When the start is the tighter
 * end, frame stations count from the element's end, so callers flip them with Length minus
 * station.
 */
using Surveying;
using MIRITIA.Cad;
using MIRITIA.Core;
using System;
using System.Collections.Generic;

namespace XPAD.Roads
{
    /// <summary>
    /// CLOTOIDI
    /// </summary>
    public class THALClothoid : THALElement
    {
        /// <summary>
        /// Radius at the element start; 0 means straight. GetToDraw compares its magnitude with
        /// EndRadius to decide which end lies nearer the spiral origin, and its sign enters the
        /// side factors through Math.Sign.
        /// </summary>
        public double StartRadius;
        /// <summary>
        /// Radius at the element end; 0 means straight. XCalcDeviation takes the sign of the
        /// deviation from it when the spiral starts straight.
        /// </summary>
        public double EndRadius;
        /// <summary>
        /// Exponent k of the spiral law, used by the length, parameter, angle and radius formulas;
        /// the constructor's value 1 gives A² = R·L.
        /// </summary>
        public double IperClotFactor;
        /// <summary>
        /// Spiral parameter A; a value of 0 makes VerifyCalc derive it from Length and the radii.
        /// </summary>
        public double AParameter;

        /// <summary>
        /// Cache for P: entry i holds the product of the first i odd numbers (1, 1, 3, 15, 105,
        /// ...). It is created by CurrLut and grows on demand.
        /// </summary>
        private double[] _factorial;

        /// <summary>
        /// Both radii start at zero, so GetToDraw builds no frame until radii are loaded or
        /// assigned.
        /// </summary>
        public THALClothoid(uint iIDSubDoc)
            : base(iIDSubDoc)
        {
            StartRadius = 0;
            EndRadius = 0;
            AParameter = 0;
            IperClotFactor = 1;
            _factorial = null;
        }

        public override int EntityType()
        {
            return (int)TAligmentEntityType.kESP;
        }

        public override ushort EntityVersion()
        {
            return (ushort)ResourceIds.GetInt(0xA4D8);
        }

        /// <summary>
        /// Draws the spiral as a polyline of iDetail chords sampled in the GetToDraw frame. When
        /// both ends are curved, it also draws two lines in color 8 joining the first and last
        /// samples to the tangent vertex. Returns false and draws nothing when GetToDraw fails.
        /// </summary>
        public override bool DrawBase(XCAD cad, MIRITIA.Cad.DrawingMode mode, short iColor, short iLType, short iWidth,
                                    float dGlobalLTScale)
        {
            bool bRet = false;

            XYPoint centerPos;
            double dAzimuth, dRadius1, dRadius2, dOriginLength, dOriginAngle;

            bool clockwise;

            if (GetToDraw(out centerPos, out dAzimuth, out dRadius1, out dRadius2, out dOriginLength, out dOriginAngle, out clockwise))
            {
                // iDetail is the chord count. With at least six 100-pixel steps it stays 100;
                // otherwise there is one chord per 6 pixels, e.g. 300 px gives 3 steps and so 50
                // chords. Under 6 px the division gives 0 and 15 chords are used.
                int iDetail = 100;
                int iNumVerticesCalc = cad.Drawing2Pixel(Length) / iDetail;

                if (iNumVerticesCalc < 6)
                {
                    iDetail = cad.Drawing2Pixel(Length) / 6;
                }
                if (iDetail <= 0)
                {
                    iDetail = 15;
                }

                // Chord length in drawing units; dLength2 accumulates it so the last sample
                // reaches about Length.
                double dLenCalc = Length / iDetail;
                double dLength2 = dLenCalc;

                // Frame station 0 is the element start in a forward frame and its end in a
                // reversed one; the loop walks from there to the other end.
                XYPoint point1 = StationRadius2Position(0, centerPos, dAzimuth, dOriginLength, dRadius2 > 0);
                double dPrevX = point1.X;
                double dPrevY = point1.Y;

                // A straight end has no tangent vertex to show, so the construction lines appear
                // only between two curved ends.
                bool bStartStopClot = (StartRadius == 0) || (EndRadius == 0);

                XYPoint tangentVertex = EndOfTangentVy(point1, dAzimuth, dOriginLength);

                if (!bStartStopClot)
                {
                    cad.DrawLine(point1.X, point1.Y, 0,
                                 tangentVertex.X, tangentVertex.Y, 0, 8,
                                 iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
                }

                for (int iPos = 1; iPos <= iDetail; iPos++)
                {
                    point1 = StationRadius2Position(dLength2, centerPos, dAzimuth, dOriginLength, dRadius2 > 0);

                    // Each chord joins the previous sample to the new one at twice the requested
                    // width, so the axis stands out over the thin construction lines.
                    cad.DrawLine(dPrevX, dPrevY, 0,
                                 point1.X, point1.Y, 0, iColor,
                                 iLType, (short)(2 * iWidth), LineTypeScale2 * dGlobalLTScale, mode);

                    dPrevX = point1.X;
                    dPrevY = point1.Y;

                    dLength2 += dLenCalc;
                }

                if (!bStartStopClot)
                {
                    cad.DrawLine(point1.X, point1.Y, 0,
                                 tangentVertex.X, tangentVertex.Y, 0, 8,
                                 iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
                }

                // The A label (two decimals, at mid-length) and the start mark appear only when
                // the global flag is on and the element spans more than 75 pixels.
                if (TAxis.DrawDimensionInfo)
                {
                    if (cad.Drawing2Pixel(Length) > 75)
                    {
                        point1 = StationRadius2Position(Length / 2, centerPos, dAzimuth, dOriginLength, dRadius2 > 0);
                        string sInfo = "A = " + AParameter.ToString("F2");
                        cad.DrawTextTTFSmall(sInfo, point1.X, point1.Y, 0, (short)DrawingColors.White, mode);
                        cad.DrawMarkPoint(StartPoint.X, StartPoint.Y, 8);
                    }
                }
                bRet = true;
            }
            return (bRet);
        }

        /// <summary>
        /// Reads the four spiral fields after the base record, in the same order Save writes them.
        /// VerifyCalc then fills a missing A or length and recomputes Deviation and EndPoint.
        /// </summary>
        public override void Load(RecordFile db, Int64 iPos, uint iIDSubPrj)
        {
            base.Load(db, iPos, iIDSubPrj);

            StartRadius = db.ReadDouble();
            EndRadius = db.ReadDouble();
            AParameter = db.ReadDouble();
            IperClotFactor = db.ReadDouble();

            VerifyCalc();
        }

        public override void Save(RecordFile db)
        {
            base.Save(db);

            // Derived values are refreshed before the spiral fields are written, so a zero
            // AParameter is written already derived.
            VerifyCalc();

            // The spiral fields are written and the record committed only when bEdit is set; their
            // order must match the reads in Load.
            if (bEdit)
            {
                db.Write(StartRadius);
                db.Write(EndRadius);
                db.Write(AParameter);
                db.Write(IperClotFactor);
                db.CommitRecord();
            }
        }

        /// <summary>
        /// Maps an alignment station and a perpendicular offset to a point, the tangent azimuth and
        /// the radius there. Returns false with zero outputs for stations outside
        /// StartStation..StartStation+Length or when GetToDraw fails.
        /// </summary>
        public override bool StationOffset2Position(double dStation, double dOffset, out MIRITIA.Core.XYPoint pPosition, out double dAzimuth,
                                            out double dRadius)
        {

            pPosition.X = 0;
            pPosition.Y = 0;
            dAzimuth = 0;
            dRadius = 0;

            bool bRet = false;
            dStation -= StartStation;
            if (dStation >= 0)
            {
                if (dStation <= Length)
                {
                    double dLen1, dLen2, dOriginLength, dOriginAngle, dDeltaRadius;
                    XYPoint point1;
                    bool clockwise;
                    if (GetToDraw(out point1, out dAzimuth, out dLen1, out dLen2, out dOriginLength, out dOriginAngle, out clockwise))
                    {
                        // In a reversed frame, station 0 is the element's end, so the distance is
                        // counted from there: on a 50 m element, 10 m from the start becomes frame
                        // station 40.
                        if (clockwise)
                        {
                            dStation=Length-dStation;
                        }
                        if (dStation >= 0)
                        {
                            // The radius follows from the spiral law, with the distance measured
                            // from the spiral origin, i.e. frame station plus the origin-side arc
                            // length.
                            dRadius = RadiusForDistanceFromOrigin(AParameter, dStation + dOriginLength);
                        }
                        else
                        {
                            dRadius = 10;
                        }
                        // Tangent angle turned since the spiral origin at that radius; with k = 1
                        // it equals L/(2R), e.g. A = 100 and R = 200 give 0.125 rad.
                        dDeltaRadius = XCalcAngolo(AParameter, 0, dRadius);
                        pPosition = StationRadius2Position(dStation,
                                                        point1, dAzimuth, dOriginLength, dLen2>0);
                        // Frame azimuth corrected by the turned angle minus a right angle, on the
                        // side given by the sign of the far-end radius.
                        dAzimuth = dAzimuth + (dDeltaRadius - Math.PI/2)* Math.Sign(dLen2);
                        if (clockwise)
                        {
                            // A reversed frame runs against the element, so the azimuth is turned
                            // half a circle and normalised to point along the direction of travel.
                            dAzimuth=MIRITIA.Core.Maths.AdjustAngle(dAzimuth+Math.PI, MIRITIA.Core.AngleType.atRadians);
                        }
                        if (dOffset != 0)
                        {// Offest
                            // Points use X = sin, Y = cos of the azimuth, so it is measured
                            // clockwise from the Y axis. Adding a right angle gives (cos az, −sin
                            // az), placing positive offsets to the right of travel.
                            pPosition.X = pPosition.X + Math.Sin(dAzimuth+Math.PI/2) * dOffset;
                            pPosition.Y = pPosition.Y + Math.Cos(dAzimuth+Math.PI/2) * dOffset;
                        }
                        bRet = true;

                    }
                }
            }
            return (bRet);
        }

        /// <summary>
        /// Projects a point onto the spiral by repeated sampling. The station range is cut into 10
        /// chords, the point is projected on each in turn, and the range narrows around the first
        /// chord holding the foot, until the step drops to 0.001 or less. A result is reported only
        /// when the foot falls within 0.001 of a sample point.
        /// </summary>
        public override bool Position2StationOffset(MIRITIA.Core.XYPoint pPosition, out double dStation,
                                                out double dOffset, out MIRITIA.Core.XYPoint pPosOnAxis)
        {
            bool bRet = false;

            dStation = 0;
            dOffset = 0;
            pPosOnAxis.X = 0;
            pPosOnAxis.Y = 0;

            bool clockwise;
            bool bInternalStep;
            bool bCheckBestYet;
            int iSteps = 10;
            double dMinX1 = 0, dMinY1 = 0, dMinDist = 0, dRelX1 = 0;
            double dVersoreX, dVersoreY, dVersoreA, dVersoreB, dDist;
            double dPrevX, dDelta;
            double dAzimuth, dRadius1, dRadius2, dOriginLength, dOriginAngle, dStationMax, dStationMin;

            double dMinX2, dMinY2, dStation1, dStation2;

            XYPoint pointInit;
            dStationMin = 0;
            dStationMax = Length;
            if (GetToDraw(out pointInit, out dAzimuth, out dRadius1, out dRadius2, out dOriginLength, out dOriginAngle, out clockwise))
            {
                // In a reversed frame the search runs from Length down to 0, so dDelta is
                // negative; the loop test uses its absolute value.
                if (clockwise)
                {   // swap
                    MIRITIA.Core.Common.Swap(ref dStationMin, ref dStationMax);
                }
                dStation1 = dStationMin;
                dStation2 = dStationMax;

                do
                {
                    bCheckBestYet = false;

                    // A 50 m element starts with steps of 5 m.
                    dDelta = (dStation2 - dStation1) / iSteps;

                    dPrevX = dStation1;
                    dMinX2 = 0;
                    dMinY2 = 0;

                    bInternalStep = false;
                    for (int iPos = 0; iPos <= iSteps; iPos++)
                    {
                        // From the second sample on, the chord from the previous sample to this
                        // one is examined.
                        XYPoint pointIne = StationRadius2Position(dPrevX, pointInit, dAzimuth, dOriginLength, dRadius2 > 0);

                        if (iPos > 0)
                        {
                            // dDist is then used as the chord length; a zero-length chord goes to
                            // the else branch.
                            MIRITIA.Core.Maths.Versore(dMinX2, dMinY2, pointIne.X, pointIne.Y,
                                                   out dVersoreX, out dVersoreY, out dVersoreA, out dVersoreB, out dDist);

                            if (dDist > 0)
                            {
                                // trovo angolo retta e punto su curva
                                MIRITIA.Core.Maths.XY2DistSq(dMinX2, dMinY2, pointIne.X, pointIne.Y, pPosition.X, pPosition.Y,
                                                         out dMinX1, out dMinY1, out dMinDist, out dRelX1);

                                // The code treats dMinDist as the foot's position along the chord
                                // and dRelX1 as the side of the point. From the third sample on, a
                                // foot before this chord's start, after the previous foot lay past
                                // its chord's end, puts the point in the corner at the shared
                                // sample, so the foot moves onto that sample.
                                if (iPos > 1)
                                {
                                    // cerco min dope primo step
                                    if (dMinDist < 0)
                                    {
                                        if (bInternalStep)
                                        {
                                            dMinX1 = dMinX2;
                                            dMinY1 = dMinY2;
                                            dMinDist = 0;
                                        }
                                    }
                                }
                                // Remembered for the next chord: true when the foot lay beyond
                                // this chord's end.
                                bInternalStep = dMinDist > dDist;
                            }
                            else
                            {
                                // For a degenerate chord the foot is its start, and dRelX1 = 0
                                // makes the offset sign zero.
                                dMinX1 = dMinX2;
                                dMinY1 = dMinY2;
                                dMinDist = 0;
                                dRelX1 = 0;
                            }
                            // cerco min tra 0 e lunghezza step
                            if ((dMinDist >= 0) && (dMinDist <= dDist))
                            {
                                // Foot at the chord's start within 0.001: the station is that of
                                // the previous sample.
                                if (MIRITIA.Core.Maths.Distance2D(dMinX2, dMinY2, dMinX1, dMinY1) < 0.001)
                                {
                                    dStation = dPrevX - dDelta;
                                    dOffset = MIRITIA.Core.Maths.Distance2D(dMinX1, dMinY1, pPosition.X, pPosition.Y) * Math.Sign(dRelX1);
                                    pPosOnAxis.X = dMinX1;
                                    pPosOnAxis.Y = dMinY1;
                                    bRet = true;
                                    break;
                                }
                                else if (MIRITIA.Core.Maths.Distance2D(pointIne.X, pointIne.Y, dMinX1, dMinY1) < 0.001)
                                {
                                    // Foot at the chord's end: the station is that of the current
                                    // sample.
                                    dStation = dPrevX;
                                    dOffset = MIRITIA.Core.Maths.Distance2D(dMinX1, dMinY1, pPosition.X, pPosition.Y) * Math.Sign(dRelX1);
                                    pPosOnAxis.X = dMinX1;
                                    pPosOnAxis.Y = dMinY1;
                                    bRet = true;
                                    break;
                                }
                                else
                                {
                                    // Foot inside the chord: the search repeats over two steps
                                    // before and one after the current sample, clamped to
                                    // 0..Length. A first-pass foot between stations 20 and 25
                                    // gives the range 15..30 with steps of 1.5.
                                    bCheckBestYet = true;
                                    dStation1 = dPrevX - 2 * dDelta;
                                    dStation2 = dPrevX + dDelta;
                                    if (dStation1 < 0)
                                        dStation1 = 0;
                                    if (dStation2 > Length)
                                        dStation2 = Length;
                                    break;
                                }
                            }
                        }

                        dMinX2 = pointIne.X;
                        dMinY2 = pointIne.Y;
                        dPrevX = dPrevX + dDelta;
                    }
                    // No chord held the foot in this pass, so narrowing cannot help.
                    if (!bCheckBestYet)
                        break;

                } while (Math.Abs(dDelta) > 0.001);

                // Converts frame stations back to alignment stations, undoing the reversal applied
                // to the search range.
                if (clockwise)
                {
                    dStation = Length - dStation + StartStation;
                }
                else
                {
                    dStation = dStation + StartStation;
                }
            }
            return (bRet);
        }


        /// <summary>
        /// Controllo bordi punti
        /// </summary>
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap,
                                          double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint,
                                          ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew,
                                          ref double dNewDist)
        {
            // Only endpoint snapping is served. Both ends are offered to UpdateClosestSnap, which
            // carries the running best through its ref arguments; Z is left at its default.
            bool bRet = false;
            if ((currOsnap & OsnapType.otExtreme) > 0)
            {
                UpdateClosestSnap(dXtest, dYtest, dZtest, StartPoint.X, StartPoint.Y,
                                  default(XDouble), OsnapType.otExtreme,
                                  ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRet);
                UpdateClosestSnap(dXtest, dYtest, dZtest, EndPoint.X, EndPoint.Y,
                                  default(XDouble), OsnapType.otExtreme,
                                  ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bRet);
            }
            return bRet;
        }

        /// <summary>
        /// Selection test.
        /// </summary>
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            // Selection is tested against the straight chord from StartPoint to EndPoint; a
            // zero-length element falls back to the base test.
            if (Length > 0)
            {
                CadLine segm=new CadLine();
                segm.Start.X = StartPoint.X;
                segm.Start.Y = StartPoint.Y;
                segm.End.X = EndPoint.X;
                segm.End.Y = EndPoint.Y;

                return (segm.Select(selType, rect));
            }
            else
            {
                return (base.Select(selType, rect));
            }
        }

        /// <summary>
        /// Makes length, A, Deviation and EndPoint consistent. A is derived only when it is zero
        /// and Length is nonzero; Length is derived only when it is zero and A is nonzero. With k =
        /// 1, Length 50 and radii 0 and 200 give A = √(50·200) = 100.
        /// </summary>
        private void VerifyCalc()
        {
            if (Length != 0)
            {
                if (AParameter == 0)
                {
                    AParameter = XCalcParameter(Length, StartRadius, EndRadius);

                }
            }
            else if (AParameter != 0)
            {
                Length = XcalcLunghezza(AParameter, StartRadius, EndRadius);
            }
            // Total turning angle, signed by the turning side.
            Deviation = XCalcDeviation(AParameter, StartRadius, EndRadius);
            XYPoint fitptpos;
            double dTangenteOrigAngle, dRadius1, dRadius2, dClotLength, dClotAngle;
            bool bClockwise;
            if (GetToDraw(out fitptpos, out dTangenteOrigAngle, out dRadius1, out dRadius2, out dClotLength,
              out dClotAngle, out bClockwise))
                {
                    // The end point is frame station 0 in a reversed frame and frame station
                    // Length otherwise.
                    if (bClockwise)
                        EndPoint = StationRadius2Position(0, fitptpos, dTangenteOrigAngle, dClotLength, dRadius2 > 0);
                    else
                        EndPoint = StationRadius2Position(Length, fitptpos, dTangenteOrigAngle, dClotLength, dRadius2 > 0);

                }
                else
                {
                    // Without a valid frame the derived values are reset to zero.
                    Deviation = 0;
                    EndPoint.X = 0;
                    EndPoint.Y = 0;

                }
        }

        /// <summary>
        /// Builds the frame shared by all geometry. point1 and dAzimuth place it; dLength gets the
        /// radius at the end nearer the spiral origin (0 when straight), dMultiplier the radius at
        /// the other end. storeLength gets the arc length from the origin to frame station 0,
        /// storeMupltiLenght the tangent angle there. Returns false with zero outputs when both
        /// radii are zero or Length is not above 1e-7.
        /// </summary>
        private bool GetToDraw(out XYPoint point1, out double dAzimuth, out double dLength, out double dMultiplier,
                               out double storeLength, out double storeMupltiLenght, out bool bClockwise)
        {
            bool bRet = false;

            point1.X = 0;
            point1.Y = 0;
            dAzimuth = 0;
            dLength = 0;
            dMultiplier = 0;
            storeLength = 0;
            storeMupltiLenght = 0;
            bClockwise = false;

            // The start is the tighter end when only StartRadius is curved or |StartRadius| <
            // |EndRadius|. bClockwise is then set and frame stations run from the element's end;
            // otherwise the start is the origin-side end.
            if ((StartRadius != 0) || (EndRadius != 0))
            {
                if (Length > 0.0000001)
                {
                    if ((StartRadius != 0) && (EndRadius == 0))
                    {
                        dLength = 0;
                        dMultiplier = StartRadius;
                        bClockwise = true;
                    }
                    else if ((StartRadius != 0) && (EndRadius != 0) && (Math.Abs(StartRadius) < Math.Abs(EndRadius)))
                    {
                        dLength =EndRadius;
                        dMultiplier = StartRadius;
                        bClockwise = true;
                    }
                    else
                    {
                        dLength = StartRadius;
                        dMultiplier = EndRadius;
                        bClockwise = false;
                    }

                    if (dLength != 0)
                    {
                        // With k = 1 and A = 100, an origin-side radius of 400 gives storeLength
                        // 25 m and an angle of 0.03125 rad.
                        storeLength = XcalcLunghezza(AParameter, 0, dLength);
                        storeMupltiLenght = XCalcAngolo(AParameter, 0, dLength);
                    }
                    else
                    {
                        storeLength = 0;
                        storeMupltiLenght = 0;
                    }

                    if (bClockwise)
                    {
                        // Reversed frame: the start point lies Length + storeLength from the
                        // spiral origin. The frame point is the start point offset by the spiral
                        // coordinates at that arc length, rotated by an azimuth derived from the
                        // start azimuth and the angle at the start radius.
                        double storeMultiplierLength= XCalcAngolo(AParameter, 0, dMultiplier);
                        XYPoint pos_length = CalcolaXYCordSer(AParameter, Length+storeLength);
                        double fitOffsetX = pos_length.X;
                        double fitOffsetY = pos_length.Y;

                        dAzimuth = StartAzimuth - (Math.PI / 2 - storeMultiplierLength) * Math.Sign(dMultiplier);
                        point1.X = StartPoint.X + fitOffsetY * Math.Sin(dAzimuth) +
                                      fitOffsetX * Math.Cos(dAzimuth) * Math.Sign(dMultiplier);
                        point1.Y = StartPoint.Y + fitOffsetY * Math.Cos(dAzimuth) -
                                      fitOffsetX * Math.Sin(dAzimuth) * Math.Sign(dMultiplier);
                        // Negated so the side sign matches the reversed direction of the frame.
                        dMultiplier = -dMultiplier;
                        // When the origin-side end is curved, point and azimuth are shifted again
                        // by the coordinates and angle at storeLength.
                        if (dLength != 0)
                        {
                            pos_length = CalcolaXYCordSer(AParameter, storeLength);
                            fitOffsetX = pos_length.X;
                            fitOffsetY = pos_length.Y;

                            point1.X = point1.X + fitOffsetX * Math.Sin(dAzimuth) +
                                          fitOffsetY * Math.Cos(dAzimuth) * Math.Sign(dMultiplier);
                            point1.Y = point1.Y + fitOffsetX * Math.Cos(dAzimuth) -
                                          fitOffsetY * Math.Sin(dAzimuth) * Math.Sign(dMultiplier);

                            dAzimuth = dAzimuth + storeMupltiLenght * Math.Sign(dMultiplier);
                        }
                    }
                    else
                    {
                        // Forward frame: it starts at the element's start point with the start
                        // azimuth.
                        point1 = StartPoint;
                        dAzimuth = StartAzimuth;
                    }

                    // For a curved origin-side end, the frame point and azimuth move by the spiral
                    // coordinates and tangent angle at storeLength. StationRadius2Position later
                    // adds storeLength to every station it receives.
                    if (dLength != 0)
                    {
                        XYPoint posFitPoint = CalcolaXYCordSer(AParameter, storeLength);
                        double fitPointX = posFitPoint.X;
                        double fitPointY = posFitPoint.Y;

                        double dFitAzimuth = dAzimuth + (Math.PI / 2 - storeMupltiLenght) * Math.Sign(dMultiplier);
                        point1.X = point1.X + fitPointX * Math.Sin(dFitAzimuth) +
                                      fitPointY * Math.Cos(dFitAzimuth) * Math.Sign(dMultiplier);
                        point1.Y = point1.Y + fitPointX * Math.Cos(dFitAzimuth) -
                                      fitPointY * Math.Sin(dFitAzimuth) * Math.Sign(dMultiplier);

                        dAzimuth = dAzimuth - storeMupltiLenght * Math.Sign(dMultiplier);
                    }

                    bRet = true;
                }
            }

            return (bRet);
        }

        /// <summary>
        /// Arc length between two radii on a spiral with parameter c. From the origin to radius r
        /// it is (c^(k+1)/|r|)^(1/k); c = 100, r = 200, k = 1 give 50. For two curved radii it is
        /// the difference of their origin distances: 400 and 200 give |25 − 50| = 25. Two zero
        /// radii give 0.
        /// </summary>
        private double XcalcLunghezza(double c, double r1, double r2)
        {
            if (r1 == 0) // inizio da 0
            {
                if (r2 != 0)
                {
                    return (Math.Abs(Math.Pow( (Math.Pow(c, IperClotFactor+1) / Math.Abs(r2)), 1 / IperClotFactor)));
                }
            }
            else if (r2 == 0) // fine a 0
            {
                if (r1 != 0)
                {
                    return (Math.Abs(Math.Pow((Math.Pow(c, IperClotFactor+1) / Math.Abs(r1)), 1 / IperClotFactor)));
                }
            }
            else
            {
                if ((r1 != 0) && (r2 != 0))
                {
                    if (r1 < r2)
                    {
                        MIRITIA.Core.Common.Swap(ref r1, ref r2);
                    }

                    return (Math.Abs(XcalcLunghezza(c, 0, r2) - XcalcLunghezza(c, 0, r1)));
                }
            }
            return (0);
        }

        /// <summary>
        /// Parameter A from length c and the radii by magnitude. From a straight end, A =
        /// (c^k·r)^(1/(k+1)); between two curves, A = (c^k·r1·r2/(r1 − r2))^(1/(k+1)). With k = 1,
        /// c = 25 and radii 400 and 200: √(25·80000/200) = 100, matching the length example.
        /// </summary>
        private double XCalcParameter(double c, double r1, double r2)
        {
            r1 = Math.Abs(r1);
            r2 = Math.Abs(r2);

            if (r1 == 0) // inizio da 0
            {
                if (r2 != 0)
                {
                    return (Math.Pow( Math.Pow(c, IperClotFactor) * r2, 1 / (1+IperClotFactor) ));
                }
            }
            else if (r2 == 0) // fine a 0
            {
                if (r1 != 0)
                {
                    return (Math.Pow(Math.Pow(c, IperClotFactor) * r1, 1 / (1 + IperClotFactor)));
                }
            }
            else
            {
                if ((r1 != 0) && (r2 != 0))
                {
                    // Putting the larger radius in r1 keeps r1 − r2 positive.
                    if (r1 < r2)
                    {
                        MIRITIA.Core.Common.Swap(ref r1, ref r2);
                    }



                    return (Math.Pow((Math.Pow(c, IperClotFactor) * r1 * r2) / (r1 - r2), 1 / (1 + IperClotFactor)));
                }
            }
            return (0);
        }

        /// <summary>
        /// Tangent angle in radians between two radii. From the origin to radius r it is
        /// (A/|r|)^((k+1)/k)/(k+1), i.e. A²/(2r²) for k = 1: A = 100, r = 200 give 0.125. Between
        /// two curves it is the angle at the signed-smaller radius minus that at the larger.
        /// </summary>
        private double XCalcAngolo(double a, double r1, double r2)
        {
            if (r1 == 0) // inizio da 0
            {
                if (r2 != 0)
                {
                    return (1 / (IperClotFactor+1) * Math.Pow(AParameter / Math.Abs(r2), (IperClotFactor + 1) / IperClotFactor));
                }
            }
            else if (r2 == 0) // fine a 0
            {
                if (r1 != 0)
                {
                    return (1 / (IperClotFactor+1) * Math.Pow(AParameter / Math.Abs(r1), (IperClotFactor + 1) / IperClotFactor));
                }
            }
            else
            {
                if ((r1 != 0) && (r2 != 0))
                {
                    if (r1 < r2)
                    {
                        MIRITIA.Core.Common.Swap(ref r1, ref r2);
                    }
                    return (XCalcAngolo(a, 0, r2) - XCalcAngolo(a, 0, r1));
                }
            }
            return (0);
        }

        /// <summary>
        /// Radius at arc length dDist from the spiral origin, A^(k+1)/dDist^k; A = 100, dDist = 50,
        /// k = 1 give 200. The origin or a negative distance yields 0, the straight-end marker.
        /// </summary>
        private double RadiusForDistanceFromOrigin(double a, double dDist)
        {
            if (dDist > 0)
            {
                return (Math.Pow(AParameter, IperClotFactor + 1) / Math.Pow(dDist, IperClotFactor));
            }
            return (0);
        }

        /// <summary>
        /// Signed total turning angle between two radii. From a straight start the sign comes from
        /// EndRadius, towards a straight end from r1. Between two curves, the from-origin
        /// deviations, each scaled by the sign of EndRadius, are subtracted.
        /// </summary>
        private double XCalcDeviation(double a, double r1, double r2)
        {
            if (r1 == 0)
            {
                if (r2 != 0)
                {
                    return (XCalcAngolo(a, r1, r2) * Math.Sign(EndRadius));
                }
            }
            else if (r2 == 0)
            {
                return (XCalcAngolo(a, r1, r2) * Math.Sign(r1));
            }
            else
            {
                if (r1 < r2)
                {
                    MIRITIA.Core.Common.Swap(ref r1, ref r2);
                }

                return (XCalcDeviation(a, 0, r2) * Math.Sign(EndRadius) -
                        XCalcDeviation(a, 0, r1) * Math.Sign(EndRadius));
            }
            return (0);
        }


        /// <summary>
        /// World position of a frame station; the radius argument receives the origin-side arc
        /// length from GetToDraw. Spiral coordinates at arc length radius + dStation from the
        /// origin are rotated into the frame. The along-tangent coordinate follows dAzimuth; the
        /// lateral one goes right of it when clock is true, left otherwise.
        /// </summary>
        private XYPoint StationRadius2Position(double dStation, XYPoint pt1, double dAzimuth, double radius, bool clock)
        {
            double dDistStation = RadiusForDistanceFromOrigin(AParameter, radius + dStation);
            double dAngle = XCalcAngolo(AParameter, 0, dDistStation);
            XYPoint pos = CalcolaXYCordSer(AParameter, radius + dStation);
            double dPosX = pos.X;
            double dPosY = pos.Y;

            int clockNum = 1;
            
            if(!clock)
            {
                clockNum = -1;
            }

            XYPoint ptRet = new XYPoint(pt1.X + dPosX * Math.Sin(dAzimuth) + dPosY * Math.Cos(dAzimuth) * clockNum,
                                         pt1.Y + dPosX * Math.Cos(dAzimuth) - dPosY * Math.Sin(dAzimuth) * clockNum);
            return (ptRet);
        }

        /// <summary>
        /// Uses the spiral coordinates (x, y) and tangent angle τ at arc length Length + radius.
        /// That tangent crosses the spiral's axis x − y/tan τ from the origin, and the result lays
        /// this distance off from pt1 along dAzimuth.
        /// </summary>
        private XYPoint EndOfTangentVy(MIRITIA.Core.XYPoint pt1, double dAzimuth, double radius)
        {
            double dDistStation = RadiusForDistanceFromOrigin(AParameter, Length + radius);
            
            double dAngle = XCalcAngolo(AParameter, 0, dDistStation);
            XYPoint pos = CalcolaXYCordSer(AParameter, Length + radius);
            
            double dPosX = pos.X;
            double dPosY = pos.Y;


            double dPosXOnTg = dPosY/Math.Tan(dAngle);

            dPosX = dPosX - dPosXOnTg;



            XYPoint ptRet = new XYPoint(pt1.X + dPosX * Math.Sin(dAzimuth), pt1.Y + dPosX * Math.Cos(dAzimuth));

            return (ptRet);
        }

        /// <summary>
        /// Spiral coordinates at arc length vDist via the Fresnel integrals. With n =
        /// |vDist/(√2·c)|, x = √2·|c|·∫₀ⁿcos t² dt and y likewise with sin. Below n = 3 the
        /// three-term power series is used; from 3 the asymptotic form. c = 100 and vDist = 50 give
        /// n ≈ 0.354, x ≈ 49.92 and y ≈ 2.08.
        /// </summary>
        private XYPoint CalcolaXYCordSer(double c, double vDist)
        {
            double    n = Math.Abs(vDist / (Math.Sqrt(2) * c));
            XYPoint ret;
            if (n < 1)
            {
                ret = CalcolaXYCordSer(n, 2);
            }
            else if (n < 2)
            {
                ret = CalcolaXYCordSer(n, 2);

            }
            else if (n < 3)
            {
                ret = CalcolaXYCordSer(n, 2);
            }
            else if (n < 4)
            {
                ret = CalcolaXYCordSer2(n, 3);
            }
            else
            {
                ret = CalcolaXYCordSer2(n, 4);
            }

            ret.X = ret.X * Math.Sqrt(2) * Math.Abs(c);
            ret.Y = ret.Y * Math.Sqrt(2) * Math.Abs(c);
            return ret;
        }

        /// <summary>
        /// Power series of both Fresnel integrals for i = 0..dfSumEn: x terms are (−1)^i
        /// n^(4i+1)/((4i+1)(2i)!), y terms (−1)^i n^(4i+3)/((4i+3)(2i+1)!). For n = 0.354, x ≈
        /// 0.3536 − 0.00055 and y ≈ 0.01473 before scaling.
        /// </summary>
        private XYPoint CalcolaXYCordSer(double dfVal, int dfSumEn)
        {
            XYPoint ret;
            ret.X = 0.0;
            ret.Y = 0.0;
            for (int i = 0; i <= dfSumEn; i++)
            {
                ret.X = ret.X + Dispari(i) * Math.Pow(dfVal, (4 * (double) i + 1)) / ((4 * (double) i + 1) * MIRITIA.Core.Maths.FattorialeD(2 * i));
                ret.Y = ret.Y + Dispari(i) * Math.Pow(dfVal, (4 * (double) i + 3)) / ((4 * (double) i + 3) * MIRITIA.Core.Maths.FattorialeD(2 * i + 1));
            }
            return ret;
        }

        private XYPoint CalcolaXYCordSer2(double dfVal, int dfSumEn)
        {
            double c = Math.Sqrt(Math.PI / 8);
            // k and p are cos and sin of n²; a and b are the asymptotic sums from CalcolaSer1 and
            // CalcolaSer2.
            double k = Math.Cos(dfVal * dfVal);
            double p = Math.Sin(dfVal * dfVal);

            double a = CalcolaSer1(dfVal, dfSumEn);
            double b = CalcolaSer2(dfVal, dfSumEn);

            XYPoint ret;
            // Asymptotic expansion built around the Fresnel limit √(π/8); the correction shrinks as 1/(2n),
            // so it is only evaluated for large n.
            ret.X = c - (1 / (2 * dfVal)) * (k * b - p * a);
            ret.Y = c - (1 / (2 * dfVal)) * (k * a + p * b);

            return ret;
        }

        /// <summary>
        /// Sum over i = 0..dfSumEn of (−1)^i·P(2i)/(2n²)^(2i). The first term is 1; for n = 3 the
        /// next is −3/18² ≈ −0.0093.
        /// </summary>
        private double CalcolaSer1(double dfVal, int dfSumEn)
        {
            double a = 0.0;
            for (int i = 0; i <= dfSumEn; i++)
            {
                double dFact = P(2 * i);
                double v = Math.Pow(2 * dfVal * dfVal, 2 * (double) i);
                a = a + Dispari(i) * dFact / v;
            }
            return (a);

        }

        /// <summary>
        /// Companion sum over odd indices, (−1)^i·P(2i+1)/(2n²)^(2i+1); for n = 3 it starts 1/18 −
        /// 15/18³.
        /// </summary>
        private double CalcolaSer2(double dfVal, int dfSumEn)
        {
            double a = 0.0;
            for (int i = 0; i <= dfSumEn; i++)
            {
                a = a + Dispari(i) * P(2 * i + 1) / System.Math.Pow(2 * dfVal * dfVal, 2 * (double) i + 1);
            }
            return (a);
        }

        /// <summary>
        /// Returns (−1)^num: +1 for even arguments, −1 for odd ones.
        /// </summary>
        private double Dispari(int num)
        {
            int shortNr = num / 2;
            if ((2 * shortNr) == num)
            {
                return (+1);
            }
            else
            {
                return (-1);
            }
        }

        // LUT
        private double P(int n)
        {
            // Grows the cache to n + 1 entries when needed and fills only the new slots, each the
            // previous times the odd number 2a − 1. On a first call P(2), CurrLut creates [1], the
            // array grows to 3, and the new slots become 1 and 1·3, giving 3. Calls within the
            // cached size do no work.
            int dfCurr = CurrLut();
            if (n > dfCurr)
            {
                Array.Resize(ref _factorial, n + 1);

            }
            for (int a = dfCurr + 1; a <= CurrLut(); a++)
            {
                _factorial[a] = _factorial[a - 1] * (a * 2 - 1);
            }

            return _factorial[n];
        }

        /// <summary>
        /// Index of the last cached entry. When no cache exists it first creates the one-entry
        /// cache [1], so P always has slot 0 to build on.
        /// </summary>
        private int CurrLut()
        {
            if ((_factorial == null) || (_factorial.Length == 0))
            {
                _factorial = new double[1];
                _factorial[0] = 1;
                return 0;
            }
            else
            {
                return (_factorial.Length - 1);
            }
        }
    }
}
