// Stand-in for osmdroid's tile sources: where a source's tiles come from (its URL for a tile), its
// zoom range, tile size and image type, and how its tiles decode.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;
using Osmdroid.TileProvider;

namespace Osmdroid.TileProvider.TileSource
{
    public interface ITileSource
    {
        string Name();
        int MinimumZoomLevel { get; }
        int MaximumZoomLevel { get; }
        int TileSizePixels { get; }
        string GetTileRelativeFilenameString(MapTile aTile);
        Drawable GetDrawable(Stream aTileInputStream);
    }

    public abstract class BitmapTileSourceBase : Java.Lang.Object, ITileSource
    {
        readonly string name;
        readonly string imageFilenameEnding;

        protected BitmapTileSourceBase(string aName, int aZoomMinLevel, int aZoomMaxLevel, int aTileSizePixels, string aImageFilenameEnding)
        {
            name = aName;
            MinimumZoomLevel = aZoomMinLevel;
            MaximumZoomLevel = aZoomMaxLevel;
            TileSizePixels = aTileSizePixels;
            imageFilenameEnding = aImageFilenameEnding;
        }

        public string Name() => name;
        public virtual string PathBase() => name;
        public string ImageFilenameEnding() => imageFilenameEnding;
        public int MinimumZoomLevel { get; }
        public int MaximumZoomLevel { get; }
        public int TileSizePixels { get; }

        /// <summary>Where the tile lies under the cache folder, e.g. "Mapnik/3/4/2.png".</summary>
        public virtual string GetTileRelativeFilenameString(MapTile tile)
        {
            return PathBase() + "/" + tile.ZoomLevel + "/" + tile.GetX() + "/" + tile.GetY() + ImageFilenameEnding();
        }

        /// <summary>The tile's image, or null when the bytes are not one.</summary>
        public virtual Drawable GetDrawable(Stream aTileInputStream)
        {
            Bitmap bitmap = BitmapFactory.DecodeStream(aTileInputStream);
            return bitmap == null ? null : new BitmapDrawable(bitmap);
        }

        public override string ToString() => name;
    }

    public abstract class OnlineTileSourceBase : BitmapTileSourceBase
    {
        readonly string[] baseUrls;
        int next;

        protected OnlineTileSourceBase(string aName, int aZoomMinLevel, int aZoomMaxLevel, int aTileSizePixels, string aImageFilenameEnding, string[] aBaseUrl)
            : base(aName, aZoomMinLevel, aZoomMaxLevel, aTileSizePixels, aImageFilenameEnding)
        {
            baseUrls = aBaseUrl ?? new string[0];
        }

        public abstract string GetTileURLString(MapTile aTile);

        /// <summary>The base URLs are taken in turn, one a call.</summary>
        protected string BaseUrl
        {
            get
            {
                if (baseUrls.Length == 0) return "";
                return baseUrls[(next++ & int.MaxValue) % baseUrls.Length];
            }
        }
    }

    /// <summary>Tiles named zoom/x/y under each base URL.</summary>
    public class XYTileSource : OnlineTileSourceBase
    {
        public XYTileSource(string aName, int aZoomMinLevel, int aZoomMaxLevel, int aTileSizePixels, string aImageFilenameEnding, string[] aBaseUrl)
            : base(aName, aZoomMinLevel, aZoomMaxLevel, aTileSizePixels, aImageFilenameEnding, aBaseUrl)
        {
        }

        public override string GetTileURLString(MapTile aTile)
        {
            return BaseUrl + aTile.ZoomLevel + "/" + aTile.GetX() + "/" + aTile.GetY() + ImageFilenameEnding();
        }
    }

    /// <summary>A source whose tiles are read from archive files only.</summary>
    public class FileBasedTileSource : XYTileSource
    {
        public FileBasedTileSource(string aName, int aZoomMinLevel, int aZoomMaxLevel, int aTileSizePixels, string aImageFilenameEnding, string[] aBaseUrl)
            : base(aName, aZoomMinLevel, aZoomMaxLevel, aTileSizePixels, aImageFilenameEnding, aBaseUrl)
        {
        }

        /// <summary>The known source of that name, or a file source named after it.</summary>
        public static ITileSource GetSource(string name)
        {
            if (TileSourceFactory.ContainsTileSource(name)) return TileSourceFactory.GetTileSource(name);
            return new FileBasedTileSource(name, 0, 18, 256, ".png", new[] { "http://localhost" });
        }
    }

    public static class TileSourceFactory
    {
        public static readonly OnlineTileSourceBase Mapnik = new XYTileSource("Mapnik", 0, 19, 256, ".png",
            new[] { "http://a.tile.openstreetmap.org/", "http://b.tile.openstreetmap.org/", "http://c.tile.openstreetmap.org/" });

        static readonly List<ITileSource> sources = new List<ITileSource> { Mapnik };

        public static ITileSource DefaultTileSource => Mapnik;

        public static bool ContainsTileSource(string name) => sources.Exists(s => s.Name() == name);

        public static ITileSource GetTileSource(string name)
        {
            ITileSource source = sources.Find(s => s.Name() == name);
            if (source == null) throw new ArgumentException("No such tile source: " + name);
            return source;
        }

        public static void AddTileSource(ITileSource source) { sources.Add(source); }
        public static IList<ITileSource> TileSources => sources;
    }
}

namespace Osmdroid.TileProvider.TileSource.Bing
{
    /// <summary>
    /// Bing imagery addressed by quadkey. The imagery set picks roads or aerial photos; the key is
    /// the caller's. The service's metadata (its URL template) is not asked for: tiles are named
    /// from the imagery set.
    /// </summary>
    public class BingMapTileSource : OnlineTileSourceBase
    {
        public const string IMAGERYSET_ROAD = "Road";
        public const string IMAGERYSET_AERIAL = "Aerial";
        public const string IMAGERYSET_AERIALWITHLABELS = "AerialWithLabels";

        string style = IMAGERYSET_ROAD;
        readonly string locale;

        public BingMapTileSource(string aLocale)
            : base("BingMaps", 1, 19, 256, ".jpeg", new[] { "http://ecn.t0.tiles.virtualearth.net/tiles/" })
        {
            locale = aLocale ?? "en";
        }

        public static string BingKey { get; set; }

        public string Style => style;
        public void SetStyle(string aStyle) { style = aStyle; }
        public override string PathBase() => Name() + style;

        /// <summary>The quadkey of a tile, e.g. zoom 3, x 3, y 5 gives "213".</summary>
        public static string TileXYToQuadKey(int x, int y, int zoom)
        {
            char[] key = new char[zoom];
            for (int i = 0; i < zoom; i++)
            {
                int mask = 1 << (zoom - 1 - i);
                key[i] = (char)('0' + ((x & mask) != 0 ? 1 : 0) + ((y & mask) != 0 ? 2 : 0));
            }
            return new string(key);
        }

        public override string GetTileURLString(MapTile aTile)
        {
            string kind = style == IMAGERYSET_ROAD ? "r" : style == IMAGERYSET_AERIAL ? "a" : "h";
            return BaseUrl + kind + TileXYToQuadKey(aTile.GetX(), aTile.GetY(), aTile.ZoomLevel) + ImageFilenameEnding() + "?g=1&mkt=" + locale + "&key=" + BingKey;
        }
    }
}
