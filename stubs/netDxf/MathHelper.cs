// Stand-in for netDxf (DXF reading and writing, not served by a registry): the change between the
// world coordinate system and an entity's object coordinate system (DXF's arbitrary axis algorithm).
using System;

namespace netDxf
{
    public static class MathHelper
    {
        public enum CoordinateSystem
        {
            World,
            Object
        }

        public static Vector3 Transform(Vector3 point, Vector3 zAxis, CoordinateSystem from, CoordinateSystem to)
        {
            if (from == to)
                return point;
            double length = Math.Sqrt(zAxis.X * zAxis.X + zAxis.Y * zAxis.Y + zAxis.Z * zAxis.Z);
            if (length == 0)
                return point;
            Vector3 n = new Vector3(zAxis.X / length, zAxis.Y / length, zAxis.Z / length);
            // Arbitrary axis algorithm: X is (world Y or world Z) x N, Y is N x X.
            Vector3 ax = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Cross(new Vector3(0, 1, 0), n) : Cross(new Vector3(0, 0, 1), n);
            double l = Math.Sqrt(ax.X * ax.X + ax.Y * ax.Y + ax.Z * ax.Z);
            ax = new Vector3(ax.X / l, ax.Y / l, ax.Z / l);
            Vector3 ay = Cross(n, ax);
            if (from == CoordinateSystem.Object)
            {
                return new Vector3(point.X * ax.X + point.Y * ay.X + point.Z * n.X,
                                   point.X * ax.Y + point.Y * ay.Y + point.Z * n.Y,
                                   point.X * ax.Z + point.Y * ay.Z + point.Z * n.Z);
            }
            return new Vector3(Dot(point, ax), Dot(point, ay), Dot(point, n));
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        static double Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
    }
}
