/*
 * Builds osmdroid's MapTileProviderArray from three modules that share one tile source: a file
 * system cache reader, an archive reader and the WMS downloader. The downloader gets a new
 * TileWriter as its cache, so fetched tiles are written to disk. The modules are added in that
 * order, which is the order the array consults them in for each tile.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Javax.Net.Ssl;
using Osmdroid.TileProvider;
using Osmdroid.TileProvider.Modules;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider.Util;
using Osmdroid.Util;


namespace MIRITIA.GMaps.WMS
{
    /// <summary>
    /// This top-level tile provider allows the default OSM tile source, as well as a custom tile source, to use a file system cache and an online tile provider. It also provides access to the tile loader if necessary for setting minimum and maximum zoom level.
    /// </summary>
    public class WMSMapTileProviderBasic : MapTileProviderArray, IMapTileProviderCallback
    {

        #region Constructors

        /// <summary>
        /// Each context constructor creates one SimpleRegisterReceiver for the base and a separate
        /// one for the modules, and builds a NetworkAvailabliltyCheck on the same context. This
        /// overload falls back to osmdroid's default tile source.
        /// </summary>
        public WMSMapTileProviderBasic(Context pContext) : base(TileSourceFactory.DefaultTileSource, new SimpleRegisterReceiver(pContext))
        {
            Init(new SimpleRegisterReceiver(pContext),
                new NetworkAvailabliltyCheck(pContext),
                TileSourceFactory.DefaultTileSource);
        }

        public WMSMapTileProviderBasic(Context pContext, ITileSource pTileSource) : base(pTileSource, new SimpleRegisterReceiver(pContext))
        {
            Init(new SimpleRegisterReceiver(pContext),
                new NetworkAvailabliltyCheck(pContext),
                pTileSource);
        }

        /// <summary>
        /// Here the caller's receiver is shared by the base and the modules, and the caller's
        /// network check goes to the downloader.
        /// </summary>
        public WMSMapTileProviderBasic(IRegisterReceiver pRegisterReceiver, INetworkAvailablityCheck aNetworkAvailablityCheck, ITileSource pTileSource) : base(pTileSource, pRegisterReceiver)
        {
            Init(pRegisterReceiver, aNetworkAvailablityCheck, pTileSource);
        }

        

        private void Init(IRegisterReceiver pRegisterReceiver, INetworkAvailablityCheck aNetworkAvailablityCheck, ITileSource pTileSource)
        {
            var tileWriter = new TileWriter();

            var fileSystemProvider = new MapTileFilesystemProvider(pRegisterReceiver, pTileSource);
            MTileProviderList.Add(fileSystemProvider);

            var archiveProvider = new MapTileFileArchiveProvider(pRegisterReceiver, pTileSource);
            MTileProviderList.Add(archiveProvider);

            var downloaderProvider = new WMSMapTileDownloader(pTileSource, tileWriter, aNetworkAvailablityCheck);
            MTileProviderList.Add(downloaderProvider);
        }
        #endregion
    }
}
