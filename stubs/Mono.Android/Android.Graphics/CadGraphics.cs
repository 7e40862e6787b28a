// Stand-in for the Android platform: the Color, Rect, Point, Canvas and Bitmap members the CAD viewer
// (008) uses; nothing is drawn, bitmaps keep their pixels.
namespace Android.Graphics
{
    public partial struct Color
    {
        public static Color DarkGreen => new Color(unchecked((int)0xff006400));
    }

    public partial class Rect
    {
        public bool Contains(Rect r) => Left < Right && Top < Bottom && Left <= r.Left && Top <= r.Top && Right >= r.Right && Bottom >= r.Bottom;
        public static bool Intersects(Rect a, Rect b) => a.Left < b.Right && b.Left < a.Right && a.Top < b.Bottom && b.Top < a.Bottom;
    }

    public partial class Point
    {
        public void Offset(int dx, int dy) { X += dx; Y += dy; }
    }

    public partial class Canvas
    {
        public virtual void DrawColor(Color color, PorterDuff.Mode mode) { }
        public virtual void DrawLines(float[] pts, int offset, int count, Paint paint) { }
    }

    public sealed partial class Bitmap
    {
        public bool HasAlpha { get; set; } = true;
        public void EraseColor(int color) { System.Array.Fill(pixels, color); }
    }
}
