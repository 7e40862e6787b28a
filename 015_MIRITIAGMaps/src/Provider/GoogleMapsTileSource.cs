using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider;

namespace MIRITIA.GMaps.Provider
{
    /// <summary>
    /// Google's tiles in the style set by SetStyle. Like the Ovi source, one object serves every
    /// style, and each style but Default keeps its tiles in a cache folder of its own.
    /// </summary>
    public class GoogleMapsTileSource : OnlineTileSourceBase
    {
        private GoogleMapsType m_type;
        private string m_sLayer;
        private string UrlFormat = "http://mt{0}.google.com/vt/lyrs={1}&x={2}&y={3}&z={4}";
        public GoogleMapsTileSource(GoogleMapsType type)
            : base("GoogleMaps", 1, 21, 256, ".png", null)
        {
            SetStyle(type);
        }
        public void SetStyle(GoogleMapsType type)
        {
            m_type = type;
            switch (m_type)
            {
                case GoogleMapsType.Satellite:
                    m_sLayer = "s";
                    break;
                case GoogleMapsType.Hybrid:
                    m_sLayer = "y";
                    break;
                case GoogleMapsType.Terrain:
                    m_sLayer = "p";
                    break;
                default:
                    m_sLayer = "m";
                    break;
            }
        }

        public override string PathBase()
        {
            string sBase = base.PathBase();
            if (m_type != GoogleMapsType.Default)
            {
                sBase = sBase + m_type.ToString();
            }
            return sBase;
        }

        /// <summary>
        /// Spreads tiles over servers 0 to 3 as the other sources spread theirs over letters.
        /// </summary>
        public override string GetTileURLString(MapTile aTile)
        {
            return string.Format(UrlFormat, (aTile.GetX() + 2 * aTile.GetY()) % 4, m_sLayer, aTile.GetX(), aTile.GetY(), aTile.ZoomLevel);
        }
    }

    /// <summary>
    /// The "none" map: a source with no tiles, so only the drawing and WMS layers show.
    /// </summary>
    public class OsmEmptyOverlay : OnlineTileSourceBase
    {
        public OsmEmptyOverlay()
            : base("NONE", 1, 22, 256, ".png", null)
        {
        }
        public override string GetTileURLString(MapTile aTile)
        {
            return "";
        }
    }
}
