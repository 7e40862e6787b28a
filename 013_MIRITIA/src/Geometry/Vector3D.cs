/*
 * Holds x, y and z as public fields of a value type and builds every result as a new vector,
 * except Normalize, which changes the vector in place. Dot products, cross products and angles
 * come from static methods, which the instance method and the operators call.
 */
using System;

namespace MIRITIA.Geometry
{
    /// <summary>
    /// A direction in space. Vector * Vector is the dot product; a number times a vector scales it.
    /// </summary>
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double LengthSquared
        {
            get { return X * X + Y * Y + Z * Z; }
        }

        public double Magnitude
        {
            get { return Math.Sqrt(LengthSquared); }
        }

        /// <summary>
        /// Each component is divided by the length, so the result has length 1. Because this is a
        /// struct, a vector read from a property or a List indexer is a copy, and normalizing it
        /// leaves the stored vector unchanged.
        /// </summary>
        public void Normalize()
        {
            double l = Magnitude;
            X /= l;
            Y /= l;
            Z /= l;
        }

        public double DotProduct(Vector3D v)
        {
            return Dot(this, v);
        }

        /// <summary>
        /// Gives the vector from q to p; for example, p (3,4,5) and q (1,1,1) give (2,3,4).
        /// </summary>
        public static Vector3D Subtract(Point3D p, Point3D q)
        {
            return new Vector3D(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        }

        public static double Dot(Vector3D a, Vector3D b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3D Cross(Vector3D a, Vector3D b)
        {
            // Follows the right-hand rule, so (1,0,0) cross (0,1,0) gives (0,0,1).
            return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>The angle between a and b in radians (0 to pi).</summary>
        public static double Angle(Vector3D a, Vector3D b)
        {
            double cos = Dot(a, b) / (a.Magnitude * b.Magnitude);
            // Rounding can push the cosine just outside -1..1, where Math.Acos returns NaN;
            // clamping keeps parallel vectors at exactly 0 or pi.
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        public static double operator *(Vector3D a, Vector3D b)
        {
            return Dot(a, b);
        }

        public static Vector3D operator *(double d, Vector3D v)
        {
            return new Vector3D(d * v.X, d * v.Y, d * v.Z);
        }

        public static Vector3D operator *(Vector3D v, double d)
        {
            return d * v;
        }

        public static Vector3D operator -(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
    }
}
