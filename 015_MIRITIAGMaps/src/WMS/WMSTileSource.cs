/*
 * Builds WMS GetMap request URLs for osmdroid tiles. The tile's x, y and zoom are converted into a
 * geographic bounding box in degrees. That box, along with the configured service, layer, image
 * format, transparency, tile size and projection code, is appended to the base URL as a query
 * string. User and Password are public so the downloader can send them as Basic authentication.
 */
using System;
using System.Text;
using Java.Util;
using Osmdroid.TileProvider;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.Util;
using Osmdroid.Views.Overlay;

namespace MIRITIA.GMaps.WMS
{
    public class WMSTileSource : OnlineTileSourceBase
    {
        public String User;
        public String Password;
        private String serviceName;
        private String layerName;
        private String projectionKind;
        private bool transparent;
        // Constant value to avoid recalculation
        static double ORIGIN_SHIFT = 2 * Math.PI * 6378137 / 2.0; // 20037508.342789244;

        private class BoundingBox
        {
            public double north;
            public double south;
            public double east;
            public double west;

            /// <summary>
            /// Arguments come in north, east, south, west order, which differs from the west,
            /// south, east, north order of the bbox parameter.
            /// </summary>
            public BoundingBox(double n, double e, double s, double w)
            {
                this.north = n;
                this.east = e;
                this.south = s;
                this.west = w;
            }
        }

        public WMSTileSource(string aName, string aResourceId, int aZoomMinLevel, int aZoomMaxLevel, int aTileSizePixels,
            string aImageFilenameEnding, string aServiceName, string aLayerName, string aProjectionKind, bool aTransparent, string[] aBaseUrl, string user, string psw)
            : base(aName, aZoomMinLevel, aZoomMaxLevel, aTileSizePixels, aImageFilenameEnding, aBaseUrl)
        {
            this.serviceName = aServiceName;
            this.layerName = aLayerName;
            this.projectionKind = aProjectionKind;
            this.transparent = aTransparent;
            User = user;
            Password = psw;
        }

        public override string GetTileURLString(MapTile aTile)
        {
            StringBuilder ss = new StringBuilder();
            // The query starts with ?, so BaseUrl must not carry a query string of its own.
            ss.Append(BaseUrl);
            ss.Append(wmsTileCoordinates(aTile));
            return ss.ToString();
        }

        /**
         * 
         * @param value
         *            the map tile
         * @return a string of the format "?service=WMS&request=GetMap&version=1.1.1&layers=0&styles=&format=image/png&transparent=true&tiled=true&srs=EPSG:326327&bbox=13342,4094,14516,4629
         */
        public String wmsTileCoordinates(MapTile value)
        {

            var res = tile2boundingBox(value.GetX(), value.GetY(), value.ZoomLevel);
            StringBuilder s = new StringBuilder();
            s.Append("?service=");
            s.Append(serviceName);
            s.Append("&request=GetMap&version=1.1.1&layers=");
            s.Append(layerName);
            s.Append("&styles=&format=image/");
            // The dot is stripped from the file ending, so .png gives format=image/png.
            s.Append(this.ImageFilenameEnding().Replace(".",""));
            s.Append("&transparent=");
            s.Append(this.transparent ? "true" : "false");
            s.Append("&height=");
            s.Append(this.TileSizePixels);
            s.Append("&width=");
            s.Append(this.TileSizePixels);
            // The same projection code is sent as both srs and crs, while the bbox values are
            // always WGS84 degrees from tile2boundingBox, whatever code is configured.
            s.Append("&srs=");
            s.Append(projectionKind);
            s.Append("&crs=");
            s.Append(projectionKind);
            s.Append("&tiled=true&bbox=");
            // Locale.Us keeps a dot as the decimal separator, and %f prints six decimals; tile x
            // 0, y 0 at zoom 1 gives bbox=-180.000000,0.000000,0.000000,85.051129.
            s.Append(Java.Lang.String.Format(Java.Util.Locale.Us, "%f", res.west));
            s.Append(",");
            s.Append(Java.Lang.String.Format(Java.Util.Locale.Us, "%f", res.south));
            s.Append(",");
            s.Append(Java.Lang.String.Format(Java.Util.Locale.Us, "%f", res.east));
            s.Append(",");
            s.Append(Java.Lang.String.Format(Java.Util.Locale.Us, "%f", res.north));
            return s.ToString();
        }

        /**
         * Convert Tile coordinates to geografic boundary box (WGS84)
         * 
         * @param x
         * @param y
         * @param zoom
         * @return BoundBox
         */
        private static BoundingBox tile2boundingBox(int x, int y, int zoom)
        {
            // The east edge is the west edge of the next tile to the right, and the south edge is
            // the north edge of the tile below, hence x + 1 and y + 1.
            BoundingBox bb = new BoundingBox(tile2lat(y, zoom), tile2lon(x + 1, zoom), // east
                    tile2lat(y + 1, zoom), tile2lon(x, zoom)); // west
            return bb;
        }

        /**
         * Convert Longitude of a tile number to WGS84 value
         * 
         * @param x
         *            the tile number
         * @param z
         *            the map zoom level
         * @return the longitude value
         */
        private static double tile2lon(int x, int z)
        {
            // Each tile at zoom z spans 360/2^z degrees starting at -180, so x 1 at zoom 1 gives
            // 0.
            return x / System.Math.Pow(2.0, z) * 360.0 - 180;
        }

        /**
         * Convert laLatitude of a tile number to WGS84 value
         * 
         * @param y
         *            the tile number
         * @param z
         *            the map zoom level
         * @return the latitude value
         */
        private static double tile2lat(int y, int z)
        {
            // Inverse spherical Mercator: y 0 at zoom 1 gives n = π and atan(sinh π) ≈ 85.0511°,
            // the top edge of the tile grid, while y 1 gives 0°.
            double n = System.Math.PI - 2.0 * System.Math.PI * y / System.Math.Pow(2.0, z);
            return Java.Lang.Math.ToDegrees(Java.Lang.Math.Atan(Java.Lang.Math.Sinh(n)));
        }

        private static double xToWgs84toEPSGLon(int tileX, int zoom)
        {
            var n = tileX / System.Math.Pow(2.0, zoom) * 360.0 - 180;
            Android.Util.Log.Debug("WMSTILESOURCE", "LONG: " +n.ToString());
            // Longitude is scaled linearly, so 180° maps to ORIGIN_SHIFT.
            return n * ORIGIN_SHIFT / 180.0;
        }

        private static double yToWgs84toEPSGLat(int tileY, int zoom)
        {
            double n = System.Math.PI - 2.0 * System.Math.PI * tileY / System.Math.Pow(2.0, zoom);
            n = Java.Lang.Math.ToDegrees(System.Math.Atan(System.Math.Sinh(n)));
            Android.Util.Log.Debug("WMSTILESOURCE", "LAT: " + n.ToString());
            // Turns latitude back into Mercator degrees: y 0 at zoom 1 gives 85.0511°, and
            // ln(tan(87.5256°)) = π becomes 180, so the result is ORIGIN_SHIFT.
            n = System.Math.Log(System.Math.Tan((90 + n) * System.Math.PI / 360.0)) / (System.Math.PI / 180.0);
            return n * ORIGIN_SHIFT / 180.0;
        }

    }
}
