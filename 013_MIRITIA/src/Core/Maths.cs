using System;
using System.Collections.Generic;
using MIRITIA.Geometry;

namespace MIRITIA.Core
{
    /// <summary>
    /// Every member is static, so the origin fields and SLOPE_SUFFIX are shared mutable state: a
    /// change by one caller is seen by all others.
    /// </summary>
    public static class Maths
    {
        #region "Costanti"
        /// <summary>
        /// Unit letters that AngleToString appends for the non-DMS types when bAddUnit is set: c
        /// after grads, d after degrees and r after radians.
        /// </summary>
        public const char GONS_SUFFIX = 'c';
        public const char DEGREE_SUFFIX = 'd';
        public const char RADIANS_SUFFIX = 'r';
        /// <summary>
        /// SlopeToString appends this for stRatio and StringToSlope strips it. The stripping cuts
        /// exactly three characters, so the value must stay three characters long. It is a static
        /// field, not a const, so a change here affects every caller.
        /// </summary>
        public static string SLOPE_SUFFIX = "h/b";
        // The smallest positive normalized single-precision value (C's FLT_MIN).
        public const double FLT_MIN = 1.175494351e-38;
        // The tolerance under which a length counts as zero (the DAT export's slope distances).
        public const double TOLL = 1e-5;
        #endregion
        #region "Shared vars"
        /// <summary>
        /// When true, CalcPlane and CalcPlaneElevation subtract m_dOriginX/m_dOriginY from X and Y
        /// before computing. Plane coefficients are then relative to that origin, and later
        /// elevation queries must run with the same origin set. Points2Circle calls SetOrigin and
        /// then ResetOrigin, so any call to it, including those through BulgeToArc or CalcArea,
        /// leaves the origin cleared.
        /// </summary>
        public static bool m_bOrigin = false;
        public static double m_dOriginX = 0;
        public static double m_dOriginY = 0;
        // pi2 is the right angle, as the zenith formulas use it (cos(pi2 - z) = sin z).
        public const double pi = Math.PI, PI = Math.PI, pi2 = Math.PI / 2;
        #endregion
        #region "Procedure Generali"
        /// <summary>
        /// Turns on the shared origin offset. It stays in force for every later plane call until
        /// ResetOrigin or Points2Circle clears it.
        /// </summary>
        public static void SetOrigin(double dX, double dY)
        { m_bOrigin = true; m_dOriginX = dX; m_dOriginY = dY; }
        /// <summary>
        /// Clears the flag and zeroes both offsets, so plane calls then use raw coordinates.
        /// </summary>
        public static void ResetOrigin()
        { m_bOrigin = false; m_dOriginX = 0; m_dOriginY = 0; }

        /// <summary>
        /// The bound is inclusive: a value exactly equal to dEpsilon counts as zero.
        /// </summary>
        public static bool IsZero(double dA, double dEpsilon)
        { return (Math.Abs(dA) <= dEpsilon); }
        /// <summary>
        /// The tolerance is inclusive. With dEpsilon 0 this is exact equality, and any NaN operand
        /// gives false.
        /// </summary>
        public static bool SameValue(double dA, double dB, double dEpsilon)
        { return (Math.Abs(dA - dB) <= dEpsilon); }
        /// <summary>The same value exactly (no tolerance).</summary>
        public static bool SameValue(double dA, double dB)
        { return SameValue(dA, dB, 0.0); }
        public static bool SamePoint2D(XYZPoint pA, XYZPoint pB, double dEpsilon)
        { return (SamePoint2D(pA.X, pA.Y, pB.X, pB.Y, dEpsilon)); }
        /// <summary>The same plan position exactly (no tolerance).</summary>
        public static bool SamePoint2D(double dX1, double dY1, double dX2, double dY2)
        { return SamePoint2D(dX1, dY1, dX2, dY2, 0.0); }
        /// <summary>
        /// Each axis is tested on its own, so the tolerance is a square box, not a circle: (0,0)
        /// and (e,e) match for tolerance e although they are e·√2 apart. Z is never looked at.
        /// </summary>
        public static bool SamePoint2D(double dX1, double dY1, double dX2, double dY2, double dEpsilon)
        {
            if (!SameValue(dX1, dX2, dEpsilon))
                return false;
            if (!SameValue(dY1, dY2, dEpsilon))
                return false;
            return true;
        }
        /// <summary>The same point exactly (no tolerance): plan position and elevation alike.</summary>
        public static bool SamePoint(XYZPoint pA, XYZPoint pB)
        { return SamePoint(pA, pB, 0.0); }
        /// <summary>
        /// Plan coordinates use the same square tolerance box as SamePoint2D. A point with an
        /// elevation never equals one without. When both lack Z, their Z.Value fields are ignored.
        /// </summary>
        public static bool SamePoint(XYZPoint pA, XYZPoint pB, double dEpsilon)
        {
            if (!SameValue(pA.X, pB.X, dEpsilon) || !SameValue(pA.Y, pB.Y, dEpsilon))
                return false;
            if (pA.Z.IsValue != pB.Z.IsValue)
                return false;
            if (pA.Z.IsValue && pB.Z.IsValue)
            {
                if (!SameValue(pA.Z.Value, pB.Z.Value, dEpsilon))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Only the plan coordinates are forwarded; Z plays no part.
        /// </summary>
        public static void Versore(XYZPoint p1, XYZPoint p2, out double dU, out double dV, out double dUP, out double dVP, out double dDist)
        { Versore(p1.X, p1.Y, p2.X, p2.Y, out dU, out dV, out dUP, out dVP, out dDist); }
        /// <summary>
        /// Returns the unit direction (dU,dV) from point 1 to point 2, its left normal (dUP,dVP) =
        /// (−dV,dU), which is the direction turned 90° counterclockwise, and the plan length.
        /// Example: (0,0)→(3,4) gives length 5, direction (0.6,0.8) and normal (−0.8,0.6).
        /// </summary>
        public static void Versore(double dX1, double dY1, double dX2, double dY2, out double dU, out double dV, out double dUP, out double dVP, out double dDist)
        {
            dU = dX2 - dX1; dV = dY2 - dY1; dDist = Math.Pow(dU, 2) + Math.Pow(dV, 2);
            // The test is on the squared length, so points closer than about 3.2e-4 count as
            // coincident. They get the +X axis (1,0), normal (0,1) and length 0, and callers such
            // as XY2DistSq treat that zero length as a degenerate segment.
            if (dDist > 0.0000001)
            {
                dDist = Math.Sqrt(dDist); dU = dU / dDist; dV = dV / dDist; dUP = -dV; dVP = dU;
            }
            else
            { dU = 1; dV = 0; dUP = 0; dVP = 1; dDist = 0; }
        }
        public static double Distance2D(XYZPoint p1, XYZPoint p2)
        { return Distance2D(p1.X, p1.Y, p2.X, p2.Y); }
        /// <summary>
        /// The positive test returns 0 for coincident points, and also for NaN input, because NaN
        /// &gt; 0 is false.
        /// </summary>
        public static double Distance2D(double dX1, double dY1, double dX2, double dY2)
        {
            double dAT = Math.Pow(dX1 - dX2, 2) + Math.Pow(dY1 - dY2, 2);
            if (dAT > 0)
                return Math.Sqrt(dAT);
            return 0;
        }
        /// <summary>
        /// Great-circle (haversine) distance in meters between two latitude/longitude pairs. The
        /// inputs go straight into Math.Sin and Math.Cos, so they must be in radians, not degrees.
        /// </summary>
        public static double Distance2DLatLng(double dlat1, double dlng1, double dlat2, double dlng2)
        {
            double dLat = dlat2 - dlat1;
            double dLon = dlng2 - dlng1;

            // a is the haversine of the central angle and c the central angle itself in radians,
            // which the radius then scales to meters.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(dlat1) * Math.Cos(dlat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            return 6378137 * c; // Raggio equatoriale della terra
        }
        /// <summary>
        /// Uses the full 3D length only when both points carry an elevation; otherwise it returns
        /// the plan length, and the result does not show which one was used.
        /// </summary>
        public static double Distance3D(XYZPoint p1, XYZPoint p2)
        {
            if (p1.Z.IsValue && p2.Z.IsValue)
                return Distance3D(p1.X, p1.Y, p1.Z.Value, p2.X, p2.Y, p2.Z.Value);
            return Distance2D(p1.X, p1.Y, p2.X, p2.Y);
        }
        public static double Distance3D(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2)
        {
            double dAT = Math.Pow(dX1 - dX2, 2) + Math.Pow(dY1 - dY2, 2) + Math.Pow(dZ1 - dZ2, 2);
            if (dAT > 0)
                return Math.Sqrt(dAT);
            return 0;
        }
        /// <summary>
        /// Direction of point 1→2 in radians, counterclockwise from +X, in [0, 2π). Coincident
        /// points give 0, because Versore then returns (1,0).
        /// </summary>
        public static double SegmentAngle(double dX1, double dY1, double dX2, double dY2)
        {
            double U, V, UP, VP, D;
            Versore(dX1, dY1, dX2, dY2, out U, out V, out UP, out VP, out D);
            return Versore2Ang(U, V);
        }
        public static double SegmentAngle(XYZPoint p1, XYZPoint p2)
        { return SegmentAngle(p1.X, p1.Y, p2.X, p2.Y); }
        /// <summary>
        /// Swaps the components before Versore2Ang, so the angle is measured from +Y (north),
        /// turning clockwise toward +X. Examples: (0,0)→(1,0) gives π/2 and (0,0)→(0,−1) gives π.
        /// </summary>
        public static double SegmentAzimut(double dX1, double dY1, double dX2, double dY2)
        {
            double U, V, UP, VP, D;
            Versore(dX1, dY1, dX2, dY2, out U, out V, out UP, out VP, out D);
            return Versore2Azimut(U, V);
        }
        /// <summary>
        /// Averages X and Y. The elevation is averaged only when both ends have one; otherwise the
        /// midpoint is marked as having no Z, with Value 0. p is assigned field by field, so every
        /// field must be set before it is returned.
        /// </summary>
        public static XYZPoint CalcMediumPoint(XYZPoint p1, XYZPoint p2)
        {
            XYZPoint p;
            p.X = (p1.X + p2.X) / 2; p.Y = (p1.Y + p2.Y) / 2;
            if (p1.Z.IsValue && p2.Z.IsValue)
            { p.Z.Value = (p1.Z.Value + p2.Z.Value) / 2; p.Z.IsValue = true; }
            else
            { p.Z.Value = 0; p.Z.IsValue = false; }
            return p;
        }
        /// <summary>
        /// Turns a direction vector into an angle in [0, 2π). Atan2 results below 0 are lifted by
        /// 2π, e.g. (0.6,−0.8) → about 5.356. A zero dU is handled separately: it gives π/2 for dV
        /// ≥ 0, including the zero vector, and 3π/2 for dV &lt; 0.
        /// </summary>
        public static double Versore2Ang(double dU, double dV)
        {
            double dAng;
            if (dU != 0) { dAng = Math.Atan2(dV, dU); if (dAng < 0) dAng += 2 * Math.PI; }
            else
            {
                dAng = Math.PI / 2;
                if (dV < 0) dAng += Math.PI;
            }
            return dAng;
        }
        /// <summary>
        /// Reflects the direction about the line y = x before converting, which turns a
        /// counterclockwise-from-east angle into a clockwise-from-north one.
        /// </summary>
        public static double Versore2Azimut(double dU, double dV)
        { return Versore2Ang(dV, dU); }
        /// <summary>
        /// Unsigned angle at vertex pB between the rays pB→pA and pB→pC, in [0, π]; note that the
        /// vertex is the first argument. It takes Atan2 of the cross and dot products, which needs
        /// no division by the ray lengths. Example: B(0,0), A(1,0), C(0,1) gives dot 0 and cross 1,
        /// so the angle is π/2.
        /// </summary>
        public static double CalcAngle(XYZPoint pB, XYZPoint pA, XYZPoint pC)
        {
            double dC, dAng;
            double xABsq, yABsq, xCBsq, yCBsq, BC_F;
            xABsq = pA.X - pB.X;
            yABsq = pA.Y - pB.Y;
            xCBsq = pC.X - pB.X;
            yCBsq = pC.Y - pB.Y;
            // BC_F holds the dot product, and dC the z of the cross product, of the rays B→A and
            // B→C.
            BC_F = xABsq * xCBsq + yABsq * yCBsq;
            dC = xABsq * yCBsq - yABsq * xCBsq;
            dAng = Math.Abs(Math.Atan2(dC, BC_F));
            return dAng;
        }
        /// <summary>
        /// Clockwise sweep from ray pB→pA to ray pB→pC, in [0, 2π]. When A, B, C turn clockwise,
        /// the small angle is replaced by 2π minus it. Example with B at the origin and A(1,0):
        /// C(0,−1) gives π/2, while C(0,1) gives 3π/2. Collinear points keep CalcAngle's 0 or π.
        /// </summary>
        public static double CalcAngleClockwise(XYZPoint pB, XYZPoint pA, XYZPoint pC)
        {
            double dAng = CalcAngle(pB, pA, pC);
            if (CheckClockwise(pA.X, pA.Y, pB.X, pB.Y, pC.X, pC.Y))
                dAng = AdjustAngle(2 * Math.PI - dAng, AngleType.atRadians);
            return dAng;
        }

        /// <summary>
        /// Wraps an angle given in unit at into [0, 2π] of that unit, working in radians. The upper
        /// bound is inclusive: 720° becomes 4π, loses one turn to reach 2π, stops there and returns
        /// 360; −90° returns 270. Each loop pass removes one turn, so the run time grows with the
        /// number of turns. For DMS types the value is treated as radians, because the conversions
        /// leave it unchanged.
        /// </summary>
        public static double AdjustAngle(double dAngle, AngleType at)
        {
            dAngle = AngleTypeToRadians(dAngle, at);
            if (IsZero(dAngle, 1e-9)) // Angolo interpretato come nullo
                dAngle = 0;
            while (dAngle < 0) dAngle += 2 * Math.PI;
            while (dAngle > 2 * Math.PI) dAngle -= 2 * Math.PI;
            return RadiansToAngleType(dAngle, at);
        }

        /// <summary>
        /// Only degrees and grads are scaled. atRadians and both DMS types return the radians
        /// unchanged, and AngleToString relies on this when it formats atRadians.
        /// </summary>
        public static double RadiansToAngleType(double dAngle, AngleType at)
        {
            switch (at)
            {
                case AngleType.atDegree: return dAngle * 180 / Math.PI;
                case AngleType.atGrades: return dAngle * 200 / Math.PI;
            }
            return dAngle;
        }
        /// <summary>
        /// Inverse of RadiansToAngleType, with the same pass-through for radians and the DMS types.
        /// 200 grads make π, so 100 grads → π/2.
        /// </summary>
        public static double AngleTypeToRadians(double dAngle, AngleType at)
        {
            switch (at)
            {
                case AngleType.atDegree: return dAngle * Math.PI / 180;
                case AngleType.atGrades: return dAngle * Math.PI / 200;
            }
            return dAngle;
        }
        /// <summary>
        /// Splits an angle in radians into degrees, minutes and seconds. Only dG carries the sign;
        /// minutes and seconds are magnitudes. An angle between −1° and 0 therefore has a zero
        /// degree part, so its sign can only be read from the input; this is why AngleToString
        /// checks the input value again. Example: 1.5 rad → 85.9437° → 85°, 56', about 37.21".
        /// </summary>
        public static void RadiansToDMS(double dAng, int iSecDigits, out double dG, out double dP, out double dS)
        {
            int iSign = Math.Sign(dAng);
            if (iSign == 0) iSign = 1;
            dAng = dAng * 180 / Math.PI;
            double dV0 = Math.Abs(dAng);
            // The casts truncate the absolute value, so each fraction passed on to the next step
            // lies in [0, 1).
            dG = (int)dV0;
            double dV1 = (dV0 - dG) * 60;
            dP = (int)dV1;
            // Carries a full 60 minutes into the degrees if the truncation ever yields it.
            if (dP == 60)
            {
                dG = dG + 1;
                dP = 0;
            }
            dS = (dV1 - dP) * 60;
            // Seconds are rounded here only when zero decimals are asked for. For other precisions
            // the unrounded value is returned, and the caller's formatting rounds it.
            if (iSecDigits == 0)
                dS = System.Math.Round(dS);
            // Rounding, or floating error within 0.0001, can produce 60 seconds. This step carries
            // them into the minutes, and 60 minutes into the degrees. Example at zero decimals:
            // 10°59'59.6" rounds to 60" and becomes 11°00'00".
            if (SameValue(dS,60,0.0001))
            {
                dP++;
                dS = 0;
                if (dP == 60)
                {
                    dG++;
                    dP = 0;
                }
            }
            dG = dG * iSign;
        }
        /// <summary>
        /// Converts between a counterclockwise-from-east angle and a clockwise-from-north one with
        /// π/2 − a, wrapped into [0, 2π]. The formula undoes itself: 0 → π/2 and π/2 → 0; π → 3π/2.
        /// </summary>
        public static double RadToTopoRad(double dAngle)
        { return AdjustAngle(Math.PI / 2 - dAngle, AngleType.atRadians); }

        /// <summary>
        /// Wraps into [0, 360] by default, so −90° comes back as 270.
        /// </summary>
        public static double RadiansToDegrees(double dAngle)
        { return RadiansToDegrees(dAngle, true); }
        public static double RadiansToDegrees(double dAngle, bool bAdjust)
        {
            if (bAdjust) return AdjustAngle(dAngle * 180 / Math.PI, AngleType.atDegree);
            return dAngle * 180 / Math.PI;
        }

        /// <summary>
        /// Always wraps into [0, 2π]: −90° gives 3π/2. Use the bAdjust overload with false to keep
        /// a signed result.
        /// </summary>
        public static double DegreesToRadians(double dAngle)
        { return AdjustAngle(dAngle * Math.PI / 180, AngleType.atRadians); }
        public static double DegreesToRadians(double dAngle, bool bAdjust)
        {
            if (bAdjust) return AdjustAngle(dAngle * Math.PI / 180, AngleType.atRadians);
            return (dAngle * Math.PI / 180);
        }

        /// <summary>
        /// Both grads conversions always wrap: 400 grads stays 2π because the bound is inclusive,
        /// and −100 grads becomes 3π/2.
        /// </summary>
        public static double GradsToRadians(double dAngle)
        { return AdjustAngle(dAngle * Math.PI / 200, AngleType.atRadians); }
        public static double RadiansToGrads(double dAngle)
        { return AdjustAngle(dAngle * 200 / Math.PI, AngleType.atGrades); }

        /// <summary>
        /// True when A→B→C turns clockwise with the y axis up, that is, when the z of (B−A)×(C−A)
        /// is negative. Example: A(0,0), B(1,0), C(0,−1) gives −1, so true. Collinear points give
        /// false. The catch matters because Math.Sign throws ArithmeticException for NaN; such
        /// input then counts as not clockwise.
        /// </summary>
        public static bool CheckClockwise(double dAX, double dAY, double dBX, double dBY, double dCX, double dCY)
        {
            try
            {
                double dSign = (dBX - dAX) * (dCY - dAY) - (dCX - dAX) * (dBY - dAY);
                return (Math.Sign(dSign) < 0);
            }
            catch { return false; }
        }

        /// <summary>
        /// Formats an angle held in radians. With adNorthCounterclockwise and a non-delta value,
        /// the angle is first turned into its north-based form by π/2 − a and wrapped; deltas are
        /// differences and skip this step. atDegreeDMS gives degrees, two-digit minutes and
        /// seconds, with °, ' and " marks or with space separators. atDegreeDMSInput gives the
        /// compact form that StringToAngle reads back. Every other type is scaled by
        /// RadiansToAngleType and printed with iDigits decimals and an optional r, d or c letter.
        /// </summary>
        public static string AngleToString(double dValue, AngleType aType, AngleDirection aDir, int iDigits, bool bDelta, bool bAddUnit)
        {
            string sValue = "";
            if ((aDir == AngleDirection.adNorthCounterclockwise) && (!bDelta))
                dValue = AdjustAngle(Math.PI / 2 - dValue, AngleType.atRadians);
            if ((aType == AngleType.atDegreeDMS) || (aType == AngleType.atDegreeDMSInput))
            {
                double dG, dP, dS;
                RadiansToDMS(dValue, iDigits, out dG, out dP, out dS);
                if (aType == AngleType.atDegreeDMS)
                {
                    sValue = dG.ToString("F0");
                    if (bAddUnit)
                        sValue += '°';
                    else
                        sValue += ' ';

                    // Minutes are padded to two digits, so 5' prints as 05'.
                    string sTemp = dP.ToString("F0").PadLeft(2, '0');
                    if (bAddUnit)
                        sTemp += '\'';
                    else
                        sTemp += ' ';

                    string sSeconds;
                    // Padding to 3 + iDigits keeps two integer digits: 5.25" with two decimals is
                    // four characters long and becomes 05.25.
                    if (iDigits > 0)
                        sSeconds = dS.ToString("F" + Convert.ToString(iDigits), Common.nfs.nfi).PadLeft(3 + iDigits, '0');
                    else
                        sSeconds = dS.ToString("F0").PadLeft(2, '0');
                    if (bAddUnit)
                        sSeconds += '"';

                    sValue = sValue + sTemp + sSeconds;
                    // A negative input whose degree part printed without a minus, as happens when
                    // the angle is smaller than 1° in size, gets the sign added in front.
                    if ((dValue < 0) && (sValue.IndexOf('-') < 0))
                        sValue = "-" + sValue;
                }
                else if (aType == AngleType.atDegreeDMSInput)
                {
                    // Compact form: degrees, the decimal separator, two-digit minutes, then the
                    // seconds digits with their own separator removed. With a dot separator,
                    // 12°34'56.7891" becomes 12.34567891.
                    string sDeg = dG.ToString("F0", Common.nfs.nfi);
                    string sMin = dP.ToString("F0", Common.nfs.nfi).PadLeft(2, '0');
                    // In this form seconds always get four decimals, whatever iDigits says, so the
                    // text read back keeps 0.0001" resolution.
                    string sSec = dS.ToString("F4", Common.nfs.nfi);
                    string sSec1, sSec2;
                    // Splits the seconds at the separator, so the two-digit integer part and the
                    // decimals can be joined without it.
                    int iPos = sSec.IndexOf(Common.DecimalSeparator);
                    if (iPos >= 0)
                    {
                        sSec1 = sSec.Substring(0, iPos).PadLeft(2, '0');
                        sSec2 = sSec.Substring(iPos + 1);
                    }
                    else
                    {
                        sSec1 = sSec.PadLeft(2, '0');
                        sSec2 = "";
                    }
                    sValue = sDeg + Common.DecimalSeparator + sMin + sSec1 + sSec2;

                    if ((dValue < 0) && (sValue.IndexOf('-') < 0))
                        sValue = "-" + sValue;
                }
            }
            else
            {
                // For atRadians this is a pass-through, so radians are printed as the caller gave
                // them, wrapped or not.
                dValue = RadiansToAngleType(dValue, aType);
                sValue = dValue.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                if (bAddUnit)
                {
                    switch (aType)
                    {
                        case AngleType.atRadians: sValue += RADIANS_SUFFIX; break;
                        case AngleType.atDegree: sValue += DEGREE_SUFFIX; break;
                        case AngleType.atGrades: sValue += GONS_SUFFIX; break;
                    }
                }
            }
            return sValue;
        }// fine Function

        /// <summary>
        /// Turns compact input text D.MMSSss into a readable D°MM'SS.ss" string. Example:
        /// 12.34567891 → 12°34'56.7891". Partial input stays partial: 12.3 gives 12°3 with no
        /// minute mark, and 12.3456 gives 12°34'56 with no second mark, because the closing " is
        /// added only when decimal seconds follow. Text without a separator is returned unchanged.
        /// </summary>
        public static string FormatInputAngle(string sValue)
        {
            string sRes;
            int iPos = sValue.IndexOf(Common.DecimalSeparator);
            // A leading separator gets a 0 in front so the degree part is never empty: .30 becomes
            // 0.30 and then 0°30'.
            if (iPos == 0) { sValue = "0" + sValue; iPos = sValue.IndexOf(Common.DecimalSeparator); }
            if (iPos >= 0)
            {
                sRes = sValue.Substring(0, iPos) + '°';
                if (iPos + 1 < sValue.Length)
                {
                    sValue = sValue.Substring(iPos + 1);
                    if (sValue.Length >= 2)
                    {
                        sRes = sRes + sValue.Substring(0, 2) + '\'';
                        sValue = sValue.Substring(2);
                        if (sValue.Length >= 2)
                        {
                            sRes = sRes + sValue.Substring(0, 2);
                            sValue = sValue.Substring(2);
                            if (sValue.Length > 0)
                                sRes = sRes + Common.DecimalSeparator + sValue + '"';
                        }
                        else
                            sRes = sRes + sValue;
                    }
                    else
                        sRes = sRes + sValue;
                }
            }
            else
                sRes = sValue;
            return sRes;
        }
        #endregion
        #region Latitude / Longitude conversions
        /// <summary>
        /// Formats a latitude or longitude in radians as AngleToString does, but never applies the
        /// north-based conversion. With units, a hemisphere letter goes in front and any minus is
        /// removed. Only values above 0 get N or E, so 0 is labelled S or W. Without units the
        /// signed text is returned.
        /// </summary>
        public static string LatLongToString(double dValue, AngleType angleType, int iDigits, bool bLat, bool bAddUnit)
        {
            string sValue = AngleToString(dValue, angleType, AngleDirection.adEastCounterclockwise, iDigits, false, bAddUnit);
            if (bAddUnit)
            {
                if (bLat)
                {
                    if (dValue > 0)
                        sValue = "N " + sValue;
                    else
                    {
                        sValue = sValue.Replace("-", "");
                        sValue = "S " + sValue;
                    }
                }
                else
                {
                    if (dValue > 0)
                        sValue = "E " + sValue;
                    else
                    {
                        sValue = sValue.Replace("-", "");
                        sValue = "W " + sValue;
                    }
                }
            }
            return sValue;
        }
        /// <summary>
        /// Parses angle text into radians; it is the inverse of AngleToString for the same type,
        /// direction and delta flag. bError is set only when a number fails to parse, and empty
        /// text gives 0 without error.
        /// </summary>
        public static double StringToAngle(string sValue, AngleType aType, AngleDirection aDir, bool bDelta, out bool bError)
        {
            bError = false;
            double dValue = 0;
            if (sValue.Length > 0)
            {
                // If the last character is not an ASCII digit (codes 48–57), it is dropped as a
                // unit mark such as ", ', °, r, d or c. Only that one character is removed.
                int iP = sValue[sValue.Length - 1];
                if ((iP < 48) || (iP > 57))
                    sValue = sValue.Substring(0, sValue.Length - 1);
                if ((aType == AngleType.atDegreeDMS) || (aType == AngleType.atDegreeDMSInput))
                {
                    string sDegree = "0"; string sMin = "0"; string sSec = "0";
                    if (aType == AngleType.atDegreeDMS)
                    {
                        // DMS text is split in three: the degrees end at ° or, failing that, at
                        // the first space; the minutes end at ' or the next space; whatever
                        // follows is the seconds. Example: 12°34'56.7" loses its " above, then
                        // splits into 12, 34 and 56.7. A string with neither mark is read whole as
                        // degrees.
                        iP = sValue.IndexOf('°');
                        if (iP < 0)
                            iP = sValue.IndexOf(' ');
                        // iP > 0 requires at least one character before the mark, so a leading °
                        // or space is not taken as a separator and the whole text goes to degrees.
                        if (iP > 0)
                        {
                            sDegree = sValue.Substring(0, iP);
                            if (sValue.Length > iP)
                            {
                                sValue = sValue.Substring(iP + 1).Trim();
                                iP = sValue.IndexOf('\'');
                                if (iP < 0) iP = sValue.IndexOf(' ');
                                if (iP > 0)
                                {
                                    sMin = sValue.Substring(0, iP).Trim();
                                    if (sValue.Length > iP)
                                        sSec = sValue.Substring(iP + 1);
                                }
                                else
                                    sMin = sValue;
                            }
                        }
                        else
                            sDegree = sValue;
                    }
                    else if (aType == AngleType.atDegreeDMSInput)
                    {
                        // Compact DMSInput text is cut the same way FormatInputAngle cuts it: two
                        // characters of minutes, two of seconds and the rest as decimal seconds.
                        // 12.34567891 becomes 12, 34 and 56.7891, with the separator restored.
                        iP = sValue.IndexOf(Common.DecimalSeparator);
                        if (iP == 0) { sValue = "0" + sValue; iP = sValue.IndexOf(Common.DecimalSeparator); }
                        if (iP >= 0)
                        {
                            sDegree = sValue.Substring(0, iP);
                            if (iP + 1 < sValue.Length)
                            {
                                sValue = sValue.Substring(iP + 1);
                                if (sValue.Length >= 2)
                                {
                                    sMin = sValue.Substring(0, 2);
                                    sValue = sValue.Substring(2);
                                    if (sValue.Length >= 2)
                                    {
                                        sSec = sValue.Substring(0, 2);
                                        sValue = sValue.Substring(2);
                                        if (sValue.Length > 0)
                                            sSec = sSec + Common.DecimalSeparator + sValue;
                                    }
                                    else
                                        sSec = sValue;
                                }
                                else
                                    sMin = sValue;
                            }
                        }
                    }
                    bool bE1, bE2, bE3;
                        double dD = Common.StringToDouble(sDegree, out bE1);
                        double dM = Common.StringToDouble(sMin, out bE2);
                        double dS = Common.StringToDouble(sSec, out bE3);
                        if (!bE1 && !bE2 && !bE3)
                        {
                            // Minutes and seconds take the sign of the degrees. When the degrees
                            // are zero, the sign is read from a leading minus in the text, so
                            // -0°30' gives −0.5° rather than +0.5°.
                            int iSign = Math.Sign(dD);
                            if (iSign == 0)
                            {
                                if (sDegree.IndexOf('-') == 0)
                                    iSign = -1;
                                else
                                    iSign = 1;
                            }
                            // DegreesToRadians wraps into [0, 2π], so a negative angle arrives
                            // here as a positive value. For deltas, values past π are moved back
                            // below zero, which gives the range (−π, π]. Example: a −0.5° delta
                            // wraps to about 6.2745 and returns about −0.0087.
                            dValue = DegreesToRadians(dD + dM * iSign / 60.0 + dS * iSign / 3600.0);
                            if ((aDir == AngleDirection.adNorthCounterclockwise) && (!bDelta))
                                dValue = AdjustAngle(Math.PI / 2 - dValue, AngleType.atRadians);
                            else if (bDelta)
                            { if (dValue > Math.PI) dValue -= 2 * Math.PI; }
                        }
                        else
                            bError = true;
                }
                else
                {
                    // Non-DMS types read a plain number. Grads and degrees are converted and
                    // wrapped into [0, 2π]; atRadians is kept as typed. Unlike the DMS branch,
                    // this branch does not move deltas back below π.
                    dValue = Common.StringToDouble(sValue, out bError);
                    if (!bError)
                    {
                        if (aType == AngleType.atGrades)
                        {
                            dValue = GradsToRadians(dValue);
                        }
                        else if (aType == AngleType.atDegree)
                        {
                            dValue = DegreesToRadians(dValue);
                        }
                        if ((aDir == AngleDirection.adNorthCounterclockwise) && (!bDelta))
                            dValue = AdjustAngle(Math.PI / 2 - dValue, AngleType.atRadians);
                    }
                }
            }
            return dValue;
        }

        #endregion
        #region "Distanze"
        /// <summary>
        /// The international foot is exactly 0.3048 m.
        /// </summary>
        public static double FeetToMeter(double dFeet)
        { return dFeet * 0.3048; }
        public static double MeterToFeet(double dMeter)
        { return dMeter / 0.3048; }
        /// <summary>
        /// The US survey foot is 1200/3937 m, about 0.3048006096 m.
        /// </summary>
        public static double USFeetToMeter(double dFeet)
        { return dFeet * 0.3048006096; }
        public static double MeterToUSFeet(double dMeter)
        { return dMeter / 0.3048006096; }
        /// <summary>
        /// The inch is exactly 0.0254 m.
        /// </summary>
        public static double InchToMeter(double dInch)
        { return dInch * 0.0254; }
        public static double MeterToInch(double dMeter)
        { return dMeter / 0.0254; }
        public static double MillimeterToMeter(double dMillimeter)
        { return (dMillimeter / 1000); }
        public static double MeterToMillimeter(double dMeter)
        { return (dMeter * 1000); }
        /// <summary>
        /// Converts linear meters to the display unit. Meters and millimetres fall to the default
        /// and come back as meters, and the fractional feet units convert like their decimal forms.
        /// </summary>
        public static double MeterToUnit(double dMeter, DistanceUnits dType)
        {
            switch (dType)
            {
                case DistanceUnits.duFeet: case DistanceUnits.duFeetFractional: return MeterToFeet(dMeter);
                case DistanceUnits.duUSFeet: case DistanceUnits.duUSFeetFractional: return MeterToUSFeet(dMeter);
                case DistanceUnits.duInch: return MeterToInch(dMeter);
                default: return dMeter;
            }
        }
        /// <summary>
        /// Short label for each unit. StringToDistance maps the same strings back to units, so the
        /// two must stay in step. Unknown units give an empty label.
        /// </summary>
        public static string DistanceUnitToString(DistanceUnits dType)
        {
            switch (dType)
            {
                case DistanceUnits.duMeters: return "m";
                case DistanceUnits.duFeet: case DistanceUnits.duFeetFractional: return "if";
                case DistanceUnits.duUSFeet: case DistanceUnits.duUSFeetFractional: return "ft";
                case DistanceUnits.duInch: return "in";
                case DistanceUnits.duMillimeters: return "mm";
                default: return "";
            }
        }
        /// <summary>
        /// Formats a length given in meters in the chosen unit, with iDigits decimals and an
        /// optional label. The fractional feet units are converted, printed with the default
        /// ToString and then rewritten in place by FractionConverter; they get no label even when
        /// bAddUnit is set. A unit not listed returns an empty string.
        /// </summary>
        public static string DistanceToString(double dValue, DistanceUnits dType, int iDigits, bool bAddUnit)
        {
            string sValue = "";
            switch (dType)
            {
                case DistanceUnits.duMeters:
                        sValue = dValue.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                        if (bAddUnit)
                            sValue += "m";
                        break;
                case DistanceUnits.duFeet:
                    double dV1 = MeterToFeet(dValue);
                    sValue = dV1.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                        if (bAddUnit)
                            sValue += "if";
                        break;
                case DistanceUnits.duUSFeet:
                    double dV2 = MeterToUSFeet(dValue);
                    sValue = dV2.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                        if (bAddUnit)
                            sValue += "ft";
                        break;
                case DistanceUnits.duInch:
                    double dV3 = MeterToInch(dValue);
                    sValue = dV3.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                        if (bAddUnit)
                            sValue += "in";
                        break;
                case DistanceUnits.duMillimeters:
                    double dV4 = MeterToMillimeter(dValue);
                    sValue = dV4.ToString('F' + Convert.ToString(iDigits));
                        if (bAddUnit)
                            sValue += "mm";
                        break;
                case DistanceUnits.duFeetFractional:
                    double dV5 = MeterToFeet(dValue);
                    sValue = dV5.ToString();
                    FractionConverter.ReformatForFeetAndInches(ref sValue, true);
                        if (bAddUnit)
                            sValue += "";
                        break;
                    case DistanceUnits.duUSFeetFractional:
                        double dV6 = MeterToUSFeet(dValue);
                        sValue = dV6.ToString();
                        FractionConverter.ReformatForFeetAndInches(ref sValue, true);
                        if (bAddUnit)
                            sValue += "";
                        break;
                }
            return sValue;
        }

        /// <summary>
        /// Reads a length and returns it in meters. A trailing unit label (m, mm, in, if or ft)
        /// overrides dType; for if and ft, the fractional flag of the incoming dType is kept. An
        /// unknown label is cut off, but dType stays as it was. Example: 12.5FT with dType duFeet
        /// is lowered to 12.5ft, selects duUSFeet and returns 12.5 × 0.3048006096 ≈ 3.81001 m.
        /// </summary>
        public static double StringToDistance(string sValue, DistanceUnits dType, out bool bError)
        {
            if (sValue.Length > 0)
            {
                sValue = sValue.ToLower();
                string sUnit = "";
                int i;
                // Walks back from the end, collecting characters until it meets a digit, +, ., '
                // or ". The ' and " therefore stay with the number for the fractional parser. If
                // the text has no such character, the whole text becomes the unit.
                for (i = sValue.Length - 1; i >= 0; i--)
                {
                    if (((sValue[i] >= '0') && (sValue[i] <= '9')) || (sValue[i] == '+') || (sValue[i] == '.') || (sValue[i] == '\'') || (sValue[i] == '"'))
                        break;
                    sUnit = sValue[i] + sUnit;
                }
                if (sUnit.Length > 0)
                    sValue = sValue.Substring(0, sValue.Length - sUnit.Length);
                if (sUnit == "m") dType = DistanceUnits.duMeters;
                else if (sUnit == "in") dType = DistanceUnits.duInch;
                else if (sUnit == "mm") dType = DistanceUnits.duMillimeters;
                else if (sUnit == "if") { if (IsUnitFractional(dType)) dType = DistanceUnits.duFeetFractional; else dType = DistanceUnits.duFeet; }
                else if (sUnit == "ft") { if (IsUnitFractional(dType)) dType = DistanceUnits.duUSFeetFractional; else dType = DistanceUnits.duUSFeet; }
            }

            bError = false;
            double dValue = 0;
            // Fractional units go through FractionConverter.ArchitecturalAsReal, and its value is
            // then scaled from feet to meters; a false return sets bError.
            if (IsUnitFractional(dType))
            {
                        // gestione frazioni
                        if (FractionConverter.ArchitecturalAsReal(sValue, out dValue))
                        {
                            if (dType == DistanceUnits.duFeetFractional)
                                dValue = FeetToMeter(dValue);
                            else if (dType == DistanceUnits.duUSFeetFractional)
                                dValue = USFeetToMeter(dValue);
                        }
                        else
                            bError = true;
                }
            else
            {
                        // Decimal units parse a plain number and scale it to meters; meters are
                        // kept as read.
                        dValue = Common.StringToDouble(sValue, out bError);
                        if (dType == DistanceUnits.duFeet)
                            dValue = FeetToMeter(dValue);
                        else if (dType == DistanceUnits.duUSFeet)
                            dValue = USFeetToMeter(dValue);
                        else if (dType == DistanceUnits.duInch)
                            dValue = InchToMeter(dValue);
                        else if (dType == DistanceUnits.duMillimeters)
                            dValue = MillimeterToMeter(dValue);
                }
            return dValue;
        }

        public static bool IsUnitFractional(DistanceUnits pDistanceUnit)
        {
            switch (pDistanceUnit)
            {
                case DistanceUnits.duFeetFractional:
                case DistanceUnits.duUSFeetFractional:
                return true;
                default:
                return false;
            }
        }
        /// <summary>
        /// Gives a short readable length. In meters: values under 1000 show whole meters (350m);
        /// from 1000 up to 100000 they show kilometres with one decimal (12345 → 12.3km); above
        /// that, whole kilometres (250000 → 250km). Negative values fall into the first case. Other
        /// units show the whole value with their label.
        /// </summary>
        public static string GetDistance(DistanceUnits dType, double dValue)
        {
            if (dType == DistanceUnits.duMeters)
            {
                if (dValue < 1000)
                    return DistanceToString(dValue, dType, 0, true);
                else if ((dValue >= 1000) && (dValue < 100000))
                    return DistanceToString(dValue / 1000, dType, 1, false) + "km";
                else
                    return DistanceToString(dValue / 1000, dType, 0, false) + "km";
            }
            return DistanceToString(dValue, dType, 0, true);
        }

        #endregion
        #region "Areee"
        /// <summary>
        /// Formats an area given in m². One linear factor is applied here and the second inside
        /// DistanceToString, so feet give square feet. The ² mark goes after the unit label, as in
        /// 12.50m².
        /// </summary>
        public static string AreaToString(double dValue, DistanceUnits dType, int iDigits, bool bAddUnit)
        {
            dValue = MeterToUnit(dValue, dType);
            string sValue = DistanceToString(dValue, dType, iDigits, bAddUnit);
            if (bAddUnit)
                sValue += "²";
            return sValue;
        }
        /// <summary>
        /// Strips a trailing ² (character code 178) and reads the rest as StringToDistance would,
        /// unit label included.
        /// </summary>
        public static double StringToArea(string sValue, DistanceUnits dType, out bool bError)
        {
            if (sValue.Length > 0)
            {
                sValue = sValue.ToLower();
                char cP = sValue[sValue.Length - 1];
                if (cP == 178)
                {
                    sValue = sValue.Substring(0, sValue.Length - 1);
                    return StringToDistance(sValue, dType, out bError);
                }
                else
                    return StringToDistance(sValue, dType, out bError);
            }
            else
                return StringToDistance(sValue, dType, out bError);
        }

        /// <summary>
        /// Returns true if two segments of the polyline cross at a point farther than 0.01 from all
        /// four of their endpoints; crossings at shared vertices and touching ends do not count.
        /// Every segment is tested against every other, so the cost grows with the square of the
        /// vertex count. The edge from the last point back to the first is tested only if the list
        /// already repeats the first point.
        /// </summary>
        public static bool CheckIntersections(List<XYZPoint> lstPnt)
        {
            bool bRes = false;
            XYZPoint[] pnt4 = new XYZPoint[4];
            XYZPoint pInt = new XYZPoint();
            pInt.Z.IsValue = false;
            for (int i1 = 0; i1 < lstPnt.Count - 1; i1++)
            {
                pnt4[0] = lstPnt[i1];
                pnt4[1] = lstPnt[i1 + 1];
                for (int i = 0; i < lstPnt.Count - 1; i++)
                {
                    if (i != i1)
                    {
                        pnt4[2] = lstPnt[i];
                        pnt4[3] = lstPnt[i + 1];
                        if (IntersectSegments(pnt4[0].X, pnt4[0].Y, pnt4[1].X, pnt4[1].Y, pnt4[2].X, pnt4[2].Y, pnt4[3].X, pnt4[3].Y, out pInt.X, out pInt.Y, out bRes))
                        {
                            if (bRes)
                            {
                                // Any endpoint within 0.01 of the crossing cancels it. This also
                                // rules out adjacent segments meeting at their common vertex.
                                for (int j = 0; j < 4; j++)
                                {
                                    if (SamePoint2D(pnt4[j], pInt, 0.01))
                                        bRes = false;
                                    if (!bRes)
                                        break;
                                }
                                if (bRes) break;
                            }
                        }
                    }
                }
                if (bRes)
                    break;
            }
            return bRes;
        }
        /// <summary>
        /// Computes the plan area, plan perimeter, 3D perimeter and vertex centroid of a polyline
        /// whose edges may be arcs. lstBulge is used only when its count equals lstPnt's; index i
        /// then holds the bulge of the edge from vertex i to i+1, and 0 means straight. With
        /// bCalcArea, a self-crossing outline returns false. An open outline is closed for the
        /// duration of the call by appending the first point and a 0 bulge, which are removed
        /// before returning. Fewer than two points return false.
        /// </summary>
        public static bool CalcArea(List<XYZPoint> lstPnt, List<double> lstBulge, bool bCalcArea, out double dArea, out double dPerimeter,
            out XDouble dPerimeter3D, out XYZPoint pPntBar)
        {
            bool bRes = false;
            dArea = 0;
            dPerimeter = 0;
            dPerimeter3D.Value = 0; dPerimeter3D.IsValue = true;
            pPntBar = new XYZPoint(0, 0, 0, false);
            if (lstPnt.Count > 1)
            {
                if (!bCalcArea || !CheckIntersections(lstPnt))
                {
                    bool bCleanClose = false;
                    if (bCalcArea)
                    {
                        // The bulge of the last original vertex then applies to this closing edge,
                        // because the loop reads each bulge one step late.
                        if (!SamePoint2D(lstPnt[0], lstPnt[lstPnt.Count - 1], 0.0001))
                        {
                            lstPnt.Add(lstPnt[0]);
                            if (lstBulge != null)
                                lstBulge.Add(0);
                            bCleanClose = true;
                        }
                    }
                    // dBulgeSave holds the bulge of the previous vertex, that is, of the edge now
                    // being finished.
                    double dBulgeSave = 0;
                    double dPrimoTermine = 0, dSecondoTermine = 0;
                    double dAreaBulge = 0;
                    bool bClock;
                    XYZPoint pPrec = new XYZPoint();
                    double dDist, dXC, dYC, dRadius, dAng1, dAng2, dFreccia;
                    for (int i = 0; i < lstPnt.Count; i++)
                    {
                        XYZPoint p = lstPnt[i];
                        if (i > 0)
                        {
                            dDist = Distance2D(p.X, p.Y, pPrec.X, pPrec.Y);
                            // Shoelace terms: each edge adds x_prev·y to the first sum and
                            // x·y_prev to the second. Example: the unit square
                            // (0,0),(1,0),(1,1),(0,1),(0,0) gives sums 2 and 0, so the area is 1.
                            // Arc edges still add their chord here; the extra arc segment comes
                            // from dAreaBulge.
                            dPrimoTermine += pPrec.X * p.Y; dSecondoTermine += p.X * pPrec.Y;
                            if (dBulgeSave == 0)
                            {
                                dPerimeter += dDist;
                                // The 3D length needs elevations on both ends. Once an edge lacks
                                // one, dPerimeter3D is marked absent, and every later straight
                                // edge lands in the else branch and keeps it at 0.
                                if (dPerimeter3D.IsValue && pPrec.Z.IsValue && p.Z.IsValue)
                                    dPerimeter3D.Value += Distance3D(pPrec.X, pPrec.Y, pPrec.Z.Value, p.X, p.Y, p.Z.Value);
                                else
                                {
                                    dPerimeter3D.Value = 0; dPerimeter3D.IsValue = false;
                                }
                            }
                            else
                            {
                                // If BulgeToArc fails because the three points are collinear, this
                                // edge adds neither length nor arc area; its chord still counts in
                                // the shoelace sums.
                                if (BulgeToArc(pPrec.X, pPrec.Y, p.X, p.Y, dBulgeSave, out dXC, out dYC, out dRadius, out dAng1, out dAng2, out bClock))
                                {
                                    // dDist now holds the plan arc length instead of the chord.
                                    dDist = CalcArcLength(dAng1, dAng2, dRadius, bClock);
                                    dPerimeter += dDist;
                                    // Signed sagitta: half the chord times the bulge.
                                    dFreccia = BulgeToFreccia(pPrec.X, pPrec.Y, p.X, p.Y, dBulgeSave, out bClock);
                                    // The circular segment area equals the sector minus the
                                    // triangle from the centre to the chord, signed by the bulge
                                    // so that arcs bulging outward add and inward arcs subtract.
                                    // (dRadius − |sagitta|) is the distance from the centre to the
                                    // chord. The chord length is recomputed here, because dDist
                                    // at this point holds the arc length.
                                    dAreaBulge = dAreaBulge + (CalcArcArea(dAng1, dAng2, dRadius, bClock) - (dRadius - Math.Abs(dFreccia)) * Distance2D(pPrec.X, pPrec.Y, p.X, p.Y) / 2) * Math.Sign(dBulgeSave);

                                    // Calcola Perimetro 3D usando il punto medio dell'arco
                                    XYZPoint pMedio = CalcArcMediumPoint(new XYZPoint(dXC, dYC, 0, true), dRadius, dAng1, dAng2);
                                    // Interpolazione Quota
                                    pMedio.Z.Value = Interpolate(0, pPrec.Z.Value, dDist, p.Z.Value, dDist / 2);
                                    // The 3D arc length is measured in the plane through the
                                    // start, the mid-arc point and the end. The mid point takes
                                    // the average of the two end elevations (Interpolate at half
                                    // the length). The three points are mapped to 2D with
                                    // Plane.Project, a circle is fitted through them, and its arc
                                    // from the first to the last mapped point is measured.
                                    Plane pl = new Plane(pPrec, pMedio, p);
                                    Point2D p3 = pl.Project(Utility.XYZPoint2Point3D(pPrec));
                                    Point2D p1 = pl.Project(Utility.XYZPoint2Point3D(pMedio));
                                    Point2D p2 = pl.Project(Utility.XYZPoint2Point3D(p));
                                    Points2Circle(p3.X, p3.Y, p1.X, p1.Y, p2.X, p2.Y, out dXC, out dYC, out dRadius);
                                    // The arc direction is recomputed from the three mapped points
                                    // rather than reused from the plan arc.
                                    bClock = CheckClockwise(p3.X, p3.Y, p1.X, p1.Y, p2.X, p2.Y);
                                    dPerimeter3D.Value += CalcArcLength(dXC, dYC, p3.X, p3.Y, p2.X, p2.Y, dRadius, bClock);
                                }
                            }
                            // The centroid sums skip index 0, so in a closed ring each distinct
                            // vertex is counted once.
                            pPntBar.X = pPntBar.X + p.X;
                            pPntBar.Y = pPntBar.Y + p.Y;
                            // Elevations enter the centroid only while the 3D perimeter is still
                            // valid and this vertex has one.
                            if (dPerimeter3D.IsValue && p.Z.IsValue)
                            {
                                pPntBar.Z.IsValue = true;
                                pPntBar.Z.Value = pPntBar.Z.Value + p.Z.Value;
                            }
                        }
                        pPrec = p;
                        if (lstBulge != null && lstBulge.Count == lstPnt.Count) dBulgeSave = lstBulge[i];
                        else dBulgeSave = 0;
                    } //Next i
                    // Dividing by Count − 1 matches the number of vertices summed. For an open
                    // polyline passed with bCalcArea false, the first vertex is left out of the
                    // average.
                    pPntBar.X = pPntBar.X / (lstPnt.Count - 1);
                    pPntBar.Y = pPntBar.Y / (lstPnt.Count - 1);
                    if (pPntBar.Z.IsValue)
                        pPntBar.Z.Value = pPntBar.Z.Value / (lstPnt.Count - 1);
                    // The arc area is added to the signed chord area before taking the absolute
                    // value, so vertex order, whether clockwise or counterclockwise, does not
                    // change the result.
                    dArea = Math.Abs((dPrimoTermine - dSecondoTermine) / 2.0 + dAreaBulge);
                    // Removes the temporary closing point and bulge, so the caller's lists are as
                    // they were.
                    if (bCleanClose)
                    {
                        lstPnt.RemoveAt(lstPnt.Count - 1);
                        if (lstBulge != null)
                            lstBulge.RemoveAt(lstBulge.Count - 1);
                    }
                    bRes = true;
                }
            }
            return bRes;
        }
        #endregion
        #region "Volumi"
        /// <summary>
        /// Formats a volume given in m³. Feet units are shown as cubic yards with a cu.yards label.
        /// Every other unit goes to DistanceToString, with ³ added after the label.
        /// </summary>
        public static string VolumeToString(double dValue, DistanceUnits dType, int iDigits, bool bAddUnit)
        {
            switch (dType)
            {
                case DistanceUnits.duFeet: case DistanceUnits.duFeetFractional:
                    case DistanceUnits.duUSFeet: case DistanceUnits.duUSFeetFractional:
                    {
                        // 27 cubic feet make one cubic yard, so imperial volumes are shown in
                        // cubic yards.
                        // Two linear factors here and the third in DistanceToString give cubic units.
                        dValue = MeterToUnit(MeterToUnit(dValue, dType), dType) / 27;
                        // Example: 1 m³ gives 10.7639 after two factors and 0.39866 after dividing
                        // by 27; DistanceToString's third factor then gives about 1.30795 cubic
                        // yards.
                        string ris = DistanceToString(dValue, dType, iDigits, false);
                        if (bAddUnit)
                            ris += " cu.yards";
                        return ris;
                    }
                default:
                    {
                        string ris = DistanceToString(dValue, dType, iDigits, bAddUnit);
                        if (bAddUnit)
                            ris += "³";
                        return ris;
                    }
            }
        }
        #endregion
        #region "Stazioni"
        /// <summary>
        /// Formats a chainage given in meters. The unit conversion comes first, so the km and 20
        /// groupings apply to the converted value. stStandard prints the plain number. stKm writes
        /// the whole thousands, a + (or - for negatives) and the remainder; st20 does the same with
        /// groups of 20. An unknown type returns an empty string.
        /// </summary>
        public static string StationToString(double dValue, DistanceUnits dUnit, StationType stType, int iDigits, bool bAddUnit)
        {
            string sUnit = "m";
            string sValue;
            int iSign;
            switch (dUnit)
            {
                case DistanceUnits.duFeet: case DistanceUnits.duFeetFractional:
                    dValue = MeterToFeet(dValue);
                    sUnit = "if";
                    break;
                case DistanceUnits.duUSFeet: case DistanceUnits.duUSFeetFractional:
                    dValue = MeterToUSFeet(dValue);
                    sUnit = "ft";
                    break;
                case DistanceUnits.duInch:
                    dValue = MeterToInch(dValue);
                    sUnit = "in";
                    break;
            }
            switch (stType)
            {
                case StationType.stStandard:
                    sValue = dValue.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                    if (bAddUnit) sValue = sValue + sUnit;
                    return sValue;
                case StationType.stKm:
                    iSign = Math.Sign(dValue);
                    dValue = Math.Abs(dValue);
                    int iKm = (int)(dValue / 1000.0);
                    double dRes = dValue - iKm * 1000;
                    sValue = dRes.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                    // The remainder is padded to 4 + iDigits characters, which is three integer
                    // digits plus the point and the decimals. With two decimals, 1005.2 gives
                    // 1+005.20 and 12345.678 gives 12+345.68. With zero decimals the pad is four
                    // digits, as in 1+0005.
                    sValue = sValue.PadLeft(4 + iDigits, '0');
                    if (iSign < 0)
                        sValue = iKm + "-" + sValue;
                    else
                        sValue = iKm + "+" + sValue;
                    if (bAddUnit) sValue = sValue + sUnit;
                    return sValue;
                case StationType.st20:
                    iSign = Math.Sign(dValue);
                    dValue = Math.Abs(dValue);
                    int iC = (int)(dValue / 20.0);
                    sValue = (dValue - iC * 20).ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                    // Here the pad is 3 + iDigits, leaving two integer digits: 125.5 with one
                    // decimal is 6 groups of 20 and 5.5, which gives 6+05.5.
                    sValue = sValue.PadLeft(3 + iDigits, '0');
                    if (iSign < 0)
                        sValue = iC + "-" + sValue;
                    else
                        sValue = iC + "+" + sValue;
                    if (bAddUnit) sValue = sValue + sUnit;
                    return sValue;
            }
            return "";
        }
        /// <summary>
        /// Reads chainage text back into a length. With a +, the count before it is multiplied by
        /// 1000 (stKm) or 20 (st20) and the remainder is added; with a -, the same sum is negated;
        /// with neither, the text is read as a plain distance. Example: 12+345.68 as stKm gives
        /// 12345.68. The remainder goes through StringToDistance in meters, so a unit label on it
        /// can change the scale. Only that remainder sets bError.
        /// </summary>
        public static double StringToStation(string sValue, StationType stType, out bool bError)
        {
            double dValue;
            switch (stType)
            {
                case StationType.st20:
                    {
                        int iP = sValue.IndexOf('+');
                        if (iP >= 0)
                            dValue = Common.StringToDouble(sValue.Substring(0, iP)) * 20 + StringToDistance(sValue.Substring(iP + 1), DistanceUnits.duMeters, out bError);
                        else
                        {
                            iP = sValue.IndexOf('-');
                            if (iP >= 0)
                                dValue = -(Common.StringToDouble(sValue.Substring(0, iP)) * 20 + StringToDistance(sValue.Substring(iP + 1), DistanceUnits.duMeters, out bError));
                            else
                                dValue = StringToDistance(sValue, DistanceUnits.duMeters, out bError);
                        }
                    }
                    
                    break;
                case StationType.stKm:
                    {
                        int iP=sValue.IndexOf('+');
                        if (iP >= 0)
                            dValue = Common.StringToDouble(sValue.Substring(0, iP)) * 1000 + StringToDistance(sValue.Substring(iP+1), DistanceUnits.duMeters, out bError);
                        else
                        {
                            iP = sValue.IndexOf('-');
                            if (iP >= 0)
                                dValue = -(Common.StringToDouble(sValue.Substring(0, iP)) * 1000 + StringToDistance(sValue.Substring(iP + 1), DistanceUnits.duMeters, out bError));
                            else
                                dValue = StringToDistance(sValue, DistanceUnits.duMeters, out bError);
                        }
                    }
                
                    break;
                default:
                    dValue = StringToDistance(sValue, DistanceUnits.duMeters, out bError);
                    break;
            }
            return dValue;
        }

        #endregion
        #region "Pendenze"
        /// <summary>
        /// Grade as rise over plan run: (0,0,10) to (4,3,11) gives 1/5 = 0.2. A plan run of 0.01 or
        /// less returns 0. Z.Value is read without checking IsValue.
        /// </summary>
        public static double CalcSlope(XYZPoint p1, XYZPoint p2)
        {
            double dD = Distance2D(p1, p2);
            if (IsZero(dD, 0.01))
                return 0;
            else
                return (p2.Z.Value - p1.Z.Value) / dD;
        }
        /// <summary>
        /// stRatio prints the ratio with the h/b suffix; stPercent multiplies by 100 and adds %;
        /// other types give an empty string. Example: 0.2 with two decimals gives 0.20h/b or
        /// 20.00%.
        /// </summary>
        public static string SlopeToString(double dValue, SlopeType stType, int iDigits, bool bAddUnit)
        {
            string sValue = "";
            switch (stType)
            {
                case SlopeType.stRatio:
                    sValue = dValue.ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                    if (bAddUnit)
                        sValue = sValue + Maths.SLOPE_SUFFIX;
                    break;
                case SlopeType.stPercent:
                    sValue = (dValue * 100).ToString('F' + Convert.ToString(iDigits), Common.nfs.nfi);
                    if (bAddUnit)
                        sValue = sValue + '%';
                    break;
            }
            return sValue;
        }

        /// <summary>
        /// Parses slope text into a ratio. It accepts a plain number, a fraction such as 1/5 (→
        /// 0.2), and a trailing % or h/b suffix. For stPercent the final value is divided by 100,
        /// fractions included, so 1/5 gives 0.002. A zero denominator or an unreadable part sets
        /// bError and returns 0.
        /// </summary>
        public static double StringToSlope(string sValue, SlopeType stType, out bool bError)
        {
            bError = false;
            // Empty text becomes 0, so the read of the last character below has something to
            // index.
            if (sValue == "") sValue = "0";
            sValue = sValue.ToLower();
            char cP = sValue[sValue.Length - 1];
            if (cP == '%')
                sValue = sValue.Substring(0, sValue.Length - 1);
            else if (sValue.IndexOf(Maths.SLOPE_SUFFIX) > 0)
            {
                // The suffix itself contains /, so it must be cut off before the fraction search.
                // It is cut only when it ends the string and does not start it.
                if (sValue.IndexOf(Maths.SLOPE_SUFFIX) == sValue.Length - 3)
                    sValue = sValue.Substring(0, sValue.Length - 3);
            }
            double dValue;
            // iP > 0 needs text before the /, so a leading / falls through to the plain-number
            // parse.
            int iP = sValue.IndexOf('/');
            if (iP > 0)
            {
                double dH, dB;
                dH = Common.StringToDouble(sValue.Substring(0, iP), out bError);
                if (!bError)
                {
                    dB = Common.StringToDouble(sValue.Substring(iP + 1), out bError);
                    if (!bError)
                    {
                        if (dB != 0)
                            dValue = dH / dB;
                        else
                        {
                            dValue = 0;
                            bError = true;
                        }
                    }
                    else
                    {
                        dValue = 0;
                        bError = true;
                    }
                }
                else
                {
                    dValue = 0;
                    bError = true;
                }

            }
            else
                dValue = Common.StringToDouble(sValue, out bError);
            if (stType == SlopeType.stPercent)
            {
                dValue = dValue / 100;
                sValue = Convert.ToString(dValue, Common.nfs.nfi);
            }
            return dValue;
        }

        #endregion
        #region "Curve"
        /// <summary>
        /// Returns the signed sagitta of a bulged edge: half the chord times the bulge, where a
        /// negative bulge means clockwise. Example: a chord of 10 with bulge 1 gives 5, the height
        /// of a semicircle of radius 5.
        /// </summary>
        public static double BulgeToFreccia(double dX1, double dY1, double dX2, double dY2, double dBulge, out bool bClockwise)
        {
            double dXm = (dX1 + dX2) / 2, dYm = (dY1 + dY2) / 2;
            double dDist = Distance2D(dX1, dY1, dXm, dYm);
            bClockwise = (dBulge < 0);
            return (dDist * dBulge);
        }
        /// <summary>
        /// Converts a bulged edge into a centre, radius and start/end angles. The work is done
        /// relative to the first point to keep precision with large coordinates, and the centre is
        /// moved back at the end.
        /// </summary>
        public static bool BulgeToArc(double dX1, double dY1, double dX2, double dY2, double dBulge, out double dXc, out double dYc, out double dRadius, out double dAng1, out double dAng2, out bool bClockwise)
        {
            // traslo tutto nell'origine
            double dXOrig = dX1, dYOrig = dY1;
            dX1 = dX1 - dXOrig; dY1 = dY1 - dYOrig;
            dX2 = dX2 - dXOrig; dY2 = dY2 - dYOrig;

            double dXm = (dX1 + dX2) / 2, dYm = (dY1 + dY2) / 2;
            double dDist = Distance2D(dX1, dY1, dXm, dYm);
            double dFreccia = dDist * dBulge;
            bClockwise = dBulge < 0;
            double dXv, dYv, dDx, dDy;
            // The mid-arc point lies half the chord along the edge and one sagitta to its right,
            // because DistSq2XY subtracts the left normal. Example: (0,0)→(10,0) with bulge 1 puts
            // it at (5,−5). The circle through the three points has centre (5,0) and radius 5,
            // with angles π and 2π after correction.
            DistSq2XY(dX1, dY1, dX2, dY2, dDist, dFreccia, out dXv, out dYv, out dDx, out dDy);
            // Points2Circle fails for collinear points, which is the case for bulge 0; every
            // output is then zero and the result is false. Points2Circle also clears the shared
            // origin.
            if (Points2Circle(dX1, dY1, dXv, dYv, dX2, dY2, out dXc, out dYc, out dRadius))
            {
                CalcArcAngles(dXc, dYc, dX1, dY1, dX2, dY2, dRadius, bClockwise, out dAng1, out dAng2);
                dXc = dXc + dXOrig; dYc = dYc + dYOrig;
                return true;
            }
            else
            {
                dXc = 0; dYc = 0; dRadius = 0; dAng1 = 0; dAng2 = 0;
                bClockwise = false;
                return false;
            }
        }
        /// <summary>
        /// Start and end angles of an arc seen from its centre, each first in [0, 2π). They are
        /// then corrected so the end angle lies past the start in the arc's direction.
        /// </summary>
        public static void CalcArcAngles(double dXc, double dYc, double dX1, double dY1, double dX2, double dY2, double dRadius, bool bClockwise, out double dAng1, out double dAng2)
        {
            double U, V, UP, VP, D;
            Versore(dXc, dYc, dX1, dY1, out U, out V, out UP, out VP, out D);
            dAng1 = Versore2Ang(U, V);
            Versore(dXc, dYc, dX2, dY2, out U, out V, out UP, out VP, out D);
            dAng2 = Versore2Ang(U, V);
            CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);
        }
        /// <summary>
        /// After this, dAng2 ≥ dAng1 for counterclockwise arcs and dAng2 ≤ dAng1 for clockwise
        /// ones. The mean of the two is then the mid-arc angle, and their difference the signed
        /// sweep. Example: counterclockwise from 3π/2 to π/2 becomes 3π/2 to 5π/2.
        /// </summary>
        public static void CorrectArcAngles(bool bClockwise, ref double dAng1, ref double dAng2)
        {
            if (bClockwise)
            {
            if (dAng2 > dAng1)
                dAng2 = dAng2 - 2 * Math.PI;
            }
            else
            {
            if (dAng2 < dAng1)
                dAng2 = dAng2 + 2 * Math.PI;
            }
        }
        /// <summary>
        /// Finds the centre and radius of the circle through three points, solving the
        /// perpendicular-bisector equations by Cramer's rule with the first point moved to the
        /// origin. When the determinant is within 1e-6 of zero (collinear points), all outputs stay
        /// 0 and the result is false. Example: (0,0), (2,0), (0,2) give centre (1,1) and radius √2.
        /// </summary>
        public static bool Points2Circle(double dX1, double dY1, double dX2, double dY2, double dX3, double dY3,
            out double dXc, out double dYc, out double dRadius)
        {
            dXc = 0; dYc = 0; dRadius = 0;
            bool bRes = false;
            // The shared origin fields serve as scratch space here. ResetOrigin at the end leaves
            // m_bOrigin false, whatever origin a caller had set before for plane calls.
            SetOrigin(dX1, dY1);
            double dXa = dX1 - m_dOriginX;
            double dYa = dY1 - m_dOriginY;
            double dXb = dX2 - m_dOriginX;
            double dYb = dY2 - m_dOriginY;
            double dXc1 = dX3 - m_dOriginX;
            double dYc1 = dY3 - m_dOriginY;
            double dB_F = dXb * dXb + dYb * dYb;
            double dDiv1 = (dXa * dXa + dYa * dYa - dB_F) / 2.0;
            double dDiv2 = (dB_F - dXc1 * dXc1 - dYc1 * dYc1) / 2.0;
            // dDiv3 is the determinant of the two bisector equations and is zero exactly when the
            // points are collinear. The tolerance is absolute, so very small triangles are also
            // refused.
            double dDiv3 = (dXa - dXb) * (dYb - dYc1) - (dXb - dXc1) * (dYa - dYb);
            if (!IsZero(dDiv3, 1e-6))
            {
                dDiv3 = 1 / dDiv3;
                dXc = (dDiv1 *(dYb - dYc1) - dDiv2 *(dYa - dYb)) * dDiv3;
                dYc = ((dXa - dXb) *dDiv2 - (dXb - dXc1) *dDiv1) * dDiv3;
                dRadius = Math.Sqrt((dXc - dXa) * (dXc - dXa) + (dYc - dYa) * (dYc - dYa));
                dXc = dXc + m_dOriginX;
                dYc = dYc + m_dOriginY;
                bRes = true;
            }
            ResetOrigin();
            return bRes;
        }
        #endregion
        #region "Intersezioni"

        /// <summary>
        /// Tests a circle against an axis-aligned rectangle. The result is true when the circle's
        /// bounding square lies inside the rectangle. Otherwise, unless bFullIncluded is set, it is
        /// true only when some rectangle corners are within the radius and some are outside, so the
        /// circle boundary passes between corners. A circle that lies fully outside, encloses the
        /// whole rectangle, or cuts a side without reaching any corner gives false.
        /// </summary>
        public static bool CheckIntersectionCircleRect(bool bFullIncluded, XYZPoint pCenter, double dRadius, RectangleD rect)
        {
            bool bRes = false;
            if ((PointInRectangle(pCenter.X - dRadius, pCenter.Y - dRadius, rect) && (PointInRectangle(pCenter.X + dRadius, pCenter.Y + dRadius, rect))))
                bRes = true;
            else
            {
                if (!bFullIncluded)
                {
                    bool bEsterna = false, bInterna = false;
                    for(int i = 0; i < 4; i++)
                    {
                        // 4 casi
                        double d;
                        // The corners are visited in the order (X1,Y1), (X2,Y1), (X2,Y2), (X1,Y2).
                        // The loop stops once both kinds of corner have been seen.
                        if (i == 0)
                            d =Distance2D(pCenter.X, pCenter.Y, rect.X1, rect.Y1);
                        else if (i == 1)
                            d =Distance2D(pCenter.X, pCenter.Y, rect.X2, rect.Y1);
                        else if (i == 2)
                            d =Distance2D(pCenter.X, pCenter.Y, rect.X2, rect.Y2);
                        else if (i == 3)
                            d = Distance2D(pCenter.X, pCenter.Y, rect.X1, rect.Y2);
                        else
                            d = 0;
                        if (d > dRadius)
                        {
                            if (!bEsterna)
                                bEsterna = true;
                        }
                        if (d <= dRadius)
                        {
                            if (!bInterna)
                                bInterna = true;
                        }
                        if (bInterna)
                        {
                            if (bEsterna)
                                break;
                        }
                    }
                    bRes = (bInterna && bEsterna);
                }
                else
                    bRes = false;
            }
            return bRes;
        }
        /// <summary>
        /// Tests an arc against a rectangle. The arc counts as inside when both ends and the point
        /// at the mean angle are inside; that mid point is correct only if dAng1 and dAng2 are
        /// ordered as CorrectArcAngles leaves them. Otherwise, unless bCompleteIn is set, each side
        /// is intersected with the arc, and any hit lying on the side returns true.
        /// </summary>
        public static bool CheckIntersectionArcRect(bool bCompleteIn, XYZPoint pCenter, double dRadius, double dAng1, double dAng2, bool bClockwise, RectangleD rect)
        {
            bool bRes = false;
            XYZPoint p1, p2;
            CalcArcExtremePoints(pCenter, dRadius, dAng1, dAng2, out p1, out p2);
            double dAngMed = (dAng2 + dAng1) / 2;
            XYZPoint pMed;
            pMed.X = pCenter.X + dRadius * Math.Cos(dAngMed);
            pMed.Y = pCenter.Y + dRadius * Math.Sin(dAngMed);
            pMed.Z = pCenter.Z;
            bool bP1 = PointInRectangle(p1, rect);
            bool bP2 = PointInRectangle(p2, rect);
            bool bPM = PointInRectangle(pMed, rect);
            if ((bP1) && (bP2) && (bPM))
                bRes = true;
            else
            {
                if (!bCompleteIn)
                {
                    XYZPoint pInt1, pInt2;
                    int iNumInt;
                    bool bP1Int, bP2Int;
                    // 4 lati del rettangolo
                    for (int i = 0; i < 4; i++)
                    {
                        // Sides are visited bottom, right, top, left. bP1Int and bP2Int tell
                        // whether each arc hit lies within that side's length.
                        iNumInt = 0; bP1Int = false; bP2Int = false;
                        if (i == 0)
                            iNumInt = IntersectSegmentArc(rect.X1, rect.Y1, rect.X2, rect.Y1,
                                pCenter.X, pCenter.Y, dRadius, dAng1, dAng2, bClockwise,
                                out pInt1.X, out pInt1.Y, out bP1Int, out pInt2.X, out pInt2.Y, out bP2Int);
                        else if (i == 1)
                            iNumInt = IntersectSegmentArc(rect.X2, rect.Y1, rect.X2, rect.Y2,
                                pCenter.X, pCenter.Y, dRadius, dAng1, dAng2, bClockwise,
                                out pInt1.X, out pInt1.Y, out bP1Int, out pInt2.X, out pInt2.Y, out bP2Int);
                        else if (i == 2)
                            iNumInt = IntersectSegmentArc(rect.X2, rect.Y2, rect.X1, rect.Y2,
                                pCenter.X, pCenter.Y, dRadius, dAng1, dAng2, bClockwise,
                                out pInt1.X, out pInt1.Y, out bP1Int, out pInt2.X, out pInt2.Y, out bP2Int);
                        else
                            iNumInt = IntersectSegmentArc(rect.X1, rect.Y2, rect.X1, rect.Y1,
                                pCenter.X, pCenter.Y, dRadius, dAng1, dAng2, bClockwise,
                                out pInt1.X, out pInt1.Y, out bP1Int, out pInt2.X, out pInt2.Y, out bP2Int);
                        if (iNumInt >= 1)
                        {
                            if (bP1Int)
                                bRes = true;
                            else if (iNumInt >= 2)
                            {
                                if (bP2Int)
                                    bRes = true;
                            }
                        }
                        if (bRes)
                            break;
                    }
                }
                else
                    bRes = false;
            }
            return bRes;
        }
        /// <summary>
        /// Finds the tangent points from an external point to a circle. They lie on a second circle
        /// around the external point whose radius is the tangent length √(d² − r²), so the two
        /// circles are intersected. Example: centre (0,0), radius 3 and point (5,0) give tangent
        /// length 4 and tangent points (1.8, −2.4) and (1.8, 2.4). A point inside the circle gives
        /// 0.
        /// </summary>
        public static int PointTangentCircle(XYZPoint pCenter, double dRadius, XYZPoint pExtPoint, out XYZPoint pTang1, out XYZPoint pTang2)
        {
            int iNumInt = 0;
            pTang1 = new XYZPoint();
            pTang2 = new XYZPoint();
            double dX = pCenter.X - pExtPoint.X;
            double dY = pCenter.Y - pExtPoint.Y;
            double dDist = dX * dX + dY * dY;
            if (dDist >= dRadius * dRadius)
            {
                dDist = Math.Sqrt(dDist - dRadius * dRadius);
                iNumInt = IntersectCircles(pCenter, dRadius, pExtPoint, dDist, out pTang1, out pTang2);
            }
            return iNumInt;
        }

        public static int IntersectSegmentCircle(XYZPoint pC, double dRadius, XYZPoint p1, XYZPoint p2,
            out XYZPoint pInt1, out bool bInt1, out XYZPoint pInt2, out bool bInt2)
        {
            pInt1 = new XYZPoint();
            pInt2 = new XYZPoint();
            return IntersectSegmentCircle(pC.X, pC.Y, dRadius, p1.X, p1.Y, p2.X, p2.Y, out pInt1.X, out pInt1.Y, out bInt1, out pInt2.X, out pInt2.Y, out bInt2);
        }
        /// <summary>
        /// Intersects a circle with the line through a segment. The centre is projected onto the
        /// line (station dT, foot dXP,dYP), and the half-chord comes from Pythagoras, placing the
        /// points at dT ∓ dDist. The count refers to the infinite line; bInt1 and bInt2 say whether
        /// each point lies on the segment within 0.001. Example: centre (0,0), radius 5 and segment
        /// (−10,3)→(10,3) give foot (0,3), half-chord 4 and points (−4,3) and (4,3), both on the
        /// segment.
        /// </summary>
        public static int IntersectSegmentCircle(double dCX, double dCY, double dRadius, double dX1, double dY1, double dX2, double dY2,
            out double dXInt1, out double dYInt1, out bool bInt1, out double dXInt2, out double dYInt2, out bool bInt2)
        {
            int iNumInt = 0;
            dXInt1 = 0; dYInt1 = 0; bInt1 = false;
            dXInt2 = 0; dYInt2 = 0; bInt2 = false;
            double dLen = Distance2D(dX1, dY1, dX2, dY2);
            // A segment shorter than 1e-5 gives no intersections.
            if (!IsZero(dLen, 1e-5))
            {
                double dUX = (dX2 - dX1) / dLen;
                double dUY = (dY2 - dY1) / dLen;
                double dT = dUX * (dCX - dX1) + dUY * (dCY - dY1);
                double dXP = dT * dUX + dX1;
                double dYP = dT * dUY + dY1;
                double dMindist = Distance2D(dXP, dYP, dCX, dCY);
                double dDist;
                if (dMindist < dRadius)
                {
                    dDist = Math.Sqrt(dRadius * dRadius - dMindist * dMindist);
                    iNumInt = 2;
                    dXInt1 = (dT - dDist) * dUX + dX1;
                    dYInt1 = (dT - dDist) * dUY + dY1;
                    double tU, tV, tX, tY;
                    XY2DistSq(dX1, dY1, dX2, dY2, dXInt1, dYInt1, out tU, out tV, out tX, out tY);
                    bInt1 = (tX > -0.001) && (tX < dLen + 0.001);
                    dXInt2 = (dT + dDist) * dUX + dX1;
                    dYInt2 = (dT + dDist) * dUY + dY1;
                    XY2DistSq(dX1, dY1, dX2, dY2, dXInt2, dYInt2, out tU, out tV, out tX, out tY);
                    bInt2 = (tX > -0.001) && (tX < dLen + 0.001);

                }
                else if (dMindist == dRadius)
                {
                    // Tangency needs exact equality of distance and radius, so values that differ
                    // by rounding go to one of the other branches. The single point is copied into
                    // both slots.
                    iNumInt = 1;
                    dXInt1 = dXP; dYInt1 = dYP; dXInt2 = dXP; dYInt2 = dYP;
                    double tU, tV;
                    // Here the direction variables receive the foot, and tU receives the station
                    // along the segment used for the range test.
                    XY2DistSq(dX1, dY1, dX2, dY2, dXInt1, dYInt1, out dUX, out dUY, out tU, out tV);
                    bInt1 = (tU > -0.001) && (tU < dLen + 0.001);
                    bInt2 = bInt1;
                }
            }
            return iNumInt;
        }
        public static int IntersectSegmentArc(XYZPoint p1, XYZPoint p2, XYZPoint pC, double dRadius,
            double dAng1, double dAng2, bool bClockwise, 
            out XYZPoint pInt1, out bool bInt1, out XYZPoint pInt2, out bool bInt2)
        {
            pInt1 = new XYZPoint();
            pInt2 = new XYZPoint();
            return IntersectSegmentArc(p1.X, p1.Y, p2.X, p2.Y, pC.X, pC.Y, dRadius, dAng1, dAng2, bClockwise,
                out pInt1.X, out pInt1.Y, out bInt1, out pInt2.X, out pInt2.Y, out bInt2);
        }

        /// <summary>
        /// Intersects a segment's line with an arc. The circle hits are found first, and each is
        /// kept only if PointInArc places it within the arc's sweep. A surviving point is moved to
        /// the first slot, so with a count of 1 both slots hold the same point; with 0, every
        /// output is zeroed.
        /// </summary>
        public static int IntersectSegmentArc(double dX1, double dY1, double dX2, double dY2, double dXc, double dYc, double dRadius,
            double dAng1, double dAng2, bool bClockwise,
            out double dXInt1, out double dYInt1, out bool bInt1, out double dXInt2, out double dYInt2, out bool bInt2)
        {
            XYZPoint pExt1;
            XYZPoint pExt2; XYZPoint pC = new XYZPoint(dXc, dYc, 0, false);
            CalcArcExtremePoints(pC, dRadius, dAng1, dAng2, out pExt1, out pExt2);
            int iNumInt = IntersectSegmentCircle(dXc, dYc, dRadius, dX1, dY1, dX2, dY2, out dXInt1, out dYInt1, out bInt1, out dXInt2, out dYInt2, out bInt2);
            if (iNumInt == 2)
            {
                bool bFirst = PointInArc(dXc, dYc, pExt1.X, pExt1.Y, pExt2.X, pExt2.Y, dXInt1, dYInt1, bClockwise);
                bool bSecond = PointInArc(dXc, dYc, pExt1.X, pExt1.Y, pExt2.X, pExt2.Y, dXInt2, dYInt2, bClockwise);
                if (!bFirst && !bSecond)
                {
                    iNumInt = 0; dXInt1 = 0; dYInt1 = 0; bInt1 = false; dXInt2 = 0; dYInt2 = 0; bInt2 = false;
                }
                else if (!bFirst && bSecond)
                {
                    iNumInt = 1; dXInt1 = dXInt2; dYInt1 = dYInt2; bInt1 = bInt2;
                }
                else if (bFirst && !bSecond)
                {
                    iNumInt = 1; dXInt2 = dXInt1; dYInt2 = dYInt1; bInt2 = bInt1;
                }
            }
            else if (iNumInt == 1)
            {
                bool bRes = PointInArc(dXc, dYc, pExt1.X, pExt1.Y, pExt2.X, pExt2.Y, dXInt1, dYInt1, bClockwise);
                if (!bRes)
                {
                    iNumInt = 0; dXInt1 = 0; dYInt1 = 0; bInt1 = false; dXInt2 = 0; dYInt2 = 0; bInt2 = false;
                }
            }
            else
            {
                dXInt1 = 0; dYInt1 = 0; bInt1 = false; dXInt2 = 0; dYInt2 = 0; bInt2 = false;
            }
            return iNumInt;
        }
        public static bool PointInArc(XYZPoint pC, XYZPoint p1, XYZPoint p2, XYZPoint pP, bool bClockwise)
        { return PointInArc(pC.X, pC.Y, p1.X, p1.Y, p2.X, p2.Y, pP.X, pP.Y, bClockwise); }
        /// <summary>
        /// Checks whether the angular position of a point lies within the arc from p1 to p2 in the
        /// given direction, by comparing the arc length from p1 to the point with the full arc
        /// length. The point's distance from the centre is not checked. Example: centre at the
        /// origin, p1 (1,0), p2 (0,1), counterclockwise: (1,1) at π/4 is inside and (0,−1) at 3π/2
        /// is not. When p1 and p2 coincide, the full length is 0 and only the start direction
        /// passes.
        /// </summary>
        public static bool PointInArc(double dXc, double dYc, double dX1, double dY1, double dX2, double dY2,
            double dXp, double dYp, bool bClockwise)
        {
            double dRadius = Maths.Distance2D(dXc, dYc, dX1, dY1);
            double dAng1 = Maths.SegmentAngle(dXc, dYc, dX1, dY1);
            double dAng2 = Maths.SegmentAngle(dXc, dYc, dX2, dY2);
            double dAngP = Maths.SegmentAngle(dXc, dYc, dXp, dYp);
            double dLen = Maths.CalcArcLength(dAng1, dAng2, dRadius, bClockwise);
            double dLenP = Maths.CalcArcLength(dAng1, dAngP, dRadius, bClockwise);
            return (dLenP <= dLen);
        }

        /// <summary>
        /// Computes the arc's end points from the angles. Both take the centre's Z, whether or not
        /// it has a value.
        /// </summary>
        public static void CalcArcExtremePoints(XYZPoint pC, double dRadius, double dAng1, double dAng2, out XYZPoint pExt1, out XYZPoint pExt2)
        {
            pExt1.X = pC.X + dRadius * Math.Cos(dAng1);
            pExt1.Y = pC.Y + dRadius * Math.Sin(dAng1);
            pExt1.Z = pC.Z;
            pExt2.X = pC.X + dRadius * Math.Cos(dAng2);
            pExt2.Y = pC.Y + dRadius * Math.Sin(dAng2);
            pExt2.Z = pC.Z;
        }
        public static XYZPoint CalcArcMediumPoint(XYZPoint pC, double dRadius, double dAng1, double dAng2)
        {
            XYZPoint pMedium;
            // The mean angle is the mid-arc direction only when the angles are ordered for the
            // arc's direction: π and 2π give 3π/2, but π and 0 would give π/2, on the opposite
            // side.
            double dAngMed = (dAng2 + dAng1) / 2;
            pMedium.X = pC.X + dRadius * Math.Cos(dAngMed);
            pMedium.Y = pC.Y + dRadius * Math.Sin(dAngMed);
            pMedium.Z = pC.Z;
            return pMedium;
        }
        /// <summary>
        /// Same as the angle overload, after the two end points are turned into angles seen from
        /// the centre.
        /// </summary>
        public static double CalcArcLength(double dXc, double dYc, double dX1, double dY1, double dX2, double dY2, double dRadius, bool bClockwise)
        {
            double dAng1, dAng2, dLen;
            double U, V, UP, VP, D;
            Versore(dXc, dYc, dX1, dY1, out U, out V, out UP, out VP, out D);
            dAng1 = Versore2Ang(U, V);
            Versore(dXc, dYc, dX2, dY2, out U, out V, out UP, out VP, out D);
            dAng2 = Versore2Ang(U, V);
            dLen = CalcArcLength(dAng1, dAng2, dRadius, bClockwise);
            return dLen;
        }
        /// <summary>
        /// Sweep from dAng1 to dAng2 in the arc's direction, wrapped into [0, 2π], times the
        /// radius. Example with radius 2, from 0 to π/2: counterclockwise gives π, clockwise gives
        /// 3π. Equal angles give 0, not a full circle.
        /// </summary>
        public static double CalcArcLength(double dAng1, double dAng2, double dRadius, bool bClockwise)
        {
            if (bClockwise)
                return AdjustAngle(dAng1 - dAng2, AngleType.atRadians) * dRadius;
            return AdjustAngle(dAng2 - dAng1, AngleType.atRadians) * dRadius;
        }
        /// <summary>
        /// Sector area: the same wrapped sweep times r²/2, so a quarter circle of radius 2 gives π.
        /// </summary>
        public static double CalcArcArea(double dAng1, double dAng2, double dRadius, bool bClockwise)
        {
            if (bClockwise)
                return AdjustAngle(dAng1 - dAng2, AngleType.atRadians) * dRadius * dRadius / 2.0;
            return AdjustAngle(dAng2 - dAng1, AngleType.atRadians) * dRadius * dRadius / 2.0;
        }

        /// <summary>
        /// Intersects two circles. dA is the distance from the first centre to the chord's midpoint
        /// along the line of centres, dH is half the chord, and the points lie dH either side of
        /// that midpoint. Example: centres (0,0) and (8,0), both radius 5, give dA 4, dH 3 and
        /// points (4,−3) and (4,3). Separate, nested and coincident equal circles give 0. The count
        /// is 1 only when the centre distance equals r1 + r2 within 1e-5.
        /// </summary>
        public static int IntersectCircles(XYZPoint pC1, double dR1, XYZPoint pC2, double dR2, out XYZPoint pInt1, out XYZPoint pInt2)
        {
            // Return 0 se non ci sono soluzioni
            // Return 1 se c'è un'unica intersezione
            // Return 2 se ci sono 2 intersizioni
            int iRes = 0;
            pInt1.X = 0; pInt1.Y = 0;
		    pInt1.Z.IsValue = false; pInt1.Z.Value = 0;
            pInt2.X = 0; pInt2.Y = 0;
            pInt2.Z.IsValue = false; pInt2.Z.Value = 0;
            double dXDist = pC1.X - pC2.X;
            double dYDist = pC1.Y - pC2.Y;
            double dDistCentri = Math.Sqrt(dXDist * dXDist + dYDist * dYDist);
            if (dDistCentri > dR1 + dR2)
                iRes = 0;
            else if (dDistCentri < Math.Abs(dR1 - dR2))
                iRes = 0;
            else if ((dDistCentri == 0) && (dR1 == dR2))
                iRes = 0;
            else
            {
                double dA = (dR1 * dR1 - dR2 * dR2 + dDistCentri * dDistCentri) / (2 * dDistCentri);
                double dH = Math.Sqrt(dR1 * dR1 - dA * dA);
                double dX2 = pC1.X + dA * (pC2.X - pC1.X) / dDistCentri;
                double dY2 = pC1.Y + dA * (pC2.Y - pC1.Y) / dDistCentri;
                pInt1.X = dX2 + dH * (pC2.Y - pC1.Y) / dDistCentri;
                pInt1.Y = dY2 - dH * (pC2.X - pC1.X) / dDistCentri;
                pInt2.X = dX2 - dH * (pC2.Y - pC1.Y) / dDistCentri;
                pInt2.Y = dY2 + dH * (pC2.X - pC1.X) / dDistCentri;
                if (SameValue(dDistCentri, dR1 + dR2, 1e-5))
                    iRes = 1;
                else
                    iRes = 2;
            }
            return iRes;
        }
        /// <summary>
        /// Gives the station and offset of point 3 against the segment 1→2. dDx,dDy is the foot of
        /// the perpendicular on the infinite line. dDist is the signed station from point 1:
        /// negative before it, above the length past point 2. dSquadro is the perpendicular
        /// distance, positive to the right of the direction of travel and negative to the left.
        /// Example: (0,0)→(10,0) with (4,−3) gives foot (4,0), station 4 and offset +3. A segment
        /// that Versore sees as degenerate returns false with zeros.
        /// </summary>
        public static bool XY2DistSq(double dX1, double dY1, double dX2, double dY2, double dX3, double dY3,
            out double dDx, out double dDy, out double dDist, out double dSquadro)
        {
            // dX1 e dX2 sono gli estremi del segmento
            // dX3 è il punto dal quale si calcola la minore distanza
            double U, V, UP, VP, Dist3;
            Versore(dX1, dY1, dX2, dY2, out U, out V, out UP, out VP, out Dist3);
            if (Dist3 > 0)
            {
                double dX21 = dX2 - dX1, dY21 = dY2 - dY1, dX312, t;
                dX312 = dX21 * dX21 + dY21 * dY21;
                t = ((dX3 - dX1) *dX21 + (dY3 - dY1) *dY21) / dX312;
                dDx = dX1 + t *(dX2 - dX1); dDy = dY1 + t *(dY2 - dY1);
                dDist = Dist3 * t;
                dSquadro = Distance2D(dDx, dDy, dX3, dY3);
                if (!CheckClockwise(dX1, dY1, dX2, dY2, dX3, dY3))
                    dSquadro = -dSquadro;
                return true;
            }
            dDx = 0; dDy = 0; dDist = 0; dSquadro = 0;
            return false;
        }
        /// <summary>
        /// Adds the elevation at the foot, interpolated linearly by station along the plan length;
        /// stations outside the segment extrapolate.
        /// </summary>
        public static void XYZ2DistSq(double dX1, double dY1, XDouble dZ1,
            double dX2, double dY2, XDouble dZ2,
            double dX3, double dY3,
            out double dDx, out double dDy, out XDouble dDz, out double dDist, out double dSquadro)
        {
            XY2DistSq(dX1, dY1, dX2, dY2, dX3, dY3, out dDx, out dDy, out dDist, out dSquadro);
            if (dZ1.IsValue && dZ2.IsValue)
            {
                dDz.IsValue = true;
                double dLen = Distance2D(dX1, dY1, dX2, dY2);
                dDz.Value = Interpolate(0, dZ1.Value, dLen, dZ2.Value, dDist);
            }
            else
            {
                dDz.IsValue = false; dDz.Value = 0;
            }
        }
        /// <summary>
        /// Inverse of XY2DistSq: gives the point at station dDist along 1→2 and offset dSquadro to
        /// the right, because the left normal is subtracted. Example: (0,0)→(10,0), station 4 and
        /// offset 3 give foot (4,0) and point (4,−3). A degenerate segment uses the +X direction
        /// from Versore.
        /// </summary>
        public static void DistSq2XY(double dX1, double dY1, double dX2, double dY2, double dDist, double dSquadro,
            out double dXp, out double dYp, out double dDx, out double dDy)
        {
            dXp = 0; dYp = 0; dDx = 0; dDy = 0;
            double dV1, dV2, VP1, VP2, T;
            Versore(dX1, dY1, dX2, dY2, out dV1, out dV2, out VP1, out VP2, out T);
            dDx = dX1 + dDist * dV1;
            dDy = dY1 + dDist * dV2;
            dXp = dDx - dSquadro * VP1;
            dYp = dDy - dSquadro * VP2;
        }
        /// <summary>
        /// The elevation at the station is interpolated between the two end elevations, or marked
        /// absent when either is missing.
        /// </summary>
        public static void DistSq2XY(double dX1, double dY1, XDouble dZ1, double dX2, double dY2, XDouble dZ2,
            double dDist, double dSquadro,
            out double dXp, out double dYp, out double dDx, out double dDy, out XDouble dDz)
        {
            DistSq2XY(dX1, dY1, dX2, dY2, dDist, dSquadro, out dXp, out dYp, out dDx, out dDy);
            if (dZ1.IsValue && dZ2.IsValue)
            {
                dDz.IsValue = true;
                double dLen = Distance2D(dX1, dY1, dX2, dY2);
                dDz.Value = Interpolate(0, dZ1.Value, dLen, dZ2.Value, dDist);
            }
            else
            {
                dDz.IsValue = false; dDz.Value = 0;
            }
        }

        public static bool IntersectSegments(XYZPoint pA1, XYZPoint pB1, XYZPoint pA2, XYZPoint pB2,
            out double dXint, out double dYint, out bool bInt)
        { return IntersectSegments(pA1.X, pA1.Y, pB1.X, pB1.Y, pA2.X, pA2.Y, pB2.X, pB2.Y, out dXint, out dYint, out bInt); }
        /// <summary>
        /// Intersects the lines through two segments. dSvaS is the parameter along the first
        /// segment and dSvaT along the second, both found from cross products. The result is true
        /// whenever the lines are not parallel, and the line intersection is returned. bInt says
        /// whether that point lies on both segments, ends included, with a 1e-5 margin. Example:
        /// (0,0)→(2,2) and (0,2)→(2,0) give both parameters 0.5 and the point (1,1).
        /// </summary>
        public static bool IntersectSegments(double dX1, double dY1, double dX2, double dY2, double dX3, double dY3, double dX4, double dY4,
            out double dXint, out double dYint, out bool bInt)
        {
            bool bRes = false;
            dXint = 0; dYint = 0; bInt = false;
            // Working relative to the first point keeps precision with large coordinates; the
            // result is moved back at the end.
            double dXO = dX1, dYO = dY1;
            dX1 = dX1 - dXO; dY1 = dY1 - dYO;
            dX2 = dX2 - dXO; dY2 = dY2 - dYO;
            dX3 = dX3 - dXO; dY3 = dY3 - dYO;
            dX4 = dX4 - dXO; dY4 = dY4 - dYO;
            double dMolt = (dX4 - dX3) * (dY1 - dY3) - (dY4 - dY3) * (dX1 - dX3);
            double dT1 = (dX2 - dX1) * (dY1 - dY3) - (dY2 - dY1) * (dX1 - dX3);
            double dDen = (dY4 - dY3) * (dX2 - dX1) - (dX4 - dX3) * (dY2 - dY1);
            // The parallel test is on the raw cross product, so it depends on scale: two segments
            // only about 0.003 long can have a product below 1e-5 and be treated as parallel.
            if (!IsZero(dDen, 1e-5))
            {
                double dSvaS, dSvaT;
                    dSvaS = dMolt / dDen; dSvaT = dT1 / dDen;
                    bool dInt1 = (dSvaS >= -1e-5 && dSvaS <= 1.00001);
                    bool dInt2 = (dSvaT >= -1e-5 && dSvaT <= 1.00001);
                    dXint = dX1 + dSvaS *(dX2 - dX1);
                    dYint = dY1 + dSvaS *(dY2 - dY1);
                 
                    bRes = true;
                    dXint = dXint + dXO; dYint = dYint + dYO;
                    bInt = dInt1 && dInt2;
            }
            return bRes;
        }
        /// <summary>
        /// True when the projection of pP falls within the segment's length, ends included within
        /// 0.001. The distance from the line is not checked, so callers must test the offset first,
        /// as PointInTriangle does. A zero-length segment accepts points within 0.001 of its point.
        /// </summary>
        public static bool PointInSegment(XYZPoint p1, XYZPoint p2, XYZPoint pP)
        {
            double dU, dV, dL, dSq;
            double dDist = Distance2D(p1, p2);
            if (dDist > 0)
            {
                XY2DistSq(p1.X, p1.Y, p2.X, p2.Y, pP.X, pP.Y, out dU, out dV, out dL, out dSq);
                return (dL >= -0.001) && (dL <= dDist + 0.001);
            }
            return (Distance2D(p1, pP) <= 0.001);
        }
        public static bool PointInRectangle(XYZPoint pP, RectangleD rect)
        { return PointInRectangle(pP.X, pP.Y, rect); }
        /// <summary>
        /// The bounds are inclusive and expect X1 ≤ X2 and Y1 ≤ Y2, as CalcRectangle produces.
        /// </summary>
        public static bool PointInRectangle(double dX, double dY, RectangleD rect)
        {
            return (dX >= rect.X1) && (dX <= rect.X2) && (dY >= rect.Y1) && (dY <= rect.Y2); 
        }
        /// <summary>
        /// A point is inside when it lies on the same side of all three edges, whichever way the
        /// triangle is wound. A zero offset to an edge line accepts the point if it lies within
        /// that edge's span, so points on edges count as inside. Any degenerate edge returns false.
        /// </summary>
        public static bool PointInTriangle(XYZPoint p1, XYZPoint p2, XYZPoint p3, XYZPoint pP)
        {
            double dU, dV, dLen, dSqd1, dSqd2, dSqd3;
            bool bSq1 = XY2DistSq(p1.X, p1.Y, p2.X, p2.Y, pP.X, pP.Y, out dU, out dV, out dLen, out dSqd1);
            bool bSq2 = XY2DistSq(p2.X, p2.Y, p3.X, p3.Y, pP.X, pP.Y, out dU, out dV, out dLen, out dSqd2);
            bool bSq3 = XY2DistSq(p3.X, p3.Y, p1.X, p1.Y, pP.X, pP.Y, out dU, out dV, out dLen, out dSqd3);
            if (bSq1 && bSq2 && bSq3)
            {
                int iS1 = Math.Sign(dSqd1);
                int iS2 = Math.Sign(dSqd2);
                int iS3 = Math.Sign(dSqd3);
                if ((iS1 == 0) && PointInSegment(p1, p2, pP)) return true;
                if ((iS2 == 0) && PointInSegment(p2, p3, pP)) return true;
                if ((iS3 == 0) && PointInSegment(p3, p1, pP)) return true;
                return (iS1 == iS2) && (iS2 == iS3);
            }
            return false;
        }

        /// <summary>
        /// Tests a segment against a rectangle. Both ends inside is enough. Otherwise, unless
        /// bCompleteIncluded is set, segments whose bounding box misses the rectangle are rejected,
        /// and ClippingLine.Clip decides the rest. p1 and p2 are copies, so any clipping done
        /// through ref stays inside this call.
        /// </summary>
        public static bool CheckIntersectionLineRect(bool bCompleteIncluded, XYZPoint p1, XYZPoint p2, RectangleD rect)
        {
            bool bRes = false;
            bool bP1 = PointInRectangle(p1, rect);
            bool bP2 = PointInRectangle(p2, rect);
            if ((bP1) && (bP2))
                bRes = true;
            else if (!bCompleteIncluded)
            {
                // Estremi rettangolo contenente la linea
                double dXmin = Math.Min(p1.X, p2.X);
                double dXmax = Math.Max(p1.X, p2.X);
                double dYmin = Math.Min(p1.Y, p2.Y);
                double dYmax = Math.Max(p1.Y, p2.Y);
                if (!((dXmax < rect.X1) || (dXmin > rect.X2) || (dYmax < rect.Y1) || (dYmin > rect.Y2)))
                    bRes = ClippingLine.Clip(rect, ref p1.X, ref p1.Y, ref p2.X, ref p2.Y);
            }
            return bRes;
        }

        /// <summary>
        /// Bounding rectangle of the points. An empty array gives a zero rectangle at the origin,
        /// which later UpdateRectangle calls would stretch to include the origin.
        /// </summary>
        public static RectangleD CalcRectangle(XYZPoint[] vP)
        {
            RectangleD rect;
            if (vP.Length > 0)
            {
                rect.X1 = vP[0].X; rect.Y1 = vP[0].Y; rect.X2 = vP[0].X; rect.Y2 = vP[0].Y;
                for (int i = 1; i < vP.Length; i++)
                {
                    rect.X1 = Math.Min(rect.X1, vP[i].X); rect.Y1 = Math.Min(rect.Y1, vP[i].Y);
                    rect.X2 = Math.Max(rect.X2, vP[i].X); rect.Y2 = Math.Max(rect.Y2, vP[i].Y);
                }
            }
            else
            { rect.X1 = 0; rect.Y1 = 0; rect.X2 = 0; rect.Y2 = 0; }
            return rect;
        }
        public static RectangleD CalcRectangle(XYZPoint p1, XYZPoint p2)
        {
            RectangleD rect;
            rect.X1 = Math.Min(p1.X, p2.X); rect.Y1 = Math.Min(p1.Y, p2.Y);
            rect.X2 = Math.Max(p1.X, p2.X); rect.Y2 = Math.Max(p1.Y, p2.Y);
            return rect;
        }
        /// <summary>
        /// Grows the rectangle to include the point; X1 and Y1 stay the minima and X2 and Y2 the
        /// maxima.
        /// </summary>
        public static void UpdateRectangle(ref RectangleD rect, XYZPoint pP)
        {
            rect.X1 = Math.Min(rect.X1, pP.X); rect.Y1 = Math.Min(rect.Y1, pP.Y);
            rect.X2 = Math.Max(rect.X2, pP.X); rect.Y2 = Math.Max(rect.Y2, pP.Y);
        }
        public static void UpdateRectangle(ref RectangleD rect, double dX, double dY)
        {
            rect.X1 = Math.Min(rect.X1, dX); rect.Y1 = Math.Min(rect.Y1, dY);
            rect.X2 = Math.Max(rect.X2, dX); rect.Y2 = Math.Max(rect.Y2, dY);
        }
        #region "Area Select"
        /// <summary>
        /// Builds the four corners of a selection rectangle from picked points, starting at corner
        /// 0, then along the p1→p2 direction, across, and back. With bRectangle, the length is the
        /// p1–p2 distance and the width is p3's signed offset, so the rectangle extends toward p3's
        /// side. Otherwise the result is a square: with bCenter it is centred on p1, with p2 at the
        /// middle of a side; without it, p1–p2 is its diagonal. Every corner takes p1's Z.
        /// </summary>
        public static XYZPoint[] CalcRectangleVertexes(bool bCenter, bool bRectangle, XYZPoint p1, XYZPoint p2, XYZPoint p3)
        {
            double U, V, UP, VP, D;
            Versore(p1, p2, out U, out V, out UP, out VP, out D);
            double dW, dL, dX, dY;
            if (bRectangle)
                XY2DistSq(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, out dX, out dY, out dL, out dW);
            else
            {
                if (bCenter)
                    dW = D;
                else
                {
                    // For the diagonal case, p2 is replaced by the point half the diagonal along
                    // and half across to the left of p1, which is a corner of the square; the side
                    // is the diagonal over √2. Example: p1 (0,0) and p2 (2,2) give the new p2
                    // (0,2), side 2, and corners (0,0), (0,2), (2,2), (2,0).
                    p2.X = p1.X + D / 2 * U + D / 2 * UP;
                    p2.Y = p1.Y + D / 2 * V + D / 2 * VP;
                    dW = D / Math.Sqrt(2);
                    D = dW;
                    Versore(p1, p2, out U, out V, out UP, out VP, out D);
                }
            }
            XYZPoint[] pVert = new XYZPoint[4];
            pVert[0] = p1;
            // For a centred shape, the first corner is moved back by D and across to the left by
            // dW, then both spans double, so p1 ends up in the middle. Example: p1 (0,0) and p2
            // (1,0) give corners (−1,1), (1,1), (1,−1), (−1,−1).
            if (bCenter)
            {
                pVert[0].X = pVert[0].X - D * U + dW * UP;
                pVert[0].Y = pVert[0].Y - D * V + dW * VP;
                D = D * 2;
                dW = dW * 2;
            }
            // Corners 1–3 follow from corner 0: along U by D, then to the right (−UP) by dW.
            pVert[1].X = pVert[0].X + D * U;
            pVert[1].Y = pVert[0].Y + D * V;
            pVert[1].Z = pVert[0].Z;
            pVert[2].X = pVert[0].X + D * U - dW * UP;
            pVert[2].Y = pVert[0].Y + D * V - dW * VP;
            pVert[2].Z = pVert[0].Z;
            pVert[3].X = pVert[0].X - dW * UP;
            pVert[3].Y = pVert[0].Y - dW * VP;
            pVert[3].Z = pVert[0].Z;
            return pVert;
        }
        #endregion
        /// <summary>
        /// Linear interpolation, or extrapolation, of y at dX through (dX1,dY1) and (dX2,dY2);
        /// equal X values return dY1. Example: (0,10) and (20,30) at 5 give 15.
        /// </summary>
        public static double Interpolate(double dX1, double dY1, double dX2, double dY2, double dX)
        {
            double dRes = dY1;
            double dXD = dX2 - dX1;
            double dYD = dY2 - dY1;
            double dXS = dX - dX1;
            if (dXD != 0)
                dRes = dY1 + dXS * dYD / dXD;
            return dRes;
        }
        /// <summary>
        /// Population standard deviation, dividing by n: {2,4,4,4,5,5,7,9} has mean 5 and gives 2.
        /// An empty list gives 0.
        /// </summary>
        public static double CalcStandardDeviation(List<double> vValues)
        {
            double dRes = 0;
            if (vValues.Count > 0)
            {
                // calcola media
                double d1 = 0;
                for (int i = 0; i < vValues.Count; i++)
                    d1 += vValues[i];
                d1 = d1 / vValues.Count;
                // Calcola scarto quadratico medio
                for (int i = 0; i < vValues.Count; i++)
                {
                    dRes += Math.Pow(vValues[i] - d1, 2);
                }
                dRes = Math.Sqrt(dRes / vValues.Count);
            } 
            return dRes;
        }
        /// <summary>
        /// n! as an int. 0 and negative inputs give 1. From 13! on, the product exceeds
        /// int.MaxValue and wraps in an unchecked context.
        /// </summary>
        public static int Fattoriale(int iNum)
        {
            int res = 1;
            for (int i = 1; i <= iNum; i++)
                res = res * i;
            return res;
        }
        /// <summary>
        /// Same as a double, which stays finite up to 170!; 171! and above become infinity.
        /// </summary>
        public static double FattorialeD(int iNum)
        {
            double res = 1;
            for (int i = 1; i <= iNum; i++)
                res = res * i;
            return res;
        }
        /// <summary>
        /// Even-odd test: a horizontal ray from the point, 1000000 units long toward +X, is
        /// intersected with each edge, and an odd count means inside. Fewer than three vertices
        /// give false. A ray through a vertex meets both edges there, each within the end tolerance
        /// of IntersectSegments.
        /// </summary>
        public static bool PointInPolygon(List<XYZPoint> lstVertexes, XYZPoint point)
        {
            if (lstVertexes.Count > 2)
            {
                XYZPoint p1 = point;
                XYZPoint p2; p2.X = point.X + 1000000; p2.Y = point.Y; p2.Z = point.Z;
                int iNumInt = 0;
                double iX, iY;
                bool bIns;
                // bClose is true when the first and last vertices are more than 0.001 apart; the
                // closing edge is then tested too.
                bool bClose = (Distance2D(lstVertexes[0], lstVertexes[lstVertexes.Count - 1]) > 0.001);
                for (int i = 0; i < lstVertexes.Count - 1; i++)
                {
                    if (IntersectSegments(p1, p2, lstVertexes[i], lstVertexes[i + 1], out iX, out iY, out bIns))
                    {
                        if (bIns)
                            iNumInt = iNumInt + 1;
                    }
                }
                if (bClose)
                {
                    if (IntersectSegments(p1, p2, lstVertexes[lstVertexes.Count - 1], lstVertexes[0], out iX, out iY, out bIns))
                    {
                        if (bIns)
                            iNumInt = iNumInt + 1;
                    }
                }
                if (iNumInt % 2 == 0)
                    return false;
                else
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Fits z = A·x + B·y + C through three points by Cramer's rule; At is twice the signed
        /// plan area of the triangle. Example: (0,0,1), (1,0,3), (0,1,4) give A 2, B 3, C 1. Points
        /// collinear in plan give false and zeros. With the shared origin set, x and y are taken
        /// relative to it, so CalcPlaneElevation must run with the same origin. The points are
        /// copies, and Z.Value is read whether or not it is set.
        /// </summary>
        public static bool CalcPlane(XYZPoint pP, XYZPoint pQ, XYZPoint pR, out double dParA, out double dParB, out double dParC)
        {
            bool bRes = false;
            if (m_bOrigin)
            {
                pP.X = pP.X - m_dOriginX; pP.Y = pP.Y - m_dOriginY;
                pQ.X = pQ.X - m_dOriginX; pQ.Y = pQ.Y - m_dOriginY;
                pR.X = pR.X - m_dOriginX; pR.Y = pR.Y - m_dOriginY;
            }
            double At = pP.X * (pQ.Y - pR.Y) + pQ.X * (pR.Y - pP.Y) + pR.X * (pP.Y - pQ.Y);
            double VAT = pP.Z.Value * (pQ.Y - pR.Y) + pQ.Z.Value * (pR.Y - pP.Y) +
                pR.Z.Value * (pP.Y - pQ.Y);
            double VBT = pP.X * (pQ.Z.Value - pR.Z.Value) + pQ.X * (pR.Z.Value - pP.Z.Value) +
                pR.X * (pP.Z.Value - pQ.Z.Value);
            double VCT = pP.X * (pQ.Y * pR.Z.Value - pR.Y *pQ.Z.Value) +
                pQ.X * (pR.Y *pP.Z.Value - pP.Y *pR.Z.Value) +
                pR.X * (pP.Y *pQ.Z.Value - pQ.Y *pP.Z.Value);
            if (At != 0)
            {
                dParA = VAT / At;
                dParB = VBT / At;
                dParC = VCT / At;
                bRes = true;
            }
            else
            {
                dParA = 0; dParB = 0; dParC = 0;
            }
            if (m_bOrigin)
            {
                pP.X = pP.X + m_dOriginX; pP.Y = pP.Y + m_dOriginY;
                pQ.X = pQ.X + m_dOriginX; pQ.Y = pQ.Y + m_dOriginY;
                pR.X = pR.X + m_dOriginX; pR.Y = pR.Y + m_dOriginY;
            }
            return bRes;
        }
        /// <summary>
        /// General form A·x + B·y + C·z + D = 0, where (A,B,C) is the normal from the cross product
        /// of the edges and C is twice the signed plan area. The example points of the other
        /// overload give −2, −3, 1, −1, i.e. z = 2x + 3y + 1. Origin handling is the same as in the
        /// other overload.
        /// </summary>
        public static void CalcPlane(XYZPoint p1, XYZPoint p2, XYZPoint p3, out double dParA, out double dParB, out double dParC, out double dParD)
        {
            if (m_bOrigin)
            {
                p1.X = p1.X - m_dOriginX; p1.Y = p1.Y - m_dOriginY;
                p2.X = p2.X - m_dOriginX; p2.Y = p2.Y - m_dOriginY;
                p3.X = p3.X - m_dOriginX; p3.Y = p3.Y - m_dOriginY;
            }
            dParA = p1.Y *(p2.Z.Value - p3.Z.Value) + p2.Y *(p3.Z.Value - p1.Z.Value) + p3.Y *(p1.Z.Value - p2.Z.Value);
            dParB = p1.Z.Value *(p2.X - p3.X) + p2.Z.Value *(p3.X - p1.X) + p3.Z.Value *(p1.X - p2.X);
            dParC = p1.X *(p2.Y - p3.Y) + p2.X *(p3.Y - p1.Y) + p3.X *(p1.Y - p2.Y);
            dParD = -(p1.X *(p2.Y *p3.Z.Value - p3.Y *p2.Z.Value) + p2.X *(p3.Y *p1.Z.Value - p1.Y *p3.Z.Value) + p3.X *(p1.Y *p2.Z.Value - p2.Y *p1.Z.Value));
            if (m_bOrigin)
            {
                p1.X = p1.X + m_dOriginX; p1.Y = p1.Y + m_dOriginY;
                p2.X = p2.X + m_dOriginX; p2.Y = p2.Y + m_dOriginY;
                p3.X = p3.X + m_dOriginX; p3.Y = p3.Y + m_dOriginY;
            }
        }

        /// <summary>
        /// z for the three-parameter form, with x and y shifted by the origin when it is set,
        /// exactly as CalcPlane did.
        /// </summary>
        public static double CalcPlaneElevation(double dX, double dY, double dParA, double dParB, double dParC)
        {
            if (m_bOrigin)
            {
            dX -= m_dOriginX ; dY -= m_dOriginY;
            }
            return dParA *dX + dParB *dY + dParC;
        }
        /// <summary>
        /// z from the general form. A plane with C within 1e-9 of zero is vertical and gives 0.
        /// </summary>
        public static double CalcPlaneElevation(double dX, double dY, double dParA, double dParB, double dParC, double dParD)
        {
            if (m_bOrigin)
            {
                dX -= m_dOriginX; dY -= m_dOriginY;
            }
            if (!IsZero(dParC, 0.000000001))
                return -((dParA * dX + dParB * dY + dParD) / dParC);
            return 0;
        }

        /// <summary>
        /// Signed distance from a point to the plane, positive on the side the normal (A,B,C)
        /// points to. Example: A=B=0, C=1, D=−1 (the plane z = 1) and a point at z 4 give 3. No
        /// origin shift is applied here. An all-zero normal returns false.
        /// </summary>
        public static bool CalcNormalElevation(double dX, double dY, double dZ, double dParA, double dParB, double dParC, double dParD, out double dNElev)
        {
            dNElev = 0;
            double dMod = dParA * dParA + dParB * dParB + dParC * dParC;
            if (dMod > 0)
            {
                dMod = Math.Sqrt(dMod);
                dNElev = (dParA * dX + dParB * dY + dParC * dZ + dParD) / dMod;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Foot of the normal from the point onto the plane: the point minus the normal direction,
        /// as normalised by Vector3D, times the signed distance. Like CalcNormalElevation, it fails
        /// for an all-zero normal.
        /// </summary>
        public static bool CalcProjectionOnPlane(double dX, double dY, double dZ,
            double dParA, double dParB, double dParC, double dParD,
            out double dXprj, out double dYprj, out double dZprj)
        {
            double dNElev;
            if (CalcNormalElevation(dX, dY, dZ, dParA, dParB, dParC, dParD, out dNElev))
            {
                Vector3D v3 = new Vector3D(dParA, dParB, dParC);
                v3.Normalize();
                dXprj = dX - v3.X * dNElev;
                dYprj = dY - v3.Y * dNElev;
                dZprj = dZ - v3.Z * dNElev;
                return true;
            }
            else
            {
                dXprj = 0; dYprj = 0; dZprj = 0;
            }
            return false;
        }

        /// <summary>
        /// Foot of the perpendicular from pP onto the infinite 3D line through p1 and p2. AP minus
        /// its component along AB is the perpendicular part, which is taken off pP. Missing
        /// elevations are read as their stored Value, and the result is always marked as having Z.
        /// Any exception returns false with the zeroed result.
        /// </summary>
        public static bool CalcProjectionPointOnSegment(XYZPoint p1, XYZPoint p2, XYZPoint pP, out XYZPoint pRes)
        {
            bool bRes = false;
            pRes.X = 0; pRes.Y = 0;
            pRes.Z.Value = 0; pRes.Z.IsValue = false;
            try
            {
                Vector3D v1 = new Vector3D(p1.X, p1.Y, p1.Z.Value);
                Vector3D v2 = new Vector3D(p2.X, p2.Y, p2.Z.Value);
                Vector3D vP = new Vector3D(pP.X, pP.Y, pP.Z.Value);

                var AP = vP - v1;       //Vector from A to P   
                var AB = v2 - v1;       //Vector from A to B

                var perpendicular = AP - AB * (AP.DotProduct(AB) / (AB.Magnitude * AB.Magnitude));   // Componente di AP perpendicolare ad AB

                var pointOnLine = vP - perpendicular;        // Piede della perpendicolare sulla retta AB

                pRes.X = pointOnLine.X;
                pRes.Y = pointOnLine.Y;
                pRes.Z.Value = pointOnLine.Z; pRes.Z.IsValue = true;
                bRes = true;
            }
            catch
            {
                
            }
            return bRes;
        }

        /// <summary>
        /// sqrt(a² + b²) without overflow or underflow of the squares.
        /// </summary>
        public static double Hypot(double a, double b)
        {
            // Scales by the larger magnitude so the squared ratio stays at most 1: (3, 4) swaps to
            // x 4 and r 0.75, and 4·√1.5625 = 5. Two zeros return 0 before the division.
            double x = Math.Abs(a), y = Math.Abs(b);
            if (x < y) { double t = x; x = y; y = t; }
            if (x == 0) return 0;
            double r = y / x;
            return x * Math.Sqrt(1 + r * r);
        }

        #region "Risolve traingolo"
       /// <summary>
       /// Law of cosines: the third side from two sides and the angle between them, in radians.
       /// Sides 3 and 4 at π/2 give 5.
       /// </summary>
       public static double SolveTriangle(double dD1, double dD2, double dAng)
        {
            return Math.Sqrt(dD1 * dD1 + dD2 * dD2 - 2 * dD1 * dD2 * Math.Cos(dAng));
        }
        #endregion
        #region "Area triangolo"
        /// <summary>
        /// Heron's formula on the plan side lengths: sides 3, 4, 5 give s = 6 and √36 = 6. Rounding
        /// can make the product slightly negative for near-collinear points, and that case returns
        /// 0 instead of NaN.
        /// </summary>
        public static double TriangleArea2D(XYZPoint p1, XYZPoint p2, XYZPoint p3)
        {
            // Formula di Erone

            double s1, s2, s3, s4, dArea;
            s1 = Distance2D(p1, p2); s2 = Distance2D(p2, p3); s3 = Distance2D(p3, p1);
            s4 = (s1 + s2 + s3) / 2;
            dArea = s4 * (s4 - s1) * (s4 - s2) * (s4 - s3);
            if (dArea > 0)
                return Math.Sqrt(dArea);
            else
                return 0;
        }
        /// <summary>
        /// Half the length of the cross product of the two edges from p1, so elevation counts.
        /// Example: (0,0,0), (1,0,0), (0,1,1) give the cross product (0,−1,1) and an area of √2/2 ≈
        /// 0.7071. Z.Value is read without checking IsValue.
        /// </summary>
        public static double TriangleArea3D(XYZPoint p1, XYZPoint p2, XYZPoint p3)
        {
            double VAx, VAy, VAz, VBx, VBy, VBz, VPx, VPy, VPz, dArea;
            VAx = p2.X - p1.X; VAy = p2.Y - p1.Y; VAz = p2.Z.Value - p1.Z.Value;
            VBx = p3.X - p1.X; VBy = p3.Y - p1.Y; VBz = p3.Z.Value - p1.Z.Value;
            VPx = VAy *VBz - VAz *VBy;
            VPy = VAz *VBx - VAx *VBz;
            VPz = VAx *VBy - VAy *VBx;
            dArea = VPx * VPx + VPy * VPy + VPz * VPz;
            if (dArea > 0)
                return (0.5 * Math.Sqrt(dArea));
            else
                return dArea;
        }
        #endregion
        #endregion
    }
}
