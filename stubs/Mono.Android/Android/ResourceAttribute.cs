// Stand-in for the Android platform: android.R.attr and more android.R colours, with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Attribute
        {
            public const int TextAppearanceMediumInverse = 16842820;
        }

        public sealed partial class Color
        {
            public const int BackgroundLight = 17170447;
        }
    }
}
