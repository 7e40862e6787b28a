// Stand-in for the Android platform: Color, Rect, RectF, Point, PointF, PorterDuff.
using System;

namespace Android.Graphics
{
    public partial struct Color
    {
        int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b, (byte)255) { }
        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a) { }
        public byte A { get => (byte)(argb >> 24); set => argb = (argb & 0x00ffffff) | (value << 24); }
        public byte R { get => (byte)(argb >> 16); set => argb = (int)((argb & 0xff00ffff) | (uint)(value << 16)); }
        public byte G { get => (byte)(argb >> 8); set => argb = (int)((argb & 0xffff00ff) | (uint)(value << 8)); }
        public byte B { get => (byte)argb; set => argb = (int)((argb & 0xffffff00) | value); }
        public int ToArgb() => argb;
        public static implicit operator int(Color c) => c.argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override bool Equals(object obj) => obj is Color c && c.argb == argb;
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");

        public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;
        public static int GetRedComponent(int color) => (color >> 16) & 0xff;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
        public static int GetBlueComponent(int color) => color & 0xff;
        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        /// <summary>
        /// Unlike Android, a missing '#' is accepted and names such as "red" are not; digits that
        /// are not hex throw FormatException instead of IllegalArgumentException, and a length
        /// other than 6 keeps the top byte as alpha, so "#fff" gives a fully transparent colour.
        /// </summary>
        public static Color ParseColor(string s)
        {
            s = s.TrimStart('#');
            uint v = Convert.ToUInt32(s, 16);
            if (s.Length == 6) v |= 0xff000000;
            return new Color((int)v);
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Red => new Color(unchecked((int)0xffff0000));
        public static Color Green => new Color(unchecked((int)0xff00ff00));
        public static Color Blue => new Color(unchecked((int)0xff0000ff));
        public static Color Yellow => new Color(unchecked((int)0xffffff00));
        public static Color Cyan => new Color(unchecked((int)0xff00ffff));
        public static Color Magenta => new Color(unchecked((int)0xffff00ff));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color DarkGray => new Color(unchecked((int)0xff444444));
        public static Color LightGray => new Color(unchecked((int)0xffcccccc));
        public static Color Orange => new Color(unchecked((int)0xffffa500));
        public static Color DarkBlue => new Color(unchecked((int)0xff00008b));
        public static Color Navy => new Color(unchecked((int)0xff000080));
        public static Color LightBlue => new Color(unchecked((int)0xffadd8e6));
    }

    public partial class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public Rect(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        /// <summary>
        /// CenterX and CenterY divide with /2, which rounds toward zero; Android shifts right by 1,
        /// which floors, so Left -3 and Right 0 give -1 here but -2 on Android.
        /// </summary>
        public int CenterX() => (Left + Right) / 2;
        public int CenterY() => (Top + Bottom) / 2;
        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public void Offset(int dx, int dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
        public void Inset(int dx, int dy) { Left += dx; Right -= dx; Top += dy; Bottom -= dy; }
        public bool IsEmpty => Left >= Right || Top >= Bottom;
    }

    public partial class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;
        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
        public float CenterX() => (Left + Right) / 2;
        public float CenterY() => (Top + Bottom) / 2;
        public bool Contains(float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
        public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public partial class Point : Java.Lang.Object
    {
        public int X, Y;
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public void Set(int x, int y) { X = x; Y = y; }
    }

    public partial class PointF : Java.Lang.Object
    {
        public float X, Y;
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public void Set(float x, float y) { X = x; Y = y; }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Darken, Lighten, Multiply, Screen, Add, Overlay }
    }
}
