namespace XPAD.Surfaces
{
    public partial class dlgVolumes
    {
        // The entries of the volumes list's language form (mStrings), in their order.
        const int SEC_TITULO = 0;
        const int STR_NO_VOLUMES = 1;
        const int STR_VIEW = 2;
        const int STR_DELETE = 3;
        const int STR_ITEM_FROM = 4;
        const int STR_ITEM_FROM_TO = 5;
        const int STR_ITEM_ELEVATION = 6;
        const int STR_ITEM_SURFACE = 7;
        const int STR_ITEM_ALL = 8;
        const int STR_ITEM_CUT = 9;
        const int STR_ITEM_FILL = 10;
    }

    /// <summary>
    /// How a volume's reference is described in the volumes list, by its calculation mode: from
    /// an elevation, from a point and its elevation, against a reference plane, or the whole pile.
    /// </summary>
    public enum TIniTypeVolume : short
    {
        ttvvFrom = TVolumeCalculationMode.WithRefElevation,
        ttvvFromTo = TVolumeCalculationMode.WithRefPoint,
        ttvvSurface = TVolumeCalculationMode.WithRefPlane,
        ttvvAll = TVolumeCalculationMode.StockPilesAndQuarries
    }
}

namespace MIRITIA
{
    /// <summary>The volumes list's entries of its language form that its delete question reads.</summary>
    public static class Constantes
    {
        public const int MSG_TITULO_DELETE = 11;
        public const int MSG_DELETE_VOLUME = 12;
    }
}

namespace XPAD
{
    /// <summary>The app's global switches: tablet editing controls (an options button on each list
    /// row instead of swipe-to-delete) are off.</summary>
    public static class ConstantesGlobales
    {
        public const bool EdicionControlesTablet = false;
    }
}
