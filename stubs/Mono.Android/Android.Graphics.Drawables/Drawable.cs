// Stand-in for the Android platform: drawables (state only, nothing is drawn).
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// Android declares Draw abstract; here it is an empty virtual, so a subclass need not
        /// draw.
        /// </summary>
        public virtual void Draw(Canvas canvas) { }
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public Rect Bounds { get; set; } = new Rect();
        public virtual void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        public virtual void SetAlpha(int alpha) { }
        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public virtual void ClearColorFilter() { }
        public virtual Drawable Mutate() => this;
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public ColorDrawable(int color) { Color = new Color(color); }
        public Color Color { get; set; }
    }
}
