#region

using System;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace MIRITIA.Geometry
{
    /// <summary>
    ///     Class Utility: general purpose/commonly used utility static methods.
    /// </summary>
    public class Utility
    {
        #region General methods

        /// <summary>
        ///     Convert a string to a double value (throws if the conversion fails)
        /// </summary>
        /// <param name="value">A string containing a floating value</param>
        /// <returns>The resulting double</returns>
        public static double DoubleParse(string value)
        {
            // Removes every trailing dot, so "12.." parses as 12. A null value throws here, before
            // any parsing.
            value = value.TrimEnd('.');
            // More relaxed parsing: any Number will do for us, including scientific and/or exponential notation!
            return double.Parse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                               NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign,
                               CultureInfo.InvariantCulture);
        }

        #endregion

        #region Doubleing point support

        /// <summary>
        ///     Uses a dynamic tolerance to compensate for roundoff errors during calculations.
        ///     W.Kahan observed that a tolerance of Epsilon * largest of magnitudes(a,b) would be suitable but then goes on to
        ///     combine
        ///     absolute and relative tolerances.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int Compare(double a, double b)
        {
            // The tolerance grows with the magnitudes. For a=1000 and b=1000.00001 it is about
            // 2.98e-5, so the 1e-5 gap counts as equal.
            var tolerance = (Math.Abs(a) + Math.Abs(b)) * 1.490116119385e-08;
            // Near zero the relative tolerance vanishes, so it is floored at 1e-12. With a=0 and
            // b=1e-13 the result is 0.
            if (tolerance < 1e-12)
            {
                tolerance = 1e-12;
            }
            // A NaN operand makes both tests false, so the result is 0.
            if (a < b - tolerance)
            {
                return -1;
            }
            return (b < a - tolerance) ? 1 : 0;
        }

        /// <summary>
        ///     Compare with an explicit tolerance argument.
        ///     Don't call this method for general purpose doubleing point comparison.
        /// </summary>
        /// <param name="tol"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int Compare(double tol, double a, double b)
        {
            // Same -1/0/1 result as the dynamic overload, but tol is used exactly as given, with
            // no floor.
            if (a < b - tol)
            {
                return -1;
            }
            return (b < a - tol) ? 1 : 0;
        }

        /// <summary>
        ///     Formats a floating point value using the invariant culture.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string WriteFloatNumber(double value)
        {
            // The invariant culture always writes '.' as the decimal separator, matching the
            // culture that DoubleParse reads with.
            return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        #endregion

        #region Comparable Support

        /// <summary>
        ///     Force a certain value to be in a given range.
        /// </summary>
        /// <typeparam name="T">A type that supports the IComparable interface.</typeparam>
        /// <param name="low">The minimum value.</param>
        /// <param name="value">The value to check.</param>
        /// <param name="high">The maximum value.</param>
        public static void LimitRange<T>(T low, ref T value, T high) where T : IComparable
        {
            // Both bounds are inclusive: a value equal to low or high is left as it is.
            if (value.CompareTo(low) < 0)
            {
                // value < low
                value = low;
            }
            else if (value.CompareTo(high) > 0)
            {
                // value > high
                value = high;
            }
        }

        /// <summary>
        ///     Swap any type.
        /// </summary>
        /// <typeparam name="T">Any type.</typeparam>
        /// <param name="first">The first variable.</param>
        /// <param name="second">The second variable.</param>
        public static void Swap<T>(ref T first, ref T second)
        {
            var temp = first;
            first = second;
            second = temp;
        }

        #endregion
        #region 3D Point structure conversion utilities

        /// <summary>
        ///     Utility to convert from Point3D (MIRITIA.Geometry) to XYZPoint (MIRITIA.Core)
        /// </summary>
        /// <param name="p">A valid 3D point instance</param>
        /// <returns>A valid 3D point instance</returns>
        public static MIRITIA.Core.XYZPoint Point3D2XYZPoint(Point3D p)
        {
            // Point3D carries no Z-present flag, so the result is always marked as having Z.
            return new MIRITIA.Core.XYZPoint(p.X, p.Y, p.Z, true);
        }

        /// <summary>
        ///     Utility to convert from Point3DExt to XYZPoint (MIRITIA.Core)
        /// </summary>
        /// <param name="p">A valid Point3DExt instance</param>
        /// <returns>The corresponding XYZPoint</returns>
        public static MIRITIA.Core.XYZPoint Point3DExt2XYZPoint(Point3DExt p)
        {
            return new MIRITIA.Core.XYZPoint(p.X, p.Y, p.Z, p.HasZValue);
        }

        /// <summary>
        ///     Utility to convert from XYZPoint (MIRITIA.Core) to Point3D (MIRITIA.Geometry)
        /// </summary>
        /// <param name="p">A valid XYZPoint instance</param>
        /// <returns>A Point3D instace</returns>
        public static Point3D XYZPoint2Point3D(MIRITIA.Core.XYZPoint p)
        {
            // A missing Z becomes 0.0 before the Point3D is built.
            if (!p.Z.IsValue)
            {
                p.Z.Value = 0.0;
            }
            return new Point3D(p.X, p.Y, p.Z.Value);
        }

        /// <summary>
        ///     Utility to convert from XYZPoint to 3D point with Z value support
        /// </summary>
        /// <param name="p">A valid XYZPoint instance</param>
        /// <returns>A Point3DExt instance</returns>
        public static Point3DExt XYZPoint2Point3DExt(MIRITIA.Core.XYZPoint p)
        {
            if (!p.Z.IsValue)
            {
                p.Z.Value = 0.0;
            }
            return new Point3DExt(p.X, p.Y, p.Z.Value, p.Z.IsValue);
        }

        #endregion

        #region Polygon utilities

        /// <summary>
        ///     Checks point ordering.
        /// </summary>
        /// <param name="vertices">a list of Point3D</param>
        /// <returns>False if counter clockwise, true if clockwise</returns>
        public static bool IsOrientedClockwise(List<Point3D> vertices)
        {
            var area = 0.0;
            // The modulo pairs the last vertex with the first to close the ring. Z is ignored. An
            // empty list leaves area at 0 and returns false.
            for (var i = 0; i < vertices.Count; ++i)
            {
                var p = vertices[i];
                var q = vertices[(i + 1) % vertices.Count];
                // Example: (0,0),(1,0),(1,1),(0,1) sums to -2, so it returns false
                // (counter-clockwise with Y up).
                area += (q.X - p.X) * (q.Y + p.Y);
            }
            // Don't need to divide by 2 just test sign
            return (area > 0);
        }

        #endregion

        #region Parametric line intersection

        /// <summary>
        ///     Find the intersection between two 3d lines.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="t0"></param>
        /// <param name="p1"></param>
        /// <param name="t1"></param>
        /// <param name="s"></param>
        /// <param name="t"></param>
        /// <param name="i"></param>
        /// <returns>0 if the lines are intersected, 1 if they are (nearly) parallel</returns>
        public static int Intersect3DLines(Point3D p0, Vector3D t0, Point3D p1, Vector3D t1, out double s, out double t,
            out Point3D i)
        {
            var a = t0*t0; // always positive
            var b = t0*t1;
            var c = t1*t1; // always positive
            var d = a*c; // is always >= 0
            var e = b;
            // f is a*c - b*b, which is zero when t0 and t1 are parallel.
            var f = d - e*e;

            // possible severe rounding errors?
            if (Math.Abs(f) <= 2.220446049250313e-16*a)
            {
                // Look for coincident lines (bad idea for a floating point number!)
                s = 0.0;
                t = 0.0;
                i = null;
                return 1; // Rounding error return odd status.
            }

            // Example: p0=(0,0,0), t0=(1,0,0), p1=(1,1,0), t1=(0,1,0) gives f=1, s=1, t=-1 and
            // i=(1,0,0).
            var pd = Vector3D.Subtract(p1, p0);
            var pd0 = t0*pd;
            var pd1 = -(t1*pd);

            // s is the parameter along t0 from p0, and t is the parameter along t1 from p1. For
            // skew lines they give the closest points.
            s = (pd0*c + pd1*b)/f;
            t = (pd0*b + pd1*a)/f;

            // i always lies on the first line; the second line's point is p1 + t*t1.
            i = p0 + s*t0;

            return 0;
        }

        #endregion

        #region Relative Equality test for a and b with respect to some value
        /// <summary>
        /// Test for approximate equality for a and b with respect to some domain size.
        /// </summary>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="domainSize">The size of domain of a and b, must be greater than 0.</param>
        /// <returns>True if a and b are approximately equal</returns>
        /// <reference>http://www.codeproject.com/Articles/25294/Approximate-Equality-of-Floating-Point-Numbers</reference>
        public static bool AreEqual(double a, double b, double domainSize)
        {
            // With domainSize 1000, any difference under 1e-6 is equal. A domainSize of 0 gives
            // NaN or infinity, so even equal inputs return false.
            var diff = (Math.Abs(b - a) / domainSize);
            return diff < 1e-9;
        }
        #endregion

        #region Line it finite line and plane intersect
        /// <summary>
        /// Intersection of the line through p0 and p1 with a plane; no intersection if the line is parallel to the plane.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="pe"></param>
        /// <param name="intPoint"></param>
        /// <returns></returns>
        public static bool LinePlaneIntersection(Point3D p0, Point3D p1, Plane.PlaneEquation pe, out Point3D intPoint)
        {
            intPoint = null;
            Vector3D u = (Vector3D.Subtract(p1, p0));
            double D = pe * u;
            // D scales with the length of p1-p0, so a very short segment can fall under 1e-9 and
            // be reported as parallel.
            if (Math.Abs(D) < 1e-9) // line parallel to plane - no intersection is possible
            {
                return false;
            }
            double N = -(pe.ValueAt(p0));
            double I = N / D;
            intPoint = p0 + I * u;

            return true;
        }
        #endregion

    }
}
