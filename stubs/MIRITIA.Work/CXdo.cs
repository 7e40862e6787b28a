// Stand-in for the maker's library MIRITIA.Work: the drawing's global colour white (the DXF colour
// number 7, as CDxf.COLOR_WHITE).
namespace MIRITIA.Work
{
    public static class CXdo
    {
        public const int g_white = CDxf.COLOR_WHITE;
    }
}
