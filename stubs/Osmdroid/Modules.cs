// Stand-in for osmdroid's tile modules: the file cache of downloaded tiles, the SQLite tile
// archives that offline maps are (table tiles: key, provider, tile), the writer that fills such an
// archive, and the module chain parts. Files and archives are read and written for real; the map
// renderer asks for no tile, so no tile server is reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Microsoft.Data.Sqlite;
using Osmdroid.TileProvider.Constants;
using Osmdroid.TileProvider.TileSource;

namespace Osmdroid.TileProvider.Modules
{
    public abstract class MapTileModuleProviderBase : Java.Lang.Object
    {
        /// <summary>
        /// Both sizes are ignored in this stub: no thread pool or request queue is made, while
        /// osmdroid builds an executor of that many threads and a pending queue of that length.
        /// </summary>
        protected MapTileModuleProviderBase(int pThreadPoolSize, int pPendingQueueSize) { }

        protected abstract string Name { get; }
        protected abstract string ThreadGroupName { get; }
        protected abstract Java.Lang.IRunnable GetTileLoader();
        public abstract bool UsesDataConnection { get; }
        public abstract int MinimumZoomLevel { get; }
        public abstract int MaximumZoomLevel { get; }
        public abstract void SetTileSource(ITileSource tileSource);
        public virtual void Detach() { }

        /// <summary>Loads one tile; the module's requests would run it in turn.</summary>
        public abstract class TileLoader : Java.Lang.Object, Java.Lang.IRunnable
        {
            protected TileLoader(MapTileModuleProviderBase provider) { Provider = provider; }

            protected MapTileModuleProviderBase Provider { get; }

            public abstract Drawable LoadTile(MapTileRequestState pState);

            /// <summary>The map renderer queues no tile request, so there is none to run.</summary>
            public void Run() { }
        }
    }

    public interface INetworkAvailablityCheck
    {
        bool NetworkAvailable { get; }
        bool WiFiNetworkAvailable { get; }
    }

    /// <summary>Asks the platform's connectivity service for an active network.</summary>
    public class NetworkAvailabliltyCheck : Java.Lang.Object, INetworkAvailablityCheck
    {
        readonly Context context;
        public NetworkAvailabliltyCheck(Context aContext) { context = aContext; }

        NetworkInfo Active => (context?.GetSystemService(Context.ConnectivityService) as ConnectivityManager)?.ActiveNetworkInfo;
        public bool NetworkAvailable => Active != null && Active.IsConnected;
        public bool WiFiNetworkAvailable => NetworkAvailable && Active.Type == ConnectivityType.Wifi;
    }

    public interface IFilesystemCache
    {
        bool SaveFile(ITileSource pTileSourceInfo, MapTile pTile, Stream pStream);
    }

    /// <summary>Keeps downloaded tiles as files under TilePathBase.</summary>
    public class TileWriter : Java.Lang.Object, IFilesystemCache
    {
        /// <summary>
        /// Osmdroid's TileWriter also trims the cache when it grows past its size limit, but
        /// SaveFile here only writes the file, so the cache grows without bound.
        /// </summary>
        public static string FileOf(ITileSource source, MapTile tile)
            => Path.Combine(OpenStreetMapTileProviderConstants.TilePathBase.AbsolutePath, source.GetTileRelativeFilenameString(tile));

        public bool SaveFile(ITileSource pTileSourceInfo, MapTile pTile, Stream pStream)
        {
            try
            {
                string file = FileOf(pTileSourceInfo, pTile);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (FileStream f = File.Create(file)) pStream.CopyTo(f);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }

    /// <summary>The SQLite tile store: one row a tile, keyed by its index and its source's name.</summary>
    internal static class TileDatabase
    {
        public const string Create = "CREATE TABLE IF NOT EXISTS tiles (key INTEGER, provider TEXT, tile BLOB, expires INTEGER, PRIMARY KEY (key, provider))";

        /// <summary>The tile's index: ((zoom &lt;&lt; zoom) + x &lt;&lt; zoom) + y.</summary>
        public static long Index(MapTile tile)
        {
            long z = tile.ZoomLevel;
            return (((z << (int)z) + tile.GetX()) << (int)z) + tile.GetY();
        }

        public static SqliteConnection Open(string file, SqliteOpenMode mode)
        {
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = mode, Pooling = false }.ToString());
            connection.Open();
            return connection;
        }
    }

    /// <summary>Writes tiles into cache.db in BasePath, the file an offline map is made from.</summary>
    public class SqlTileWriter : Java.Lang.Object, IFilesystemCache
    {
        readonly SqliteConnection db;

        public SqlTileWriter()
        {
            Directory.CreateDirectory(OpenStreetMapTileProviderConstants.BasePath.AbsolutePath);
            db = TileDatabase.Open(Path.Combine(OpenStreetMapTileProviderConstants.BasePath.AbsolutePath, "cache.db"), SqliteOpenMode.ReadWriteCreate);
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = TileDatabase.Create;
                c.ExecuteNonQuery();
            }
        }

        public bool SaveFile(ITileSource pTileSourceInfo, MapTile pTile, Stream pStream)
        {
            var bytes = new MemoryStream();
            pStream.CopyTo(bytes);
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = "INSERT OR REPLACE INTO tiles (key, provider, tile, expires) VALUES ($key, $provider, $tile, 0)";
                c.Parameters.AddWithValue("$key", TileDatabase.Index(pTile));
                c.Parameters.AddWithValue("$provider", pTileSourceInfo.Name());
                c.Parameters.AddWithValue("$tile", bytes.ToArray());
                return c.ExecuteNonQuery() == 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) db.Dispose();
            base.Dispose(disposing);
        }
    }

    public interface IArchiveFile
    {
        ICollection<string> TileSources { get; }
        Stream GetInputStream(ITileSource tileSource, MapTile tile);
        void Close();
    }

    /// <summary>An SQLite tile archive (an offline map), read only.</summary>
    public class DatabaseFileArchive : Java.Lang.Object, IArchiveFile
    {
        readonly SqliteConnection db;

        DatabaseFileArchive(SqliteConnection db) { this.db = db; }

        public static DatabaseFileArchive GetDatabaseFileArchive(Java.IO.File pFile)
        {
            return new DatabaseFileArchive(TileDatabase.Open(pFile.AbsolutePath, SqliteOpenMode.ReadOnly));
        }

        public ICollection<string> TileSources
        {
            get
            {
                var names = new List<string>();
                using (SqliteCommand c = db.CreateCommand())
                {
                    c.CommandText = "SELECT DISTINCT provider FROM tiles";
                    using (SqliteDataReader r = c.ExecuteReader())
                        while (r.Read()) names.Add(r.GetString(0));
                }
                return names;
            }
        }

        public Stream GetInputStream(ITileSource tileSource, MapTile tile)
        {
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = "SELECT tile FROM tiles WHERE key = $key AND provider = $provider";
                c.Parameters.AddWithValue("$key", TileDatabase.Index(tile));
                c.Parameters.AddWithValue("$provider", tileSource.Name());
                object bytes = c.ExecuteScalar();
                return bytes is byte[] b ? new MemoryStream(b) : null;
            }
        }

        public void Close() { db.Dispose(); }
    }

    public static class ArchiveFileFactory
    {
        /// <summary>
        /// Only .sqlite is registered in this stub, so zip and GEMF archives, which osmdroid also
        /// opens, give null from GetArchiveFile and are skipped by FindArchives.
        /// </summary>
        static readonly Dictionary<string, Func<Java.IO.File, IArchiveFile>> openers = new Dictionary<string, Func<Java.IO.File, IArchiveFile>>
        {
            ["sqlite"] = DatabaseFileArchive.GetDatabaseFileArchive,
        };

        public static bool IsFileExtensionRegistered(string extension) => extension != null && openers.ContainsKey(extension.ToLowerInvariant());

        /// <summary>The archive of a file of a registered kind, or null.</summary>
        public static IArchiveFile GetArchiveFile(Java.IO.File pFile)
        {
            string ext = Path.GetExtension(pFile.Name).TrimStart('.');
            if (!IsFileExtensionRegistered(ext) || !pFile.Exists()) return null;
            try
            {
                return openers[ext.ToLowerInvariant()](pFile);
            }
            catch (SqliteException)
            {
                return null;
            }
        }
    }

    /// <summary>A module over a tile source whose loader reads tiles from somewhere local.</summary>
    public abstract class MapTileFileStorageProviderBase : MapTileModuleProviderBase
    {
        protected ITileSource Source;

        /// <summary>
        /// The receiver is ignored here. Osmdroid's storage providers listen for storage being
        /// mounted and unmounted. In this stub the archive list of MapTileFileArchiveProvider is
        /// taken once, when it is constructed.
        /// </summary>
        protected MapTileFileStorageProviderBase(IRegisterReceiver pRegisterReceiver, ITileSource pTileSource)
            : base(OpenStreetMapTileProviderConstants.NumberOfTileFilesystemThreads, 40)
        {
            Source = pTileSource;
        }

        public override bool UsesDataConnection => false;
        public override int MinimumZoomLevel => Source?.MinimumZoomLevel ?? 0;
        public override int MaximumZoomLevel => Source?.MaximumZoomLevel ?? 22;
        public override void SetTileSource(ITileSource tileSource) { Source = tileSource; }
    }

    /// <summary>Tiles from the file cache that TileWriter fills.</summary>
    public class MapTileFilesystemProvider : MapTileFileStorageProviderBase
    {
        public MapTileFilesystemProvider(IRegisterReceiver pRegisterReceiver, ITileSource pTileSource) : base(pRegisterReceiver, pTileSource) { }

        protected override string Name => "File System Cache Provider";
        protected override string ThreadGroupName => "filesystem";
        protected override Java.Lang.IRunnable GetTileLoader() => new Loader(this);

        class Loader : TileLoader
        {
            readonly MapTileFilesystemProvider owner;
            public Loader(MapTileFilesystemProvider owner) : base(owner) { this.owner = owner; }

            /// <summary>
            /// No expiry is checked in this stub: any cached file is returned as a fresh tile.
            /// Osmdroid's filesystem provider treats an old file as expired and has it downloaded
            /// again.
            /// </summary>
            public override Drawable LoadTile(MapTileRequestState pState)
            {
                if (owner.Source == null) return null;
                string file = TileWriter.FileOf(owner.Source, pState.MapTile);
                if (!File.Exists(file)) return null;
                using (FileStream f = File.OpenRead(file)) return owner.Source.GetDrawable(f);
            }
        }
    }

    /// <summary>Tiles from archives: those given, or those lying in BasePath.</summary>
    public class MapTileFileArchiveProvider : MapTileFileStorageProviderBase
    {
        readonly List<IArchiveFile> archives;

        public MapTileFileArchiveProvider(IRegisterReceiver pRegisterReceiver, ITileSource pTileSource)
            : this(pRegisterReceiver, pTileSource, null)
        {
        }

        public MapTileFileArchiveProvider(IRegisterReceiver pRegisterReceiver, ITileSource pTileSource, IArchiveFile[] pArchives)
            : base(pRegisterReceiver, pTileSource)
        {
            archives = pArchives != null ? pArchives.ToList() : FindArchives();
        }

        static List<IArchiveFile> FindArchives()
        {
            Java.IO.File[] files = OpenStreetMapTileProviderConstants.BasePath.ListFiles() ?? new Java.IO.File[0];
            return files.Where(f => f.IsFile).Select(ArchiveFileFactory.GetArchiveFile).Where(a => a != null).ToList();
        }

        protected override string Name => "File Archive Provider";
        protected override string ThreadGroupName => "archive";
        protected override Java.Lang.IRunnable GetTileLoader() => new Loader(this);

        public override void Detach()
        {
            foreach (IArchiveFile a in archives) a.Close();
            archives.Clear();
        }

        class Loader : TileLoader
        {
            readonly MapTileFileArchiveProvider owner;
            public Loader(MapTileFileArchiveProvider owner) : base(owner) { this.owner = owner; }

            public override Drawable LoadTile(MapTileRequestState pState)
            {
                if (owner.Source == null) return null;
                foreach (IArchiveFile a in owner.archives)
                {
                    Stream s = a.GetInputStream(owner.Source, pState.MapTile);
                    if (s != null) return owner.Source.GetDrawable(s);
                }
                return null;
            }
        }
    }

    /// <summary>Tiles from the given archive files only, with no download.</summary>
    public class OfflineTileProvider : MapTileProviderArray
    {
        readonly IArchiveFile[] archives;

        public OfflineTileProvider(IRegisterReceiver pRegisterReceiver, Java.IO.File[] source)
            : base(TileSourceFactory.DefaultTileSource, pRegisterReceiver)
        {
            archives = source.Select(ArchiveFileFactory.GetArchiveFile).Where(a => a != null).ToArray();
            MTileProviderList.Add(new MapTileFileArchiveProvider(pRegisterReceiver, TileSourceFactory.DefaultTileSource, archives));
        }

        public IArchiveFile[] GetArchives() => archives;
    }

    /// <summary>
    /// Downloads tiles into the file cache. The map renderer asks for no tile, so its loader has
    /// nothing to fetch and no tile server is reached.
    /// </summary>
    public class MapTileDownloader : MapTileModuleProviderBase
    {
        OnlineTileSourceBase source;
        readonly IFilesystemCache cache;
        readonly INetworkAvailablityCheck network;

        public MapTileDownloader(ITileSource pTileSource, IFilesystemCache pFilesystemCache, INetworkAvailablityCheck pNetworkAvailablityCheck)
            : base(OpenStreetMapTileProviderConstants.NumberOfTileDownloadThreads, 40)
        {
            cache = pFilesystemCache;
            network = pNetworkAvailablityCheck;
            SetTileSource(pTileSource);
        }

        protected override string Name => "Online Tile Download Provider";
        protected override string ThreadGroupName => "downloader";
        protected override Java.Lang.IRunnable GetTileLoader() => new Loader(this);
        public override bool UsesDataConnection => true;
        public override int MinimumZoomLevel => source?.MinimumZoomLevel ?? 0;
        public override int MaximumZoomLevel => source?.MaximumZoomLevel ?? 22;
        public override void SetTileSource(ITileSource tileSource) { source = tileSource as OnlineTileSourceBase; }

        class Loader : TileLoader
        {
            public Loader(MapTileDownloader owner) : base(owner) { }
            /// <summary>
            /// Always null in this stub, where osmdroid's downloader fetches the tile from the
            /// source's server and stores it through the IFilesystemCache.
            /// </summary>
            public override Drawable LoadTile(MapTileRequestState pState) => null;
        }
    }
}
