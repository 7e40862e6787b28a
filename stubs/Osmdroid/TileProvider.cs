// Stand-in for osmdroid's tile providers: a tile's address, the providers that hand tiles to the
// map from a chain of modules (file cache, archives, download), the shared settings (folders, user
// agent) and the small helpers around them. The map renderer asks for no tile, so the modules are
// only kept in their order.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Osmdroid.TileProvider.Modules;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider.Util;
using Osmdroid.Views;

namespace Osmdroid.TileProvider
{
    /// <summary>A tile by zoom and x, y index (x eastwards, y southwards from 0).</summary>
    public class MapTile : Java.Lang.Object
    {
        readonly int x, y;

        public MapTile(int zoomLevel, int tileX, int tileY)
        {
            ZoomLevel = zoomLevel;
            x = tileX;
            y = tileY;
        }

        public int ZoomLevel { get; }
        public int GetX() => x;
        public int GetY() => y;

        public override bool Equals(object obj) => obj is MapTile t && t.ZoomLevel == ZoomLevel && t.x == x && t.y == y;
        public override int GetHashCode() => (ZoomLevel << 28) ^ (x << 14) ^ y;
        public override string ToString() => "/" + ZoomLevel + "/" + x + "/" + y;
    }

    public class MapTileRequestState : Java.Lang.Object
    {
        public MapTileRequestState(MapTile mapTile, MapTileModuleProviderBase[] providers, IMapTileProviderCallback callback)
        {
            MapTile = mapTile;
            Providers = providers;
            Callback = callback;
        }

        public MapTile MapTile { get; }
        public MapTileModuleProviderBase[] Providers { get; }
        public IMapTileProviderCallback Callback { get; }
    }

    public interface IMapTileProviderCallback
    {
        void MapTileRequestCompleted(MapTileRequestState aState, Android.Graphics.Drawables.Drawable aDrawable);
        void MapTileRequestFailed(MapTileRequestState aState);
        bool UseDataConnection();
    }

    public interface IRegisterReceiver
    {
        Intent RegisterReceiver(BroadcastReceiver aReceiver, IntentFilter aFilter);
        void UnregisterReceiver(BroadcastReceiver aReceiver);
    }

    public abstract class MapTileProviderBase : Java.Lang.Object, IMapTileProviderCallback
    {
        ITileSource tileSource;
        Handler tileRequestCompleteHandler;
        bool useDataConnection = true;

        protected MapTileProviderBase(ITileSource pTileSource)
        {
            tileSource = pTileSource;
        }

        public virtual ITileSource TileSource
        {
            get { return tileSource; }
            set { tileSource = value; }
        }

        public abstract int MinimumZoomLevel { get; }
        public abstract int MaximumZoomLevel { get; }
        public abstract void Detach();

        /// <summary>
        /// Empty here, unlike osmdroid, which clears its in-memory tile cache.
        /// </summary>
        public virtual void ClearTileCache() { }

        public void SetTileRequestCompleteHandler(Handler handler) { tileRequestCompleteHandler = handler; }

        public void SetUseDataConnection(bool pMode) { useDataConnection = pMode; }
        public bool UseDataConnection() => useDataConnection;

        /// <summary>A finished tile wakes the map through the handler.</summary>
        public virtual void MapTileRequestCompleted(MapTileRequestState aState, Android.Graphics.Drawables.Drawable aDrawable)
        {
            // The drawable is dropped and no tile cache is filled here; osmdroid first puts the
            // tile into its memory cache and then messages the handler.
            tileRequestCompleteHandler?.SendEmptyMessage(0);
        }

        /// <summary>
        /// Nothing reaches the handler here, while osmdroid sends it a failure message.
        /// </summary>
        public virtual void MapTileRequestFailed(MapTileRequestState aState) { }
    }

    /// <summary>Asks its modules in order for each tile; the first that has it wins.</summary>
    public class MapTileProviderArray : MapTileProviderBase
    {
        public MapTileProviderArray(ITileSource pTileSource, IRegisterReceiver pRegisterReceiver)
            : this(pTileSource, pRegisterReceiver, new MapTileModuleProviderBase[0])
        {
        }

        public MapTileProviderArray(ITileSource pTileSource, IRegisterReceiver pRegisterReceiver, MapTileModuleProviderBase[] pTileProviderArray)
            : base(pTileSource)
        {
            MTileProviderList = new List<MapTileModuleProviderBase>(pTileProviderArray);
        }

        protected IList<MapTileModuleProviderBase> MTileProviderList { get; }

        public override ITileSource TileSource
        {
            get { return base.TileSource; }
            set
            {
                base.TileSource = value;
                foreach (MapTileModuleProviderBase p in MTileProviderList) p.SetTileSource(value);
            }
        }

        public override int MinimumZoomLevel
        {
            get
            {
                // The range here is the narrowest one: the largest minimum and, below, the
                // smallest maximum of the tile source and the modules. Osmdroid instead takes the
                // lowest minimum and the highest maximum over its modules.
                int min = TileSource?.MinimumZoomLevel ?? 0;
                foreach (MapTileModuleProviderBase p in MTileProviderList) min = Math.Max(min, p.MinimumZoomLevel);
                return min;
            }
        }

        public override int MaximumZoomLevel
        {
            get
            {
                int max = TileSource?.MaximumZoomLevel ?? 22;
                foreach (MapTileModuleProviderBase p in MTileProviderList) max = Math.Min(max, p.MaximumZoomLevel);
                return max;
            }
        }

        public override void Detach()
        {
            foreach (MapTileModuleProviderBase p in MTileProviderList) p.Detach();
        }
    }

    /// <summary>The usual chain: file cache, archives, then download into the file cache.</summary>
    public class MapTileProviderBasic : MapTileProviderArray
    {
        public MapTileProviderBasic(Context pContext) : this(pContext, TileSourceFactory.DefaultTileSource) { }

        public MapTileProviderBasic(Context pContext, ITileSource pTileSource)
            : base(pTileSource, new SimpleRegisterReceiver(pContext))
        {
            var receiver = new SimpleRegisterReceiver(pContext);
            MTileProviderList.Add(new MapTileFilesystemProvider(receiver, pTileSource));
            MTileProviderList.Add(new MapTileFileArchiveProvider(receiver, pTileSource));
            MTileProviderList.Add(new MapTileDownloader(pTileSource, new TileWriter(), new NetworkAvailabliltyCheck(pContext)));
        }
    }
}

namespace Osmdroid.TileProvider.Constants
{
    /// <summary>
    /// The folders osmdroid uses: BasePath holds the archives (offline maps), TilePathBase the
    /// downloaded tiles.
    /// </summary>
    public static class OpenStreetMapTileProviderConstants
    {
        public static int NumberOfTileDownloadThreads = 2;
        public static int NumberOfTileFilesystemThreads = 8;
        public static string UserAgentValue = "osmdroid";
        public static Java.IO.File BasePath = new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "osmdroid"));
        public static Java.IO.File TilePathBase = new Java.IO.File(System.IO.Path.Combine(BasePath.AbsolutePath, "tiles"));

        public static void SetOfflineMapsPath(string path)
        {
            BasePath = new Java.IO.File(path);
        }
    }
}

namespace Osmdroid.TileProvider.Util
{
    public class SimpleRegisterReceiver : Java.Lang.Object, IRegisterReceiver
    {
        readonly Context context;
        public SimpleRegisterReceiver(Context pContext) { context = pContext; }

        public Intent RegisterReceiver(BroadcastReceiver aReceiver, IntentFilter aFilter) => context.RegisterReceiver(aReceiver, aFilter);
        public void UnregisterReceiver(BroadcastReceiver aReceiver) { context.UnregisterReceiver(aReceiver); }
    }

    /// <summary>Redraws the map when a tile has come.</summary>
    public class SimpleInvalidationHandler : Handler
    {
        readonly MapView view;
        public SimpleInvalidationHandler(MapView pView) { view = pView; }

        public override void HandleMessage(Message msg)
        {
            // Any message redraws the map here, while osmdroid's handler redraws only on the tile
            // success message.
            view.Invalidate();
        }
    }
}
