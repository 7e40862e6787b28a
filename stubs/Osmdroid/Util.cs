// Stand-in for osmdroid (the OpenStreetMap map view for Android): geographic points, bounding boxes
// and the Web Mercator tile maths that the map view and the tile providers share.
using System;
using Osmdroid.Api;

namespace Osmdroid.Api
{
    public interface IGeoPoint
    {
        int LatitudeE6 { get; }
        int LongitudeE6 { get; }
        double Latitude { get; }
        double Longitude { get; }
    }

    public interface IMapController
    {
        void AnimateTo(IGeoPoint geoPoint);
        void SetCenter(IGeoPoint point);
        int SetZoom(int zoomLevel);
        bool ZoomIn();
        bool ZoomOut();
    }
}

namespace Osmdroid.Util
{
    /// <summary>A point in degrees; the E6 forms are millionths of a degree.</summary>
    public class GeoPoint : Java.Lang.Object, IGeoPoint
    {
        const double EarthRadius = 6378137.0;

        public GeoPoint(int latitudeE6, int longitudeE6)
        {
            SetCoordsE6(latitudeE6, longitudeE6);
        }

        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int LatitudeE6 => (int)(Latitude * 1E6);
        public int LongitudeE6 => (int)(Longitude * 1E6);

        public void SetCoordsE6(int latitudeE6, int longitudeE6)
        {
            Latitude = latitudeE6 / 1E6;
            Longitude = longitudeE6 / 1E6;
        }

        /// <summary>Great-circle distance in whole metres.</summary>
        public int DistanceTo(IGeoPoint other)
        {
            double lat1 = Latitude * Math.PI / 180, lat2 = other.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (other.Longitude - Longitude) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (int)(EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }

        public override string ToString() => LatitudeE6 + "," + LongitudeE6;
    }

    /// <summary>A box given north, east, south, west, kept in millionths of a degree.</summary>
    public class BoundingBoxE6 : Java.Lang.Object
    {
        public BoundingBoxE6(int northE6, int eastE6, int southE6, int westE6)
        {
            LatNorthE6 = northE6;
            LonEastE6 = eastE6;
            LatSouthE6 = southE6;
            LonWestE6 = westE6;
        }

        public BoundingBoxE6(double north, double east, double south, double west)
            : this((int)(north * 1E6), (int)(east * 1E6), (int)(south * 1E6), (int)(west * 1E6))
        {
        }

        public int LatNorthE6 { get; }
        public int LonEastE6 { get; }
        public int LatSouthE6 { get; }
        public int LonWestE6 { get; }
        public int LatitudeSpanE6 => Math.Abs(LatNorthE6 - LatSouthE6);
        public int LongitudeSpanE6 => Math.Abs(LonEastE6 - LonWestE6);

        public GeoPoint Center => new GeoPoint((LatNorthE6 + LatSouthE6) / 2, (LonEastE6 + LonWestE6) / 2);

        public int DiagonalLengthInMeters => new GeoPoint(LatNorthE6, LonWestE6).DistanceTo(new GeoPoint(LatSouthE6, LonEastE6));

        public bool Contains(IGeoPoint point) => Contains(point.LatitudeE6, point.LongitudeE6);

        public bool Contains(int latitudeE6, int longitudeE6)
        {
            return latitudeE6 < LatNorthE6 && latitudeE6 > LatSouthE6 && longitudeE6 < LonEastE6 && longitudeE6 > LonWestE6;
        }

        public override string ToString() => "N:" + LatNorthE6 + "; E:" + LonEastE6 + "; S:" + LatSouthE6 + "; W:" + LonWestE6;
    }

    public static class MyMath
    {
        /// <summary>Modulo whose result has the sign of the divisor, e.g. Mod(-1, 4) = 3.</summary>
        public static int Mod(int number, int modulus)
        {
            int r = number % modulus;
            return r < 0 ? r + modulus : r;
        }
    }

    /// <summary>
    /// Web Mercator with square tiles of TileSize pixels: the world is TileSize * 2^zoom pixels
    /// wide, x grows eastwards and y southwards.
    /// </summary>
    public static class TileSystem
    {
        public const double MaxLatitude = 85.05112878;
        public const int TileSize = 256;
        public const double EarthRadius = 6378137.0;

        public static double MapSize(int zoom) => (double)TileSize * (1L << zoom);

        public static double LongitudeToPixelX(double longitude, int zoom) => (longitude + 180) / 360 * MapSize(zoom);

        public static double LatitudeToPixelY(double latitude, int zoom)
        {
            double sin = Math.Sin(Math.Max(-MaxLatitude, Math.Min(MaxLatitude, latitude)) * Math.PI / 180);
            return (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * MapSize(zoom);
        }

        public static double PixelXToLongitude(double x, int zoom) => x / MapSize(zoom) * 360 - 180;

        public static double PixelYToLatitude(double y, int zoom)
        {
            double n = Math.PI - 2 * Math.PI * y / MapSize(zoom);
            return 180 / Math.PI * Math.Atan(Math.Sinh(n));
        }

        /// <summary>Metres on the ground that one pixel covers at this latitude and zoom.</summary>
        public static double GroundResolution(double latitude, int zoom)
        {
            return Math.Cos(latitude * Math.PI / 180) * 2 * Math.PI * EarthRadius / MapSize(zoom);
        }
    }
}
