// Stand-in for the Android platform: Point compares by its coordinates, as android.graphics.Point does.
namespace Android.Graphics
{
    public partial class Point
    {
        public override bool Equals(object obj) => obj is Point p && p.X == X && p.Y == Y;
        public override int GetHashCode() => 31 * X + Y;
        public override string ToString() => "Point(" + X + ", " + Y + ")";
    }
}
