// Stand-in for Google Play services maps: the map's model (positions, bounds, markers and their
// options, icons, camera position). Objects keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; set; }
        /// <summary>
        /// Unlike the library's LatLng, whose coordinates are final, these setters change a point
        /// in place, skipping the constructor's clamping and wrapping.
        /// </summary>
        public double Longitude { get; set; }

        public override bool Equals(object obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
        public override string ToString() => "lat/lng: (" + Latitude + "," + Longitude + ")";
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// Android throws when the northeast latitude is below the southwest one, but this stub
        /// takes any two corners unchecked.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        /// <summary>
        /// Bounds that cross the 180th meridian, with west greater than east, hold no points here,
        /// while the library treats them as wrapping round. Center averages the longitudes in the
        /// same plain way.
        /// </summary>
        public bool Contains(LatLng point)
        {
            return point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude
                && point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude;
        }

        /// <summary>Grows a box round the points given; Build fails while it holds none.</summary>
        public sealed class Builder : Java.Lang.Object
        {
            double south = double.PositiveInfinity, north = double.NegativeInfinity;
            double west = double.PositiveInfinity, east = double.NegativeInfinity;

            public Builder Include(LatLng point)
            {
                south = Math.Min(south, point.Latitude);
                north = Math.Max(north, point.Latitude);
                west = Math.Min(west, point.Longitude);
                east = Math.Max(east, point.Longitude);
                return this;
            }

            public LatLngBounds Build()
            {
                if (double.IsInfinity(south)) throw new Java.Lang.IllegalStateException("no included points");
                return new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
            }
        }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Bitmap bitmap) { Bitmap = bitmap; }
        internal Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
        /// <summary>
        /// The resource id is ignored and a blank 48 by 48 bitmap is returned, where the library
        /// loads the resource's image. DefaultMarker likewise drops its hue.
        /// </summary>
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(Bitmap.CreateBitmap(48, 48, Bitmap.Config.Argb8888));
        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor(null);
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor(null);
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;
        public float Rotation { get; private set; }
        public bool Draggable { get; private set; }
        public bool Visible { get; private set; } = true;

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        public MarkerOptions InvokeRotation(float rotation) { Rotation = rotation; return this; }
        public MarkerOptions Draggable_(bool draggable) { Draggable = draggable; return this; }
        public MarkerOptions Visible_(bool visible) { Visible = visible; return this; }
    }

    /// <summary>A marker on a map, made by GoogleMap.AddMarker from its options.</summary>
    public sealed class Marker : Java.Lang.Object
    {
        readonly Android.Gms.Maps.GoogleMap map;

        internal Marker(Android.Gms.Maps.GoogleMap map, string id, MarkerOptions options)
        {
            this.map = map;
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
            Rotation = options.Rotation;
            Visible = options.Visible;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public float Rotation { get; set; }
        public bool Visible { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool IsInfoWindowShown { get; private set; }

        public void SetIcon(BitmapDescriptor icon) { Icon = icon; }
        public void ShowInfoWindow() { IsInfoWindowShown = true; }
        public void HideInfoWindow() { IsInfoWindowShown = false; }
        public void Remove() { map.RemoveMarker(this); }

        public override bool Equals(object obj) => obj is Marker m && m.Id == Id;
        public override int GetHashCode() => Id.GetHashCode();
    }
}
