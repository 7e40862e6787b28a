// Stand-in for the Android platform: a view's right and bottom edges, from its position and size.
namespace Android.Views
{
    public partial class View
    {
        public virtual int Right => Left + Width;
        public virtual int Bottom => Top + Height;
    }
}
