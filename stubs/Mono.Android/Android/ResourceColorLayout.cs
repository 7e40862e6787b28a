// Stand-in for the Android platform: more of android.R (colours, ids and layouts), with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Color
        {
            public const int Black = 17170444;
            public const int White = 17170443;
            public const int Transparent = 17170445;
            public const int DarkerGray = 17170432;
        }

        public sealed partial class Id
        {
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Content = 16908290;
        }

        public sealed partial class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
