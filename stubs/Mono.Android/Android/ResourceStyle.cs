// Stand-in for the Android platform: the platform's text appearance styles (android.R.style), with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Style
        {
            public const int TextAppearanceMedium = 16973892;
            public const int ThemeDeviceDefaultLight = 16974123;
        }
    }
}
