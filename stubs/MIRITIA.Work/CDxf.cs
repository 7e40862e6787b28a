// Stand-in for the maker's library MIRITIA.Work: the DXF group codes and values that a layer's
// entry of a DXF layer table is written with (0/LAYER, 2/name, 6/line type, 62/colour, 360/owner),
// and the range of DXF colour numbers (1-255, 7 white).
namespace MIRITIA.Work
{
    public static class CDxf
    {
        public const string STR_CODE_2 = "0";
        public const string STR_NAME = "LAYER";
        public const string STR_CODE_VALUE = "2";
        public const string STR_CODE_62 = "62";
        public const string STR_CODE_360 = "360";
        public const string STR_CONTINUOUS = "CONTINUOUS";
        public const int MIN_COLOR_VALUE = 0;
        public const int MAX_COLOR_VALUE = 255;
        public const int COLOR_WHITE = 7;
    }
}
