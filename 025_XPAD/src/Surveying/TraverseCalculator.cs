/*
 * Turns total-station readings into coordinates and solves related traverse geometry through
 * static methods that share class-wide state. ComputeCurvePoint reduces a slope distance and
 * zenith angle to a horizontal distance (ComputeOffsetDistance) and a height difference
 * (ComputeVerticalOffset). It then places the point from the station and applies the chosen target
 * mode. The two flags and the shared PositionEstimator are that state: SolveAdjustment,
 * RunAdjustment or StartSecondaryAdjustment load the estimator, and while either flag is set
 * ComputeCurvePoint passes each point through it. The intersection and angle-averaging helpers
 * stand alone.
 */
using System;
using MIRITIA.Core;
namespace Surveying
{
    internal class TraverseCalculator
    {
        /// <summary>
        /// Set by RunAdjustment and SwapAdjustmentFlag and cleared by ResetAdjustment;
        /// ComputeCurvePoint and ApplyAdjustment both check it.
        /// </summary>
        private static bool adjustmentEnabled;
        /// <summary>
        /// Set by StartSecondaryAdjustment and SetSecondaryAdjustmentEnabled; it gates
        /// ComputeCurvePoint like adjustmentEnabled, but ApplyAdjustment ignores it.
        /// </summary>
        private static bool secondaryAdjustmentEnabled;
        public TraverseCalculator() { }
        /// <summary>
        /// Created on first use by SolveAdjustment or StartSecondaryAdjustment and shared by both
        /// flags, so resetting either adjustment resets the estimator the other one uses.
        /// </summary>
        private static PositionEstimator estimator = null; // TPS Transformation
        /// <summary>
        /// Standard-mode shortcut: passes zero target angles and offsets and discards the measured
        /// and offset outputs.
        /// </summary>
        public static bool ComputeCurvePoint(XYZPoint station, double instrumentHeight, double targetHeight, double orientation, double horizontalAngle, double zenithAngle, double slopeDistance
 , bool applyCorrections, XDouble atmosphere, XDouble scaleFactor, XDouble refraction, out XYZPoint result)
        {
            XYZPoint measured, offset;
            return ComputeCurvePoint(TPSCalcMode.Standard, station, instrumentHeight, targetHeight, orientation, horizontalAngle, zenithAngle, slopeDistance
, 0D, 0D, 0D, 0D, 0D, applyCorrections, atmosphere, scaleFactor, refraction, out result, out measured, out offset);
        }
        /// <summary>
        /// Returns false with result at zero and Z invalid when slopeDistance is not positive;
        /// measured and offset stay as new points unless a target mode fills them.
        /// </summary>
        public static bool ComputeCurvePoint(TPSCalcMode mode, XYZPoint station, double instrumentHeight, double targetHeight, double orientation, double horizontalAngle, double zenithAngle, double slopeDistance
 , double targetAzimuth, double targetZenith, double offsetAlong, double offsetAcross, double offsetZ, bool applyCorrections, XDouble atmosphere, XDouble scaleFactor, XDouble refraction
 , out XYZPoint result, out XYZPoint measured, out XYZPoint offset)
        {
            bool res = false;
            // Fields are set one by one so the failure path still hands back an empty point.
            result.X = 0D;
            result.Y = 0D;
            result.Z.Value = 0D;
            result.Z.IsValue = false;
            measured = new XYZPoint();
            offset = new XYZPoint();

            if (slopeDistance > 0)
            {
                // Origin Distance
                double od = ComputeOffsetDistance(slopeDistance, zenithAngle, applyCorrections, refraction, atmosphere, scaleFactor);
                // Origin dZ
                double oz = ComputeVerticalOffset(slopeDistance, zenithAngle, applyCorrections, refraction);
                // The azimuth is orientation plus the horizontal reading, with Sin giving X and
                // Cos giving Y; for example od 100 at azimuth 0 leaves X unchanged and adds 100 to
                // Y.
                result.X = station.X + od * Math.Sin(orientation + horizontalAngle);
                result.Y = station.Y + od * Math.Cos(orientation + horizontalAngle);
                if (station.Z.IsValue)
                {
                    // Height is station height plus instrument height plus height difference minus
                    // target height, for example 10 + 1.5 + 2 - 1.8 = 11.7; without a station
                    // height the point stays two-dimensional.
                    result.Z.Value = station.Z.Value + instrumentHeight + oz - targetHeight;
                    result.Z.IsValue = true;
                }
                else
                {
                    result.Z.Value = 0;
                    result.Z.IsValue = false;
                }

                if (mode == TPSCalcMode.TargetDev)
                {
                    measured = result;
                    // measured keeps the point before the shift; DistSq2XY gets the negated along
                    // and across offsets, and its outputs overwrite result.X/Y and fill
                    // offset.X/Y.
                    Maths.DistSq2XY(result.X, result.Y, station.X, station.Y, -offsetAlong, -offsetAcross, out result.X, out result.Y, out offset.X, out offset.Y);
                    if (result.Z.IsValue)
                    {
                        result.Z.Value = result.Z.Value + offsetZ;
                    }
                    // offset.Z copies the shifted height together with its validity.
                    offset.Z = result.Z;
                }
                else if (mode == TPSCalcMode.TargetAzAng)
                {
                    measured = result;
                    // Keeps the measured distance od but swaps orientation for targetAzimuth; Z
                    // keeps the value from the measured zenith.
                    result.X = station.X + od * Math.Sin(targetAzimuth + horizontalAngle);
                    result.Y = station.Y + od * Math.Cos(targetAzimuth + horizontalAngle);
                }
                else if (mode == TPSCalcMode.TargetAzZa)
                {
                    measured = result;
                    // The height difference is rebuilt from od and targetZenith, and targetHeight
                    // is not subtracted on this path.
                    oz = od * Math.Tan(Maths.pi2 - targetZenith);
                    if (result.Z.IsValue)
                    {
                        result.Z.Value = station.Z.Value + instrumentHeight + oz;
                    }
                }
                res = true;
                // result already holds the unadjusted point here; if the estimator is missing or
                // not converged, the call returns false with those coordinates.
                if (TraverseCalculator.adjustmentEnabled || TraverseCalculator.secondaryAdjustmentEnabled)
                {
                    if (TraverseCalculator.estimator != null && TraverseCalculator.estimator.IsConverged)
                    {
                        // Runs even when result.Z is invalid, on its Value field, which is 0 in
                        // that case.
                        TraverseCalculator.estimator.Transform(ref result.X, ref result.Y, ref result.Z.Value);
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// The refraction, atmosphere and scaleFactor corrections apply only with applyCorrections
        /// and only when their XDouble holds a value. Callers must pass refraction first, unlike
        /// ComputeCurvePoint's order of atmosphere, scaleFactor, refraction.
        /// </summary>
        public static double ComputeOffsetDistance(double slopeDistance, double zenithAngle, bool applyCorrections, XDouble refraction, XDouble atmosphere, XDouble scaleFactor)
        {
            double od = slopeDistance * Math.Cos(Maths.pi2 - zenithAngle);
            if (applyCorrections)
            {
                if (refraction.IsValue)
                {
                    // The term scales with both slope-distance components times (refraction -
                    // 500)/1000, so a refraction value of 500 adds nothing.
                    double wrk = (slopeDistance * Math.Sin(Maths.pi2 - zenithAngle)) * (refraction.Value - 500) / 1000 * slopeDistance * Math.Cos(Maths.pi2 - zenithAngle);
                    od = od + wrk;
                }
                if (atmosphere.IsValue)
                {
                    // Refraction is added before the two factors multiply, so the factors scale it
                    // too.
                    od = od * (Maths.pi2 - atmosphere.Value / 200);
                }
                if (scaleFactor.IsValue)
                {
                    od = od * scaleFactor.Value;
                }
            }
            return od;
        }
        /// <summary>
        /// Uses the same atmospheric factor as ComputeOffsetDistance, with 0.015 standing in for
        /// atmosphere.Value/200 when no value is present; a value of 3 gives the same result as the
        /// fallback.
        /// </summary>
        public static double ComputeDeflection(XDouble atmosphere)
        {
            if (atmosphere.IsValue)
            {
                return Maths.pi2 - atmosphere.Value / 200;
            }
            else
            {
                return Maths.pi2 - 0.015;
            }
        }
        /// <summary>
        /// The correction uses the squared horizontal component and (500 - refraction)/1000, the
        /// opposite sign to the distance term, so 500 again adds nothing.
        /// </summary>
        public static double ComputeVerticalOffset(double slopeDistance, double zenithAngle, bool applyCorrections, XDouble refraction)
        {
            double oz = slopeDistance * Math.Sin(Maths.pi2 - zenithAngle);
            if (applyCorrections && refraction.IsValue)
            {
                double wrk = (slopeDistance * Math.Cos(Maths.pi2 - zenithAngle) * (500 - refraction.Value) / 1000 * slopeDistance * Math.Cos(Maths.pi2 - zenithAngle));
                oz = oz + wrk;
            }
            return oz;
        }
        /// <summary>
        /// Each factor f that is present adds (f - 1)/2 to Maths.pi2; for example scaleFactor
        /// 1.0004 adds 0.0002.
        /// </summary>
        public static double ComputeGradeTerm(bool applyCorrections, XDouble refraction, XDouble atmosphere, XDouble scaleFactor)
        {
            double od = Maths.pi2;
            if (applyCorrections)
            {
                if (atmosphere.IsValue)
                {
                    od = od + (Maths.pi2 - atmosphere.Value / 200) * 0.5 - 0.5;
                }
                if (scaleFactor.IsValue)
                {
                    od = od + scaleFactor.Value * 0.5 - 0.5;
                }
            }
            return od;
        }
        /// <summary>
        /// Needs at least one distance and solves the triangle by the sine rule from point 1, using
        /// that distance and the difference of the two angles. It returns false with (0,0) when no
        /// distance is given or the base is too short.
        /// </summary>
        public static bool SolveIntersectionPoints(double x1, double y1, double x2, double y2, double angle1, XDouble distance1, double angle2, XDouble distance2, out double x, out double y)
        {
            bool res = false;

            x = 0;
            y = 0;
            if (distance1.IsValue || distance2.IsValue)
            {
                // After the swap, point 1 carries a valid distance, or the shorter one when both
                // are valid; for example distance1 invalid and distance2 50 makes distance1 50.
                if (!distance1.IsValue || distance1.IsValue && distance2.IsValue && (distance1.Value > distance2.Value))
                {
                    Common.Swap(ref distance1, ref distance2);
                    Common.Swap(ref angle1, ref angle2);
                    Common.Swap(ref x1, ref x2);
                    Common.Swap(ref y1, ref y2);
                }
                double dist1to2 = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
                // Base lengths that Maths.IsZero treats as zero within 0.9 leave res false.
                if (!Maths.IsZero(dist1to2, 0.9D))
                {
                    double az1to2;
                    // Half-angle azimuth 2*atan(dx/(dy+d)). When dx is 0 and point 2 lies at lower
                    // Y, dy+d is 0; the added 1e-7 turns 0/0 into +infinity, giving azimuth pi
                    // instead of NaN.
                    if (Math.Abs(x2 - x1) == 0)
                    {
                        az1to2 = 2 * Math.Atan((x2 - x1 + 0.0000001) / (y2 - y1 + dist1to2));
                    }
                    else
                    {
                        az1to2 = 2 * Math.Atan((x2 - x1) / (y2 - y1 + dist1to2));
                    }

                    az1to2 = Maths.AdjustAngle(az1to2, AngleType.atRadians);
                    double wrk = angle1 - angle2;
                    // Sine rule: the angle at point 2 comes from distance1, the angle difference
                    // and the base length.
                    double wrk0 = Math.Asin(distance1.Value * Math.Sin(wrk) / dist1to2);
                    double wrkp = wrk + wrk0 + Maths.pi;
                    double az1toP = az1to2 + wrkp;
                    x = x1 + distance1.Value * Math.Sin(az1toP);
                    y = y1 + distance1.Value * Math.Cos(az1toP);
                    res = true;
                }
            }
            return res;
        }
        public static bool ComputeProjectedOffset(double x1, double y1, double xInters, double yInters, double x2, double y2, double angle1, double angle2, out double x, out double y)
        {
            x = 0;
            y = 0;
            bool res;
            try
            {
                double vx, vy, wrk, dist1inters, dist2inters, alfa;
                // alfa from this call and dist2inters from the next call are the two ray lengths
                // the formulas below use.
                Maths.Versore(x1, y1, xInters, yInters, out vx, out vy, out wrk, out dist1inters, out alfa);
                double wrkaz = Maths.Versore2Azimut(vx, vy);
                Maths.Versore(x2, y2, xInters, yInters, out vx, out vy, out wrk, out dist1inters, out dist2inters);
                double alfa1, alfa2;
                double wrkaz1 = Maths.Versore2Azimut(vx, vy);
                // Angle between the two rays, normalised by AdjustAngle.
                double alfa0 = Maths.AdjustAngle(wrkaz - wrkaz1, AngleType.atRadians);
                // alfa1 is half the remaining angle and alfa4p the half-difference from the
                // tangent rule, so alfa3 + alfa4 always equals 2 * alfa1.
                alfa1 = Maths.pi - (angle1 + angle2 + alfa0) / 2;
                alfa2 = dist2inters / alfa * (Math.Sin(angle1) / Math.Sin(angle2));
                double alfa3p = Math.Atan(1D / alfa2);
                double alfa4p = Math.Atan(Math.Tan(alfa1) * (1 / Math.Tan(Maths.pi2 / 2 + alfa3p)));
                double alfa3 = alfa1 + alfa4p;
                double alfa4 = alfa1 - alfa4p;
                // Calcolo distanze
                double dist1 = alfa * Math.Sin(angle1 + alfa3) / Math.Sin(angle1);
                double dist2 = dist2inters * Math.Sin(angle2 + alfa4) / Math.Sin(angle2);
                // Calcolo coordinata punto P
                double azp = wrkaz + alfa3;
                x = x1 + dist1 * Math.Sin(azp);
                y = y1 + dist1 * Math.Cos(azp);
                res = true;
            }
            catch
            {
                res = false;
            }
            return res;
        }
        public static void ComputeAngleDifferences(double horizontal1, double zenith1, double distance1, double horizontal2, double zenith2, double distance2, out double meanHorizontal, out double meanZenith, out double meanDistance, out double horizontalDifference, out double zenithDifference, out double distanceDifference)
        {
            // Before averaging, the second horizontal reading is turned by pi and the second
            // zenith is reflected to pi - zenith2.
            horizontal2 = Maths.AdjustAngle(horizontal2 + Maths.pi, AngleType.atRadians);
            // When the two readings straddle the wrap point, one is shifted down by Maths.pi2 so
            // that the mean falls between them.
            if (Math.Abs(horizontal1 - horizontal2) > Maths.pi)
            {
                if (horizontal1 > Maths.pi)
                    horizontal1 = horizontal1 - Maths.pi2;
                else if (horizontal2 > Maths.pi)
                    horizontal2 = horizontal2 - Maths.pi2;
            }
            meanHorizontal = Maths.AdjustAngle((horizontal1 + horizontal2) / 2, AngleType.atRadians);
            horizontalDifference = Maths.AdjustAngle(Math.Abs(horizontal2 - horizontal1), AngleType.atRadians);
            zenith2 = Maths.AdjustAngle(Maths.pi - zenith2, AngleType.atRadians);
            if (Math.Abs(zenith1 - zenith2) > Maths.pi)
            {
                if (zenith1 > Maths.pi)
                    zenith1 = zenith1 - Maths.pi2;
                else if (horizontal2 > Maths.pi)
                    zenith2 = zenith2 - Maths.pi2;
            }
            meanZenith = Maths.AdjustAngle((zenith1 + zenith2) / 2, AngleType.atRadians);
            // Unlike horizontalDifference, this difference is not passed through AdjustAngle.
            zenithDifference = Math.Abs(zenith1 - zenith2);
            // For example, distances 100.002 and 99.998 give mean 100.000 and difference 0.004.
            meanDistance = (distance1 + distance2) / 2;
            distanceDifference = Math.Abs(distance1 - distance2);
        }
        /// <summary>
        /// Loads three source/target pairs after Reset and reports success when Solve returns 0. Z
        /// values are passed even when invalid, and neither flag is changed.
        /// </summary>
        public static bool SolveAdjustment(XYZPoint source1, XYZPoint source2, XYZPoint source3, XYZPoint target1, XYZPoint target2, XYZPoint target3)
        {
            // 初期化
            if (TraverseCalculator.estimator == null)
            {
                TraverseCalculator.estimator = new PositionEstimator();
            }
            TraverseCalculator.estimator.Reset();
            TraverseCalculator.estimator.SetPointPair(1, source1.X, source1.Y, source1.Z.Value, target1.X, target1.Y, target1.Z.Value);
            TraverseCalculator.estimator.SetPointPair(2, source2.X, source2.Y, source2.Z.Value, target2.X, target2.Y, target2.Z.Value);
            TraverseCalculator.estimator.SetPointPair(3, source3.X, source3.Y, source3.Z.Value, target3.X, target3.Y, target3.Z.Value);
            int n1;
            return TraverseCalculator.estimator.Solve(true, out n1) == 0;
        }
        /// <summary>
        /// Returns the previous value, so passing it back restores the earlier state.
        /// </summary>
        public static bool SwapAdjustmentFlag(bool enabled)
        {
            bool saved3 = TraverseCalculator.adjustmentEnabled;
            TraverseCalculator.adjustmentEnabled = enabled;
            return saved3;
        }
        /// <summary>
        /// The flag is set before solving, so after a failed solve ComputeCurvePoint returns false
        /// until a solve converges or ResetAdjustment runs.
        /// </summary>
        public static bool RunAdjustment(XYZPoint source1, XYZPoint source2, XYZPoint source3, XYZPoint target1, XYZPoint target2, XYZPoint target3)
        {
            TraverseCalculator.adjustmentEnabled = true;
            return TraverseCalculator.SolveAdjustment(source1, source2, source3, target1, target2, target3);
        }
        public static void ResetAdjustment()
        {
            TraverseCalculator.adjustmentEnabled = false;
            if (TraverseCalculator.estimator != null)
            {
                TraverseCalculator.estimator.Reset();
            }
        }
        /// <summary>
        /// Checks only adjustmentEnabled and that an estimator exists, not convergence; otherwise
        /// x, y and z are left as they are.
        /// </summary>
        public static void ApplyAdjustment(ref double x, ref double y, ref double z)
        {
            if (TraverseCalculator.adjustmentEnabled && TraverseCalculator.estimator != null)
            {
                TraverseCalculator.estimator.Transform(ref x, ref y, ref z);
            }
        }
        /// <summary>
        /// Loads the seven given values through SetPreset instead of solving from point pairs,
        /// creating the estimator if needed.
        /// </summary>
        public static void StartSecondaryAdjustment(double dx, double dy, double dz, double rx, double ry, double rz, double scale)
        {
            TraverseCalculator.secondaryAdjustmentEnabled = true;
            if (TraverseCalculator.estimator == null)
            {
                TraverseCalculator.estimator = new PositionEstimator();
            }
            TraverseCalculator.estimator.SetPreset(dx, dy, dz, rx, ry, rz, scale);
        }
        /// <summary>
        /// Also resets the estimator that adjustmentEnabled uses.
        /// </summary>
        public static void ResetSecondaryAdjustment()
        {
            TraverseCalculator.secondaryAdjustmentEnabled = false;
            if (TraverseCalculator.estimator != null)
            {
                TraverseCalculator.estimator.Reset();
            }
        }
        /// <summary>
        /// Only the flag changes; the estimator is not touched.
        /// </summary>
        public static void SetSecondaryAdjustmentEnabled(bool enabled)
        {
            TraverseCalculator.secondaryAdjustmentEnabled = enabled;
        }
    }
}
