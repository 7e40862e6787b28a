using System;
using MIRITIA.Core;

namespace MIRITIA.Geometry
{
    /// <summary>
    /// The plane through three points, with its own 2D frame: origin at the first point, X axis
    /// toward the second point, Y axis in the plane toward the third point's side.
    /// </summary>
    public class Plane
    {
        private Point3D m_origin;
        private Vector3D m_u;
        private Vector3D m_v;

        public Plane(XYZPoint p1, XYZPoint p2, XYZPoint p3)
        {
            m_origin = Utility.XYZPoint2Point3D(p1);
            Point3D b = Utility.XYZPoint2Point3D(p2);
            Point3D c = Utility.XYZPoint2Point3D(p3);
            m_u = b - m_origin;
            m_u.Normalize();
            Vector3D n = Vector3D.Cross(m_u, c - m_origin);
            m_v = Vector3D.Cross(n, m_u);
            m_v.Normalize();
        }

        /// <summary>
        /// The point's coordinates in the plane's 2D frame (its distance from the plane is dropped).
        /// </summary>
        public Point2D Project(Point3D p)
        {
            Vector3D d = p - m_origin;
            return new Point2D(d * m_u, d * m_v);
        }

        /// <summary>
        /// A*x + B*y + C*z + D = 0. PlaneEquation * vector is the dot product of (A, B, C) and the vector.
        /// </summary>
        public class PlaneEquation
        {
            public double A;
            public double B;
            public double C;
            public double D;

            public PlaneEquation(double a, double b, double c, double d)
            {
                A = a;
                B = b;
                C = c;
                D = d;
            }

            public double ValueAt(Point3D p)
            {
                return A * p.X + B * p.Y + C * p.Z + D;
            }

            public static double operator *(PlaneEquation pe, Vector3D v)
            {
                return pe.A * v.X + pe.B * v.Y + pe.C * v.Z;
            }
        }
    }
}
