// Stand-in for EGIS.ShapeFileLib: a vertex in double precision.
namespace EGIS.ShapeFileLib
{
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
