// Stand-in for the Android platform: NinePatchDrawable (a stretchable image; nothing is drawn).
namespace Android.Graphics.Drawables
{
    public partial class NinePatchDrawable : Drawable
    {
        public NinePatchDrawable(Android.Content.Res.Resources res, Bitmap bitmap, byte[] chunk, Rect padding, string srcName) { }
        public bool GetPadding(Rect padding) { padding.Left = padding.Top = padding.Right = padding.Bottom = 0; return false; }
    }
}
