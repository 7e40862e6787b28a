// Stand-in for the Android platform: Paint's text and effect settings, colour filters, and the
// geometry helpers of Rect, RectF, Path and Matrix. Matrix keeps its 3x3 values and maps
// points and rectangles with them; nothing is drawn.
using System;

namespace Android.Graphics
{
    public partial class Paint
    {
        public bool FakeBoldText { get => (Flags & PaintFlags.FakeBoldText) != 0; set => Flags = value ? Flags | PaintFlags.FakeBoldText : Flags & ~PaintFlags.FakeBoldText; }
        public bool Dither { get => (Flags & PaintFlags.Dither) != 0; set => Flags = value ? Flags | PaintFlags.Dither : Flags & ~PaintFlags.Dither; }
        public ColorFilter ColorFilter { get; set; }
        public PathEffect SetPathEffect(PathEffect effect) { PathEffect = effect; return effect; }
        public ColorFilter SetColorFilter(ColorFilter filter) { ColorFilter = filter; return filter; }
    }

    public partial class ColorFilter : Java.Lang.Object { }

    public partial class ColorMatrix : Java.Lang.Object
    {
        public float[] Array { get; } = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };
        public ColorMatrix() { }
        public ColorMatrix(float[] src) { Set(src); }
        public void Set(float[] src) => System.Array.Copy(src, Array, 20);
        public void SetSaturation(float sat)
        {
            float invSat = 1 - sat, r = 0.213f * invSat, g = 0.715f * invSat, b = 0.072f * invSat;
            Set(new[] { r + sat, g, b, 0, 0, r, g + sat, b, 0, 0, r, g, b + sat, 0, 0, 0, 0, 0, 1, 0 });
        }
    }

    public partial class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix) { Matrix = matrix; }
        public ColorMatrixColorFilter(float[] array) { Matrix = new ColorMatrix(array); }
        public ColorMatrix Matrix { get; }
    }

    public partial class Rect
    {
        public float ExactCenterX() => (Left + Right) * 0.5f;
        public float ExactCenterY() => (Top + Bottom) * 0.5f;
    }

    public partial class RectF
    {
        /// <summary>
        /// Math.Round rounds halves to even, so 0.5 and 2.5 give 0 and 2 here; Android rounds
        /// halves up, giving 1 and 3.
        /// </summary>
        public void Round(Rect dst) => dst.Set((int)Math.Round(Left), (int)Math.Round(Top), (int)Math.Round(Right), (int)Math.Round(Bottom));
    }

    public partial class Path
    {
        public void QuadTo(float x1, float y1, float x2, float y2) { }
    }

    public partial class Matrix
    {
        public const int MscaleX = 0, MskewX = 1, MtransX = 2, MskewY = 3, MscaleY = 4, MtransY = 5, Mpersp0 = 6, Mpersp1 = 7, Mpersp2 = 8;
        float[] v = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        public Matrix() { }
        public Matrix(Matrix src) { if (src != null) v = (float[])src.v.Clone(); }
        public void GetValues(float[] values) => Array.Copy(v, values, 9);
        public void SetValues(float[] values) => Array.Copy(values, v, 9);
        public void Set(Matrix src) { if (src == null) SetIdentity(); else v = (float[])src.v.Clone(); }
        public void SetIdentity() => v = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        public bool IsIdentity => v[0] == 1 && v[1] == 0 && v[2] == 0 && v[3] == 0 && v[4] == 1 && v[5] == 0 && v[6] == 0 && v[7] == 0 && v[8] == 1;
        static float[] Mul(float[] a, float[] b)
        {
            var r = new float[9];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
            return r;
        }
        static float[] Rot(float degrees, float px, float py)
        {
            double a = degrees * Math.PI / 180; float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new[] { c, -s, px - c * px + s * py, s, c, py - s * px - c * py, 0, 0, 1 };
        }
        public void SetRotate(float degrees) => v = Rot(degrees, 0, 0);
        public void SetRotate(float degrees, float px, float py) => v = Rot(degrees, px, py);
        public bool PreRotate(float degrees) { v = Mul(v, Rot(degrees, 0, 0)); return true; }
        public bool PreRotate(float degrees, float px, float py) { v = Mul(v, Rot(degrees, px, py)); return true; }
        public void SetScale(float sx, float sy) => v = new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f };
        public void SetTranslate(float dx, float dy) => v = new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f };
        public bool PreScale(float sx, float sy) { v = Mul(v, new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f }); return true; }
        public void MapPoints(float[] pts)
        {
            for (int i = 0; i + 1 < pts.Length; i += 2)
            {
                float x = pts[i], y = pts[i + 1];
                // The perspective values v[6..8] are ignored here; Android divides by the mapped w
                // when the matrix has perspective.
                pts[i] = v[0] * x + v[1] * y + v[2];
                pts[i + 1] = v[3] * x + v[4] * y + v[5];
            }
        }
        public bool MapRect(RectF dst, RectF src) { dst.Set(src.Left, src.Top, src.Right, src.Bottom); return MapRect(dst); }
        /// <summary>Maps the rectangle's corners and keeps their bounds; true when the result is still a rectangle of the same sides.</summary>
        public bool MapRect(RectF rect)
        {
            var p = new[] { rect.Left, rect.Top, rect.Right, rect.Top, rect.Right, rect.Bottom, rect.Left, rect.Bottom };
            MapPoints(p);
            rect.Set(Math.Min(Math.Min(p[0], p[2]), Math.Min(p[4], p[6])), Math.Min(Math.Min(p[1], p[3]), Math.Min(p[5], p[7])),
                     Math.Max(Math.Max(p[0], p[2]), Math.Max(p[4], p[6])), Math.Max(Math.Max(p[1], p[3]), Math.Max(p[5], p[7])));
            return v[1] == 0 && v[3] == 0 || v[0] == 0 && v[4] == 0;
        }
    }

    public sealed partial class Bitmap
    {
        /// <summary>
        /// Fixed at 160 here; Android starts a bitmap at the display's density.
        /// </summary>
        public int Density { get; set; } = 160;
        /// <summary>
        /// Always a new Argb8888 copy here; Android keeps the source's config and may hand back the
        /// source itself when it is immutable.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap src)
        {
            var b = CreateBitmap(src.Width, src.Height, Config.Argb8888);
            for (int y = 0; y < src.Height; y++) for (int x = 0; x < src.Width; x++) b.SetPixel(x, y, src.GetPixel(x, y));
            return b;
        }
    }
}
