using System;

namespace MIRITIA.Geometry
{
    /// <summary>
    /// A point in space (X, Y, Z). Subtracting two points gives the vector between them; a point
    /// plus a vector gives the point reached.
    /// </summary>
    public class Point3D
    {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static double Distance(Point3D p, Point3D q)
        {
            return Math.Sqrt((q.X - p.X) * (q.X - p.X) + (q.Y - p.Y) * (q.Y - p.Y) + (q.Z - p.Z) * (q.Z - p.Z));
        }

        public double DistanceTo(Point3D p)
        {
            return Distance(this, p);
        }

        public static Vector3D operator -(Point3D p, Point3D q)
        {
            return Vector3D.Subtract(p, q);
        }

        public static Point3D operator +(Point3D p, Vector3D v)
        {
            return new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        }
    }

    /// <summary>
    /// A 3D point that also tells whether its Z is a real value (see XDouble.IsValue).
    /// </summary>
    public class Point3DExt : Point3D
    {
        public bool HasZValue;

        public Point3DExt(double x, double y, double z, bool hasZValue) : base(x, y, z)
        {
            HasZValue = hasZValue;
        }
    }

    public struct Point2D
    {
        public double X;
        public double Y;

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
