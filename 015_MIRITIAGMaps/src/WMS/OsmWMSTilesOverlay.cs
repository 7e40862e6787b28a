/*
 * Extends osmdroid's TilesOverlay so that disposing the overlay also detaches its tile provider,
 * and exposes that provider typed as WMSMapTileProviderBasic.
 */
using Android.Content;
using Osmdroid.TileProvider;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;

namespace MIRITIA.GMaps.WMS
{
    /// <summary>
    /// A tile overlay that displays Open Street Map map tiles or tiles from similar map sources.
    /// </summary>
    public class OsmWMSTilesOverlay : TilesOverlay
    {
        public OsmWMSTilesOverlay(MapTileProviderBase tileProvider, Context context) : base(tileProvider, context)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only on an explicit Dispose, before the base class releases its own state.
                MTileProvider.Detach();
            }
            base.Dispose(disposing);
        }

        public WMSMapTileProviderBasic TileProvider
        {
            get
            {
                // The cast throws InvalidCastException if the overlay was built with any other
                // MapTileProviderBase subclass.
                return (WMSMapTileProviderBasic) MTileProvider;
            }
        }
    }
}
