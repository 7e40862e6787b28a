// Stand-in for the Android platform: the platform's menu icons (android.R.drawable), with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Drawable
        {
            public const int IcMenuCamera = 17301559;
            public const int IcMenuGallery = 17301567;
        }
    }
}
