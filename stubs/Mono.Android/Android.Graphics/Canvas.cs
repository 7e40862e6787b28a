// Stand-in for the Android platform: Canvas and Paint. No renderer: Canvas takes the calls and
// draws nothing; Paint keeps its state and measures text at a fixed width a character.
namespace Android.Graphics
{
    public partial class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Width = bitmap.Width; Height = bitmap.Height; }
        public int Width { get; set; } = 1280;
        public int Height { get; set; } = 800;
        public virtual void DrawColor(Color color) { }
        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public virtual void DrawLines(float[] pts, Paint paint) { }
        public virtual void DrawPoint(float x, float y, Paint paint) { }
        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public virtual void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
        public virtual void DrawRect(Rect r, Paint paint) { }
        public virtual void DrawRect(RectF r, Paint paint) { }
        public virtual void DrawRoundRect(RectF r, float rx, float ry, Paint paint) { }
        public virtual void DrawOval(RectF oval, Paint paint) { }
        public virtual void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
        public virtual void DrawPath(Path path, Paint paint) { }
        public virtual void DrawText(string text, float x, float y, Paint paint) { }
        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
        public virtual void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
        public virtual void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
        public virtual void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
        /// <summary>
        /// Always 0 here; Android returns the save count before the call, at least 1.
        /// </summary>
        public virtual int Save() => 0;
        public virtual void Restore() { }
        public virtual void Translate(float dx, float dy) { }
        public virtual void Rotate(float degrees) { }
        public virtual void Rotate(float degrees, float px, float py) { }
        public virtual void Scale(float sx, float sy) { }
        /// <summary>
        /// True here even for an empty rectangle; Android returns false when the clip becomes
        /// empty.
        /// </summary>
        public virtual bool ClipRect(Rect rect) => true;
        public virtual bool ClipRect(float left, float top, float right, float bottom) => true;
    }

    public partial class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }
        /// <summary>A Java enum (a class with one instance a value), as the bindings hand it through JNI.</summary>
        public sealed class Align : Java.Lang.Enum
        {
            public static readonly Align Left = new Align("LEFT"), Center = new Align("CENTER"), Right = new Align("RIGHT");
            readonly string name;
            Align(string name) : base(NewPeerHandle(), Android.Runtime.JniHandleOwnership.DoNotTransfer) { this.name = name; }
            public override string ToString() => name;
        }
        public enum Cap { Butt, Round, Square }
        public enum Join { Miter, Round, Bevel }

        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        /// <summary>
        /// Copies only these fields here; Android's copy also takes style, typeface, shader and the
        /// other settings.
        /// </summary>
        public Paint(Paint p) { Color = p.Color; StrokeWidth = p.StrokeWidth; TextSize = p.TextSize; Flags = p.Flags; TextAlign = p.TextAlign; Alpha = p.Alpha; }

        public PaintFlags Flags { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12f;
        public Align TextAlign { get; set; } = Align.Left;
        /// <summary>
        /// Kept apart from Color here; in Android, Alpha reads and writes the colour's alpha byte.
        /// </summary>
        public int Alpha { get; set; } = 255;
        /// <summary>
        /// Kept apart from Flags here; in Android it is the AntiAlias bit of Flags.
        /// </summary>
        public bool AntiAlias { get; set; }
        public Typeface Typeface { get; set; }
        public Style GetStyle() => style;
        public void SetStyle(Style value) => style = value;
        Style style;
        public Cap StrokeCap { get; set; }
        public Join StrokeJoin { get; set; }
        public PathEffect PathEffect { get; set; }
        public Shader Shader { get; set; }
        public Typeface SetTypeface(Typeface typeface) { Typeface = typeface; return typeface; }
        public void SetARGB(int a, int r, int g, int b) => Color = new Color(r, g, b, a);
        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }

        /// <summary>A fixed advance of 0.6 of the text size a character: no font is rendered here.</summary>
        public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.6f;
        public void GetTextBounds(string text, int start, int end, Rect bounds) => bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0);
        public float Ascent() => -TextSize * 0.8f;
        public float Descent() => TextSize * 0.2f;
    }

    [System.Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4, UnderlineText = 8, StrikeThruText = 16, FakeBoldText = 32 }

    public partial class PathEffect : Java.Lang.Object { }
    public partial class DashPathEffect : PathEffect { public DashPathEffect(float[] intervals, float phase) { } }
    public partial class Shader : Java.Lang.Object { }
    public partial class Typeface : Java.Lang.Object
    {
        public static readonly Typeface Default = new Typeface(), DefaultBold = new Typeface(), Monospace = new Typeface(), SansSerif = new Typeface(), Serif = new Typeface();
        /// <summary>
        /// The style is ignored here; Android returns a typeface of the asked style.
        /// </summary>
        public static Typeface Create(Typeface family, TypefaceStyle style) => family ?? Default;
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => Default;
    }
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public partial class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
        public void Reset() { }
        public void AddCircle(float x, float y, float radius, Direction dir) { }
        public enum Direction { Cw, Ccw }
    }

    public partial class Matrix : Java.Lang.Object
    {
        public void PostRotate(float degrees) => v = Mul(Rot(degrees, 0, 0), v);
        public void PostRotate(float degrees, float px, float py) => v = Mul(Rot(degrees, px, py), v);
        public void PostScale(float sx, float sy) => v = Mul(new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f }, v);
        public void PostTranslate(float dx, float dy) => v = Mul(new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f }, v);
        public void PreTranslate(float dx, float dy) => v = Mul(v, new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f });
        public void Reset() => SetIdentity();
    }

    public sealed partial class Bitmap : Java.Lang.Object, Android.OS.IParcelable
    {
        public enum Config { Argb8888, Rgb565, Alpha8, Argb4444 }
        public enum CompressFormat { Jpeg, Png, Webp }
        int[] pixels;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height, pixels = new int[width * height], config = config };
        Config config = Config.Argb8888;
        public Config GetConfig() => config;
        /// <summary>
        /// Blank bitmaps here; Android copies and scales the source pixels.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => CreateBitmap(dstWidth, dstHeight, Config.Argb8888);
        public static Bitmap CreateBitmap(Bitmap src, int x, int y, int width, int height, Matrix m, bool filter) => CreateBitmap(width, height, Config.Argb8888);
        public int GetPixel(int x, int y) => pixels[y * Width + x];
        public void SetPixel(int x, int y, int color) => pixels[y * Width + x] = color;
        /// <summary>
        /// Writes no bytes yet returns true here; Android writes the encoded image.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream) { stream.Write(new byte[0], 0, 0); return true; }
        public void Recycle() { }
        /// <summary>
        /// Always false here, as Recycle does nothing; Android makes it true.
        /// </summary>
        public bool IsRecycled => false;
    }
}
